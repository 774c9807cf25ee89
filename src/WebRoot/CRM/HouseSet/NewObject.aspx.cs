/*
 * Loads one record from the CRM_HouseInfo hierarchy into a form, either to edit it (HouseID in the
 * query string) or to prepare a new child under a parent (ParentID), and fills the extra precinct
 * or room fields that apply to its ResKind. Page_Load reads the record, then walks ParentID links
 * upward to build the dash-joined CombinedResID and find the top-level ancestor ID. That ancestor
 * ID feeds FillSelect. The switch on ResKind fills drop-downs and emits client script lines, and
 * only then are stored values written into those drop-downs, so an option with that value must
 * already exist. AjaxPro methods at the end let client script fetch the next order number, update
 * a room detail's charge area and run duplicate or same-precinct checks. ToSqlNumber turns every
 * numeric argument into SQL text or the literal NULL.
 */
using System.Web.UI;
using System;
using System.Data;
using System.Globalization;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Ado;
using WyglClass.House;
 

namespace WebRoot.CRM.HouseSet
{
    /// <summary>
    /// Code-behind for the house-object edit page; the field values set in Page_Load are read by
    /// the page markup when it renders.
    /// </summary>
    public class NewObject : BasePage
    {
        /// <summary>
        /// Server-side handles for controls declared in the page markup; ASP.NET binds each
        /// protected field to the element whose id matches its name, so renaming one side alone
        /// leaves the field null.
        /// </summary>
        protected HtmlInputText sResID;
        protected HtmlInputText sResName;
        protected HtmlInputText sBelongFloor;
        protected HtmlSelect sRoomDetailID;
        protected PlaceHolder jsHolder;
        protected HtmlGenericControl ObjectLabel;
        protected HtmlInputText sHelpInput;
        protected HtmlInputText sChargeArea;
        protected HtmlInputText sChargeAreaSecond;
        protected HtmlInputText sFloorSpace;
        protected HtmlInputCheckBox IsSales;
        protected HtmlInputCheckBox IsEmpty;
        protected HtmlInputCheckBox IsFitment;
        protected HtmlInputCheckBox IsMoveIn;
        protected HtmlInputCheckBox IsRent;
        protected HtmlInputCheckBox IsStop;
        protected HtmlInputText iOrderID;
        protected HtmlTextArea sResComment;
        protected HtmlSelect sDepartMentID;
        protected HtmlSelect sAppellation;
        protected HtmlSelect sProvinceID;
        protected HtmlSelect sCityID;
        protected HtmlSelect sHouseType;
        protected HtmlSelect sHouseKind;
        protected HtmlInputText sDoupBeginDate;
        protected HtmlInputText sDoupEndDate;
        protected HtmlInputText sParentName;
        protected HtmlInputHidden hidParentId;
        protected HtmlInputText P_Address;
        protected HtmlInputText P_ZipCode;
        protected HtmlInputText P_LandArea;
        protected HtmlInputText P_BuildingArea;
        protected HtmlInputText P_ContractArea;
        protected HtmlInputText P_GreenArea;
        protected HtmlInputText P_GreenRate;
        protected HtmlInputText P_SumPopulation;
        protected HtmlInputText P_SumLocal;
        protected HtmlInputText P_SumOutlander;
        protected HtmlInputText P_RectorID;
        protected HtmlInputText P_Developer;
        protected HtmlInputCheckBox IsGet;
        protected HtmlInputCheckBox IsFitmentOver;
        protected HtmlInputText P_Builder;
        protected HtmlInputText P_CanRentArea;
        protected HtmlInputText P_OwnUseArea;
        protected HtmlInputText P_OvergroundArea;
        protected HtmlInputText P_UndergroundArea;
        protected HtmlInputText P_PayChargeArea;
        protected HtmlInputText P_HouseArea;
        protected HtmlInputText P_Scope;
        protected HtmlInputText P_UndergroundParkArea;
        protected HtmlInputText P_ParkingAmount;
        protected HtmlInputText P_UndergroundParkingAmount;
        protected HtmlInputText P_OvergroundParkingAmount;
        protected HtmlInputText P_TotalHouseHolder;
        protected HtmlInputText P_FloorAreaRatio;
        protected HtmlInputText P_RealtyManagementAddress;
        protected HtmlInputText P_RealtyManagementArea;
        protected HtmlInputText P_ContractBeginDate;
        protected HtmlInputText P_ContractEndDate;
        protected HtmlInputText P_OwnerCommitteeBeginDate;
        protected HtmlInputText P_OwnerCommitteeEndDate;
        protected HtmlInputText P_Telephone;
        /// <summary>
        /// This is the only DropDownList among the inputs, so its items persist in view state
        /// across postbacks, which is why Page_Load checks for an existing value before adding one.
        /// </summary>
        protected DropDownList P_PrecinctPropertyType;
        protected HtmlInputText P_DeliveryDate;
        protected HtmlInputText P_ResidentialCost;
        protected HtmlInputText P_NonResidentialCost;
        protected HtmlInputText P_BuildingsNumber;
        protected HtmlInputText P_SetsNumber;
        protected HtmlInputText P_UndergroundParkingNonAmount;
        protected HtmlInputText P_OvergroundParkingNonAmount;
        protected HtmlTextArea P_CostInfo;
        protected HtmlInputText P_RealtyOperateRoomAddress;
        protected HtmlInputText P_RealtyOperateRoomArea;
        protected HtmlInputText P_CommunityUseRoomAddress;
        protected HtmlInputText P_CommunityUseRoomArea;
        protected HtmlInputText P_ConferenceHallAddress;
        protected HtmlInputText P_ConferenceHallArea;
        protected HtmlInputText P_DeveloperAddress;
        protected HtmlInputText P_DeveloperPostCode;
        protected HtmlInputText P_DeveloperEmail;
        protected HtmlInputText P_DeveloperProjectManager;
        protected HtmlInputText P_DeveloperCustomerServiceDept;
        protected HtmlInputText P_DeveloperEngineeringDept;
        protected HtmlInputText P_DeveloperSalesDept;
        protected HtmlInputText P_DesignerEnterprise;
        protected HtmlInputText P_DesignerContract;
        protected HtmlInputText P_SupervisorEnterprise;
        protected HtmlInputText P_SupervisorContract;
        protected HtmlInputText P_ReceiveDate;
        protected HtmlInputText P_PropertyServicesTel;
        protected HtmlInputText P_PropertyServicesFax;
        protected HtmlInputText P_PropertyServicesManagerTel;
        protected HtmlInputText P_CommunityBelong;
        protected HtmlInputText P_SubDistrictBelong;
        protected HtmlInputText P_WaterChargeMode;
        protected HtmlInputText P_powerChargeMode;
        protected HtmlInputText P_Construction1Enterprise;
        protected HtmlInputText P_Construction1Contract;
        protected HtmlInputText P_Construction2Enterprise;
        protected HtmlInputText P_Construction2Contract;
        protected HtmlInputText P_Construction3Enterprise;
        protected HtmlInputText P_Construction3Contract;
        protected HtmlInputText P_upholsterer1Enterprise;
        protected HtmlInputText P_upholsterer1Contract;
        protected HtmlInputText P_upholsterer2Enterprise;
        protected HtmlInputText P_upholsterer2Contract;
        protected HtmlInputText P_upholsterer3Enterprise;
        protected HtmlInputText P_upholsterer3Contract;
        protected HtmlInputText P_UndergroudParkingLotAmount;
        protected HtmlInputText P_GongyuChargesStandard;
        protected HtmlInputText P_BieshuChargesStandard;
        protected HtmlInputText P_PaifangChargesStandard;
        protected HtmlInputText P_CheweiChargesStandard;
        protected HtmlInputText P_ShangpuChargesStandard;
        protected HtmlInputText P_XiezilouChargesStandard;
        protected HtmlInputText P_TheoryCharges;

