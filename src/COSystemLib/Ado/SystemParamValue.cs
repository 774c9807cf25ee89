using System;
using System.Data;
using System.Text.RegularExpressions;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 系统参数值(System_ParamValue)
    /// </summary>
    public class SystemParamValue : BusinessBase
    {
        private static readonly Regex idList = new Regex("^[0-9', ]*$");

        public SystemParamValue()
            : base("System_ParamValue", "ID", "ID")
        {
        }

        /// <summary>
        /// 参数值，不存在时为空串
        /// </summary>
        public string getParamValue(string typeId, string valueId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ParamTypeID", SqlDbType.BigInt, 0, typeId);
            p.addParameter("@ParamValueID", SqlDbType.Int, 0, valueId);
            DataTable dt = GetTable("Select ParamValue From System_ParamValue Where ParamTypeID=@ParamTypeID And ParamValueID=@ParamValueID", p);
            return dt.Rows.Count > 0 ? PublicFuction.CNullToStr(dt.Rows[0]["ParamValue"]) : string.Empty;
        }

        /// <summary>
        /// 某类型的全部参数值
        /// </summary>
        public DataTable queryParam(long typeId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ParamTypeID", SqlDbType.BigInt, 0, typeId);
            return GetTable(@"Select ID,ParamTypeID,ParamValueID,ParamValue,ParamValueName,OrderID,PrecinctID From System_ParamValue
Where ParamTypeID=@ParamTypeID Order By OrderID,ParamValueID", p);
        }

        /// <summary>
        /// 多个类型的参数值：typeIds 如 "'901001','10000000'"，valueIds 如 "3,4,6" 或空串(全部)
        /// </summary>
        public static DataTable GetParam(string typeIds, string valueIds)
        {
            if (string.IsNullOrEmpty(typeIds) || !idList.IsMatch(typeIds) || !idList.IsMatch(valueIds ?? string.Empty))
                throw new ArgumentException("参数类型或参数值编号无效");
            string sql = "Select ParamTypeID,ParamValueID,ParamValue,ParamValueName From System_ParamValue Where ParamTypeID IN (" + typeIds + ")";
            if (!string.IsNullOrEmpty(valueIds) && valueIds.Trim().Length > 0)
                sql += " And ParamValueID IN (" + valueIds + ")";
            return GetTable(sql + " Order By ParamTypeID,OrderID,ParamValueID", null);
        }
    }
}
