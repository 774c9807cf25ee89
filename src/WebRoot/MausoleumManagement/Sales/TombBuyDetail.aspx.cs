/*
 * Serves a tomb purchase detail form and the Ajax calls its script makes. Page_Load runs on every
 * request: it reads the current user's role and session identity and registers this class and
 * three other page classes with AjaxPro, so browser script can call their AjaxMethod members. On
 * first load only, it also fills the dropdowns, the precinct list, the default discount rate, the
 * discount approver and the contract review flag into controls and protected fields that the
 * markup renders. The AjaxMethod members read only their arguments, the session and the database,
 * not those page fields. They return escaped XML or HTML, a "key=value" list joined by §, a
 * "code|summary" pair, or JSON.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace WebRoot.MausoleumManagement.Sales
{
    public class TombBuyDetail : BasePage
    {
        /// <summary>
        /// Server-side handles to controls in the page markup; BindControl fills the c-prefixed and
        /// cu-prefixed selects in parallel from the same lookup queries, so a change to one lookup
        /// usually belongs on both.
        /// </summary>
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected HtmlSelect Department;
        protected HtmlSelect HouseID;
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
        protected HtmlInputHidden TID;

        /// <summary>
        /// Set on every request to today's date as yyyy-MM-dd, for example 2024-03-05, from the
        /// server clock.
        /// </summary>
        protected string CurrDate = string.Empty;
        /// <summary>
        /// 当前登录用户ID
        /// </summary>
        protected string UserID = string.Empty;
        /// <summary>
        /// 当前登录用户名称
        /// </summary>
        protected string UserName = string.Empty;
        /// <summary>
        /// 合同审查权限
        /// </summary>
        protected string HasContractReview = "0";


        /// <summary>
        /// 折扣审批人ID
        /// </summary>
        protected string DiscountApproveUserID = "0";
        /// <summary>
        /// 折扣审批人名称
        /// </summary>
        protected string DiscountApproveUserName = string.Empty;

        /// <summary>
        /// String form of the default discount rate from TombBuy.GetDefaultDisRate; it is set only
        /// on first load, so on a postback it stays empty.
        /// </summary>
        protected string DisRate = string.Empty;

        /// <summary>
        /// Role of the session user, taken from the first System_RoleUser row; it stays empty when
        /// the user has no role row, and only one role is kept when there are several.
        /// </summary>
        protected string RoleID = string.Empty;

        /// <summary>
        /// Requires Session["UserID"] and Session["UserName"] to be present, since ToString on a
        /// missing entry throws before anything else runs.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //登录人角色
            DataTable dt = new DataTable();
            // The session UserID is placed into the SQL text as it stands, so it must be a numeric
            // value for this query to parse.
            string sql = "select RoleID from System_RoleUser " +
                " where UserID = " + HttpContext.Current.Session["UserID"].ToString();
            COSystemLib.DataSource.Query(sql, null, dt);
            if (dt.Rows.Count > 0)
            {
                RoleID = dt.Rows[0][0].ToString();
            }
            // Registration emits the client proxies for each type's AjaxMethod members; the other
            // three page types are registered so script on this page can call their methods too.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(TombBuyDetail));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(NegotiationDetail));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ContractCheckList));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ContractChangeDetail));
            CurrDate = DateTime.Now.ToString("yyyy-MM-dd");
            UserID = HttpContext.Current.Session["UserID"].ToString();
            UserName = HttpContext.Current.Session["UserName"].ToString();
            // Lookups and the permission check run only on first load; on a postback
            // HasContractReview, DisRate and the discount approver fields fall back to their
            // initializers, because page fields are rebuilt on each request.
            if (!IsPostBack)
            {

                //加载下拉选项
                BindControl();

                //合同审查权限
                COSystemLib.Base.AuthorizationNoMsg author = new COSystemLib.Base.AuthorizationNoMsg("201610");
                // Exposed to the markup as the string "1" or "0" rather than a bool, taken from
                // the Add flag of the authorization object built with code 201610.
                HasContractReview = author.Add ? "1" : "0";

            }
        }
        /// <summary>
        /// 加载列表
        /// </summary>
        private void BindControl()
        {
            // 机构
            COSystemLib.BindData dataBind = new COSystemLib.BindData();
            // Each BindDataForHtml call takes the target select, the text column, the value column
            // and the query; here only departments with TypeID 3 are listed, in DepartmentID
            // order.
            dataBind.BindDataForHtml(Department, "DepartmentName", "DepartmentID", "select DepartmentID,DepartmentName from System_Department where TypeID = 3 order by DepartmentID asc");

            //销售对象类别
            COSystemLib.BindData dataBind2 = new COSystemLib.BindData();
            // The c-prefixed selects are keyed by System_ParamValue.ParamTypeID, showing
            // ParamValueName and posting ParamValue.
            dataBind2.BindDataForHtml(cIDType, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100505' ");

            //国家地区
            COSystemLib.BindData dataBind3 = new COSystemLib.BindData();
            // Only top-level areas, those whose ParentAreaCode is '0000', are loaded; the
            // province, city and area selects are not filled here.
            dataBind3.BindDataForHtml(cCountryID, "AreaName", "AreaCode", "select * from System_Area where ParentAreaCode = '0000' ");

            //职业
            COSystemLib.BindData dataBind4 = new COSystemLib.BindData();
            dataBind4.BindDataForHtml(cCareer, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100515' ");

            //家庭年收入
            COSystemLib.BindData dataBind5 = new COSystemLib.BindData();
            dataBind5.BindDataForHtml(cFamilyIncome, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100510' ");

            //文化程度
            COSystemLib.BindData dataBind6 = new COSystemLib.BindData();
            dataBind6.BindDataForHtml(cEducation, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100520' ");

            //销售对象类别
            COSystemLib.BindData dataBind7 = new COSystemLib.BindData();
            // Same lookup as cIDType, repeated for the cu-prefixed block of fields.
            dataBind7.BindDataForHtml(cuIDType, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100505' ");

            COSystemLib.BindData dataBind8 = new COSystemLib.BindData();
            dataBind8.BindDataForHtml(cuCountryID, "AreaName", "AreaCode", "select * from System_Area where ParentAreaCode = '0000' ");

            //职业
            COSystemLib.BindData dataBind9 = new COSystemLib.BindData();
            dataBind9.BindDataForHtml(cuCareer, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100515' ");

            //家庭年收入
            COSystemLib.BindData dataBind10 = new COSystemLib.BindData();
            dataBind10.BindDataForHtml(cuFamilyIncome, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100510' ");

            //文化程度
            COSystemLib.BindData dataBind11 = new COSystemLib.BindData();
            dataBind11.BindDataForHtml(cuEducation, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100520' ");

            //墓地用途
            COSystemLib.BindData dataBind12 = new COSystemLib.BindData();
            // Only the cu-prefixed block has the tomb use and relation lookups; they have no
            // c-prefixed counterpart.
            dataBind12.BindDataForHtml(cuTombUseType, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100525' ");

            //关系
            COSystemLib.BindData dataBind14 = new COSystemLib.BindData();
            dataBind14.BindDataForHtml(cuRelation, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100530' ");

            //默认折扣率
            LmglClass.House.HouseInfo hbll = new LmglClass.House.HouseInfo();
            // The precinct rows supply the ID and ResName columns used below.
            DataTable dtPrecinct = hbll.GetManagePrecinct();
            DisRate = new LmglClass.Sales.TombBuy().GetDefaultDisRate().ToString();
            //绑定园区
            if (dtPrecinct != null && dtPrecinct.Rows.Count > 0)
            {
                // Each precinct row becomes one option, with ResName as the text and ID as the
                // value, in the order the rows are returned.
                for (int i = 0; i < dtPrecinct.Rows.Count; i++)
                {
                    string value = dtPrecinct.Rows[i]["ID"].ToString();
                    string txt = dtPrecinct.Rows[i]["ResName"].ToString();
                    ListItem item = new ListItem(txt, value);
                    PrecinctID.Items.Add(item);
                }

            }
            // The table's rows are cleared so the same DataTable can receive the approver query
            // result below.
            dtPrecinct.Clear();

            // Picks one user whose UserName equals a ParamValue of type 20150535 with ParamValueID
            // '1'; if none match, the approver stays "0" with an empty name.
            string DiscountApproveSql = "select top 1 UserID,UserName from System_Users where UserName in ";
            DiscountApproveSql += "(select ParamValue from System_ParamValue where ParamTypeID='20150535' and ParamValueID = '1')";
            // Any failure in the approver lookup is swallowed, leaving the defaults in place, so
            // the page still renders without an approver.
            try
            {
                COSystemLib.Base.Database command = new COSystemLib.Base.Database();
                command.ExecuteDataset(DiscountApproveSql, null, dtPrecinct);
                if (dtPrecinct != null && dtPrecinct.Rows.Count > 0)
                {
                    DiscountApproveUserID = dtPrecinct.Rows[0]["UserID"].ToString();
                    DiscountApproveUserName = dtPrecinct.Rows[0]["UserName"].ToString();
                }
            }
            catch (Exception)
            { }
        }
        /// <summary>
        /// Looks up customers by exact name and returns them together with their open negotiations.
        /// The first half of the union yields one row per matching customer, with NegotiationID 0
        /// and blank BusinessID and content. The second half yields one row per negotiation with
        /// Status below 5. A customer with two open negotiations therefore produces three Items.
        /// Only customers that are not canceled and whose CustomerType has '1' as its first or
        /// second character qualify; for example "01" and "10" both qualify, but "00" does not.
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetCustomerNegotiationListByName(string CName)
        {
            StringBuilder resultXml = new StringBuilder();//返回到前台的xml

            //客户信息
            #region 客户信息
            string safeName = CName == null ? null : CName.Replace("'", "''");
            string sql = "select 0 as NegotiationID ,'' as BusinessID,'' as NegotiationContent,* from Lmgl_Tenement_CustomerInfo  " +
                         " where CustomerName = '" + safeName + "'  " +
                         " and (substring(CustomerType,1,1) = '1' or substring(CustomerType,2,1) = '1') and IsCanceled = 0 " +
                         " union all  " +
                         " select b.ID as NegotiationID ,b.BusinessID,b.NegotiationContent,a.* from Lmgl_Tenement_CustomerInfo a " +
                         " inner join Lmgl_Charge_Negotiation b on b.CustomerID = a.ID and b.Status < 5 " +
                         " where a.CustomerName = '" + safeName + "'  " +
                         " and (substring(a.CustomerType,1,1) = '1' or substring(a.CustomerType,2,1) = '1') and a.IsCanceled = 0   ";
            DataTable dtCustomerInfo = new DataTable();
            COSystemLib.DataSource.Query(sql, null, dtCustomerInfo);
            resultXml.Append("<TABLE>");
            // Count comes before the Items, so the client can read the total before walking the
            // rows.
            resultXml.Append("<Count>" + dtCustomerInfo.Rows.Count.ToString() + "</Count>");
            for (int i = 0; i < dtCustomerInfo.Rows.Count; i++)
            {
                resultXml.Append("<Item>");
                // Free-text columns go through SecurityElement.Escape so that <, &, quotes and
                // similar characters cannot break the XML; code and ID columns are appended
                // unescaped.
                resultXml.Append("<ID>"); resultXml.Append(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["ID"])); resultXml.Append("</ID>");
                resultXml.Append("<CustomerID>"); resultXml.Append(System.Security.SecurityElement.Escape(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["CustomerID"]))); resultXml.Append("</CustomerID>");
                resultXml.Append("<CustomerName>"); resultXml.Append(System.Security.SecurityElement.Escape(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["CustomerName"]))); resultXml.Append("</CustomerName>");
                resultXml.Append("<IDType>"); resultXml.Append(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["IDType"])); resultXml.Append("</IDType>");
                resultXml.Append("<IDNumber>"); resultXml.Append(System.Security.SecurityElement.Escape(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["IDNumber"]))); resultXml.Append("</IDNumber>");
                resultXml.Append("<Gender>"); resultXml.Append(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["Gender"])); resultXml.Append("</Gender>");
                // An empty Birthday stays empty; any other value is parsed by Convert.ToDateTime
                // under the current culture and reformatted, for example to 1950-07-01.
                resultXml.Append("<Birthday>"); resultXml.Append(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["Birthday"]) == "" ? "" : Convert.ToDateTime(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["Birthday"])).ToString("yyyy-MM-dd")); resultXml.Append("</Birthday>");
                resultXml.Append("<NativePlace>"); resultXml.Append(System.Security.SecurityElement.Escape(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["NativePlace"]))); resultXml.Append("</NativePlace>");
                resultXml.Append("<CountryID>"); resultXml.Append(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["CountryID"])); resultXml.Append("</CountryID>");
                resultXml.Append("<ProvinceID>"); resultXml.Append(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["ProvinceID"])); resultXml.Append("</ProvinceID>");
                resultXml.Append("<CityID>"); resultXml.Append(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["CityID"])); resultXml.Append("</CityID>");
                resultXml.Append("<AreaID>"); resultXml.Append(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["AreaID"])); resultXml.Append("</AreaID>");
                resultXml.Append("<Address>"); resultXml.Append(System.Security.SecurityElement.Escape(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["Address"]))); resultXml.Append("</Address>");
                resultXml.Append("<MailAddress>"); resultXml.Append(System.Security.SecurityElement.Escape(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["MailAddress"]))); resultXml.Append("</MailAddress>");
                resultXml.Append("<PostCode>"); resultXml.Append(System.Security.SecurityElement.Escape(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["PostCode"]))); resultXml.Append("</PostCode>");
                resultXml.Append("<Phone>"); resultXml.Append(System.Security.SecurityElement.Escape(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["Phone"]))); resultXml.Append("</Phone>");
                resultXml.Append("<MobilePhone>"); resultXml.Append(System.Security.SecurityElement.Escape(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["MobilePhone"]))); resultXml.Append("</MobilePhone>");
                resultXml.Append("<Email>"); resultXml.Append(System.Security.SecurityElement.Escape(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["Email"]))); resultXml.Append("</Email>");
                resultXml.Append("<Hobby>"); resultXml.Append(System.Security.SecurityElement.Escape(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["Hobby"]))); resultXml.Append("</Hobby>");
                resultXml.Append("<Career>"); resultXml.Append(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["Career"])); resultXml.Append("</Career>");
                resultXml.Append("<OtherCareer>"); resultXml.Append(System.Security.SecurityElement.Escape(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["OtherCareer"]))); resultXml.Append("</OtherCareer>");
                resultXml.Append("<FamilyIncome>"); resultXml.Append(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["FamilyIncome"])); resultXml.Append("</FamilyIncome>");
                resultXml.Append("<Education>"); resultXml.Append(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["Education"])); resultXml.Append("</Education>");
                resultXml.Append("<Introducer>"); resultXml.Append(System.Security.SecurityElement.Escape(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["Introducer"]))); resultXml.Append("</Introducer>");
                resultXml.Append("<Summary>"); resultXml.Append(System.Security.SecurityElement.Escape(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["Summary"]))); resultXml.Append("</Summary>");

                // NegotiationID 0 marks the customer-only row from the first half of the union.
                resultXml.Append("<NegotiationID>"); resultXml.Append(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["NegotiationID"])); resultXml.Append("</NegotiationID>");
                resultXml.Append("<BusinessID>"); resultXml.Append(System.Security.SecurityElement.Escape(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["BusinessID"]))); resultXml.Append("</BusinessID>");
                resultXml.Append("<NegotiationContent>"); resultXml.Append(System.Security.SecurityElement.Escape(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["NegotiationContent"]))); resultXml.Append("</NegotiationContent>");
                resultXml.Append("</Item>");
            }
            resultXml.Append("</TABLE>");
            #endregion
            // escape percent-encodes the XML the way JavaScript escape does, so non-ASCII
            // characters become %uXXXX; the client must unescape the string before parsing it.
            return Microsoft.JScript.GlobalObject.escape(resultXml.ToString());
        }


        /// <summary>
        /// 依据洽谈ID得到已选墓穴列表
        /// </summary>
        /// <param name="NegotiationID">NegotiationID</param>
        /// <returns>XmlString</returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetChooseListByNID(string NegotiationID)
        {
            // Returns the houses chosen under one negotiation, leaving out canceled choices, as
            // escaped XML with a Count element followed by Item elements.
            StringBuilder resultXml = new StringBuilder();//返回到前台的xml

            #region 已选墓穴
            long negotiationKey;
            // If parsing fails, negotiationKey stays 0, so bad input queries negotiation 0 instead
            // of throwing, and the value placed into the SQL is always numeric.
            long.TryParse(NegotiationID, out negotiationKey);
            string sql = "select a.HouseID, b.HouseName from Lmgl_Charge_Choose a inner join Crm_HouseInfo b on b.ID = a.HouseID where a.NegotiationID = " + negotiationKey.ToString() + " and a.IsCanceled = 0  " +
                "";
            DataTable dtCustomerInfo = new DataTable();
            COSystemLib.DataSource.Query(sql, null, dtCustomerInfo);
            resultXml.Append("<TABLE>");
            resultXml.Append("<Count>" + dtCustomerInfo.Rows.Count.ToString() + "</Count>");
            for (int i = 0; i < dtCustomerInfo.Rows.Count; i++)
            {
                resultXml.Append("<Item>");
                resultXml.Append("<HouseID>"); resultXml.Append(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["HouseID"])); resultXml.Append("</HouseID>");
                resultXml.Append("<HouseName>"); resultXml.Append(COSystemLib.Base.PublicFuction.CNullToStr(dtCustomerInfo.Rows[i]["HouseName"])); resultXml.Append("</HouseName>");
                resultXml.Append("</Item>");
            }
            resultXml.Append("</TABLE>");
            #endregion
            return Microsoft.JScript.GlobalObject.escape(resultXml.ToString());
        }

        /// <summary>
        /// 获取墓穴房型列表
        /// </summary>
        /// <param name="HouseID">墓穴ID</param>
        /// <param name="NegotiationID">洽谈ID</param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetRoomPatternList(string HouseID, string NegotiationID)
        {
            // Builds one radio button per room pattern of the house, each with a price label; the
            // pattern already saved for the negotiation is pre-checked.
            StringBuilder returnHtml = new StringBuilder();//返回给前台的html

            DataTable dtRoomPatternList = new DataTable();
            LmglClass.House.HouseInfo houseBll = new LmglClass.House.HouseInfo();
            dtRoomPatternList = houseBll.GetRoomPattern(HouseID);

            LmglClass.Sales.Choose chooseBll = new LmglClass.Sales.Choose();
            string sltRoomPatternID = "0";
            // With NegotiationID "0" or null no saved pattern is looked up, and the "0" default
            // checks a row only if that row's RoomPatternID is "0".
            if (NegotiationID != "0" && NegotiationID != null)
            {
                Hashtable hashInfo = chooseBll.ChooseGetRoomPatternPriceInfo(NegotiationID, HouseID);
                sltRoomPatternID = COSystemLib.Base.PublicFuction.CNullToStr(hashInfo["RoomPatternID"]);
            }


            if (dtRoomPatternList.Rows.Count > 0)
            {
                string html = string.Empty;
                for (int i = 0; i < dtRoomPatternList.Rows.Count; i++)
                {
                    // Label text is the pattern name followed by the grave number name in
                    // brackets, for example Double(2).
                    html = dtRoomPatternList.Rows[i]["RoomPatternName"].ToString() + "(" + dtRoomPatternList.Rows[i]["GraveNumName"].ToString() + ")";
                    string checkedHtml = "";
                    if (sltRoomPatternID == dtRoomPatternList.Rows[i]["RoomPatternID"].ToString())
                    {
                        checkedHtml = "checked";
                    }
                    // Every radio shares the name rdoRoomPattern, so only one can be selected. The
                    // ID is JavaScript-string-encoded and then HTML-encoded because it sits inside
                    // a quoted script argument inside an attribute.
                    returnHtml.Append("<input id=\"rdoRoomPattern" + HttpUtility.HtmlEncode(dtRoomPatternList.Rows[i]["RoomPatternID"].ToString()) + "\" "
                        + checkedHtml + " type=\"radio\" name=\"rdoRoomPattern\" value=\"" + HttpUtility.HtmlEncode(dtRoomPatternList.Rows[i]["RoomPatternID"].ToString())
                        + "\"  onclick=\"setPriceForRoomPattern('" + HttpUtility.HtmlEncode(HttpUtility.JavaScriptStringEncode(dtRoomPatternList.Rows[i]["RoomPatternID"].ToString())) + "');\" />");
                    returnHtml.Append("<label>" + HttpUtility.HtmlEncode(html) + "，价格：</label>");
                    // Each price label's id ends with the RoomPatternID, which ties it to the
                    // radio that carries the same ID.
                    returnHtml.Append("<label id=\"lblRoomPatternPrice_" + HttpUtility.HtmlEncode(dtRoomPatternList.Rows[i]["RoomPatternID"].ToString()) + "\" style=\"color:red;\">" + HttpUtility.HtmlEncode(dtRoomPatternList.Rows[i]["TombPrice"].ToString()) + "</label> 元");
                    returnHtml.Append("<label>，" + HttpUtility.HtmlEncode(dtRoomPatternList.Rows[i]["Remark"].ToString()) + "</label>");
                    // A <br> goes between rows but not after the last; with three patterns the
                    // output has exactly two breaks.
                    if (i != (dtRoomPatternList.Rows.Count - 1))
                    {
                        returnHtml.Append("<br>");
                    }
                }
            }




            return Microsoft.JScript.GlobalObject.escape(returnHtml.ToString());
        }

        /// <summary>
        /// 获取墓穴房型列表
        /// </summary>
        /// <param name="HouseID">墓穴ID</param>
        /// <param name="NegotiationID">洽谈ID</param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetRoomPatternList2(string HouseID, string NegotiationID, string SeletedPatternID)
        {
            // Same output as GetRoomPatternList, but a pattern can also be checked by the
            // SeletedPatternID argument, and a house with only one pattern always has it checked.
            StringBuilder returnHtml = new StringBuilder();//返回给前台的html

            DataTable dtRoomPatternList = new DataTable();
            LmglClass.House.HouseInfo houseBll = new LmglClass.House.HouseInfo();
            dtRoomPatternList = houseBll.GetRoomPattern(HouseID);

            LmglClass.Sales.Choose chooseBll = new LmglClass.Sales.Choose();
            string sltRoomPatternID = "0";
            if (NegotiationID != "0" && NegotiationID != null)
            {
                Hashtable hashInfo = chooseBll.ChooseGetRoomPatternPriceInfo(NegotiationID, HouseID);
                sltRoomPatternID = COSystemLib.Base.PublicFuction.CNullToStr(hashInfo["RoomPatternID"]);
            }


            if (dtRoomPatternList.Rows.Count > 0)
            {
                string html = string.Empty;
                for (int i = 0; i < dtRoomPatternList.Rows.Count; i++)
                {
                    html = dtRoomPatternList.Rows[i]["RoomPatternName"].ToString() + "(" + dtRoomPatternList.Rows[i]["GraveNumName"].ToString() + ")";
                    string checkedHtml = "";
                    // The three checks are independent, so the saved pattern and SeletedPatternID
                    // can both mark different radios as checked; the browser keeps only one
                    // checked per name group.
                    if (sltRoomPatternID == dtRoomPatternList.Rows[i]["RoomPatternID"].ToString())
                    {
                        checkedHtml = "checked";
                    }
                    if (SeletedPatternID == dtRoomPatternList.Rows[i]["RoomPatternID"].ToString())
                    {
                        checkedHtml = "checked";
                    }

                    // When the house has exactly one pattern, it is checked whatever the saved or
                    // selected IDs are.
                    if (dtRoomPatternList.Rows.Count == 1)
                    {
                        checkedHtml = "checked";
                    }

                    returnHtml.Append("<input id=\"rdoRoomPattern" + HttpUtility.HtmlEncode(dtRoomPatternList.Rows[i]["RoomPatternID"].ToString()) + "\" "
                        + checkedHtml + " type=\"radio\" name=\"rdoRoomPattern\" value=\"" + HttpUtility.HtmlEncode(dtRoomPatternList.Rows[i]["RoomPatternID"].ToString())
                        + "\"  onclick=\"setPriceForRoomPattern('" + HttpUtility.HtmlEncode(HttpUtility.JavaScriptStringEncode(dtRoomPatternList.Rows[i]["RoomPatternID"].ToString())) + "');\" />");
                    returnHtml.Append("<label>" + HttpUtility.HtmlEncode(html) + "，价格：</label>");
                    returnHtml.Append("<label id=\"lblRoomPatternPrice_" + HttpUtility.HtmlEncode(dtRoomPatternList.Rows[i]["RoomPatternID"].ToString()) + "\" style=\"color:red;\">" + HttpUtility.HtmlEncode(dtRoomPatternList.Rows[i]["TombPrice"].ToString()) + "</label> 元");
                    returnHtml.Append("<label>，" + HttpUtility.HtmlEncode(dtRoomPatternList.Rows[i]["Remark"].ToString()) + "</label>");
                    if (i != (dtRoomPatternList.Rows.Count - 1))
                    {
                        returnHtml.Append("<br>");
                    }
                }
            }




            return Microsoft.JScript.GlobalObject.escape(returnHtml.ToString());
        }

        /// <summary>
        ///  增加申请信息
        /// </summary>
        /// <param name="insert_string"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string AddTombBuy(string insert_string)
        {
            // The raw insert_string from the client goes straight to TombBuyAdd, and its return
            // value is passed back unchanged.
            string result = "0";
            COSystemLib.Base.ReturnCode rc = new COSystemLib.Base.ReturnCode();
            LmglClass.Sales.TombBuy nbll = new LmglClass.Sales.TombBuy();
            result = nbll.TombBuyAdd(insert_string);
            return result;
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetTombBuy(string ID)
        {
            string str = string.Empty;
            LmglClass.Sales.TombBuy nbll = new LmglClass.Sales.TombBuy();
            // The record is flattened into key=value pairs joined by §, with the trailing §
            // removed. For example, {ID:5, IsArt:1} gives "ID=5§IsArt=1", though Hashtable order
            // is not fixed. A value containing § or = cannot be split back apart, and an empty
            // table returns an empty string.
            Hashtable hashInfo = nbll.TombBuyGetOne(ID);
            foreach (string key in hashInfo.Keys)
            {
                str += key + "=" + hashInfo[key] + "§";
            }
            if (str.Length > 0)
                str = str.Substring(0, str.Length - 1);

            return str;
        }
        /// <summary>
        /// 修改合同信息
        /// </summary> 
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string ModifyTombBuy(string modify_string)
        {
            string result = "0";
            COSystemLib.Base.ReturnCode rc = new COSystemLib.Base.ReturnCode();
            LmglClass.Sales.TombBuy nbll = new LmglClass.Sales.TombBuy();
            rc = nbll.TombBuyModify(modify_string);
            // The reply has the form "code|summary", for example "1|OK", which the client splits
            // on the first |.
            result = rc.Code.ToString() + "|" + rc.Summary.ToString();
            return result;
        }
        /// <summary>
        /// 获取洽谈房型信息
        /// </summary>
        /// <param name="NegotiationID"></param>
        /// <param name="HouseID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetRoomPatternPriceInfo(string NegotiationID, string HouseID)
        {
            string str = string.Empty;
            LmglClass.Sales.Choose nbll = new LmglClass.Sales.Choose();
            // Uses the same § flattening as GetTombBuy, and returns an empty string when the
            // negotiation and house have no saved pattern info.
            Hashtable hashInfo = nbll.ChooseGetRoomPatternPriceInfo(NegotiationID, HouseID);
            foreach (string key in hashInfo.Keys)
            {
                str += key + "=" + hashInfo[key] + "§";
            }
            if (str.Length > 0)
                str = str.Substring(0, str.Length - 1);

            return str;
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetDepartmentByUserId(int userId)
        {

            string strReturn = string.Empty;
            DataTable dtUser = new DataTable();
            // userId is an int, so the formatted SQL always holds a number; the reply is the
            // AncestorName of the user's department, or empty when there is none.
            string sql = string.Format("select * from System_Department where DepartmentID =(select DepartmentID from System_Users where UserID = {0})", userId);
            COSystemLib.DataSource.Query(sql, null, dtUser);
            if (dtUser != null && dtUser.Rows.Count > 0)
            {
                strReturn = dtUser.Rows[0]["AncestorName"].ToString();
            }
            return strReturn;
        }
        /// <summary>
        /// 获取维护信息
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetMaintenanceInfo(string ID)
        {
            string str = string.Empty;
            LmglClass.Sales.TombBuy nbll = new LmglClass.Sales.TombBuy();
            // Uses the same § flattening as GetTombBuy, applied to the maintenance info for one
            // record.
            Hashtable hashInfo = nbll.GetMaintenanceInfo(ID);
            foreach (string key in hashInfo.Keys)
            {
                str += key + "=" + hashInfo[key] + "§";
            }
            if (str.Length > 0)
                str = str.Substring(0, str.Length - 1);

            return str;
        }
        /// <summary>
        /// 获取墓穴艺术回廊标识
        /// </summary>
        /// <param name="HouseID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetTombArtInfo(string HouseID)
        {
            string res = "0";
            long houseKey;
            // If parsing fails, houseKey stays 0; the reply is IsArt from the first CRM_RoomInfo
            // row of the house, or "0" when there is no row.
            long.TryParse(HouseID, out houseKey);
            string sql = "select * from CRM_RoomInfo where HouseID = " + houseKey.ToString();
            DataTable roomInfo = new DataTable();
            COSystemLib.DataSource.Query(sql, null, roomInfo);
            if (roomInfo != null && roomInfo.Rows.Count > 0)
            {
                res = roomInfo.Rows[0]["IsArt"].ToString();
            }
            return Microsoft.JScript.GlobalObject.escape(res);
        }

        /// <summary>
        /// 获取认购记录的艺术回廊标识
        /// </summary>
        /// <param name="tombId"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetRoomArt(string tombId)
        {
            string res = "0";
            long tombKey;
            long.TryParse(tombId, out tombKey);
            // Only a purchase record that is not canceled counts, so the reply is "0" both for a
            // missing record and for a canceled one.
            string sql = "select IsArt from Lmgl_Charge_TombBuy where IsCanceled = 0 and ID = " + tombKey.ToString();
            DataTable roomInfo = new DataTable();
            COSystemLib.DataSource.Query(sql, null, roomInfo);
            if (roomInfo != null && roomInfo.Rows.Count > 0)
            {
                res = roomInfo.Rows[0]["IsArt"].ToString();
            }
            return Microsoft.JScript.GlobalObject.escape(res);
        }

        /// <summary>
        /// 获取可用优惠券信息
        /// </summary>
        /// <param name="couponsNo"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetCouponsInfo(string couponsNo)
        {
            string returnStr = string.Empty;
            // A null or empty coupon number returns an empty string without querying. A coupon
            // that is not usable also gives an empty string, so any non-empty reply is the JSON of
            // the usable rows.
            if (!string.IsNullOrEmpty(couponsNo))
            {
                LmglClass.Coupons.CouponsBll couponsBll = new LmglClass.Coupons.CouponsBll();
                DataTable dt = couponsBll.GetCanUseCouponsInfo(couponsNo);
                if (dt != null && dt.Rows.Count > 0)
                {
                    returnStr = COSystemLib.Base.PublicFunction.Data2Json(dt);
                }
            }
            return returnStr;
        }

    }
}
