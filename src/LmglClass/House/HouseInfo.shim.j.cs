// Build shim for branch sales-j only: the status-name statics of HouseInfo come with the selection work of the
// same issue; drop this file when they do.
using System.Data;
using COSystemLib.Base;

namespace LmglClass.House
{
    public partial class HouseInfo
    {
        public static string GetStatusName(string code)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@Code", SqlDbType.VarChar, 10, code ?? "");
            DataTable dt = BusinessBase.GetTable("Select dbo.Get_RoomStatusName(@Code)", p);
            return dt.Rows.Count > 0 ? PublicFuction.CNullToStr(dt.Rows[0][0]) : "";
        }
    }
}
