/*
 * Lists the ResKind 2 nodes of Crm_HouseInfo that a user may manage and binds top-level precincts
 * to a drop-down. User '1' sees every node; other users see a node when CRM_OperatorHouse grants
 * them that node or its precinct. GetResList and GetBlockList return the same list as GetRes.
 */
using System.Data;
using System.Web.UI.WebControls;
using COSystemLib.Base;

namespace TombManagementLib
{
    public partial class TombArea
    {
        /// <summary>
        /// 用户可管理的苑(ResKind 2)：ID, ResName
        /// </summary>
        public DataTable GetRes(long userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.VarChar, 20, userId.ToString());
            return BusinessBase.GetTable(@"Select ID,ResName From Crm_HouseInfo A Where ResKind='2'
And (@UserID='1' Or Exists(Select 1 From CRM_OperatorHouse H Where H.OperatorCode=@UserID And (H.HouseID=A.ID Or H.HouseID=A.PrecinctID)))
Order By OrderID,ID", p);
        }

        public DataTable GetResList(int userId)
        {
            return GetRes(userId);
        }

        public DataTable GetBlockList(int userId)
        {
            return GetRes(userId);
        }

        /// <summary>
        /// 绑定墓区下拉框(值 ID，文本 ResName)
        /// </summary>
        public void BindPrecinct(long userId, DropDownList ddl)
        {
            ddl.DataTextField = "ResName";
            ddl.DataValueField = "ID";
            // The list comes from GetPrecinctList, so the same rule applies: user '1' sees
            // everything and other users see what CRM_OperatorHouse grants.
            ddl.DataSource = GetPrecinctList(userId);
            ddl.DataBind();
        }
    }
}
