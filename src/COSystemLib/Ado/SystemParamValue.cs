/*
 * Reads and maintains parameter values in System_ParamValue, each identified by a type ID and a
 * value number within that type. getParamValue gives an empty string when a value is absent.
 * GetParam fetches several types at once and checks both ID lists against a pattern before putting
 * them into IN clauses. findIsAdd reports duplicates ahead of add or update2, and add numbers a
 * new value one past the type's current highest.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 系统参数值(System_ParamValue)
    /// </summary>
    public partial class SystemParamValue : BusinessBase
    {
        /// <summary>
        /// Allows only digits, single quotes, commas and spaces, and also matches an empty string.
        /// </summary>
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
            // When several rows match, only the first is used; a null ParamValue goes through
            // CNullToStr.
            return dt.Rows.Count > 0 ? PublicFuction.CNullToStr(dt.Rows[0]["ParamValue"]) : string.Empty;
        }

        /// <summary>
        /// 某类型的全部参数值
        /// </summary>
        public DataTable queryParam(long typeId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ParamTypeID", SqlDbType.BigInt, 0, typeId);
            return GetTable(@"Select ID,ParamTypeID,ParamValueID,ParamValue,ParamValueName,OrderID,PrecinctID,ParamFlag From System_ParamValue
Where ParamTypeID=@ParamTypeID Order By OrderID,ParamValueID", p);
        }

        /// <summary>
        /// 多个类型的参数值：typeIds 如 "'901001','10000000'"，valueIds 如 "3,4,6" 或空串(全部)
        /// </summary>
        public static DataTable GetParam(string typeIds, string valueIds)
        {
            // typeIds must be non-empty and valueIds may be null, which is checked as empty;
            // "'901001','10000000'" passes, while a list containing a letter or a parenthesis
            // throws.
            if (string.IsNullOrEmpty(typeIds) || !idList.IsMatch(typeIds) || !idList.IsMatch(valueIds ?? string.Empty))
                throw new ArgumentException("参数类型或参数值编号无效");
            string sql = "Select ParamTypeID,ParamValueID,ParamValue,ParamValueName From System_ParamValue Where ParamTypeID IN (" + typeIds + ")";
            // A blank valueIds such as "  " passes the pattern but adds no filter, so every value
            // of the listed types is returned.
            if (!string.IsNullOrEmpty(valueIds) && valueIds.Trim().Length > 0)
                sql += " And ParamValueID IN (" + valueIds + ")";
            return GetTable(sql + " Order By ParamTypeID,OrderID,ParamValueID", null);
        }

        /// <summary>
        /// A null PrecinctID is returned as 0 and given the name '所有项目'; any other precinct gets an
        /// empty name.
        /// </summary>
        private const string ValueSql = "Select A.ID,A.ParamTypeID,A.ParamValueID,A.ParamValue,A.ParamValueName,A.OrderID,IsNull(A.PrecinctID,0) As PrecinctID,A.Remark,"
            + "Case When IsNull(A.PrecinctID,0)=0 Then '所有项目' Else '' End As PrecinctName From System_ParamValue A Where 1=1";

        /// <summary>
        /// 某类型的参数值，同时作为当前数据
        /// </summary>
        public DataTable findByType(string typeId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ParamTypeID", SqlDbType.BigInt, 0, typeId);
            // Fill keeps the result as the object's Datatable; a negative Code throws with its
            // Summary.
            ReturnCode rc = Fill(ValueSql + " And A.ParamTypeID=@ParamTypeID Order By A.OrderID,A.ParamValueID", p);
            if (rc.Code < 0)
                throw new Exception(rc.Summary);
            return Datatable;
        }

        /// <summary>
        /// 参数值(别名 A)，where 为 " and A.ID=1" 形式的条件
        /// </summary>
        public DataTable query(string where)
        {
            // where is appended after 1=1 and must use alias A.
            return GetTable(ValueSql + where + " Order By A.OrderID,A.ParamValueID", null);
        }

        public ReturnCode delete(long id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            // Returns the Exec result unchanged, so the caller sees its Code and Summary.
            return Exec("Delete From System_ParamValue Where ID=@ID", p);
        }

        /// <summary>
        /// 同一类型、同一项目下是否已有该参数值(id 为修改中的记录，不计)：Flag 以 0 开头为已有，1 为没有
        /// </summary>
        public DataTable findIsAdd(string typeId, string value, string precinctId, string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ParamTypeID", SqlDbType.BigInt, 0, typeId);
            p.addParameter("@ParamValue", SqlDbType.NVarChar, 0, value ?? string.Empty);
            p.addParameter("@PrecinctID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(precinctId));
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(id));
            // A null ParamValue compares as '' and a null PrecinctID as 0, matching how value and
            // precinctId are converted above; when id converts to 0, the ID<>@ID test excludes no
            // row with a nonzero ID.
            return GetTable(@"Select Case When Exists(Select 1 From System_ParamValue Where ParamTypeID=@ParamTypeID And IsNull(ParamValue,'')=@ParamValue
And IsNull(PrecinctID,0)=@PrecinctID And ID<>@ID) Then '0' Else '1' End As Flag", p);
        }

        /// <summary>
        /// 增加参数值，编号为该类型的最大编号加一；成功返回 100
        /// </summary>
        public int add(string typeId, string name, string value, string orderId, string precinctId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ParamTypeID", SqlDbType.BigInt, 0, typeId);
            p.addParameter("@ParamValueName", SqlDbType.NVarChar, 0, name);
            p.addParameter("@ParamValue", SqlDbType.NVarChar, 0, value);
            p.addParameter("@OrderID", SqlDbType.Int, 0, orderId);
            p.addParameter("@PrecinctID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(precinctId));
            // The new ParamValueID is computed inside the insert: if the type's highest is 5, the
            // row gets 6. Max over no rows still returns one row with null, so a type's first
            // value gets 1.
            Exec(@"Insert Into System_ParamValue(ParamTypeID,ParamValueID,ParamValue,ParamValueName,OrderID,PrecinctID)
Select @ParamTypeID,IsNull(Max(ParamValueID),0)+1,@ParamValue,@ParamValueName,@OrderID,@PrecinctID From System_ParamValue Where ParamTypeID=@ParamTypeID", p);
            return 100;
        }

        /// <summary>
        /// 修改参数值；成功返回 100
        /// </summary>
        public int update2(string name, string value, string orderId, string precinctId, long id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ParamValueName", SqlDbType.NVarChar, 0, name);
            p.addParameter("@ParamValue", SqlDbType.NVarChar, 0, value);
            p.addParameter("@OrderID", SqlDbType.Int, 0, orderId);
            p.addParameter("@PrecinctID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(precinctId));
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            // ParamTypeID and ParamValueID keep their values; only the name, value, order and
            // precinct change.
            Exec("Update System_ParamValue Set ParamValueName=@ParamValueName,ParamValue=@ParamValue,OrderID=@OrderID,PrecinctID=@PrecinctID Where ID=@ID", p);
            return 100;
        }
    }
}
