using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace LmglClass.Coupons
{
    /// <summary>
    /// 优惠券业务
    /// </summary>
    public class CouponsBll
    {
        /// <summary>
        /// 参数类型的各值：ParamValueID, ParamValue, ParamValueName
        /// </summary>
        public DataTable GetParamValue(int paramTypeId)
        {
            ParameterList param = new ParameterList();
            param.addParameter("@ParamTypeID", SqlDbType.BigInt, 0, paramTypeId);
            DataTable dt = new DataTable();
            DataSource.Query("Select ParamValueID,ParamValue,ParamValueName From System_ParamValue Where ParamTypeID=@ParamTypeID Order By OrderID,ParamValueID", param, dt);
            return dt;
        }
    }
}
