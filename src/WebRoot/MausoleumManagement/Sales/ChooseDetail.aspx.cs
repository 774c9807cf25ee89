/*
 * Backs the plot-choosing page. On the first request it fills the customer and user dropdowns from
 * parameter tables, fills the precinct list, and turns three permission checks into "1"/"0" flags
 * that the page markup reads. On every request it registers this class and three others with
 * AjaxPro, so client script can call their AjaxMethod members. The Ajax methods here build
 * radio-button HTML for the room patterns of a house, pre-checking the pattern stored on a
 * negotiation, and look up house ids by an id. Every Ajax result is passed through JScript escape,
 * so the caller must unescape it.
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;
using AjaxPro;
using LmglClass.Sales;
using LmglClass.House;
using COSystemLib;
using COSystemLib.Base;
using System.Data;

namespace WebRoot.MausoleumManagement.Sales
{
    public class ChooseDetail : BasePage
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        /// <summary>
        /// Filled in BindControl from HouseInfo.GetManagePrecinct, with each option's text taken
        /// from ResName and its value from ID.
        /// </summary>
        protected HtmlSelect PrecinctID;
        protected HtmlSelect CustomerSource;
        protected HtmlSelect cIDType;
        protected HtmlSelect cGender;
        protected HtmlSelect cCountryID;
        protected HtmlSelect cProvinceID;
        protected HtmlSelect cCityID;
        protected HtmlSelect cAreaID;
        protected HtmlSelect cCareer;
        protected HtmlSelect cFamilyIncome;
        protected HtmlSelect cEducation;
        protected HtmlSelect cuIDType;
        protected HtmlSelect cuGender;
        protected HtmlSelect cuCountryID;
        protected HtmlSelect cuProvinceID;
        protected HtmlSelect cuCityID;
        protected HtmlSelect cuAreaID;
        protected HtmlSelect cuCareer;
        protected HtmlSelect cuFamilyIncome;
        protected HtmlSelect cuEducation;
        protected HtmlSelect cuTombUseType;
        protected HtmlSelect cuIsCenotaph;
        protected HtmlSelect cuRelation;

        /// <summary>
        /// Set on every request, postbacks included, in yyyy-MM-dd form.
        /// </summary>
        protected string CurrDate = string.Empty;
        protected string UserID = string.Empty;
        protected string UserName = string.Empty;

        /// <summary>
        /// These three flags hold "1" or "0" for the markup to test. They are assigned only on the
        /// first request, so on a postback they stay empty.
        /// </summary>
        protected string btnObligate = string.Empty;
        protected string btnReserve = string.Empty;
        protected string btnBuy = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration runs on every request, so the client proxies for all four types are
            // emitted even on postbacks.
            Utility.RegisterTypeForAjax(typeof(ChooseDetail));
            Utility.RegisterTypeForAjax(typeof(PreChooseDetail));
            Utility.RegisterTypeForAjax(typeof(TombBuyDetail));
            Utility.RegisterTypeForAjax(typeof(NegotiationDetail));

            CurrDate = DateTime.Now.ToString("yyyy-MM-dd");
            // Both session keys must be present; if either is missing, ToString on null throws
            // before any binding runs.
            UserID = HttpContext.Current.Session["UserID"].ToString();
            UserName = HttpContext.Current.Session["UserName"].ToString();
            // Binding and permission checks run only on the first request.
            if (!IsPostBack)
            {
                BindControl();
                AccessControl();
            }
        }

        /// <summary>
        /// 根据用户权限显示可以操作的按钮
        /// </summary>
        private void AccessControl()
        {
            // Each AuthorizationNoMsg is built from a menu code, and only its Add property is used
            // below.
            COSystemLib.Base.AuthorizationNoMsg aAuth = new COSystemLib.Base.AuthorizationNoMsg("201512");
            COSystemLib.Base.AuthorizationNoMsg bAuth = new COSystemLib.Base.AuthorizationNoMsg("201515");
            COSystemLib.Base.AuthorizationNoMsg sAuth = new COSystemLib.Base.AuthorizationNoMsg("201520"); // 销售墓穴
            //意向
            btnObligate = aAuth.Add ? "1" : "0";
            //预留
            btnReserve = bAuth.Add ? "1" : "0";
            //销售
            btnBuy = sAuth.Add ? "1" : "0";
        }

        /// <summary>
        /// Each call runs its query and adds one option per row, using the first named column as
        /// text and the second as value. The c-prefixed (customer) and cu-prefixed (user) selects
        /// are bound from the same parameter types, so their option lists match.
        /// </summary>
        private void BindControl()
        {
            new BindData().BindDataForHtml(CustomerSource, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20150515' ");//客户来源
            new BindData().BindDataForHtml(cIDType, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100505' ");//证照类型
            new BindData().BindDataForHtml(cCountryID, "AreaName", "AreaCode", "select * from System_Area where ParentAreaCode = '0000' ");//国家
            new BindData().BindDataForHtml(cCareer, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100515' ");//职业
            new BindData().BindDataForHtml(cFamilyIncome, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100510' ");//家庭收入
            new BindData().BindDataForHtml(cEducation, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100520' ");//学历

            new BindData().BindDataForHtml(cuIDType, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100505' ");//证照类型
            new BindData().BindDataForHtml(cuCountryID, "AreaName", "AreaCode", "select * from System_Area where ParentAreaCode = '0000' ");//国家
            new BindData().BindDataForHtml(cuCareer, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100515' ");//职业
            new BindData().BindDataForHtml(cuFamilyIncome, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100510' ");//家庭收入
            new BindData().BindDataForHtml(cuEducation, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100520' ");//学历
            new BindData().BindDataForHtml(cuTombUseType, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100525' ");//墓穴用途
            new BindData().BindDataForHtml(cuRelation, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100530' ");//与登记人关系  

            DataTable dt = new HouseInfo().GetManagePrecinct();
            // When the method returns null or no rows, PrecinctID keeps only the options declared
            // in the markup.
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string NID = dt.Rows[i]["ID"].ToString();
                    string ResName = dt.Rows[i]["ResName"].ToString();

                    ListItem li = new ListItem(ResName, NID);

                    PrecinctID.Items.Add(li);
                }
            }


        }


        /// <summary>
        /// Builds one radio button, name label, red price label and remark label per room pattern
        /// of the house. When a negotiation id is given, the pattern recorded for that negotiation
        /// and house is the one checked.
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetRoomPatternList(string HouseID, string NegotiationID)
        {

            StringBuilder builder1 = new StringBuilder();

            System.Data.DataTable dt = new System.Data.DataTable();

            dt = new HouseInfo().GetRoomPattern(HouseID);

            string RoomPatternID = "0";

            LmglClass.Sales.Choose pb = new LmglClass.Sales.Choose();
            // A null or "0" NegotiationID skips the lookup, so RoomPatternID stays "0" and no row
            // is checked unless a pattern's own id is "0".
            if (NegotiationID != "0" && NegotiationID != null)
            {
                System.Collections.Hashtable ht = pb.ChooseGetRoomPatternPriceInfo(NegotiationID, HouseID);
                // CNullToStr turns a missing key into a string, so a negotiation without a
                // recorded pattern simply matches nothing.
                RoomPatternID = COSystemLib.Base.PublicFuction.CNullToStr(ht["RoomPatternID"]);
            }

            if (dt.Rows.Count > 0)
            {
                string RoomPatternList = String.Empty;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // For example, pattern name "A" with GraveNumName "2" yields the label text
                    // "A(2)".
                    RoomPatternList = dt.Rows[i]["RoomPatternName"].ToString() + "(" + dt.Rows[i]["GraveNumName"].ToString() + ")";

                    string checkedcontent = "";

                    if (RoomPatternID == dt.Rows[i]["RoomPatternID"].ToString())
                    {
                        checkedcontent = "checked";
                    }

                    // The id is rdoRoomPattern_{HouseID}_{PatternID} and the name is
                    // rdoRoomPattern{HouseID}. Grouping by house lets radios for several houses
                    // coexist on one page, each group allowing one choice. The price label reuses
                    // the same HouseID_PatternID suffix, so script can find a selected pattern's
                    // price.
                    builder1.Append("<input id=\"rdoRoomPattern_" + HouseID + "_" + dt.Rows[i]["RoomPatternID"].ToString() + @""" "
                         + checkedcontent + @" type=""radio"" name=""rdoRoomPattern" + HouseID + @""" value=""" + dt.Rows[i]["RoomPatternID"].ToString() + @"""   />");

                    builder1.Append("<label>" + RoomPatternList + @"，价格：</label>");

                    builder1.Append("<label id=\"lblRoomPatternPrice_" + HouseID + "_" + dt.Rows[i]["RoomPatternID"].ToString() + "\" style=\"color:red;\">" + dt.Rows[i]["TombPrice"].ToString() + @"</label> 元");

                    builder1.Append("<label>，" + dt.Rows[i]["Remark"].ToString() + "</label>");

                    // A <br> goes between rows but not after the last one.
                    if (i != dt.Rows.Count - 1)
                    {
                        builder1.Append("<br>");
                    }
                }
            }

            // An empty pattern table yields an escaped empty string.
            return Microsoft.JScript.GlobalObject.escape(builder1.ToString());

        }

        /// <summary>
        /// Produces the same markup as GetRoomPatternList. A row is also checked when its id equals
        /// SeletedPatternID, so both the negotiation's pattern and the given id can mark rows.
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetRoomPatternList2(string HouseID, string NegotiationID, string SeletedPatternID)
        {

            StringBuilder builder1 = new StringBuilder();

            System.Data.DataTable dt = new System.Data.DataTable();

            dt = new HouseInfo().GetRoomPattern(HouseID);

            string RoomPatternID = "0";

            LmglClass.Sales.Choose pb = new LmglClass.Sales.Choose();
            if (NegotiationID != "0" && NegotiationID != null)
            {
                System.Collections.Hashtable ht = pb.ChooseGetRoomPatternPriceInfo(NegotiationID, HouseID);
                RoomPatternID = COSystemLib.Base.PublicFuction.CNullToStr(ht["RoomPatternID"]);
            }

            if (dt.Rows.Count > 0)
            {
                string RoomPatternList = String.Empty;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    RoomPatternList = dt.Rows[i]["RoomPatternName"].ToString() + "(" + dt.Rows[i]["GraveNumName"].ToString() + ")";

                    string checkedcontent = "";

                    if (RoomPatternID == dt.Rows[i]["RoomPatternID"].ToString())
                    {
                        checkedcontent = "checked";
                    }
                    // This test runs after the negotiation match and sets the same attribute, so
                    // it adds a check rather than replacing one.
                    if (SeletedPatternID == dt.Rows[i]["RoomPatternID"].ToString())
                    {
                        checkedcontent = "checked";
                    }

                    builder1.Append("<input id=\"rdoRoomPattern_" + HouseID + "_" + dt.Rows[i]["RoomPatternID"].ToString() + @""" "
                         + checkedcontent + @" type=""radio"" name=""rdoRoomPattern" + HouseID + @""" value=""" + dt.Rows[i]["RoomPatternID"].ToString() + @"""   />");

                    builder1.Append("<label>" + RoomPatternList + @"，价格：</label>");

                    builder1.Append("<label id=\"lblRoomPatternPrice_" + HouseID + "_" + dt.Rows[i]["RoomPatternID"].ToString() + "\" style=\"color:red;\">" + dt.Rows[i]["TombPrice"].ToString() + @"</label> 元");

                    builder1.Append("<label>，" + dt.Rows[i]["Remark"].ToString() + "</label>");

                    if (i != dt.Rows.Count - 1)
                    {
                        builder1.Append("<br>");
                    }
                }
            }

            return Microsoft.JScript.GlobalObject.escape(builder1.ToString());

        }

        /// <summary>
        /// Returns an empty escaped string for a null or empty nId. Otherwise the value goes
        /// through int.Parse, so non-numeric input throws FormatException.
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetHouseIdByNId(string nId)
        {
            string houseId = string.Empty;
            if (!string.IsNullOrEmpty(nId))
            {
                houseId = new HouseInfo().GetHouseIdsByNId(int.Parse(nId));
            }

            return Microsoft.JScript.GlobalObject.escape(houseId);
        }
    }
}
