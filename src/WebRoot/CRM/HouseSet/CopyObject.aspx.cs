/*
 * Shows one house record as the source of a copy, looking it up by the HouseID query value to get
 * its name and status icon. Before that lookup, Regedit counts top-level house rows and ends the
 * response once the count reaches the registered maximum. DeleteObject uses the same init pattern
 * and attaches its Load handler in OnInit.
 */
using System;
using COSystemLib;
using COSystemLib.Base;
using System.Data;

namespace WebRoot.CRM.HouseSet
{
    public class CopyObject : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlInputText sDestResID;
        protected System.Web.UI.HtmlControls.HtmlInputText sDestResName;
        protected System.Web.UI.HtmlControls.HtmlGenericControl SourceObjectLabel;

        protected string HouseID = string.Empty;
        /// <summary>
        /// GetIcon returns an icon file name that is appended to this folder; ImgPath keeps the
        /// blank icon when no row matches.
        /// </summary>
        protected string ImgPathPrefix = "../../../../images/CrmManagement/MemberManagement/house/";
        protected string ImgPath = "../../../../images/CrmManagement/MemberManagement/house/blank.png";
        private void Page_Load(object sender, EventArgs e)
        {
            // Runs first, so when the limit is reached Response.End stops the request before the
            // house query runs.
            Regedit();

            string sqlText = string.Empty;
            HouseID = PublicFuction.CNullToStr(Request.QueryString["HouseID"]);
            long houseKey;
            // A missing or non-numeric HouseID leaves houseKey at 0, so the query looks up ID 0;
            // only the parsed number ever goes into the SQL text.
            long.TryParse(HouseID, out houseKey);
            // The left join keeps houses that have no room row and gives them the status
            // '0000000000'; if several room rows match, only the first is used below.
            sqlText = "select a.ResKind, a.HouseName, isnull(b.RoomStatus,'0000000000') RoomStatus \n from CRM_HouseInfo a \n left join CRM_RoomInfo b on a.ID = b.HouseID \n where a.ID = " + houseKey;

            DataTable dtTemp = new DataTable();
            DataSource.Query(sqlText, null, dtTemp);
            if (dtTemp != null && dtTemp.Rows.Count > 0)
            {
                string resKind = dtTemp.Rows[0]["ResKind"].ToString();
                string RoomStatus = dtTemp.Rows[0]["RoomStatus"].ToString();
                ImgPath = ImgPathPrefix + WyglClass.House.HouseInfo.GetIcon(resKind, RoomStatus);
                SourceObjectLabel.InnerText = dtTemp.Rows[0]["HouseName"].ToString();                
            }
        }
        private bool Regedit()
        {
            string Sql = @"select Count(*) As Count from CRM_HouseInfo where ParentID='0' ";
            DataTable dt = new DataTable();
            DataSource.Query(Sql, null, dt);
            long Pros = PublicFuction.CNullToInt64(dt.Rows[0][0]);
            COSystemLib.Ado.Register reg = new COSystemLib.Ado.Register();
            long Projects = reg.MaxProject;
            // A MaxProject of 0 applies no limit. Otherwise, with a maximum of 3, the page stops
            // once 3 rows with ParentID '0' exist.
            if (Projects != 0 && Pros >= Projects)
            {
                PublicFuction.PopMsg("您目前管理的小区数量已经达到最大的授权数，若需新增请联系我公司！");
                Response.End();
                return false;
            }
            else
            {
                return true;
            }
        }

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(Page_Load);
        }

        public CopyObject()
        {
        }
    }

    public partial class DeleteObject : BasePage
    {
        protected System.Web.UI.WebControls.PlaceHolder jsHolder;

        protected override void OnInit(EventArgs e)
        {
            // Attaches the Load handler during init, so it runs on every request, postbacks
            // included.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(Page_Load);
        }

        public DeleteObject()
        {
        }
    }

}
