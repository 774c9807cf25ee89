using System.Data;
using COSystemLib.Base;

namespace WyglClass.House
{
    /// <summary>
    /// 房产信息(Crm_HouseInfo)
    /// </summary>
    public class HouseInfo : BusinessBase
    {
        public HouseInfo()
            : base("Crm_HouseInfo", "ID", "ID")
        {
        }

        /// <summary>
        /// 房产的上级路径
        /// </summary>
        public string GetAncestorID(string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(id));
            DataTable dt = GetTable("Select AncestorID From Crm_HouseInfo Where ID=@ID", p);
            return dt.Rows.Count > 0 ? PublicFuction.CNullToStr(dt.Rows[0][0]) : string.Empty;
        }
    }
}
