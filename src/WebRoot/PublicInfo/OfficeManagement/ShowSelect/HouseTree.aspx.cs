/*
 * Emits the top-level entries of a lazily loaded house tree into jsHolder on every request. Super
 * operators see all houses whose ParentID is 0. Other users see only top-level houses tied to
 * their CRM_OperatorHouse grants, as an ancestor of, equal to, or descendant of a granted house.
 * Each row becomes a WebFXLoadTreeItem line whose children load from QueryChildren.aspx.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WyglClass.House;
using COSystemLib;
using COSystemLib.Base;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public class HouseTree : BasePage
    {
        protected PlaceHolder jsHolder;

        protected int PrecinctsCount = 0;
        protected string ImgPathPrefix = "../../../images/CrmManagement/MemberManagement/house/";
        private void Page_Load(object sender, EventArgs e)
        {
            string strSql = string.Empty;
            PublicFrame PF = new PublicFrame(Session);
            if (PF.IsSuperOperator())//管理员
            {
                strSql = "select a.ID,a.ResName,a.ResKind,a.AncestorID,a.ResIcon,a.OrderID,isnull(b.RoomStatus,'0000000000') RoomStatus from CRM_HouseInfo a \n" +
                         "left join CRM_RoomInfo b on a.ID=b.HouseID " +
                         "where a.ParentID = 0 order by a.OrderID,a.ID";
            }
            else//非管理员
            {
                // This branch requires Session UserID, because ToString on a missing value throws.
                strSql = " select distinct a.ID,a.ResName,a.ResKind,a.AncestorID,a.ResIcon,a.OrderID,isnull(c.RoomStatus,'0000000000') RoomStatus \n" +
                         " from CRM_HouseInfo a \n" +
                         "left join CRM_RoomInfo c on a.ID=c.HouseID" +
                         " inner join CRM_OperatorHouse b \n" +
                         "on b.AncestorID like '%|'+convert(varchar(20),a.id)+'|%' \n" +
                         "or (a.id=b.HouseID) \n" +
                         "or a.AncestorID like +'%|'+convert(varchar(20),b.HouseID)+'|%' \n" +
                         "where b.OperatorCode = '" + PublicFuction.CNullToStr(Session["UserID"].ToString()) + "'" +
                         " and a.ParentID=0 order by a.OrderID,a.ID ";
            }
            DataTable dtPrecincts = new DataTable();
            DataSource.Query(strSql, null, dtPrecincts);
            // When the query returns no rows, nothing is emitted and PrecinctsCount stays 0.
            if (dtPrecincts != null && dtPrecincts.Rows.Count > 0)
            {
                PrecinctsCount = dtPrecincts.Rows.Count;
                for (int i = 0; i < PrecinctsCount; i++)
                {
                    string ID = dtPrecincts.Rows[i]["ID"].ToString();
                    string ResName = dtPrecincts.Rows[i]["ResName"].ToString();
                    string RoomStatus = dtPrecincts.Rows[i]["RoomStatus"].ToString();
                    string ResKind = dtPrecincts.Rows[i]["ResKind"].ToString();
                    // RoomStatus falls back to the fixed default string through isnull, so each
                    // row still gets an icon.
                    string ImgPath = ImgPathPrefix + HouseInfo.GetIcon(ResKind, RoomStatus);
                    // The argument order here starts with the ID, followed by the name. The name
                    // is HTML-encoded and then passed through ShowGrantedHouse.JsString. ResKind
                    // is passed to listInfo unquoted, so it must be numeric text.
                    this.jsHolder.Controls.Add(new LiteralControl(
                        "tree.add(new WebFXLoadTreeItem(\"" + ID + "\",\"" + WebRoot.CrmManagement.MemberManagement.SystemSet.ShowGrantedHouse.JsString(HttpUtility.HtmlEncode(ResName)) + "\", \"QueryChildren.aspx?ParentID=" + ID + "\", \"javascript:listInfo(" + ID + "," + ResKind + ")\", \"\", \"" + ImgPath + "\", \"" + ImgPath + "\",\"\"));"));
                }
            }
        }

        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(this.Page_Load);
        }
    }
}
