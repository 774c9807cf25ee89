/*
 * Prepares an input form for one parent node of the house tree: Page_Load loads the parent named
 * by the ParentID query value, shows its HouseName and icon, fills the two dropdowns and emits
 * script that hides form sections depending on the parent's kind. When the parent is not found
 * nothing is filled, the dropdowns stay empty and the blank image is kept.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib;
using WyglClass.House;

namespace WebRoot.CRM.HouseSet
{
    public class BatchRoom  : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ParentObjectLabel;
        protected System.Web.UI.WebControls.PlaceHolder jsHolder;
        protected System.Web.UI.HtmlControls.HtmlSelect sRoomDetailID;
        protected System.Web.UI.HtmlControls.HtmlSelect sHouseType;

        /// <summary>
        /// Holds the raw ParentID query value; the lookup passes it through SqlNumber, so a
        /// non-numeric value finds no row.
        /// </summary>
        protected string ParentID = string.Empty;
        protected string ResKind = string.Empty;
        protected string RoomStatus = string.Empty;
        /// <summary>
        /// The parent's own ResID only, not the chain of its ancestors' ResIDs.
        /// </summary>
        protected string ParentResIDs = string.Empty;
        /// <summary>
        /// Shown until a parent row is found; after that the prefix is joined with the file name
        /// returned by HouseInfo.GetIcon.
        /// </summary>
        protected string ImgPath = "../../../../images/CrmManagement/MemberManagement/house/blank.png";
        protected string ImgPathPrefix = "../../../../images/CrmManagement/MemberManagement/house/";

        private void Page_Load(object sender, System.EventArgs e)
        {
            string ID = string.Empty;
            ParentID = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["ParentID"]);
            // The left join substitutes the ten-zero RoomStatus when the parent has no room
            // record, so GetIcon receives a status string even then.
            string strsql = "select a.ID,a.ResKind,a.ResID,a.ResName,a.ParentID,a.HouseName,isnull(b.RoomStatus,'0000000000') RoomStatus from CRM_HouseInfo a \n left join CRM_RoomInfo b on a.ID = b.HouseID \n where a.ID = " + SqlNumber(ParentID);
            DataTable dtPrecinct = new DataTable();
            COSystemLib.DataSource.Query(strsql, null, dtPrecinct);
            if (dtPrecinct != null && dtPrecinct.Rows.Count > 0)
            {
                ID = dtPrecinct.Rows[0]["ID"].ToString();
                ResKind = dtPrecinct.Rows[0]["ResKind"].ToString();
                ParentResIDs = dtPrecinct.Rows[0]["ResID"].ToString();
                RoomStatus = dtPrecinct.Rows[0]["RoomStatus"].ToString();
                ParentObjectLabel.InnerText = dtPrecinct.Rows[0]["HouseName"].ToString();
                ImgPath = ImgPathPrefix + HouseInfo.GetIcon(ResKind, RoomStatus);
                // Both steps run only when the parent row exists.
                FillSelect(ID);
                ChangeState();
            }
        }

        /// <summary>
        /// 根据生成条目不同隐藏页面
        /// </summary>
        private void ChangeState()
        {
            // Kind 3 hides the three building rows and unticks the building checkbox; kind 4 hides
            // the building and floor rows and unticks both checkboxes; kinds 1 and 2, like any
            // other kind, emit nothing. The statements go into jsHolder and run as client script
            // naming page elements by id.
            if (ResKind.Equals("1") || ResKind.Equals("2"))
            { }
            else if (ResKind.Equals("3"))
            {
                jsHolder.Controls.Add(new LiteralControl("tr_building_1.style.display = 'none'; \r\n"));
                jsHolder.Controls.Add(new LiteralControl("tr_building_2.style.display = 'none'; \r\n"));
                jsHolder.Controls.Add(new LiteralControl("tr_building_3.style.display = 'none'; \r\n"));
                jsHolder.Controls.Add(new LiteralControl("cb_building.checked = false; \r\n"));
            }
            else if (ResKind.Equals("4"))
            {
                jsHolder.Controls.Add(new LiteralControl("tr_building_1.style.display = 'none'; \r\n"));
                jsHolder.Controls.Add(new LiteralControl("tr_building_2.style.display = 'none'; \r\n"));
                jsHolder.Controls.Add(new LiteralControl("tr_building_3.style.display = 'none'; \r\n"));
                jsHolder.Controls.Add(new LiteralControl("cb_building.checked = false; \r\n"));
                jsHolder.Controls.Add(new LiteralControl("tr_floor_1.style.display = 'none'; \r\n"));
                jsHolder.Controls.Add(new LiteralControl("tr_floor_2.style.display = 'none'; \r\n"));
                jsHolder.Controls.Add(new LiteralControl("tr_floor_3.style.display = 'none'; \r\n"));
                jsHolder.Controls.Add(new LiteralControl("cb_floor.checked = false; \r\n"));
            }
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        /// <summary>
        /// Fills sHouseType from System_ParamValue entries of type '1019', ordered by ParamValueID,
        /// showing ParamValueName with ParamValue as the value, then sRoomDetailID from every
        /// CRM_RoomDetail row, showing RoomDetailName with ID as the value.
        /// </summary>
        private void FillSelect(string PrecinctID)
        {
            string strsql = "select * from System_ParamValue where ParamTypeID in ('1019') order by ParamValueID";
            DataTable dtHouseType = new DataTable();
            COSystemLib.DataSource.Query(strsql, null, dtHouseType);
            if (dtHouseType != null && dtHouseType.Rows.Count > 0)
            {
                for (int i = 0; i < dtHouseType.Rows.Count; i++)
                {
                    string sValue = dtHouseType.Rows[i]["ParamValue"].ToString();
                    string sText = dtHouseType.Rows[i]["ParamValueName"].ToString();
                    sHouseType.Items.Add(new ListItem(sText, sValue));
                }
            }

            strsql = "select ID, RoomDetailName from CRM_RoomDetail";
            dtHouseType = new DataTable();
            COSystemLib.DataSource.Query(strsql, null, dtHouseType);
            if (dtHouseType != null && dtHouseType.Rows.Count > 0)
            {
                for (int i = 0; i < dtHouseType.Rows.Count; i++)
                {
                    string sValue = dtHouseType.Rows[i]["ID"].ToString();
                    string sText = dtHouseType.Rows[i]["RoomDetailName"].ToString();
                    sRoomDetailID.Items.Add(new ListItem(sText, sValue));
                }
            }


        }

        /// <summary>
        /// A 64-bit integer passes through unchanged; anything else becomes NULL, so the parent
        /// lookup matches no row.
        /// </summary>
        private static string SqlNumber(string value)
        {
            long number;
            return long.TryParse(value, out number) ? number.ToString() : "NULL";
        }
    }
}
