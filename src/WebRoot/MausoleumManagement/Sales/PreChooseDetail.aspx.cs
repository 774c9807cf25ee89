/*
 * Backs the reservation detail form. The first load reads ID and NID from the query string,
 * defaulting each to "0", fills the agent and owner drop-downs and the precinct list, and sets
 * button flags from two menu permissions. Session user data and the current date are refreshed on
 * every request. The AjaxPro methods pass opaque strings to Choose to add, edit and read
 * reservation records and relay its results. GetCustomerNegotiationListByName finds customers by
 * exact name together with their open negotiations and returns an escaped XML-like list. Three
 * further page types are registered so their AJAX methods can also be called from this page's
 * script.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections;
using System.Text;
using System.Data;

using COSystemLib;
using COSystemLib.Base;
using LmglClass.Sales;
using LmglClass.House;

namespace WebRoot.MausoleumManagement.Sales
{
    /// <summary>
    /// Apart from its AJAX methods, the page exposes its state only through the protected string
    /// fields set during Page_Load.
    /// </summary>
    public class PreChooseDetail : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlHead Head1;
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlSelect PrecinctID;
        protected System.Web.UI.HtmlControls.HtmlSelect CustomerSource;
        protected System.Web.UI.HtmlControls.HtmlSelect cIDType;
        protected System.Web.UI.HtmlControls.HtmlSelect cGender;
        protected System.Web.UI.HtmlControls.HtmlSelect cCountryID;
        protected System.Web.UI.HtmlControls.HtmlSelect cProvinceID;
        protected System.Web.UI.HtmlControls.HtmlSelect cCityID;
        protected System.Web.UI.HtmlControls.HtmlSelect cAreaID;
        protected System.Web.UI.HtmlControls.HtmlSelect cCareer;
        protected System.Web.UI.HtmlControls.HtmlSelect cFamilyIncome;
        protected System.Web.UI.HtmlControls.HtmlSelect cEducation;
        protected System.Web.UI.HtmlControls.HtmlSelect cuIDType;
        protected System.Web.UI.HtmlControls.HtmlSelect cuGender;
        protected System.Web.UI.HtmlControls.HtmlSelect cuCountryID;
        protected System.Web.UI.HtmlControls.HtmlSelect cuProvinceID;
        protected System.Web.UI.HtmlControls.HtmlSelect cuCityID;
        protected System.Web.UI.HtmlControls.HtmlSelect cuAreaID;
        protected System.Web.UI.HtmlControls.HtmlSelect cuCareer;
        protected System.Web.UI.HtmlControls.HtmlSelect cuFamilyIncome;
        protected System.Web.UI.HtmlControls.HtmlSelect cuEducation;
        protected System.Web.UI.HtmlControls.HtmlSelect cuTombUseType;
        protected System.Web.UI.HtmlControls.HtmlSelect cuIsCenotaph;
        protected System.Web.UI.HtmlControls.HtmlSelect cuRelation;

        /// <summary>
        /// CurrDate is taken from server time on each request and formatted as yyyy-MM-dd.
        /// </summary>
        protected string CurrDate = string.Empty;
        protected string UserID = string.Empty;
        protected string UserName = string.Empty;
        /// <summary>
        /// btnReserve and btnBuy hold "1" or "0" once AccessControl runs; they stay empty on
        /// postbacks.
        /// </summary>
        protected string btnReserve = string.Empty;
        protected string btnBuy = string.Empty;
        /// <summary>
        /// NegotiationID and ID start as "0" and keep that value on postbacks, since only the first
        /// load reads them from the query string.
        /// </summary>
        protected string NegotiationID="0";
        protected string ID="0";


        protected void Page_Load(object sender, EventArgs e)
        {
            //注册页面级别AJAX异步调用。
            AjaxPro.Utility.RegisterTypeForAjax(typeof(PreChooseDetail));
            // Registering ChooseDetail, TombBuyDetail and NegotiationDetail makes their AjaxMethod
            // members callable from this page's script as well.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ChooseDetail));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(TombBuyDetail));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(NegotiationDetail));

            CurrDate = DateTime.Now.ToString("yyyy-MM-dd");
            // The session must hold UserID and UserName; if either is missing, ToString throws a
            // NullReferenceException before the rest of the page loads.
            UserID = HttpContext.Current.Session["UserID"].ToString();
            UserName = HttpContext.Current.Session["UserName"].ToString();


            if (!IsPostBack)
            {

                // A missing or empty ID query value becomes "0"; the NID value is handled the same
                // way for NegotiationID.
                ID = PublicFuction.CNullToStr(Request.QueryString["ID"]);
                if (ID == "")
                {
                    ID = "0";//如果为空设为0 
                }
                NegotiationID = PublicFuction.CNullToStr(Request.QueryString["NID"]);
                if (NegotiationID =="")
                {
                    NegotiationID ="0";//设为0 
                }
                 BindControl();
                 AccessControl();


            }

        }

        /// <summary>
        /// 权限控制
        /// </summary>
        private void AccessControl()
        {
            AuthorizationNoMsg oAut1515 = new AuthorizationNoMsg("201515");//预约
            AuthorizationNoMsg oAut1520 = new AuthorizationNoMsg("201520");//购买
            // Add permission on menu 201515 sets the reserve flag, and Add on menu 201520 sets the
            // buy flag.
            btnReserve = oAut1515.Add ? "1" : "0";
            btnBuy = oAut1520.Add ? "1" : "0";
        }



        /// <summary>
        /// 绑定控件
        /// </summary>
        private void BindControl()
        {


            //动态绑定客户信息下拉选项
            BindData bindData = new BindData(); 
            // Each BindDataForHtml call takes the target select, the text column, the value column
            // and the SQL, in that order. The c-prefixed and cu-prefixed selects below are filled
            // from identical queries, so both parties choose from the same ID-type, country,
            // career, income and education lists. Only the cu set also gets the user-type and
            // relation lists.
            bindData.BindDataForHtml(CustomerSource, "ParamValueName","ParamValue", "select * from System_ParamValue where ParamTypeID = '20150515' ");//客户来源


            #region 动态绑定代办人
            //动态绑定代办人下拉选项
            bindData.BindDataForHtml(cIDType, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100505' ");
            //国家
            bindData.BindDataForHtml(cCountryID, "AreaName", "AreaCode", "select * from System_Area where ParentAreaCode = '0000' ");
            //职业类型            
            bindData.BindDataForHtml(cCareer, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100515' ");
            //家庭年收入
            bindData.BindDataForHtml(cFamilyIncome, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100510' ");
            //文化程度
            bindData.BindDataForHtml(cEducation, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100520' ");
            #endregion

            #region 动态绑定墓主下拉选项
            //动态绑定用户下拉选项
            bindData.BindDataForHtml(cuIDType, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100505' ");//证件类型
            //国家
            bindData.BindDataForHtml(cuCountryID, "AreaName", "AreaCode", "select * from System_Area where ParentAreaCode = '0000' ");
            //职业类型            
            bindData.BindDataForHtml(cuCareer, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100515' ");
            //家庭年收入
            bindData.BindDataForHtml(cuFamilyIncome, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100510' ");
            //文化程度
            bindData.BindDataForHtml(cuEducation, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100520' ");
            //用户类型
            bindData.BindDataForHtml(cuTombUseType, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100525' ");
            //与客户关系
            bindData.BindDataForHtml(cuRelation, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100530' ");
            #endregion



            #region 绑定管理区
            // Precinct options come from HouseInfo.GetManagePrecinct, with ResName as text and ID
            // as value, appended after any items the select already has; a null or empty table
            // adds none.
            HouseInfo oHouseInfo = new HouseInfo();
            DataTable dt = oHouseInfo.GetManagePrecinct();
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string strValue = dt.Rows[i]["ID"].ToString();
                    string strText = dt.Rows[i]["ResName"].ToString();

                    ListItem li = new ListItem(strText, strValue);
                    PrecinctID.Items.Add(li);
                }
            }
            #endregion

        }

        #region 意向预约

        //添加意向预约记录
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string AddPreChoose(string insert_string)
        {
            // Passes the client's insert string unchanged to Choose.ChooseAdd and replies
            // "Code|Summary"; this method does not parse the string itself.
            string strResult = "0";
            ReturnCode oReturnCode = new ReturnCode();

            Choose oChoose = new Choose();
            oReturnCode = oChoose.ChooseAdd(insert_string);
            strResult = oReturnCode.Code.ToString() + "|" + oReturnCode.Summary.ToString();
            return strResult;
        }

        // 添加意向记录 返回 意向ID
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public int AddChoose(string data)
        {
            // Returns the new record's ID as reported by Choose.AddChoose, whereas AddPreChoose
            // returns a status string.
            Choose oChoose = new Choose();
            int chooseId = oChoose.AddChoose(data);
            return chooseId;
        }

        //修改意向记录
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public int EditChoose(string data)
        {
            // Passes the data string through unparsed and returns whatever int Choose.EditChoose
            // yields.
            Choose oChoose = new Choose();
            int chooseId = oChoose.EditChoose(data);
            return chooseId;
        }

        // 获取修改的意向记录
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetPreChoose(string ID)
        {
            string str = string.Empty;

            Choose oChoose = new Choose();
            System.Collections.Hashtable ht = oChoose.ChooseGetOne(ID);
            // Flattens the record's hashtable into key=value pairs joined by §, e.g. {Name: A,
            // Phone: 1} gives "Name=A§Phone=1". Hashtable order is not defined, so the client has
            // to look pairs up by key.
            foreach (string key in ht.Keys)
            {
                str += key + "=" + ht[key] + "§";
            }

            // Drops the trailing § left by the loop; an empty hashtable yields an empty string.
            if (str.Length > 0) str = str.Substring(0, str.Length - 1);
            return str;
        }


        //修改墓位预约
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string ModifyPreChoose(string modify_string)
        {
            string strResult = "0";
            ReturnCode oReturnCode = new ReturnCode();

            Choose oChoose = new Choose();
            // Same pass-through and "Code|Summary" reply as AddPreChoose, using ChooseModify.
            oReturnCode = oChoose.ChooseModify(modify_string);
            strResult = oReturnCode.Code.ToString() + "|" + oReturnCode.Summary.ToString();
            return strResult;
        }   

        #endregion

        #region 意向洽谈

        /// <summary>
        /// Lists the customers whose name exactly equals CName, each followed by their open
        /// negotiations.
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetCustomerNegotiationListByName(string CName)
        {
            StringBuilder strTB = new StringBuilder();
            // Null becomes empty and single quotes are doubled so the name stays one SQL string
            // literal, e.g. O'Neil becomes O''Neil.
            string strName = (CName ?? "").Replace("'", "''");
            // The first branch returns every uncanceled customer with this name whose CustomerType
            // has 1 as its first or second character, with NegotiationID 0 and empty business
            // fields. The second branch adds one row per negotiation of such a customer with
            // Status below 3, so a customer with two such negotiations appears three times. UNION
            // ALL pairs columns by position, so the three leading columns must stay in the same
            // order in both branches.
            string strSql = @"select 0 as NegotiationID ,'' as BusinessID,'' as NegotiationContent,* from Lmgl_Tenement_CustomerInfo  
where CustomerName = '"+ strName + @"'  
and (substring(CustomerType,1,1) = '1' or substring(CustomerType,2,1) = '1') and IsCanceled = 0 
union all  
select b.ID as NegotiationID ,b.BusinessID,b.NegotiationContent,a.* from Lmgl_Tenement_CustomerInfo a 
inner join Lmgl_Charge_Negotiation b on b.CustomerID = a.ID and b.Status < 3 
where a.CustomerName = '"+ strName + @"'  
and (substring(a.CustomerType,1,1) = '1' or substring(a.CustomerType,2,1) = '1') and a.IsCanceled = 0   
";

            //获取数据
            DataTable dt = new DataTable();
            // DataSource.Query fills dt with every match; there is no paging.
            DataSource.Query(strSql, null, dt);

            
          strTB.Append("<TABLE>");


            // Count covers all rows, both the plain customer rows and the negotiation rows.
            strTB.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strTB.Append("<Item>");
                strTB.Append("<ID>");
                strTB.Append(PublicFuction.CNullToStr(dt.Rows[i]["ID"]));
                strTB.Append("</ID>");

                strTB.Append("<CustomerID>");
                strTB.Append(PublicFuction.CNullToStr(dt.Rows[i]["CustomerID"]));
                strTB.Append("</CustomerID>");


                strTB.Append("<CustomerName>");
                // Free-text fields go through SecurityElement.Escape, which turns &, <, >, quotes
                // and apostrophes into XML entities; code and ID fields are appended as they are.
                strTB.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(dt.Rows[i]["CustomerName"])));
                strTB.Append("</CustomerName>");

                strTB.Append("<IDType>");
                strTB.Append(PublicFuction.CNullToStr(dt.Rows[i]["IDType"]));
                strTB.Append("</IDType>");
                strTB.Append("<IDNumber>");
                strTB.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(dt.Rows[i]["IDNumber"])));
                strTB.Append("</IDNumber>");
                strTB.Append("<Gender>");
                strTB.Append(PublicFuction.CNullToStr(dt.Rows[i]["Gender"]));
                strTB.Append("</Gender>");

                strTB.Append("<Birthday>");
                // An empty birthday prints empty and any other value is reformatted as yyyy-MM-dd;
                // a value that is not a date makes Convert.ToDateTime throw.
                strTB.Append(PublicFuction.CNullToStr(dt.Rows[i]["Birthday"]) == "" ? "" : Convert.ToDateTime(PublicFuction.CNullToStr(dt.Rows[i]["Birthday"])).ToString("yyyy-MM-dd"));
                strTB.Append("</Birthday>");

                strTB.Append("<NativePlace>");
                strTB.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(dt.Rows[i]["NativePlace"])));
                strTB.Append("</NativePlace>");



                strTB.Append("<CountryID>");
                strTB.Append(PublicFuction.CNullToStr(dt.Rows[i]["CountryID"]));
                strTB.Append("</CountryID>");
                strTB.Append("<ProvinceID>");
                strTB.Append(PublicFuction.CNullToStr(dt.Rows[i]["ProvinceID"]));
                strTB.Append("</ProvinceID>");
                strTB.Append("<CityID>");
                strTB.Append(PublicFuction.CNullToStr(dt.Rows[i]["CityID"]));
                strTB.Append("</CityID>");
                strTB.Append("<AreaID>");
                strTB.Append(PublicFuction.CNullToStr(dt.Rows[i]["AreaID"]));
                strTB.Append("</AreaID>");
                strTB.Append("<Address>");
                strTB.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(dt.Rows[i]["Address"])));
                strTB.Append("</Address>");
                strTB.Append("<MailAddress>");
                strTB.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(dt.Rows[i]["MailAddress"])));
                strTB.Append("</MailAddress>");
                strTB.Append("<PostCode>");
                strTB.Append(PublicFuction.CNullToStr(dt.Rows[i]["PostCode"]));
                strTB.Append("</PostCode>");
                strTB.Append("<Phone>");
                strTB.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(dt.Rows[i]["Phone"])));
                strTB.Append("</Phone>");
                strTB.Append("<MobilePhone>");
                strTB.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(dt.Rows[i]["MobilePhone"])));
                strTB.Append("</MobilePhone>");
                strTB.Append("<Email>");
                strTB.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(dt.Rows[i]["Email"])));
                strTB.Append("</Email>");
              
                strTB.Append("<Hobby>");
                strTB.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(dt.Rows[i]["Hobby"])));
                strTB.Append("</Hobby>");

                strTB.Append("<Career>");
                strTB.Append(PublicFuction.CNullToStr(dt.Rows[i]["Career"]));
                strTB.Append("</Career>");

                strTB.Append("<OtherCareer>");
                strTB.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(dt.Rows[i]["OtherCareer"])));
                strTB.Append("</OtherCareer>");

                strTB.Append("<FamilyIncome>");
                strTB.Append(PublicFuction.CNullToStr(dt.Rows[i]["FamilyIncome"]));
                strTB.Append("</FamilyIncome>");

                strTB.Append("<Education>");
                strTB.Append(PublicFuction.CNullToStr(dt.Rows[i]["Education"]));
                strTB.Append("</Education>");
                strTB.Append("<Introducer>");
                strTB.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(dt.Rows[i]["Introducer"])));
                strTB.Append("</Introducer>");
                strTB.Append("<Summary>");
                strTB.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(dt.Rows[i]["Summary"])));
                strTB.Append("</Summary>");

                // NegotiationID is 0 on a plain customer row and the negotiation's ID otherwise,
                // which marks the two kinds of row apart.
                strTB.Append("<NegotiationID>");
                strTB.Append(PublicFuction.CNullToStr(dt.Rows[i]["NegotiationID"]));
                strTB.Append("</NegotiationID>");
                strTB.Append("<BusinessID>");
                strTB.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(dt.Rows[i]["BusinessID"])));
                strTB.Append("</BusinessID>");
                strTB.Append("<NegotiationContent>");
                strTB.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(dt.Rows[i]["NegotiationContent"])));
                strTB.Append("</NegotiationContent>");
          



                strTB.Append("</Item>");
            }

            strTB.Append("</TABLE>");

            // Percent-encoded with JScript escape like the list in PreBuyList, so the client has
            // to unescape the reply before parsing.
            return Microsoft.JScript.GlobalObject.escape(strTB.ToString());
        }


        #endregion
    }
}