        /// <summary>
        /// Raw HouseID from the query string; non-empty means edit mode, and it is also the key for
        /// the precinct and room detail lookups.
        /// </summary>
        protected string HouseID = string.Empty;
        protected string HouseName = string.Empty;
        protected string ParentID = string.Empty;
        /// <summary>
        /// Read from the query string but not used anywhere else in this class.
        /// </summary>
        protected string AncestorID = string.Empty;
        /// <summary>
        /// Resource kind code that drives the switch in Page_Load; taken from the stored record
        /// when editing, or from the query string when creating under a parent.
        /// </summary>
        protected string ResKind = string.Empty;
        /// <summary>
        /// Display label for the kind, set per switch case; the default case leaves it empty.
        /// </summary>
        protected string ResTip = string.Empty;
        protected string SelfOrParentTip = string.Empty;
        /// <summary>
        /// Fallback icon path, used when ResKind matches no case that sets its own icon.
        /// </summary>
        protected string ImgPath = "../../../../images/CrmManagement/MemberManagement/house/blank.png";
        protected string ImgPathPrefix = "../../../../images/CrmManagement/MemberManagement/house/";
        /// <summary>
        /// Starts as the record's own ResID and gains each ancestor's ResID in front, joined by
        /// "-", as Page_Load walks up the tree.
        /// </summary>
        protected string CombinedResID = string.Empty;
        /// <summary>
        /// Raw RoomStatus flag string, exposed for the markup; only set when an existing room-type
        /// record has a CRM_RoomInfo row.
        /// </summary>
        protected string RoomStatus = string.Empty;
        /// <summary>
        /// Holds an inline style attribute that hides an element whenever the PageTHidden query key
        /// is present, whatever its value.
        /// </summary>
        public string PageTStyle = string.Empty;
        /// <summary>
        /// Passed through from the query string as given; "0" when the key is absent.
        /// </summary>
        protected string IsOnlyView = "0";
        /// <summary>
        /// Runs on every request, including postbacks, so each drop-down fill below happens on
        /// every load.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
            // Exposes the [AjaxPro.AjaxMethod] members of this class to client script on this
            // page.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(NewObject));

            string sql = "";
            string prjId = "";
            DataTable dt = new DataTable();
            // Any value of PageTHidden, even an empty one, counts as present; only a missing key
            // leaves the style empty.
            PageTStyle = Request.QueryString["PageTHidden"] != null ? " style=\"display:none; \" " : "";
            // CNullToStr turns a missing key into an empty string, so the Length checks below work
            // without null checks.
            HouseID = PublicFuction.CNullToStr(Request.QueryString["HouseID"]);
            ParentID = PublicFuction.CNullToStr(Request.QueryString["ParentID"]);
            AncestorID = PublicFuction.CNullToStr(Request.QueryString["AncestorID"]);
            IsOnlyView = Request.QueryString["IsOnlyView"] == null ? "0" : Request.QueryString["IsOnlyView"].ToString();

