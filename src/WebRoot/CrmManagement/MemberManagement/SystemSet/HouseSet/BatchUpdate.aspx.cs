/*
 * Backs a batch-edit page for house records. Page_Load reads the house named by the HouseID query
 * value, shows its name and icon, and fills three dropdowns from the parameter and room-detail
 * tables. The browser then calls batchupdate through AjaxPro, which Page_Load registers, and sends
 * a flag and a value for each field. That call passes them on to HouseInfo.BatchUpdate and reports
 * the outcome as a string.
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
using COSystemLib.Base;

namespace WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet
{
    public class BatchUpdate : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ObjectLabel;
        protected System.Web.UI.HtmlControls.HtmlInputText sBelongFloor;
        protected System.Web.UI.HtmlControls.HtmlSelect sRoomDetailID;
        protected System.Web.UI.HtmlControls.HtmlInputText sChargeArea;
        protected System.Web.UI.HtmlControls.HtmlInputText sHelpInput;
        protected System.Web.UI.HtmlControls.HtmlTextArea sResComment;
        protected System.Web.UI.HtmlControls.HtmlSelect sHouseKind;
        protected System.Web.UI.HtmlControls.HtmlSelect sHouseType;

        protected string HouseID = string.Empty;
        protected string ImgPathPrefix = "../../../../images/CrmManagement/MemberManagement/house/";
        protected string ImgPath = "../../../../images/CrmManagement/MemberManagement/house/blank.png";

        private void Page_Load(object sender, EventArgs e)
        {
            // Registers this class with AjaxPro so the page's script can call batchupdate, which
            // is marked with AjaxMethod.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(BatchUpdate));

            string sqlText = string.Empty;
            string PrecinctID = string.Empty;

            DataTable dtTemp = new DataTable();
            HouseID = PublicFuction.CNullToStr(Request.QueryString["HouseID"]);
            long houseKey;
            // A non-numeric HouseID leaves houseKey at 0, and only the parsed number is placed
            // into the SQL text.
            long.TryParse(HouseID, out houseKey);
            sqlText = "select ResKind, ResID, ResName, ParentID, OrderID, ResIcon, ResComment, HouseName, DepartmentID from CRM_HouseInfo where ID = " + houseKey;
            DataSource.Query(sqlText, null, dtTemp);
            // Rows[0] is read directly, so the page relies on HouseID matching an existing row.
            string tagertTitle = dtTemp.Rows[0]["HouseName"].ToString();
            this.ObjectLabel.InnerText = tagertTitle;
            // The icon uses a fixed all-zero room status, so it depends only on ResKind and not on
            // any room state.
            ImgPath = ImgPathPrefix + WyglClass.House.HouseInfo.GetIcon(dtTemp.Rows[0]["ResKind"].ToString(), "0000000000");
            FillSelect(PrecinctID);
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

        /// <summary>
        /// Appends options to the three selects, so each call adds to whatever items the markup
        /// already holds.
        /// </summary>
        private void FillSelect(string PrecinctID)
        {
            #region "户型"

            // Parameter type 1019 feeds sHouseType. Each option shows ParamValueName and submits
            // ParamValue, and the options are ordered by ParamValueID.
            string sqlText = "select * from System_ParamValue where ParamTypeID in ('1019') order by ParamValueID";
            DataTable dtParamValue = new DataTable();
            DataSource.Query(sqlText, null, dtParamValue);
            if (dtParamValue != null && dtParamValue.Rows.Count > 0)
            {
                for (int i = 0; i < dtParamValue.Rows.Count; i++)
                {
                    string id = dtParamValue.Rows[i]["ParamValue"].ToString();
                    string name = dtParamValue.Rows[i]["ParamValueName"].ToString();
                    sHouseType.Items.Add(new System.Web.UI.WebControls.ListItem(name, id));
                }
            }

            #endregion

            #region "房屋类型"

            // Same pattern as above, with parameter type 1035 feeding sHouseKind.
            sqlText = "select * from System_ParamValue where ParamTypeID in ('1035') order by ParamValueID";
            dtParamValue = new DataTable();
            DataSource.Query(sqlText, null, dtParamValue);
            if (dtParamValue != null && dtParamValue.Rows.Count > 0)
            {
                for (int i = 0; i < dtParamValue.Rows.Count; i++)
                {
                    string id = dtParamValue.Rows[i]["ParamValue"].ToString();
                    string name = dtParamValue.Rows[i]["ParamValueName"].ToString();
                    sHouseKind.Items.Add(new System.Web.UI.WebControls.ListItem(name, id));
                }
            }

            #endregion

            #region "套内面积"

            // This query has no ordering clause, so the option order follows whatever the database
            // returns.
            sqlText = "select ID, RoomDetailName, ChargeArea from CRM_RoomDetail";
            dtParamValue = new DataTable();
            DataSource.Query(sqlText, null, dtParamValue);
            if (dtParamValue != null && dtParamValue.Rows.Count > 0)
            {
                for (int i = 0; i < dtParamValue.Rows.Count; i++)
                {
                    string id = dtParamValue.Rows[i]["ID"].ToString();
                    string name = dtParamValue.Rows[i]["RoomDetailName"].ToString();
                    string ChargeArea = dtParamValue.Rows[i]["ChargeArea"].ToString();

                    System.Web.UI.WebControls.ListItem listItem = new System.Web.UI.WebControls.ListItem(name, id);
                    // Each option carries the detail's ChargeArea as an attribute, so the page's
                    // script can read the area of the selected detail without another request.
                    listItem.Attributes.Add("ChargeArea", ChargeArea);

                    sRoomDetailID.Items.Add(listItem);
                }
            }

            #endregion

        }

        /// <summary>
        /// Called from the browser. Each is* argument pairs with the value after it, and all
        /// seventeen strings go to HouseInfo.BatchUpdate unchanged and in the same order.
        /// </summary>
        [AjaxPro.AjaxMethod]
        public string batchupdate(string HouseID, 
                                    string isBelongFloor,
                                    string BelongFloor,
                                    string isResKind,
                                    string ResKind,
                                    string isRoomDetailID,
                                    string RoomDetailID,
                                    string isHouseType,
                                    string HouseType,
                                    string isChargeArea,
                                    string ChargeArea,
                                    string isHelpInput,
                                    string HelpInput,
                                    string isResComment, 
                                    string ResComment,
                                    string isHouseKind,
                                    string HouseKind)
        {
            // Any exception from the update is swallowed and becomes the string "false", so the
            // caller gets no error detail; "true" only means the call returned without throwing.
            try
            {
                new WyglClass.House.HouseInfo().BatchUpdate(HouseID, isBelongFloor, BelongFloor, isResKind, ResKind, isRoomDetailID, RoomDetailID, isHouseType, HouseType, isChargeArea, ChargeArea, isHelpInput, HelpInput, isResComment, ResComment, isHouseKind, HouseKind);
                return "true";
            }
            catch
            {
                return "false";
            }
        }

        public BatchUpdate()
        {
        }
    }
}
