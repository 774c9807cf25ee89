/*
 * Backs a negotiation detail page. On first load it fills the form's dropdowns from parameter,
 * area, department and precinct data, and turns four permission checks into "1"/"0" flags that the
 * markup reads. The other public methods are AjaxPro endpoints that the page's script calls
 * directly. Add, read and modify go through LmglClass.Sales.Negotiation and return "Code|Summary"
 * or key=value pairs joined by §. The list methods run SQL keyed by a negotiation ID and return an
 * escaped XML-like string. SqlNumber and SqlText shape every request value before it is
 * concatenated into SQL.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Web.SessionState;
using AjaxPro;
using COSystemLib;
using COSystemLib.Base;
using LmglClass;
using LmglClass.House;
using WorkFlowLib;

namespace WebRoot.MausoleumManagement.Sales
{
    public partial class NegotiationDetail : BasePage
    {
	    /// <summary>
	    /// Today's server-local date as yyyy-MM-dd, e.g. "2024-03-05". It is protected so the
	    /// derived page markup can read it.
	    /// </summary>
	    protected string CurrDate = string.Empty;
        protected string UserID = string.Empty;
        protected string UserName = string.Empty;
	    /// <summary>
	    /// The four btn* fields each hold "1" when the user has the Add right for one permission
	    /// code and "0" otherwise. They stay string.Empty on postbacks, because AccessControl runs
	    /// only on the first load and every request gets a new page instance.
	    /// </summary>
	    protected string btnChoose = string.Empty;
	    protected string btnObligate = string.Empty;
	    protected string btnReserve = string.Empty;
        protected string btnBuy = string.Empty;
        protected string customerSourceHtml = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registers AjaxPro proxies for this page and for ChooseDetail and TombBuyDetail, so
            // the client script can call the [AjaxMethod] members of all three types. This runs on
            // every request, postbacks included.
            Utility.RegisterTypeForAjax(typeof(NegotiationDetail));
            Utility.RegisterTypeForAjax(typeof(ChooseDetail));
            Utility.RegisterTypeForAjax(typeof(TombBuyDetail));

	        // Uses the server clock and fixed ISO-like formatting, so the value does not depend on
	        // the client's time zone or culture.
	        CurrDate = System.DateTime.Now.ToString("yyyy-MM-dd");
            // Expects the session to hold UserID and UserName; calling ToString on a missing entry
            // throws NullReferenceException before any binding happens.
            UserID = System.Web.HttpContext.Current.Session["UserID"].ToString();
            UserName = System.Web.HttpContext.Current.Session["UserName"].ToString();

            // Dropdown binding and permission flags are done only on the first GET. On postbacks
            // the select items come back from view state, and the btn* flags keep their empty
            // defaults.
            if (!IsPostBack)
            {
                BindControl();
                AccessControl();
            }
        }

        /// <summary>
        /// 设置按钮权限
        /// </summary>
        private void AccessControl()
        {
            //墓位选购
            AuthorizationNoMsg objAuthorChoose = new AuthorizationNoMsg("201510");
            // Each check builds an AuthorizationNoMsg for one permission code and reads only its
            // Add property. The four blocks are independent, so their order does not matter.
            btnChoose = objAuthorChoose.Add ? "1" : "0";
            //墓位预定
            AuthorizationNoMsg objAuthorObligate = new AuthorizationNoMsg("201512");
            // Same pattern as above for the second code; a false Add yields "0".
            btnObligate = objAuthorObligate.Add ? "1" : "0";
            //墓位预留
            AuthorizationNoMsg objAuthorReserve = new AuthorizationNoMsg("201515");
            // Same pattern for the third code.
            btnReserve = objAuthorReserve.Add ? "1" : "0";
            //墓位购买
            AuthorizationNoMsg objAuthorBuy = new AuthorizationNoMsg("201520");
            // Same pattern for the fourth code; the markup sees exactly "1" or "0" after first
            // load.
            btnBuy = objAuthorBuy.Add ? "1" : "0";
        }

        /// <summary>
        /// 绑定下拉列表
        /// </summary>
        private void BindControl()
        {
	        // Reused for each query; each BindDataForHtml call receives the text column, the value
	        // column and the SQL that supplies both.
	        String strBaseSql = "";

	        //归口部门
            new COSystemLib.BindData().BindDataForHtml(Department, "DepartmentName", "DepartmentID", "select DepartmentID,DepartmentName from System_Department where TypeID = 3 order by DepartmentID asc");
	
	        //证件类型（自然人登记）
            strBaseSql = "select * from System_ParamValue where ParamTypeID = '20100505' ";
            // The c-prefixed selects and the cu-prefixed selects further down are filled from
            // identical queries, so both forms offer the same option lists. Each call creates a
            // fresh BindData.
            new COSystemLib.BindData().BindDataForHtml(cIDType, "ParamValueName", "ParamValue", strBaseSql);

	        //国家区域编码（自然人登记）
            strBaseSql = "select * from System_Area where ParentAreaCode = '0000' ";
            new COSystemLib.BindData().BindDataForHtml(cCountryID, "AreaName", "AreaCode", strBaseSql);
	
	        //职业（自然人登记）
            strBaseSql = "select * from System_ParamValue where ParamTypeID = '20100515' ";
            new COSystemLib.BindData().BindDataForHtml(cCareer, "ParamValueName", "ParamValue", strBaseSql);
	
	        //家庭收入（自然人登记）
            strBaseSql = "select * from System_ParamValue where ParamTypeID = '20100510' ";
            new COSystemLib.BindData().BindDataForHtml(cFamilyIncome, "ParamValueName", "ParamValue", strBaseSql);
	
	        //学历（自然人登记）
            strBaseSql = "select * from System_ParamValue where ParamTypeID = '20100520' ";
            new COSystemLib.BindData().BindDataForHtml(cEducation, "ParamValueName", "ParamValue", strBaseSql);
	
	        //证件类型（自然人登记）
            strBaseSql = "select * from System_ParamValue where ParamTypeID = '20100505' ";
            // Repeats the c-prefixed bindings for the cu-prefixed form; if a query changes for one
            // form, the matching query for the other must change too to keep the lists aligned.
            new COSystemLib.BindData().BindDataForHtml(cuIDType, "ParamValueName", "ParamValue", strBaseSql);

	        //国家区域编码（自然人登记）
            strBaseSql = "select * from System_Area where ParentAreaCode = '0000' ";
            new COSystemLib.BindData().BindDataForHtml(cuCountryID, "AreaName", "AreaCode", strBaseSql);
	
	        //职业（自然人登记）
            strBaseSql = "select * from System_ParamValue where ParamTypeID = '20100515' ";
            new COSystemLib.BindData().BindDataForHtml(cuCareer, "ParamValueName", "ParamValue", strBaseSql);
	
	        //家庭收入（自然人登记）
            strBaseSql = "select * from System_ParamValue where ParamTypeID = '20100510' ";
            new COSystemLib.BindData().BindDataForHtml(cuFamilyIncome, "ParamValueName", "ParamValue", strBaseSql);
	
	        //学历（自然人登记）
            strBaseSql = "select * from System_ParamValue where ParamTypeID = '20100520' ";
            new COSystemLib.BindData().BindDataForHtml(cuEducation, "ParamValueName", "ParamValue", strBaseSql);
	
	        //墓穴用途
            strBaseSql = "select * from System_ParamValue where ParamTypeID = '20100525' ";
            // cuTombUseType and cuRelation below have no c-prefixed counterpart; they are bound
            // only for the cu-prefixed form.
            new COSystemLib.BindData().BindDataForHtml(cuTombUseType, "ParamValueName", "ParamValue", strBaseSql);
	
	        //纪念碑个骨灰亲属关系
            strBaseSql = "select * from System_ParamValue where ParamTypeID = '20100530' ";
            new COSystemLib.BindData().BindDataForHtml(cuRelation, "ParamValueName", "ParamValue", strBaseSql);

            // Precinct options come from HouseInfo rather than from SQL in this page, and are
            // added item by item instead of through BindDataForHtml.
            DataTable dtManagerPrecinct = new HouseInfo().GetManagePrecinct();
            // A null or empty table leaves PrecinctID without options and raises no error.
            if (dtManagerPrecinct != null && dtManagerPrecinct.Rows.Count > 0)
            {
                for (int i = 0; i < dtManagerPrecinct.Rows.Count; i++)
                {
                    string strID = dtManagerPrecinct.Rows[i]["ID"].ToString();
                    string strName = dtManagerPrecinct.Rows[i]["ResName"].ToString();
                    // ResName becomes the visible text and ID becomes the submitted value, in the
                    // row order returned by GetManagePrecinct.
                    ListItem li = new ListItem(strName, strID);
                    PrecinctID.Items.Add(li);
                }
            }
        }

        /// <summary>
        /// 将编号转换为可拼接到SQL中的数字
        /// </summary>
        private static string SqlNumber(string value)
        {
            long number;
            // Only a value that long.TryParse accepts is passed on; anything else becomes "0".
            // Examples: "42" gives "42", "-7" gives "-7", "12a", null or "99999999999999999999"
            // (overflow) give "0". Because of this, a bad ID matches NegotiationID = 0 instead of
            // failing.
            return long.TryParse(value, out number) ? number.ToString() : "0";
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value can sit between quotes in the SQL text, and
            // maps null to an empty string. Example: O'Neil becomes O''Neil, giving CustomerName =
            // 'O''Neil'.
            return (value ?? string.Empty).Replace("'", "''");
        }

        #region 洽谈基本信息

        /// <summary>
        /// 添加洽谈基本信息
        /// </summary>
        /// <param name="insert_string"></param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string AddNegotiation(string insert_string)
        {
            string strReturn = "0";
            ReturnCode objReturn = new ReturnCode();

            LmglClass.Sales.Negotiation objNegotiation = new LmglClass.Sales.Negotiation();
            // The whole insert_string is handed unparsed to NegotiationAdd; its format is defined
            // there, not here.
            objReturn = objNegotiation.NegotiationAdd(insert_string);
            // The reply is Code and Summary joined by one "|", e.g. "1|..."; the client must split
            // on the first "|".
            strReturn = objReturn.Code.ToString() + "|" + objReturn.Summary.ToString();

            return strReturn;
        }

        /// <summary>
        /// 获得一条记录
        /// </summary>
        /// <param name="ID">ID</param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetNegotiation(string ID)
        {
            string strReturn = string.Empty;

            LmglClass.Sales.Negotiation objNegotiation = new LmglClass.Sales.Negotiation();
            // The record comes back as a Hashtable. Every key must be a string, or the foreach
            // cast throws InvalidCastException.
            Hashtable htReturn = objNegotiation.NegotiationGetOne(ID);
            // Each pair is written as key=value followed by §. Hashtable enumeration order is
            // unspecified, so the client must find fields by key, not by position. Null values
            // become an empty string through concatenation.
            foreach (string key in htReturn.Keys)
            {
                strReturn += key + "=" + htReturn[key] + "§";
            }
            // Removes the trailing §; e.g. "A=1§B=2§" becomes "A=1§B=2". An empty Hashtable
            // returns "".
            if (strReturn.Length > 0)
                strReturn = strReturn.Substring(0, strReturn.Length - 1);

            return strReturn;
        }

        /// <summary>
        /// 修改洽谈基本信息
        /// </summary>
        /// <param name="modify_string"></param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string ModifyNegotiation(string modify_string)
        {
            string strReturn = "0";
            ReturnCode objReturn = new ReturnCode();

            LmglClass.Sales.Negotiation objNegotiation = new LmglClass.Sales.Negotiation();
            // Like AddNegotiation: modify_string goes to NegotiationModify as is, and the result
            // is reported as "Code|Summary".
            objReturn = objNegotiation.NegotiationModify(modify_string);
            strReturn = objReturn.Code.ToString() + "|" + objReturn.Summary.ToString();

            return strReturn;
        }
        
        /// <summary>
        /// 根据上级编码获取地区列表
        /// </summary>
        /// <param name="ParentAreaCode">上级编码</param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetAreaListByParentID(string ParentAreaCode)
        {
            StringBuilder strXML = new StringBuilder();
            // Returns the child areas of one parent code. The code is quoted text here, so it goes
            // through SqlText rather than SqlNumber.
            string strSql = "select * from System_Area where ParentAreaCode = '" + SqlText(ParentAreaCode) + "'";
            DataTable dtItem = new DataTable();
            // DataSource.Query fills dtItem; with no matches the reply is just a Count of 0 and no
            // Item elements.
            DataSource.Query(strSql, null, dtItem);
            strXML.Append("<TABLE>");
            // Every list reply starts with a Count element before its Item elements; e.g. three
            // areas give <TABLE><Count>3</Count><Item>...</Item>×3</TABLE>.
            strXML.Append("<Count>" + dtItem.Rows.Count.ToString() + "</Count>");
            for (int i = 0; i < dtItem.Rows.Count; i++)
            {
                strXML.Append("<Item>");
                strXML.Append("<AreaCode>");
                strXML.Append(dtItem.Rows[i]["AreaCode"].ToString());
                strXML.Append("</AreaCode>");
                strXML.Append("<AreaName>");
                strXML.Append(dtItem.Rows[i]["AreaName"].ToString());
                strXML.Append("</AreaName>");
                strXML.Append("</Item>");
            }
            strXML.Append("</TABLE>");
            // JScript escape percent-encodes the markup, and non-ASCII characters such as Chinese
            // names become %uXXXX. The client has to unescape the string before parsing it.
            return Microsoft.JScript.GlobalObject.escape(strXML.ToString());
        }

        /// <summary>
        /// 查询符合该姓名的自然人
        /// </summary>
        /// <param name="CName">姓名</param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetCustomerListByName(string CName)
        {
            StringBuilder strXML = new StringBuilder();
            // Matches the exact customer name, keeps rows whose CustomerType has '1' in its first
            // or second character, and drops rows with IsCanceled other than 0. Duplicate names
            // return several Item elements.
            string strSql = "select * from Lmgl_Tenement_CustomerInfo where CustomerName = '" + SqlText(CName) + "' and (substring(CustomerType,1,1) = '1' or substring(CustomerType,2,1) = '1') and IsCanceled = 0";
            DataTable dtItem = new DataTable();
            DataSource.Query(strSql, null, dtItem);
            strXML.Append("<TABLE>");
            strXML.Append("<Count>" + dtItem.Rows.Count.ToString() + "</Count>");
            for (int i = 0; i < dtItem.Rows.Count; i++)
            {
                strXML.Append("<Item>");
                strXML.Append("<ID>");
                // CNullToStr turns DB nulls into text; every column is written this way, so a
                // missing value shows up as an empty element.
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["ID"]));
                strXML.Append("</ID>");
                strXML.Append("<CustomerID>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["CustomerID"]));
                strXML.Append("</CustomerID>");
                strXML.Append("<CustomerName>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["CustomerName"]));
                strXML.Append("</CustomerName>");
                strXML.Append("<IDType>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["IDType"]));
                strXML.Append("</IDType>");
                strXML.Append("<IDNumber>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["IDNumber"]));
                strXML.Append("</IDNumber>");
                strXML.Append("<Gender>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Gender"]));
                strXML.Append("</Gender>");
                strXML.Append("<Birthday>");
                // An empty Birthday stays empty; otherwise it is parsed and cut to the date, e.g.
                // 1980-07-15 00:00:00 becomes 1980-07-15. Unlike the user list below, 1900-01-01
                // is kept here.
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Birthday"]) == "" ? "" : Convert.ToDateTime(PublicFuction.CNullToStr(dtItem.Rows[i]["Birthday"])).ToString("yyyy-MM-dd"));
                strXML.Append("</Birthday>");
                strXML.Append("<NativePlace>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["NativePlace"]));
                strXML.Append("</NativePlace>");
                strXML.Append("<CountryID>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["CountryID"]));
                strXML.Append("</CountryID>");
                strXML.Append("<ProvinceID>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["ProvinceID"]));
                strXML.Append("</ProvinceID>");
                strXML.Append("<CityID>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["CityID"]));
                strXML.Append("</CityID>");
                strXML.Append("<AreaID>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["AreaID"]));
                strXML.Append("</AreaID>");
                strXML.Append("<Address>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Address"]));
                strXML.Append("</Address>");
                strXML.Append("<MailAddress>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["MailAddress"]));
                strXML.Append("</MailAddress>");
                strXML.Append("<PostCode>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["PostCode"]));
                strXML.Append("</PostCode>");
                strXML.Append("<Phone>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Phone"]));
                strXML.Append("</Phone>");
                strXML.Append("<MobilePhone>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["MobilePhone"]));
                strXML.Append("</MobilePhone>");
                strXML.Append("<Email>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Email"]));
                strXML.Append("</Email>");
                strXML.Append("<Hobby>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Hobby"]));
                strXML.Append("</Hobby>");
                strXML.Append("<Career>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Career"]));
                strXML.Append("</Career>");
                strXML.Append("<OtherCareer>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["OtherCareer"]));
                strXML.Append("</OtherCareer>");
                strXML.Append("<FamilyIncome>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["FamilyIncome"]));
                strXML.Append("</FamilyIncome>");
                strXML.Append("<Education>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Education"]));
                strXML.Append("</Education>");
                strXML.Append("<Introducer>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Introducer"]));
                strXML.Append("</Introducer>");
                strXML.Append("<Summary>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Summary"]));
                strXML.Append("</Summary>");
                strXML.Append("</Item>");
            }
            strXML.Append("</TABLE>");
            // The whole customer record is sent, so the client can fill the form from the chosen
            // match without another call.
            return Microsoft.JScript.GlobalObject.escape(strXML.ToString());
        }

        /// <summary>
        /// 根据洽谈ID获取客户的自然人的墓穴位费用列表
        /// </summary>
        /// <param name="NID">洽谈ID</param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetChargeStandardByNID(string NID)
        {
            StringBuilder strXML = new StringBuilder();
            // Lists the negotiation's charge detail rows with their charge standard, plus item and
            // unit names looked up in System_ParamValue. The inner join drops details whose
            // ChargeID has no standard. The left joins leave the names empty when no parameter
            // matches.
            string strSql = "select a.*,b.ChargeID as ChargeIDNum,b.ChargeName,b.Specification,e.ParamValueName as ChargeItemName,f.ParamValueName as PriceUnitName " +
                            " from Lmgl_Charge_CustomerChargeDetail a " +
                            " inner join Lmgl_Charge_ChargeStandard b on b.ID = a.ChargeID " +
                            " left join System_ParamValue e on e.ParamValue = b.ChargeItemID and e.ParamTypeID = '20150505' " +
                            " left join System_ParamValue f on f.ParamValue = b.PriceUnit and f.ParamTypeID = '20150510' " +
                            " where a.NegotiationID = " + SqlNumber(NID) + " and a.ChargeItemID = 2 and a.IsFollCharge = 0 " + 
                            "\r\n";

            DataTable dtItem = new DataTable();
            DataSource.Query(strSql, null, dtItem);
            strXML.Append("<TABLE>");
            strXML.Append("<Count>" + dtItem.Rows.Count.ToString() + "</Count>");
            for (int i = 0; i < dtItem.Rows.Count; i++)
            {
                strXML.Append("<Item>");
                strXML.Append("<ID>");
                // The ID element carries a.ChargeID, which is the charge standard row's ID because
                // of the join on b.ID = a.ChargeID.
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["ChargeID"]));
                strXML.Append("</ID>");
                strXML.Append("<ChargeID>");
                // The ChargeID element carries b.ChargeID, aliased as ChargeIDNum in the SQL
                // because a.* already has a column named ChargeID.
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["ChargeIDNum"]));
                strXML.Append("</ChargeID>");
                strXML.Append("<ChargeName>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["ChargeName"]));
                strXML.Append("</ChargeName>");
                strXML.Append("<ChargeItemName>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["ChargeItemName"]));
                strXML.Append("</ChargeItemName>");
                strXML.Append("<Specification>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Specification"]));
                strXML.Append("</Specification>");
                strXML.Append("<PriceUnitName>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["PriceUnitName"]));
                strXML.Append("</PriceUnitName>");
                strXML.Append("<Price>");
                strXML.Append(Convert.ToDouble(PublicFuction.CNullToStr(dtItem.Rows[i]["Price"])).ToString("0.00"));
                strXML.Append("</Price>");
                strXML.Append("<Amount>");
                // Amount is written with no decimals, e.g. 3.0 gives "3". It has the same non-null
                // requirement as Price.
                strXML.Append(Convert.ToDouble(PublicFuction.CNullToStr(dtItem.Rows[i]["Amount"])).ToString("0"));
                strXML.Append("</Amount>");
                strXML.Append("<Discount>");
                strXML.Append(Convert.ToDouble(PublicFuction.CNullToStr(dtItem.Rows[i]["Discount"])).ToString("0.00"));
                strXML.Append("</Discount>");
                strXML.Append("<ActualChargeSum>");
                strXML.Append(Convert.ToDouble(PublicFuction.CNullToStr(dtItem.Rows[i]["ActualChargeSum"])).ToString("0.00"));
                strXML.Append("</ActualChargeSum>");
                strXML.Append("</Item>");
            }
            strXML.Append("</TABLE>");
            return Microsoft.JScript.GlobalObject.escape(strXML.ToString());
        }

        /// <summary>
        /// 根据洽谈ID获取客户的墓穴意向使用者（无自然人）列表
        /// </summary>
        /// <param name="NID">洽谈ID</param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetCustomerUserListByNID(string NID)
        {
            StringBuilder strXML = new StringBuilder();
                // Gets the customer record of each user linked to the negotiation, in link order.
                // The left join adds user-only fields, which stay empty when there is no
                // CustomerUserInfo row. Several such rows for one customer repeat that customer.
                string strSql = "select b.*,c.Deathday,c.HouseID,c.TombNum,c.OldAddress,c.TombUseType,c.IsCenotaph,c.Relation,c.UserRelation, " +
                                " c.Summary as cuSummary " +
                                " from Lmgl_Charge_NegotiationCustomerUser a " +
                                " inner join Lmgl_Tenement_CustomerInfo b on b.ID = a.CustomerUserID " +
                                " left join Lmgl_Tenement_CustomerUserInfo c on c.CustomerID =  b.ID  " +
                                " where a.NegotiationID = " + SqlNumber(NID) + "  " +
                                " order by a.ID asc  " +
                                "\r\n";

            DataTable dtItem = new DataTable();
            DataSource.Query(strSql, null, dtItem);
            strXML.Append("<TABLE>");
            strXML.Append("<Count>" + dtItem.Rows.Count.ToString() + "</Count>");
            for (int i = 0; i < dtItem.Rows.Count; i++)
            {
                strXML.Append("<Item>");
                strXML.Append("<ID>");
                // ID is the CustomerInfo row's ID from b.*; CustomerUserInfo columns are chosen
                // one by one so they do not overwrite it.
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["ID"]));
                strXML.Append("</ID>");
                strXML.Append("<CustomerID>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["CustomerID"]));
                strXML.Append("</CustomerID>");
                strXML.Append("<CustomerName>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["CustomerName"]));
                strXML.Append("</CustomerName>");
                strXML.Append("<IDType>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["IDType"]));
                strXML.Append("</IDType>");
                strXML.Append("<IDNumber>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["IDNumber"]));
                strXML.Append("</IDNumber>");
                strXML.Append("<Gender>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Gender"]));
                strXML.Append("</Gender>");
                strXML.Append("<Birthday>");
                // Nested conditional: an empty value gives "", a value whose date is 1900-01-01
                // also gives "", and any other value gives its yyyy-MM-dd form. For example,
                // 1900-01-01 00:00:00 gives "" and 1955-02-03 gives "1955-02-03".
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Birthday"]) == "" ? "" : Convert.ToDateTime(PublicFuction.CNullToStr(dtItem.Rows[i]["Birthday"])).ToString("yyyy-MM-dd") == "1900-01-01" ? "" : Convert.ToDateTime(PublicFuction.CNullToStr(dtItem.Rows[i]["Birthday"])).ToString("yyyy-MM-dd"));
                strXML.Append("</Birthday>");
                strXML.Append("<NativePlace>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["NativePlace"]));
                strXML.Append("</NativePlace>");
                strXML.Append("<CountryID>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["CountryID"]));
                strXML.Append("</CountryID>");
                strXML.Append("<ProvinceID>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["ProvinceID"]));
                strXML.Append("</ProvinceID>");
                strXML.Append("<CityID>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["CityID"]));
                strXML.Append("</CityID>");
                strXML.Append("<AreaID>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["AreaID"]));
                strXML.Append("</AreaID>");
                strXML.Append("<Address>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Address"]));
                strXML.Append("</Address>");
                strXML.Append("<MailAddress>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["MailAddress"]));
                strXML.Append("</MailAddress>");
                strXML.Append("<PostCode>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["PostCode"]));
                strXML.Append("</PostCode>");
                strXML.Append("<Phone>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Phone"]));
                strXML.Append("</Phone>");
                strXML.Append("<MobilePhone>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["MobilePhone"]));
                strXML.Append("</MobilePhone>");
                strXML.Append("<Email>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Email"]));
                strXML.Append("</Email>");
                strXML.Append("<Hobby>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Hobby"]));
                strXML.Append("</Hobby>");
                strXML.Append("<Career>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Career"]));
                strXML.Append("</Career>");
                strXML.Append("<OtherCareer>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["OtherCareer"]));
                strXML.Append("</OtherCareer>");
                strXML.Append("<FamilyIncome>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["FamilyIncome"]));
                strXML.Append("</FamilyIncome>");
                strXML.Append("<Education>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Education"]));
                strXML.Append("</Education>");
                strXML.Append("<Introducer>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Introducer"]));
                strXML.Append("</Introducer>");
                strXML.Append("<Summary>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Summary"]));
                strXML.Append("</Summary>");
                strXML.Append("<Deathday>");
                // Deathday gets the same two-step blanking as Birthday, so an empty value and
                // 1900-01-01 both show as nothing.
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Deathday"]) == "" ? "" : Convert.ToDateTime(PublicFuction.CNullToStr(dtItem.Rows[i]["Deathday"])).ToString("yyyy-MM-dd") == "1900-01-01" ? "" : Convert.ToDateTime(PublicFuction.CNullToStr(dtItem.Rows[i]["Deathday"])).ToString("yyyy-MM-dd"));
                strXML.Append("</Deathday>");
                strXML.Append("<HouseID>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["HouseID"]));
                strXML.Append("</HouseID>");
                strXML.Append("<TombNum>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["TombNum"]));
                strXML.Append("</TombNum>");
                strXML.Append("<OldAddress>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["OldAddress"]));
                strXML.Append("</OldAddress>");
                strXML.Append("<TombUseType>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["TombUseType"]));
                strXML.Append("</TombUseType>");
                strXML.Append("<IsCenotaph>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["IsCenotaph"]));
                strXML.Append("</IsCenotaph>");
                strXML.Append("<Relation>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["Relation"]));
                strXML.Append("</Relation>");
                strXML.Append("<UserRelation>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["UserRelation"]));
                strXML.Append("</UserRelation>");
                // The user-info Summary is aliased cuSummary in the SQL, because b.* already has a
                // Summary column for the customer.
                strXML.Append("<cuSummary>");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["cuSummary"]));
                strXML.Append("</cuSummary>");
                strXML.Append("</Item>");
            }
            strXML.Append("</TABLE>");
            return Microsoft.JScript.GlobalObject.escape(strXML.ToString());
        }
        #endregion 洽谈基本信息

        #region 洽谈关联明细信息

        #region 墓位选购

        /// <summary>
        /// 根据洽谈ID获取墓位选购明细列表
        /// </summary>
        /// <param name="PageSize">分页：每页记录数</param>
        /// <param name="CurrentPage">分页：当前页</param>
        /// <param name="NID">洽谈ID</param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
	    public String GetChooseListByNID(int PageSize,int CurrentPage,string NID)
        {
	        StringBuilder strXML = new StringBuilder();

            // A page size of zero or less falls back to 20 rows.
            PageSize = PageSize > 0 ? PageSize : 20;
	        // The client sends a 1-based page number; it is turned into a 0-based index and
	        // clamped at 0, so 0 or negative numbers give the first page.
	        CurrentPage = CurrentPage - 1;
	        CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
	
            // Choose rows with IsObligate = 0 for this negotiation, oldest OpDate first. The left
            // join to Crm_RoomInfo repeats a row when a house has several room rows, and each
            // repeat counts toward Count.
            String strSql = "select a.*,b.HouseName,c.UserName,f.RoomStatus " +
                            " from Lmgl_Charge_Choose a   " +
                            " inner join Crm_HouseInfo b on b.ID = a.HouseID  " +
                            " left join System_Users c on c.UserID = a.OpUserID " +
                            " left join Crm_RoomInfo f on f.HouseID = a.HouseID  " +
                            " where a.NegotiationID = " + SqlNumber(NID) + "  and a.IsObligate = 0 " +
                            " order by a.OpDate asc " +
                            "\r\n";

            DataTable dtItem = new DataTable();
            DataSource.Query(strSql, null, dtItem);

            // The start row is index times page size. When that lies past the end, it moves back
            // to the start of the last partial page. Example with 45 rows and PageSize 20: page 3
            // gives 40, and page 5 gives 80 > 45, so 45 - 45 % 20 = 40.
            int iFrom = CurrentPage * PageSize > dtItem.Rows.Count ? dtItem.Rows.Count - dtItem.Rows.Count % PageSize : CurrentPage * PageSize;
            // The end row is exclusive and capped at the row count; with 45 rows and a start of 40
            // it is 45, so that page shows 5 rows.
            int iEnd = iFrom + PageSize > dtItem.Rows.Count ? dtItem.Rows.Count : iFrom + PageSize;

            strXML.Append("<TABLE>");
	        strXML.Append("<Count>"+dtItem.Rows.Count.ToString()+"</Count>");
	        strXML.Append("<PageSize>"+PageSize.ToString()+"</PageSize>");
	        // CurrentPage is echoed as the 0-based index after clamping, not the 1-based number
	        // that was sent; page 3 is echoed as 2.
	        strXML.Append("<CurrentPage>"+CurrentPage.ToString()+"</CurrentPage>");

	        // Only the rows of the current page are written, while Count always reports the full
	        // total, so the client can compute the page count.
	        for (int i=iFrom; i<iEnd; i++)
	        {
		        strXML.Append("<Item>");

		        //查看
		        strXML.Append("<ID CLASS=\"ColC\"><![CDATA[\n");
                // The ID cell is a CDATA block with a link to the client function ViewChoose,
                // called with the row ID, so the markup reaches the client without being parsed as
                // XML.
                strXML.Append("<a href=\"javascript:ViewChoose('" + dtItem.Rows[i]["ID"].ToString() + "');\" title=\"查看墓位选购详细信息\" >查看</a>");
		        strXML.Append("\n]]></ID>");

                //房源编码
                strXML.Append("<HouseName >");
		        strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["HouseName"]));
		        strXML.Append("</HouseName>");
		
		        //墓位状态
		        strXML.Append("<RoomStatus CLASS=\"ColC\">");
		        // HouseInfo.GetStatusName turns the RoomStatus code into display text. With no
		        // room row the code is "", because a DB null becomes an empty string.
		        strXML.Append(HouseInfo.GetStatusName(dtItem.Rows[i]["RoomStatus"].ToString()));
		        strXML.Append("</RoomStatus>");

                //是否无效
                if (dtItem.Rows[i]["IsCanceled"].ToString() == "1")
                {
                    // Only the text "1" counts as invalid (无效); 0, null or any other value is
                    // shown as valid (有效).
                    strXML.Append("<IsCanceled CLASS=\"ColC\">");
                    strXML.Append("无效");
                    strXML.Append("</IsCanceled>");
                }
                else
                {
                    strXML.Append("<IsCanceled CLASS=\"ColC\">");
                    strXML.Append("有效");
                    strXML.Append("</IsCanceled>");
                }

		        //经办日期
		        strXML.Append("<OpDate CLASS=\"ColC\">");
                // OpDate is cut to yyyy-MM-dd; an empty value stays empty.
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["OpDate"]) == "" ? "" : Convert.ToDateTime(PublicFuction.CNullToStr(dtItem.Rows[i]["OpDate"])).ToString("yyyy-MM-dd"));
		        strXML.Append("</OpDate>");

		        //选购人
		        strXML.Append("<UserName CLASS=\"ColC\">");
		        strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["UserName"]));
		        strXML.Append("</UserName>");

                strXML.Append("</Item>");
	        }
	        strXML.Append("</TABLE>");	
	        return Microsoft.JScript.GlobalObject.escape(strXML.ToString());
        }
        #endregion 墓位选购

        #region 墓位预定
        /// <summary>
        /// 根据洽谈ID获取墓位预定明细列表
        /// </summary>
        /// <param name="PageSize">分页：每页记录数</param>
        /// <param name="CurrentPage">分页：当前页</param>
        /// <param name="NID">洽谈ID</param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public String GetPreChooseListByNID(int PageSize, int CurrentPage, string NID)
        {
            StringBuilder strXML = new StringBuilder();

            // Paging works exactly as in GetChooseListByNID: the default is 20 rows, the page
            // number is 1-based on input, and the index is 0-based and clamped.
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage = CurrentPage - 1;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            String strSql = "select a.*,b.HouseName,c.UserName,f.RoomStatus " +
                            " from Lmgl_Charge_Choose a   " +
                            " inner join Crm_HouseInfo b on b.ID = a.HouseID  " +
                            " left join System_Users c on c.UserID = a.OpUserID " +
                            " left join Crm_RoomInfo f on f.HouseID = a.HouseID  " +
                            " where a.NegotiationID = " + SqlNumber(NID) + "  and a.IsObligate = 1 " +
                            " order by a.OpDate asc " +
                            "\r\n";

            DataTable dtItem = new DataTable();
            DataSource.Query(strSql, null, dtItem);

            // Same start and end formula as the choose list; for example, 45 rows with page 3 give
            // rows 40 to 44.
            int iFrom = CurrentPage * PageSize > dtItem.Rows.Count ? dtItem.Rows.Count - dtItem.Rows.Count % PageSize : CurrentPage * PageSize;
            int iEnd = iFrom + PageSize > dtItem.Rows.Count ? dtItem.Rows.Count : iFrom + PageSize;

            strXML.Append("<TABLE>");
            strXML.Append("<Count>" + dtItem.Rows.Count.ToString() + "</Count>");
            strXML.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            strXML.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = iFrom; i < iEnd; i++)
            {
                strXML.Append("<Item>");

                //查看
                strXML.Append("<ID CLASS=\"ColC\"><![CDATA[\n");
                // The link calls the client function ViewPreChoose instead of ViewChoose; the rows
                // come from the same Choose table, filtered on IsObligate = 1.
                strXML.Append("<a href=\"javascript:ViewPreChoose('" + dtItem.Rows[i]["ID"].ToString() + "');\" title=\"查看墓位预留详细信息\" >查看</a>");
                strXML.Append("\n]]></ID>");

                //房源编码
                strXML.Append("<HouseName >");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["HouseName"]));
                strXML.Append("</HouseName>");

                //墓位状态
                strXML.Append("<RoomStatus CLASS=\"ColC\">");
                strXML.Append(HouseInfo.GetStatusName(dtItem.Rows[i]["RoomStatus"].ToString()));
                strXML.Append("</RoomStatus>");

                //预定日期
                strXML.Append("<ObligateDate CLASS=\"ColC\"><![CDATA[\n");
                // The start date and the end date are both written with minutes, joined by "~",
                // e.g. "2024-03-01 09:00~2024-03-08 09:00". If only the start exists the text ends
                // with "~"; if only the end exists there is no "~".
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["ObligateStartDate"]) == "" ? "" : PublicFuction.CNullToDate(dtItem.Rows[i]["ObligateStartDate"]).ToString("yyyy-MM-dd HH:mm") + "~");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["ObligateEndDate"]) == "" ? "" : PublicFuction.CNullToDate(dtItem.Rows[i]["ObligateEndDate"]).ToString("yyyy-MM-dd HH:mm"));
                strXML.Append("\n]]></ObligateDate>");

                //是否无效
                if (dtItem.Rows[i]["IsCanceled"].ToString() == "1")
                {
                    strXML.Append("<IsCanceled CLASS=\"ColC\">");
                    strXML.Append("无效");
                    strXML.Append("</IsCanceled>");
                }
                else
                {
                    strXML.Append("<IsCanceled CLASS=\"ColC\">");
                    strXML.Append("有效");
                    strXML.Append("</IsCanceled>");
                }

                //经办日期
                strXML.Append("<OpDate CLASS=\"ColC\">");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["OpDate"]) == "" ? "" : Convert.ToDateTime(PublicFuction.CNullToStr(dtItem.Rows[i]["OpDate"])).ToString("yyyy-MM-dd"));
                strXML.Append("</OpDate>");

                //预留人
                strXML.Append("<UserName CLASS=\"ColC\">");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["UserName"]));
                strXML.Append("</UserName>");

                strXML.Append("</Item>");
            }
            strXML.Append("</TABLE>");
            return Microsoft.JScript.GlobalObject.escape(strXML.ToString());
        }
        #endregion 墓位预定

        #region 墓位预留
        /// <summary>
        /// 根据洽谈ID获取墓位预留明细列表
        /// </summary>
        /// <param name="PageSize">分页：每页记录数</param>
        /// <param name="CurrentPage">分页：当前页</param>
        /// <param name="NID">洽谈ID</param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public String GetPreBuyListByNID(int PageSize, int CurrentPage, string NID)
        {
            StringBuilder strXML = new StringBuilder();

            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage = CurrentPage - 1;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            // Reads the TombBuy table with IsObligate = 1; GetTombBuyListByNID reads the same
            // table with IsObligate = 0. The two lists together cover both flag values.
            String strSql = "select a.*,b.HouseName,c.UserName,f.RoomStatus " +
                            " from Lmgl_Charge_TombBuy a   " +
                            " inner join Crm_HouseInfo b on b.ID = a.HouseID  " +
                            " left join System_Users c on c.UserID = a.OpUserID " +
                            " left join Crm_RoomInfo f on f.HouseID = a.HouseID  " +
                            " where a.NegotiationID = " + SqlNumber(NID) + " and  a.IsObligate = 1 " +
                            " order by OpDate asc " +
                            "\r\n";

            DataTable dtItem = new DataTable();
            DataSource.Query(strSql, null, dtItem);

            // Uses the same paging formula as the other lists. Because the ORDER BY names OpDate
            // without an alias, it relies on OpDate being unambiguous among the joined tables.
            int iFrom = CurrentPage * PageSize > dtItem.Rows.Count ? dtItem.Rows.Count - dtItem.Rows.Count % PageSize : CurrentPage * PageSize;
            int iEnd = iFrom + PageSize > dtItem.Rows.Count ? dtItem.Rows.Count : iFrom + PageSize;

            strXML.Append("<TABLE>");
            strXML.Append("<Count>" + dtItem.Rows.Count.ToString() + "</Count>");
            strXML.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            strXML.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = iFrom; i < iEnd; i++)
            {
                strXML.Append("<Item>");

                //查看
                strXML.Append("<ID CLASS=\"ColC\"><![CDATA[\n");
                // The link calls the client function ViewPreBuy with the TombBuy row ID.
                strXML.Append("<a href=\"javascript:ViewPreBuy('" + dtItem.Rows[i]["ID"].ToString() + "');\" title=\"查看墓位预定详细信息\" >查看</a>");
                strXML.Append("\n]]></ID>");

                //房源编码
                strXML.Append("<HouseName >");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["HouseName"]));
                strXML.Append("</HouseName>");

                //墓位状态
                strXML.Append("<RoomStatus CLASS=\"ColC\">");
                strXML.Append(HouseInfo.GetStatusName(dtItem.Rows[i]["RoomStatus"].ToString()));
                strXML.Append("</RoomStatus>");

                //墓穴总价
                strXML.Append("<TombPrice class=\"ColR\">");
                // TombPrice, ActualChargeSum and EarnestSum are written as raw text with no number
                // format, so their decimals follow the value's default string form. The ColR class
                // is meant to right-align them.
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["TombPrice"]));
                strXML.Append("</TombPrice>");

                //实收总额
                strXML.Append("<ActualChargeSum class=\"ColR\">");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["ActualChargeSum"]));
                strXML.Append("</ActualChargeSum>");

                //定金金额
                strXML.Append("<EarnestSum class=\"ColR\">");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["EarnestSum"]));
                strXML.Append("</EarnestSum>");

                //预定日期
                strXML.Append("<ObligateDate  CLASS=\"ColC\"><![CDATA[\n");
                // The ObligateDate window uses the same "start~end" format as the pre-choose list.
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["ObligateStartDate"]) == "" ? "" : PublicFuction.CNullToDate(dtItem.Rows[i]["ObligateStartDate"]).ToString("yyyy-MM-dd HH:mm") + "~");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["ObligateEndDate"]) == "" ? "" : PublicFuction.CNullToDate(dtItem.Rows[i]["ObligateEndDate"]).ToString("yyyy-MM-dd HH:mm"));
                strXML.Append("\n]]></ObligateDate>");
                
                //是否无效
                if (dtItem.Rows[i]["IsCanceled"].ToString() == "1")
                {
                    strXML.Append("<IsCanceled CLASS=\"ColC\">");
                    strXML.Append("无效");
                    strXML.Append("</IsCanceled>");
                }
                else
                {
                    strXML.Append("<IsCanceled CLASS=\"ColC\">");
                    strXML.Append("有效");
                    strXML.Append("</IsCanceled>");
                }

                //经办日期
                strXML.Append("<OpDate CLASS=\"ColC\">");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["OpDate"]) == "" ? "" : Convert.ToDateTime(PublicFuction.CNullToStr(dtItem.Rows[i]["OpDate"])).ToString("yyyy-MM-dd"));
                strXML.Append("</OpDate>");

                //预留人
                strXML.Append("<UserName CLASS=\"ColC\">");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["UserName"]));
                strXML.Append("</UserName>");

                strXML.Append("</Item>");
            }
            strXML.Append("</TABLE>");
            return Microsoft.JScript.GlobalObject.escape(strXML.ToString());
        }
        #endregion 墓位预留

        #region 墓位购买
        /// <summary>
        /// 根据洽谈ID获取墓位购买明细列表
        /// </summary>
        /// <param name="PageSize">分页：每页记录数</param>
        /// <param name="CurrentPage">分页：当前页</param>
        /// <param name="NID">洽谈ID</param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public String GetTombBuyListByNID(int PageSize, int CurrentPage, string NID)
        {
	        StringBuilder strXML = new StringBuilder();

            PageSize = PageSize > 0 ? PageSize : 20;
	        CurrentPage = CurrentPage - 1;
	        CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
	
            // The same join as the list above but with IsObligate = 0. It has no ObligateDate
            // column, because this list leaves the window out.
            String strSql = "select a.*,b.HouseName,c.UserName,f.RoomStatus " +
                            " from Lmgl_Charge_TombBuy a   " +
                            " inner join Crm_HouseInfo b on b.ID = a.HouseID  " +
                            " left join System_Users c on c.UserID = a.OpUserID " +
                            " left join Crm_RoomInfo f on f.HouseID = a.HouseID  " +
                            " where a.NegotiationID = " + SqlNumber(NID) + " and  a.IsObligate = 0 " +
                            " order by OpDate asc " +
                            "\r\n";

            DataTable dtItem = new DataTable();
            DataSource.Query(strSql, null, dtItem);

            // Uses the paging formula shared by all four lists, so the client can use one pager
            // for every tab.
            int iFrom = CurrentPage * PageSize > dtItem.Rows.Count ? dtItem.Rows.Count - dtItem.Rows.Count % PageSize : CurrentPage * PageSize;
            int iEnd = iFrom + PageSize > dtItem.Rows.Count ? dtItem.Rows.Count : iFrom + PageSize;

            strXML.Append("<TABLE>");
	        strXML.Append("<Count>"+dtItem.Rows.Count.ToString()+"</Count>");
	        strXML.Append("<PageSize>"+PageSize.ToString()+"</PageSize>");
	        strXML.Append("<CurrentPage>"+CurrentPage.ToString()+"</CurrentPage>");

            for (int i = iFrom; i < iEnd; i++)
	        {
		        strXML.Append("<Item>");

		        //查看
		        strXML.Append("<ID CLASS=\"ColC\"><![CDATA[\n");
                // The link calls the client function ViewTombBuy; TombBuyDetail is registered for
                // AjaxPro in Page_Load.
                strXML.Append("<a href=\"javascript:ViewTombBuy('" + dtItem.Rows[i]["ID"].ToString() + "');\" title=\"查看墓位购买详细信息\" >查看</a>");
		        strXML.Append("\n]]></ID>");

                //房源编码
                strXML.Append("<HouseName >");
		        strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["HouseName"]));
		        strXML.Append("</HouseName>");

                //墓位状态
                strXML.Append("<RoomStatus CLASS=\"ColC\">");
		        strXML.Append(HouseInfo.GetStatusName(dtItem.Rows[i]["RoomStatus"].ToString()));
		        strXML.Append("</RoomStatus>");

                //墓穴总价
                strXML.Append("<TombPrice class=\"ColR\">");
		        // The amounts are raw database text, as in GetPreBuyListByNID.
		        strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["TombPrice"]));
		        strXML.Append("</TombPrice>");

                //实收总额
                strXML.Append("<ActualChargeSum class=\"ColR\">");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["ActualChargeSum"]));
		        strXML.Append("</ActualChargeSum>");

                //定金金额
                strXML.Append("<EarnestSum class=\"ColR\">");
		        strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["EarnestSum"]));
		        strXML.Append("</EarnestSum>");

                //是否无效
                if (dtItem.Rows[i]["IsCanceled"].ToString() == "1")
                {
                    // As in the other lists, only "1" shows as invalid (无效); every other value
                    // shows as valid (有效).
                    strXML.Append("<IsCanceled CLASS=\"ColC\">");
                    strXML.Append("无效");
                    strXML.Append("</IsCanceled>");
                }
                else
                {
                    strXML.Append("<IsCanceled CLASS=\"ColC\">");
                    strXML.Append("有效");
                    strXML.Append("</IsCanceled>");
                }

		        //经办日期
		        strXML.Append("<OpDate CLASS=\"ColC\">");
                strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["OpDate"]) == "" ? "" : Convert.ToDateTime(PublicFuction.CNullToStr(dtItem.Rows[i]["OpDate"])).ToString("yyyy-MM-dd"));
		        strXML.Append("</OpDate>");

                //预留人
                strXML.Append("<UserName CLASS=\"ColC\">");
		        strXML.Append(PublicFuction.CNullToStr(dtItem.Rows[i]["UserName"]));
		        strXML.Append("</UserName>");
		        
                strXML.Append("</Item>");
	        }
	        strXML.Append("</TABLE>");	
	        return Microsoft.JScript.GlobalObject.escape(strXML.ToString());
        }
        #endregion 墓位购买

        #endregion 洽谈关联明细信息
        #region 权限管理(查看洽谈)

        /// <param name="MenuID">菜单ID</param>
        /// <param name="OpUserID">操作人</param>        
        /// <returns></returns>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string JudgeUserViewRight(string MenuID, string OpUserID)
        {
            // The return value comes entirely from Negotiation.JudgeUserViewRight, and the initial
            // "1" is always replaced.
            string strReturn = "1";
            LmglClass.Sales.Negotiation objNegotiation = new LmglClass.Sales.Negotiation();
            // The menu ID and the user ID come from the client call as is; the meaning of the
            // returned string is set by the Negotiation class.
            strReturn = objNegotiation.JudgeUserViewRight(MenuID,OpUserID);
            return strReturn;
        }
        #endregion
    }
}