            string theHouseID = string.Empty;
            // HouseID wins over ParentID: with both given the page edits HouseID, and ResKind then
            // comes from the stored row, not the query string.
            if (HouseID.Length > 0)
            {
                theHouseID = HouseID;
            }
            else if (ParentID.Length > 0)
            {
                // When creating, the parent row is the one loaded below, so its HouseName becomes
                // the parent name shown in the form.
                theHouseID = ParentID;
                SelfOrParentTip = "父";
                ResKind = PublicFuction.CNullToStr(Request.QueryString["ResKind"]);
            }


            // Fills the precinct property-type list from a system parameter set before any stored
            // value is selected at the end of the precinct block; FindByValue skips values already
            // present, which keeps view-state items from doubling on postback.
            SystemParamType wuye_paramTypeView = new SystemParamType();
            SystemParamValue wuye_spvView = wuye_paramTypeView.getValues("30150510");
            foreach (DataRow dr in wuye_spvView.Data.Tables[0].Rows)
            {
                string paramValue = dr["ParamValue"].ToString();
                string paramValueName = dr["ParamValueName"].ToString();
                if (P_PrecinctPropertyType.Items.FindByValue(paramValue) == null)
                {
                    P_PrecinctPropertyType.Items.Add(new ListItem(paramValueName, paramValue));
                }
            }


            // With neither HouseID nor ParentID, theHouseID is empty and ToSqlNumber yields NULL,
            // so the query matches no row, the block is skipped and ResKind stays empty.
            sql = "select ResKind, ResID, ResName, ParentID, OrderID, ResIcon, ResComment, HouseName, DepartmentID from CRM_HouseInfo where ID = " + ToSqlNumber(theHouseID);
            dt = new DataTable();
            DataSource.Query(sql, null, dt);

            if (dt != null && dt.Rows.Count > 0)
            {
                string pid = dt.Rows[0]["ParentID"].ToString();
                string resID = dt.Rows[0]["ResID"].ToString();
                string resName = dt.Rows[0]["ResName"].ToString();
                HouseName = dt.Rows[0]["HouseName"].ToString();
                // Edit mode copies the record's own fields into the form; create mode only
                // proposes the next order number under the parent.
                if (HouseID.Length > 0)
                {
                    sResID.Value = resID;
                    sResName.Value = resName;
                    iOrderID.Value = dt.Rows[0]["OrderID"].ToString();
                    ResKind = dt.Rows[0]["ResKind"].ToString();
                    sResComment.Value = dt.Rows[0]["ResComment"].ToString();
                }
                else
                {
                    // The order number comes from HouseInfo.GetMaxOrderID for the parent, the same
                    // call the GetMaxOrderID Ajax method makes.
                    iOrderID.Value = new HouseInfo().GetMaxOrderID(theHouseID);
                }

                CombinedResID = resID;
                // The label always shows the loaded row's name, which in create mode is the
                // parent's name.
                ObjectLabel.InnerText = dt.Rows[0]["HouseName"].ToString();
                // In edit mode the hidden parent id is the record's own ParentID; in create mode
                // it is the loaded row itself, since the new object goes under it.
                if (theHouseID == HouseID)
                {
                    hidParentId.Value = pid;
                }
                else if (theHouseID == ParentID)
                {

                    hidParentId.Value = theHouseID;
                    sParentName.Value = dt.Rows[0]["HouseName"].ToString();
                }

                // Walks up the tree until a ParentID of "0" or a missing row. For a room with
                // ResID 0101 under unit 2, building 3 and precinct A, CombinedResID ends as
                // "A-3-2-0101" and prjId as the precinct's ID; if the loaded row is already
                // top-level the loop never runs and prjId stays empty.
                int count = 1;
                while (!pid.Equals("0"))
                {
                    dt = new DataTable();
                    sql = "select ID, ResID, ResName,ParentID,HouseName from CRM_HouseInfo where ID = " + pid;
                    DataSource.Query(sql, null, dt);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        CombinedResID = dt.Rows[0]["ResID"].ToString() + "-" + CombinedResID;
                        pid = dt.Rows[0]["ParentID"].ToString();
                        prjId = dt.Rows[0]["ID"].ToString();
                        // count is 1 only on the first step, the direct parent, so in edit mode
                        // the parent name shown is the immediate parent, not a higher ancestor.
                        if (theHouseID == HouseID && count == 1)
                        {
                            sParentName.Value = dt.Rows[0]["HouseName"].ToString();
                        }
                        count++;
                    }
                    else
                    {
                        // A ParentID that points at no row ends the walk, leaving CombinedResID
                        // with only the ancestors found so far.
                        break;
                    }
                }

            }

