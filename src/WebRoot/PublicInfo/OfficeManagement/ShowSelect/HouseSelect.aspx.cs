/*
 * Emits the top-level entries of a lazily loaded house tree for a selection page. Page_Load
 * chooses one of four SQL statements based on whether the user is a super operator and whether a
 * PrecinctID was supplied. It then adds one tree.add script line per row to jsHolder. Each entry
 * loads its children from QueryChildren.aspx and calls listInfo with the id, kind and a
 * dash-separated ancestor path when clicked. ReturnInfo is an AjaxPro method that returns the
 * escaped detail text for one resource.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WyglClass.House;
using COSystemLib;
using COSystemLib.Base;
using Microsoft.JScript;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public class HouseSelect : BasePage
    {
        protected PlaceHolder jsHolder;

        /// <summary>
        /// Holds the number of top-level rows after Page_Load and is exposed to the markup.
        /// </summary>
        protected int PrecinctsCount = 0;        
        protected string ImgPathPrefix = "../../../images/crm/Complaints/images/MemberManagement/house/";
        private void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(HouseSelect));
            #region 构建小区明细显示文件
            string strSql = string.Empty;
            // 0 means no specific precinct. Any value that does not parse as a long is replaced
            // with 0, so only numeric text reaches the SQL below.
            string PrecinctID = "0";
            if (Request.QueryString["PrecinctID"] != null && Request.QueryString["PrecinctID"].ToString() != "")
            {
                PrecinctID = Request.QueryString["PrecinctID"].ToString();
            }
            long precinctNumber;
            if (!long.TryParse(PrecinctID, out precinctNumber))
            {
                PrecinctID = "0";
            }
            PublicFrame PF = new PublicFrame(Session);
            // The four conditions cover every combination of operator type and precinct, so strSql
            // is always assigned before the query runs. This branch and the one at the end select
            // only the requested house row.
            if (!PF.IsSuperOperator() && PrecinctID != "0")//非管理员
            {
                strSql = "select a.ID,a.ResName,a.ResKind,a.AncestorID,a.HouseName,a.OrderID,isnull(b.RoomStatus,'0000000000') RoomStatus from CRM_HouseInfo a \n" +
                         " left join CRM_RoomInfo b on a.ID=b.HouseID \n" +
                         " where a.ID = " + PrecinctID + " order by a.OrderID,a.ID";
            }
            if (!PF.IsSuperOperator() && PrecinctID == "0")//非管理员
            {
                // Selects top-level houses linked to the operator's granted houses. A house
                // qualifies if it is the granted house, one of its ancestors, or one of its
                // descendants. Session UserID must be set, or ToString throws.
                strSql = " select distinct a.ID,a.ResName,a.ResKind,a.AncestorID,a.HouseName,a.OrderID,isnull(c.RoomStatus,'0000000000') RoomStatus \n" +
                        " from CRM_HouseInfo a \n" +
                        " left join CRM_RoomInfo c on a.ID=c.HouseID \n" +
                        " inner join CRM_OperatorHouse b \n" +
                        " on b.AncestorID like '%|'+convert(varchar(20),a.id)+'|%' \n" +
                        " or (a.id=b.HouseID) \n" +
                        " or a.AncestorID like +'%|'+convert(varchar(20),b.HouseID)+'|%' \n" +
                        " where b.OperatorCode = '" + PublicFuction.CNullToStr(Session["UserID"].ToString()) + "' and a.ParentID='0' order by a.OrderID,a.ID";

            }
            if (PF.IsSuperOperator() && PrecinctID == "0")//管理员可以看到全部小区
            {
                strSql = "select a.ID,a.ResName,a.ResKind,a.AncestorID,a.HouseName,a.OrderID,isnull(b.RoomStatus,'0000000000') RoomStatus from CRM_HouseInfo a \n" +
                         " left join CRM_RoomInfo b on a.ID=b.HouseID \n" +
                         "where a.ParentID = 0 order by a.OrderID,a.ID";
            }
            if (PF.IsSuperOperator() && PrecinctID != "0")
            {
                strSql = "select a.ID,a.ResName,a.ResKind,a.AncestorID,a.HouseName,a.OrderID,isnull(b.RoomStatus,'0000000000') RoomStatus from CRM_HouseInfo a \n" +
                         " left join CRM_RoomInfo b on a.ID=b.HouseID \n" +
                         " where a.ID = " + PrecinctID + "  order by a.OrderID,a.ID";
            }
            DataTable dtPrecincts = new DataTable();
            DataSource.Query(strSql, null, dtPrecincts);
            PrecinctsCount = dtPrecincts.Rows.Count;
            for (int i = 0; i < PrecinctsCount; i++)
            {
                string ID = dtPrecincts.Rows[i]["ID"].ToString();
                string ResName = dtPrecincts.Rows[i]["ResName"].ToString();
                string ResKind = dtPrecincts.Rows[i]["ResKind"].ToString();
                string AncestorID = dtPrecincts.Rows[i]["AncestorID"].ToString();
                string RoomStatus = dtPrecincts.Rows[i]["RoomStatus"].ToString();
                string HouseName = dtPrecincts.Rows[i]["HouseName"].ToString();
                string ImgPath = string.Empty;

                // When there is no room row, isnull gives RoomStatus the fixed default string, so
                // every row still gets an icon.
                ImgPath = ImgPathPrefix + HouseInfo.GetIcon(ResKind, RoomStatus);
                
                string AncestorIDAll = string.Empty;
                // Example: AncestorID |3|7| with ID 9 becomes |3|7|9| and then -3-7-9-. A root row
                // whose AncestorID is |0| becomes |9| and then -9-.
                if (!AncestorID.Equals("|0|"))
                {
                    AncestorIDAll = AncestorID + ID + "|";

                }
                else
                {
                    AncestorIDAll = "|" + ID + "|";
                }
                AncestorIDAll = AncestorIDAll.Replace("|", "-");
                // The emitted line calls add on a client variable named tree, which must already
                // exist when this script runs.
                this.jsHolder.Controls.Add(new LiteralControl(
                    "tree.add(new WebFXLoadTreeItem(\"" + HouseName + "\", \"QueryChildren.aspx?ParentID=" + ID + "\", \"javascript:listInfo(" + ID + ",'"+ResKind+"','"+AncestorIDAll+"')\", \"\", \"" + ImgPath + "\", \"" + ImgPath + "\"));"));             
            }
            #endregion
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

        [AjaxPro.AjaxMethod]
        public string ReturnInfo(string ResID,string AncestorID)
        {
            string strInfo = string.Empty;
            // ResID is converted with CStrToInt64 before the lookup, and the result is
            // JScript-escaped for transport.
            strInfo = new HouseInfo().findinfo(PublicFuction.CStrToInt64(ResID), AncestorID);
            strInfo = GlobalObject.escape(strInfo);
            return strInfo;
        }
    }
}