            // Each case sets the tip label and icon; room-like kinds also fill the room drop-downs
            // with the top-level ancestor ID and emit script that unhides the room section.
            switch (ResKind)
            {
                case "1"://小区
                    //注册是否还能创建小区
                    if (string.IsNullOrEmpty(HouseID))
                    {
                        // If the quota is reached, Regedit shows a message and ends the response,
                        // so nothing after this call runs for that request.
                        Regedit();
                    }
                    ResTip = "项目（小区）";
                    ImgPath = ImgPathPrefix + "precinct.gif";
                    // The parameterless overload fills the department list, which must happen
                    // before its stored value is assigned in the precinct block below.
                    FillSelect();
                    // Each LiteralControl is raw script text placed in jsHolder; it sets display
                    // to '' on the named client elements so precinct-only parts of the form become
                    // visible.
                    jsHolder.Controls.Add(new LiteralControl("precinctList.style.display = ''; \r\n"));
                    jsHolder.Controls.Add(new LiteralControl("precinctLine.style.display = ''; \r\n"));
                    break;
                case "2"://组团
                    ResTip = "组团";
                    ImgPath = ImgPathPrefix + "blocking.gif";
                    break;
                case "3"://大楼
                    ResTip = "大楼";
                    ImgPath = ImgPathPrefix + "building.gif";
                    break;
                case "4"://单元
                    ResTip = "单元";
                    ImgPath = ImgPathPrefix + "floor.gif";
                    break;
                case "5"://房间
                    ResTip = "房间";
                    ImgPath = ImgPathPrefix + "room.gif";
                    // FillSelect with prjId fills house type and kind; the room detail list is
                    // filled only when an ancestor was found, so prjId is non-empty.
                    FillSelect(prjId);
                    jsHolder.Controls.Add(new LiteralControl("roomContainer.style.display = ''; \r\n"));
                    break;
                case "6"://别墅
                    ResTip = "别墅";
                    ImgPath = ImgPathPrefix + "room.gif";
                    FillSelect(prjId);
                    jsHolder.Controls.Add(new LiteralControl("roomContainer.style.display = ''; \r\n"));
                    break;
                case "7"://排屋
                    ResTip = "排屋";
                    ImgPath = ImgPathPrefix + "room.gif";
                    FillSelect(prjId);
                    jsHolder.Controls.Add(new LiteralControl("roomContainer.style.display = ''; \r\n"));
                    break;
                case "8"://储藏室
                    ResTip = "储藏室";
                    ImgPath = ImgPathPrefix + "room.gif";
                    FillSelect(prjId);
                    jsHolder.Controls.Add(new LiteralControl("roomContainer.style.display = ''; \r\n"));
                    break;
                case "9"://车位
                    ResTip = "车位";
                    ImgPath = ImgPathPrefix + "room.gif";
                    FillSelect(prjId);
                    jsHolder.Controls.Add(new LiteralControl("roomContainer.style.display = ''; \r\n"));
                    break;
                case "10"://停车场
                    ResTip = "停车场";
                    ImgPath = ImgPathPrefix + "building.gif";
                    break;
                case "11"://车区
                    ResTip = "车区";
                    ImgPath = ImgPathPrefix + "floor.gif";
                    break;
                case "13"://自行车库	  
                    ResTip = "自行车位";
                    ImgPath = ImgPathPrefix + "room.gif";
                    FillSelect(prjId);
                    jsHolder.Controls.Add(new LiteralControl("roomContainer.style.display = ''; \r\n"));
                    break;
                case "15"://卫星收视物业地址
                    ResTip = "卫星收视物业地址";
                    ImgPath = ImgPathPrefix + "moon.gif";
                    break;
                case "o"://其它管理对象
                    ResTip = "其它管理对象";
                    ImgPath = ImgPathPrefix + "other.gif";
                    FillSelect(prjId);
                    jsHolder.Controls.Add(new LiteralControl("roomContainer.style.display = ''; \r\n"));
                    break;
                default:
                    ResTip = "";
                    break;
            }

            // The precinct detail block only runs when editing a kind "1" record; new precincts
            // keep empty inputs.
            if (HouseID.Length > 0 && ResKind.Equals("1"))
            {
                //所属机构
                sDepartMentID.Value = dt.Rows[0]["DepartmentID"].ToString();

                // Style 111 formats dates as yyyy/mm/dd and replace turns that into yyyy-mm-dd;
                // the trailing underscore in each alias keeps these columns apart from the raw
                // ones returned by "*".
                sql = " select replace(convert(varchar(10),ContractBeginDate,111),'/','-') ContractBeginDate_\r\n"
                        + " ,replace(convert(varchar(10),ContractEndDate,111),'/','-') ContractEndDate_\r\n"
                        + " ,replace(convert(varchar(10),OwnerCommitteeBeginDate,111),'/','-') OwnerCommitteeBeginDate_ \r\n"
                        + " ,replace(convert(varchar(10),OwnerCommitteeEndDate ,111),'/','-') OwnerCommitteeEndDate_\r\n"
                        + " ,replace(convert(varchar(10),DeliveryDate,111),'/','-') DeliveryDate_\r\n"
                        + " , * from Wygl_Res_Precinct \r\n where HouseID =" + ToSqlNumber(HouseID);
                dt = new DataTable();
                DataSource.Query(sql, null, dt);
                // With no Wygl_Res_Precinct row the precinct inputs stay empty; CNullToStr turns
                // database nulls into empty strings for each column.
                if (dt != null && dt.Rows.Count > 0)
                {
                    P_Address.Value = PublicFuction.CNullToStr(dt.Rows[0]["Address"]);
                    P_ZipCode.Value = PublicFuction.CNullToStr(dt.Rows[0]["ZipCode"]);
                    P_LandArea.Value = PublicFuction.CNullToStr(dt.Rows[0]["LandArea"]);
                    P_BuildingArea.Value = PublicFuction.CNullToStr(dt.Rows[0]["BuildingArea"]);
                    P_GreenArea.Value = PublicFuction.CNullToStr(dt.Rows[0]["GreenArea"]);
                    P_GreenRate.Value = PublicFuction.CNullToStr(dt.Rows[0]["GreenRate"]);
                    P_SumPopulation.Value = PublicFuction.CNullToStr(dt.Rows[0]["SumPopulation"]);
                    P_SumLocal.Value = PublicFuction.CNullToStr(dt.Rows[0]["SumLocal"]);
                    P_SumOutlander.Value = PublicFuction.CNullToStr(dt.Rows[0]["SumOutlander"]);
                    P_RectorID.Value = PublicFuction.CNullToStr(dt.Rows[0]["RectorID"]);
                    P_Developer.Value = PublicFuction.CNullToStr(dt.Rows[0]["Developer"]);
                    P_Builder.Value = PublicFuction.CNullToStr(dt.Rows[0]["Builder"]);
                    P_OwnUseArea.Value = PublicFuction.CNullToStr(dt.Rows[0]["OwnUseArea"]);
                    P_CanRentArea.Value = PublicFuction.CNullToStr(dt.Rows[0]["CanRentArea"]);
                    P_OvergroundArea.Value = PublicFuction.CNullToStr(dt.Rows[0]["OvergroundArea"]);
                    P_UndergroundArea.Value = PublicFuction.CNullToStr(dt.Rows[0]["UndergroundArea"]);
                    P_PayChargeArea.Value = PublicFuction.CNullToStr(dt.Rows[0]["PayChargeArea"]);
                    P_HouseArea.Value = PublicFuction.CNullToStr(dt.Rows[0]["HouseArea"]);
                    P_Scope.Value = PublicFuction.CNullToStr(dt.Rows[0]["Scope"]);
                    P_UndergroundParkArea.Value = PublicFuction.CNullToStr(dt.Rows[0]["UndergroundParkArea"]);
                    P_ParkingAmount.Value = PublicFuction.CNullToStr(dt.Rows[0]["ParkingAmount"]);
                    P_UndergroundParkingAmount.Value = PublicFuction.CNullToStr(dt.Rows[0]["UndergroundParkingAmount"]);
                    P_OvergroundParkingAmount.Value = PublicFuction.CNullToStr(dt.Rows[0]["OvergroundParkingAmount"]);
                    P_TotalHouseHolder.Value = PublicFuction.CNullToStr(dt.Rows[0]["TotalHouseHolder"]);
                    P_FloorAreaRatio.Value = PublicFuction.CNullToStr(dt.Rows[0]["FloorAreaRatio"]);
                    P_RealtyManagementAddress.Value = PublicFuction.CNullToStr(dt.Rows[0]["RealtyManagementAddress"]);
                    P_RealtyManagementArea.Value = PublicFuction.CNullToStr(dt.Rows[0]["RealtyManagementArea"]);
                    P_ContractArea.Value = PublicFuction.CNullToStr(dt.Rows[0]["ContractArea"]);
                    P_ContractBeginDate.Value = PublicFuction.CNullToStr(dt.Rows[0]["ContractBeginDate_"]);
                    P_ContractEndDate.Value = PublicFuction.CNullToStr(dt.Rows[0]["ContractEndDate_"]);
                    P_OwnerCommitteeBeginDate.Value = PublicFuction.CNullToStr(dt.Rows[0]["OwnerCommitteeBeginDate_"]);
                    P_OwnerCommitteeEndDate.Value = PublicFuction.CNullToStr(dt.Rows[0]["OwnerCommitteeEndDate_"]);
                    P_Telephone.Value = PublicFuction.CNullToStr(dt.Rows[0]["Telephone"]);

                    P_RealtyOperateRoomAddress.Value = PublicFuction.CNullToStr(dt.Rows[0]["RealtyOperateRoomAddress"]);
                    P_RealtyOperateRoomArea.Value = PublicFuction.CNullToStr(dt.Rows[0]["RealtyOperateRoomArea"]);
                    P_CommunityUseRoomAddress.Value = PublicFuction.CNullToStr(dt.Rows[0]["CommunityUseRoomAddress"]);
                    P_CommunityUseRoomArea.Value = PublicFuction.CNullToStr(dt.Rows[0]["CommunityUseRoomArea"]);
                    P_ConferenceHallAddress.Value = PublicFuction.CNullToStr(dt.Rows[0]["ConferenceHallAddress"]);
                    P_ConferenceHallArea.Value = PublicFuction.CNullToStr(dt.Rows[0]["ConferenceHallArea"]);
                    P_DeveloperAddress.Value = PublicFuction.CNullToStr(dt.Rows[0]["DeveloperAddress"]);
                    P_DeveloperPostCode.Value = PublicFuction.CNullToStr(dt.Rows[0]["DeveloperPostCode"]);
                    P_DeveloperEmail.Value = PublicFuction.CNullToStr(dt.Rows[0]["DeveloperEmail"]);
                    P_DeveloperProjectManager.Value = PublicFuction.CNullToStr(dt.Rows[0]["DeveloperProjectManager"]);
                    P_DeveloperCustomerServiceDept.Value = PublicFuction.CNullToStr(dt.Rows[0]["DeveloperCustomerServiceDept"]);
                    P_DeveloperEngineeringDept.Value = PublicFuction.CNullToStr(dt.Rows[0]["DeveloperEngineeringDept"]);
                    P_DeveloperSalesDept.Value = PublicFuction.CNullToStr(dt.Rows[0]["DeveloperSalesDept"]);
                    P_DesignerEnterprise.Value = PublicFuction.CNullToStr(dt.Rows[0]["DesignerEnterprise"]);
                    P_DesignerContract.Value = PublicFuction.CNullToStr(dt.Rows[0]["DesignerContract"]);
                    P_SupervisorEnterprise.Value = PublicFuction.CNullToStr(dt.Rows[0]["SupervisorEnterprise"]);
                    P_SupervisorContract.Value = PublicFuction.CNullToStr(dt.Rows[0]["SupervisorContract"]);
                    // ReceiveDate is not preformatted in the SQL, so it is formatted here through
                    // CNullToDate with an explicit pattern.
                    P_ReceiveDate.Value = PublicFuction.CNullToDate(dt.Rows[0]["ReceiveDate"], "yyyy-MM-dd");
                    P_PropertyServicesTel.Value = PublicFuction.CNullToStr(dt.Rows[0]["PropertyServicesTel"]);
                    P_PropertyServicesFax.Value = PublicFuction.CNullToStr(dt.Rows[0]["PropertyServicesFax"]);
                    P_PropertyServicesManagerTel.Value = PublicFuction.CNullToStr(dt.Rows[0]["PropertyServicesManagerTel"]);
                    P_CommunityBelong.Value = PublicFuction.CNullToStr(dt.Rows[0]["CommunityBelong"]);
                    P_SubDistrictBelong.Value = PublicFuction.CNullToStr(dt.Rows[0]["SubDistrictBelong"]);
                    P_WaterChargeMode.Value = PublicFuction.CNullToStr(dt.Rows[0]["WaterChargeMode"]);
                    P_powerChargeMode.Value = PublicFuction.CNullToStr(dt.Rows[0]["powerChargeMode"]);
                    P_Construction1Enterprise.Value = PublicFuction.CNullToStr(dt.Rows[0]["Construction1Enterprise"]);
                    P_Construction1Contract.Value = PublicFuction.CNullToStr(dt.Rows[0]["Construction1Contract"]);
                    P_Construction2Enterprise.Value = PublicFuction.CNullToStr(dt.Rows[0]["Construction2Enterprise"]);
                    P_Construction2Contract.Value = PublicFuction.CNullToStr(dt.Rows[0]["Construction2Contract"]);
                    P_Construction3Enterprise.Value = PublicFuction.CNullToStr(dt.Rows[0]["Construction3Enterprise"]);
                    P_Construction3Contract.Value = PublicFuction.CNullToStr(dt.Rows[0]["Construction3Contract"]);
                    P_upholsterer1Enterprise.Value = PublicFuction.CNullToStr(dt.Rows[0]["upholsterer1Enterprise"]);
                    P_upholsterer1Contract.Value = PublicFuction.CNullToStr(dt.Rows[0]["upholsterer1Contract"]);
                    P_upholsterer2Enterprise.Value = PublicFuction.CNullToStr(dt.Rows[0]["upholsterer2Enterprise"]);
                    P_upholsterer2Contract.Value = PublicFuction.CNullToStr(dt.Rows[0]["upholsterer2Contract"]);
                    P_upholsterer3Enterprise.Value = PublicFuction.CNullToStr(dt.Rows[0]["upholsterer3Enterprise"]);
                    P_upholsterer3Contract.Value = PublicFuction.CNullToStr(dt.Rows[0]["upholsterer3Contract"]);
                    P_UndergroudParkingLotAmount.Value = PublicFuction.CNullToStr(dt.Rows[0]["UndergroudParkingLotAmount"]);
                    P_GongyuChargesStandard.Value = PublicFuction.CNullToStr(dt.Rows[0]["GongyuChargesStandard"]);
                    P_BieshuChargesStandard.Value = PublicFuction.CNullToStr(dt.Rows[0]["BieshuChargesStandard"]);
                    P_PaifangChargesStandard.Value = PublicFuction.CNullToStr(dt.Rows[0]["PaifangChargesStandard"]);
                    P_CheweiChargesStandard.Value = PublicFuction.CNullToStr(dt.Rows[0]["CheweiChargesStandard"]);
                    P_ShangpuChargesStandard.Value = PublicFuction.CNullToStr(dt.Rows[0]["ShangpuChargesStandard"]);
                    P_XiezilouChargesStandard.Value = PublicFuction.CNullToStr(dt.Rows[0]["XiezilouChargesStandard"]);
                    P_TheoryCharges.Value = PublicFuction.CNullToStr(dt.Rows[0]["TheoryCharges"]);

                    // Selects the stored property type only when it exists among the parameter
                    // values added earlier; an unknown value leaves the default selection.
                    string PropertyType = PublicFuction.CNullToStr(dt.Rows[0]["PropertyType"]);
                    ListItem li = P_PrecinctPropertyType.Items.FindByValue(PropertyType);
                    if (li != null)
                    {
                        li.Selected = true;
                    }
                    P_DeliveryDate.Value = PublicFuction.CNullToStr(dt.Rows[0]["DeliveryDate_"]);
                    P_ResidentialCost.Value = PublicFuction.CNullToStr(dt.Rows[0]["ResidentialCost"]);
                    P_NonResidentialCost.Value = PublicFuction.CNullToStr(dt.Rows[0]["NonResidentialCost"]);
                    // CostInfo is stored with "@" between lines, so "a@b" is shown in the text
                    // area as two lines.
                    P_CostInfo.Value = PublicFuction.CNullToStr(dt.Rows[0]["CostInfo"]).Replace("@", "\r\n");
                    P_BuildingsNumber.Value = PublicFuction.CNullToStr(dt.Rows[0]["BuildingsNumber"]);
                    P_SetsNumber.Value = PublicFuction.CNullToStr(dt.Rows[0]["SetsNumber"]);
                    P_UndergroundParkingNonAmount.Value = PublicFuction.CNullToStr(dt.Rows[0]["UndergroundParkingNonAmount"]);
                    P_OvergroundParkingNonAmount.Value = PublicFuction.CNullToStr(dt.Rows[0]["OvergroundParkingNonAmount"]);
                }
            }

            // Room detail fields apply only when editing one of the room-like kinds listed here;
            // kind "o" also fills the room drop-downs above but is not in this list, so it goes to
            // the else branch.
            if (HouseID.Length > 0 && (ResKind.Equals("5") || ResKind.Equals("6") || ResKind.Equals("7") || ResKind.Equals("8") || ResKind.Equals("9") || ResKind.Equals("13")))
            {
                sql = "select * from CRM_RoomInfo where HouseID = " + ToSqlNumber(HouseID);
                dt = new DataTable();
                DataSource.Query(sql, null, dt);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // These assignments come after the switch filled sRoomDetailID, sHouseType and
                    // sHouseKind, so an HtmlSelect can only match the stored value against options
                    // already added.
                    sBelongFloor.Value = dt.Rows[0]["BelongFloor"].ToString();
                    sRoomDetailID.Value = dt.Rows[0]["RoomDetailID"].ToString();
                    sChargeArea.Value = dt.Rows[0]["ChargeArea"].ToString();
                    sChargeAreaSecond.Value = dt.Rows[0]["ChargeAreaSecond"].ToString();
                    sFloorSpace.Value = dt.Rows[0]["FloorSpace"].ToString();
                    sHouseType.Value = dt.Rows[0]["HouseType"].ToString();
                    sHouseKind.Value = dt.Rows[0]["HouseKind"].ToString();
                    sHelpInput.Value = dt.Rows[0]["HelpInput"].ToString();
                    // A database null turns into "" through ToString, so the date is formatted
                    // only when something is stored; otherwise the input stays empty.
                    sDoupBeginDate.Value = !dt.Rows[0]["DoupBeginDate"].ToString().Equals("") ? PublicFuction.CNullToDate(dt.Rows[0]["DoupBeginDate"]).ToString("yyyy-MM-dd") : "";
                    sDoupEndDate.Value = !dt.Rows[0]["DoupEndDate"].ToString().Equals("") ? PublicFuction.CNullToDate(dt.Rows[0]["DoupEndDate"]).ToString("yyyy-MM-dd") : "";
                    RoomStatus = dt.Rows[0]["RoomStatus"].ToString();
                    // RoomStatus is read as fixed positions of single-character flags and must be
                    // at least six characters, or Substring throws. For "110010": position 0 is 1
                    // so IsSales is checked; IsGet needs position 1 to be 0, so it is not; IsEmpty
                    // fails because position 4 is 1; IsFitment and IsFitmentOver check position 2
                    // for 1 or 2, both off; IsMoveIn is off, IsRent is on and IsStop is off.
                    IsSales.Checked = dt.Rows[0]["RoomStatus"].ToString().Substring(0, 1) == "0" ? false : true;
                    IsGet.Checked = dt.Rows[0]["RoomStatus"].ToString().Substring(0, 1) == "1" && dt.Rows[0]["RoomStatus"].ToString().Substring(1, 1) == "0" ? true : false;
                    IsEmpty.Checked = dt.Rows[0]["RoomStatus"].ToString().Substring(1, 1) == "1" &&
                                      dt.Rows[0]["RoomStatus"].ToString().Substring(2, 1) == "0" && dt.Rows[0]["RoomStatus"].ToString().Substring(3, 1) == "0" &&
                                      dt.Rows[0]["RoomStatus"].ToString().Substring(4, 1) == "0" ? true : false;
                    IsFitment.Checked = dt.Rows[0]["RoomStatus"].ToString().Substring(2, 1) == "1" ? true : false;
                    IsFitmentOver.Checked = dt.Rows[0]["RoomStatus"].ToString().Substring(2, 1) == "2" ? true : false;
                    IsMoveIn.Checked = dt.Rows[0]["RoomStatus"].ToString().Substring(3, 1) == "0" ? false : true;
                    IsRent.Checked = dt.Rows[0]["RoomStatus"].ToString().Substring(4, 1) == "0" ? false : true;
                    IsStop.Checked = dt.Rows[0]["RoomStatus"].ToString().Substring(5, 1) == "0" ? false : true;
                }
            }
            else
            {
                // New objects and non-room kinds get the dash-joined ancestor path as the help
                // input; an existing room with no CRM_RoomInfo row gets no value at all.
                sHelpInput.Value = CombinedResID;
            }
        }

        #region 自定义方法

        /// <summary>
        /// 编辑或新增时绑定下拉列表
        /// </summary>
        private void FillSelect(string PrecinctID)
        {
            //户型(房间) sHouseType
            string strSQL = "select * from System_ParamValue where ParamTypeID in ('1019') order by ParamValueID";
            // Each option's text is ParamValueName and its value is ParamValue, in ParamValueID
            // order; items are appended without clearing, which assumes one call per request.
            DataTable dt = new DataTable();
            DataSource.Query(strSQL, null, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string value = dt.Rows[i]["ParamValue"].ToString();
                    string name = dt.Rows[i]["ParamValueName"].ToString();
                    sHouseType.Items.Add(new ListItem(name, value));
                }
            }

            //房间性质 sHouseKind
            strSQL = "select * from System_ParamValue where ParamTypeID in ('1035') order by ParamValueID";
            dt = new DataTable();
            DataSource.Query(strSQL, null, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string value = dt.Rows[i]["ParamValue"].ToString();
                    string name = dt.Rows[i]["ParamValueName"].ToString();
                    sHouseKind.Items.Add(new ListItem(name, value));
                }
            }

            //测算面积 sRoomDetailID
            if (PrecinctID.Length > 0)
            {
                // This query does not filter by PrecinctID; the argument only decides whether the
                // list is filled at all.
                strSQL = "select ID, RoomDetailName, ChargeArea from CRM_RoomDetail";
                dt = new DataTable();
                DataSource.Query(strSQL, null, dt);
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        string value = dt.Rows[i]["ID"].ToString();
                        string name = dt.Rows[i]["RoomDetailName"].ToString();
                        string chargearea = dt.Rows[i]["ChargeArea"].ToString();
                        ListItem li = new ListItem(name, value);
                        // Each option carries its charge area as an extra HTML attribute, so
                        // client script can read it when the selection changes without calling the
                        // server.
                        li.Attributes.Add("ChargeArea", chargearea);
                        sRoomDetailID.Items.Add(li);
                    }
                }
            }
        }

        /// <summary>
        /// 绑定机构下拉列表 arg[0] = 机构ID;arg[1] = 机构名称 
        /// </summary>
        private void FillSelect()
        {
            // Department options use the organisation ID as value and DepartmentName as text, in
            // the order queryOrganization returns them.
            SystemDepartment myDept = new SystemDepartment();
            var dt = myDept.queryOrganization();

            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i != dt.Rows.Count; ++i)
                {
                    string value = dt.Rows[i]["ID"].ToString();
                    string name = dt.Rows[i]["DepartmentName"].ToString();
                    ListItem li = new ListItem(name, value);
                    sDepartMentID.Items.Add(li);
                }
            }
        }

        /// <summary>
        /// 注册 是否 还能新增
        /// </summary>
        private bool Regedit()
        {
            // Counts top-level records, those with ParentID '0', as the current number of managed
            // precincts; the COUNT query always returns exactly one row.
            string strSQL = "select Count(*) As Count from CRM_HouseInfo where ParentID='0' ";
            DataTable dt = new DataTable();
            DataSource.Query(strSQL, null, dt);
            long CurrentProjectCount = PublicFuction.CNullToInt64(dt.Rows[0][0]);
            long MaxProjectCount = new Register().MaxProject;
            // A MaxProject of 0 means no limit. With a limit of 5 and 5 existing precincts, 5 >= 5
            // blocks creation.
            if (MaxProjectCount != 0 && CurrentProjectCount >= MaxProjectCount)
            {
                PublicFuction.PopMsg("您目前管理的小区数量已经达到最大的授权数，若需新增请联系我公司！");
                // Response.End stops the request, so the return false below is normally never
                // reached and the caller does not read the result.
                Response.End();
                return false;
            }
            return true;
        }

        /// <summary>
        /// 数字参数校验，非数字时返回 NULL
        /// </summary>
        private static string ToSqlNumber(string value)
        {
            // NumberStyles.Number allows signs, decimals and thousands separators under invariant
            // culture, so "1,000" becomes "1000" and " 12 " becomes "12", while "abc" or ""
            // becomes NULL, which matches no row in an equality test.
            decimal number;
            return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number)
                ? number.ToString(CultureInfo.InvariantCulture)
                : "NULL";
        }
        #endregion

        #region WebForm 设计器生成的代码
        /// <summary>
        /// InitializeComponent attaches Page_Load before base.OnInit runs, so the handler is in
        /// place when the Load event fires.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        [AjaxPro.AjaxMethod]
        public string GetMaxOrderID(string ParentID)
        {
            // Same lookup Page_Load uses in create mode, for client script that needs a fresh
            // order number after the parent is changed.
            return new HouseInfo().GetMaxOrderID(ParentID);
        }

        [AjaxPro.AjaxMethod]
        public string UpdateRoomDetail(string ID, string NewChargeArea)
        {
            // Non-numeric input becomes NULL: a bad ID matches no row, while a bad charge area
            // with a valid ID writes NULL to that row.
            string strSQL = "UPDATE CRM_RoomDetail SET ChargeArea=" + ToSqlNumber(NewChargeArea) + " WHERE ID=" + ToSqlNumber(ID);
            DataSource.Execute(strSQL, null);
            // Always returns an empty string; failures inside Execute are not turned into a return
            // value.
            return "";
        }

        [AjaxPro.AjaxMethod]
        public int InSamePrecinct(string houseID, string otherHouseID)
        {
            // Returns 1 or 0 in place of the bool so client script gets a number.
            return new WyglClass.House.HouseInfo().IsSamePrecinct(houseID, otherHouseID) ? 1 : 0;
        }

        [AjaxPro.AjaxMethod]
        public int HaveSameChild(string parentID, string houseID)
        {
            DataTable dt = new DataTable();
            // Self-join that finds children of parentID whose ResID and ResName both equal those
            // of houseID; if houseID is itself a child of parentID it matches itself, so the
            // result is then at least 1.
            string sqlHaveSameChild = "select 1 from 	CRM_HouseInfo a , CRM_HouseInfo b   where a.ParentID=" + ToSqlNumber(parentID) + "  and b.ID=" + ToSqlNumber(houseID) + " and a.ResID=b.ResID and a.ResName=b.ResName";
            DataSource.Query(sqlHaveSameChild, null, dt);
            // Returns the number of matching rows, not a flag, so 0 means no child of parentID has
            // that ResID and ResName pair.
            return dt.Rows.Count;
        }
    }
}
