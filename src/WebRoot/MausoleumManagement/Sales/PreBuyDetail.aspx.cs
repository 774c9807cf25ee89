/*
 * Backs a tomb pre-purchase detail page. On first load it fills the page's select controls and
 * sets the buy flag from the rights. It also exposes the record and negotiation IDs, the current
 * user, the default discount rate and the discount approver as protected strings for the markup.
 * Page_Load registers this type and four other page types with AjaxPro, so client script can call
 * their Ajax methods from here. ChangeArtInfo and ContinueEarnest require the read right on menu
 * 201515 and pass their arguments to TombBuy. GetCustomerNegotiationListByName looks up customers
 * by exact name, together with their open negotiations, and returns them as escaped XML-like text.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using DevExpress.Web;
using COSystemLib;
using COSystemLib.Base;
using LmglClass.Sales;
using LmglClass.House;

namespace WebRoot.MausoleumManagement.Sales
{
    public partial class PreBuyDetail : BasePage
    {
        /// <summary>
        /// Today's date as yyyy-MM-dd, set on every request for the markup to use as a default.
        /// </summary>
        protected string CurrDate = string.Empty;
        protected string UserID = string.Empty;
        protected string UserName = string.Empty;
        protected string btnBuy = string.Empty;
        /// <summary>
        /// The ID strings default to "0", so the markup always gets numeric text even when the
        /// query string has none.
        /// </summary>
        protected string NegotiationID = "0";


        protected string ID = "0";
        /// <summary>
        /// Stays "0", with an empty name, when no approver is found or the lookup fails.
        /// </summary>
        protected string DiscountApproveUserID = "0";
        protected string DiscountApproveUserName = string.Empty;
        protected string DisRate = string.Empty;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(PreBuyDetail));
            // Registering the other page types lets this page's client script call their Ajax
            // methods through AjaxPro proxies without leaving the page.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(TombBuyDetail));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(NegotiationDetail));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ContractCheckList));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ContractChangeDetail));
            CurrDate = System.DateTime.Now.ToString("yyyy-MM-dd");
            // Both session entries must be set; a missing one makes ToString throw before any page
            // logic runs.
            UserID = Context.Session["UserID"].ToString();
            UserName = Context.Session["UserName"].ToString();
            if (!IsPostBack)
            {
                // ID comes from the ID query value and NegotiationID from NID; an absent or empty
                // value becomes "0".
                ID = PublicFuction.CNullToStr(Request.QueryString["ID"]);
                if (ID == "")
                {
                    ID = "0";
                }
                NegotiationID = PublicFuction.CNullToStr(Request.QueryString["NID"]);
                if (NegotiationID == "")
                {
                    NegotiationID = "0";
                }
                BindControl();
                AccessControl();

            }
        }
        private void AccessControl()
        {
            AuthorizationNoMsg ao = new AuthorizationNoMsg("201520");
            // "1" or "0" as text for the markup, granted by the Add right on menu 201520.
            btnBuy = ao.Add ? "1" : "0";
        }
        private void BindControl()
        {
            #region  绑定客户及合同
            BindData bind = new BindData();
            // The controls prefixed c and cu form two parallel customer forms fed from the same
            // parameter types; only the cu set also gets the tomb use type and relation lists.
            bind.BindDataForHtml(CustomerSource, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20150515' ");
            bind.BindDataForHtml(cIDType, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100505' ");
            // The country lists hold the area rows whose parent code is '0000'.
            bind.BindDataForHtml(cCountryID, "AreaName", "AreaCode", "select * from System_Area where ParentAreaCode = '0000' ");
            bind.BindDataForHtml(cCareer, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100515' ");
            bind.BindDataForHtml(cFamilyIncome, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100510' ");
            bind.BindDataForHtml(cEducation, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100520' ");

            bind.BindDataForHtml(cuIDType, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100505' ");
            bind.BindDataForHtml(cuCountryID, "AreaName", "AreaCode", "select * from System_Area where ParentAreaCode = '0000' ");
            bind.BindDataForHtml(cuCareer, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100515' ");
            bind.BindDataForHtml(cuFamilyIncome, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100510' ");
            bind.BindDataForHtml(cuEducation, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100520' ");
            bind.BindDataForHtml(cuTombUseType, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100525' ");
            bind.BindDataForHtml(cuRelation, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100530' ");
            #endregion

            #region 查询条件地产项目

            // The ?? keeps the table non-null, so the Clear below and its reuse for the approver
            // query cannot hit a null reference.
            System.Data.DataTable precinctTable = new HouseInfo().GetManagePrecinct() ?? new System.Data.DataTable();
            DisRate = new TombBuy().GetDefaultDisRate().ToString();

            if (precinctTable != null && precinctTable.Rows.Count > 0)
            {
                for (int i = 0; i < precinctTable.Rows.Count; i++)
                {
                    string Value = precinctTable.Rows[i]["ID"].ToString();
                    string ItemString = precinctTable.Rows[i]["ResName"].ToString();
                    System.Web.UI.WebControls.ListItem newItem = new System.Web.UI.WebControls.ListItem(ItemString, Value);
                    // Each managed precinct becomes one option, with ResName as text and ID as
                    // value; an empty result leaves the list as it was.
                    PrecinctID.Items.Add(newItem);
                }
            }
            // Clear empties the rows so the same table can receive the approver query result
            // below.
            precinctTable.Clear();
            #endregion

            // Picks one user whose UserName is listed under parameter type '20150535' with
            // ParamValueID '1'. With several matches, top 1 without an order by leaves the choice
            // to the database.
            string sql = "select top 1 UserID,UserName from System_Users where UserName in  \r\n " +
                                "(select ParamValue from System_ParamValue where ParamTypeID='20150535' and ParamValueID = '1')";
            // Any exception is swallowed, which leaves the approver fields at their defaults so
            // the page still renders.
            try
            {
                new Database().ExecuteDataset(sql, null, precinctTable);
                if (precinctTable != null && precinctTable.Rows.Count > 0)
                {
                    DiscountApproveUserID = precinctTable.Rows[0]["UserID"].ToString();
                    DiscountApproveUserName = precinctTable.Rows[0]["UserName"].ToString();
                }
            }
            catch (Exception)
            {

            }
        }
        

        /// <summary>
        /// Amounts arrive as strings and go through decimal.Parse with the current culture, so an
        /// empty or malformed value throws FormatException before TombBuy is called. The returned
        /// int is TombBuy.ChangeArtInfo's result, passed straight through.
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public int ChangeArtInfo(long tombBuyID, string basePrice, string saleArea,string tombMaterial  )
        {
            //“变更”链接在墓位预定列表(PreBuyList，菜单 201515)显示；201520 是“墓位购买”
            if (!new AuthorizationNoMsg("201515").Read)
            {
                // Denial throws instead of returning a code, so the client gets an error rather
                // than an int.
                throw new UnauthorizedAccessException();
            }
            TombBuy tb = new TombBuy();
            int r = tb.ChangeArtInfo(tombBuyID, decimal.Parse(basePrice), decimal.Parse(saleArea), decimal.Parse(tombMaterial));
            return r;
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public int ContinueEarnest(long tombBuyID, string continueAmount, string tombMaterial)
        {
            //“定金续缴”链接在墓位预定列表(PreBuyList，菜单 201515)显示
            if (!new AuthorizationNoMsg("201515").Read)
            {
                throw new UnauthorizedAccessException();
            }
            TombBuy tb = new TombBuy();
            // Unlike in ChangeArtInfo, the amount and material stay strings and reach
            // TombBuy.ContinueEarnest unparsed.
            int r = tb.ContinueEarnest(tombBuyID, continueAmount, tombMaterial);
            return  r;
        }


        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetCustomerNegotiationListByName(string CName )
        {
            ///申明 返回字符串
            System.Text.StringBuilder returnStr = new System.Text.StringBuilder();

            // Doubling single quotes lets the name sit inside the SQL string literals below; a
            // null name becomes an empty one.
            string safeName = (CName ?? "").Replace("'", "''");
            // The first part returns each matching customer once, with NegotiationID 0 and empty
            // BusinessID and NegotiationContent. The second part adds one row for each of that
            // customer's negotiations with Status below 4, so a customer with two such
            // negotiations yields three items. Both parts must keep the same column count and
            // order for union all, so a column added to one part needs a match in the other. Only
            // customers that are not canceled and have '1' in the first or second character of
            // CustomerType are included.
            string querycmd  =
            "select 0 as NegotiationID ,'' as BusinessID,'' as NegotiationContent,* from Lmgl_Tenement_CustomerInfo  \r\n" +
            "where CustomerName = '" + safeName +
            "'  \r\nand (substring(CustomerType,1,1) = '1' or substring(CustomerType,2,1) = '1') and IsCanceled = 0 \r\n" +
            "union all  \r\n" +
            "select b.ID as NegotiationID ,b.BusinessID,b.NegotiationContent,a.* from Lmgl_Tenement_CustomerInfo a \r\n" +
            "inner join Lmgl_Charge_Negotiation b on b.CustomerID = a.ID and b.Status < 4 \r\n"+
            "where a.CustomerName = '" + safeName +
            "'  \r\nand (substring(a.CustomerType,1,1) = '1' or substring(a.CustomerType,2,1) = '1') and a.IsCanceled = 0   \r\n";
            DataTable TblSource = new DataTable();
            DataSource.Query(querycmd, null, TblSource);

            // There is no paging here: Count equals the number of Item elements that follow.
            returnStr.Append("<TABLE>");
            returnStr.Append("<Count>" + TblSource.Rows.Count.ToString() + "</Count>");
            ///循环
            for (int i = 0; i < TblSource.Rows.Count ; i++)
            {
                returnStr.Append("<Item>");
                returnStr.Append("<ID>" );
                returnStr.Append(PublicFuction.CNullToStr(TblSource.Rows[i]["ID"]));
                returnStr.Append("</ID>" );


                returnStr.Append("<CustomerID>" );
                // Free-text fields pass through SecurityElement.Escape, which replaces &, <, >,
                // quote and apostrophe with XML entities. Code fields such as IDType and Gender
                // are written as stored.
                returnStr.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(TblSource.Rows[i]["CustomerID"])));
                returnStr.Append("</CustomerID>" );

                returnStr.Append("<CustomerName>" );
                returnStr.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(TblSource.Rows[i]["CustomerName"])));
                returnStr.Append("</CustomerName>" );

                returnStr.Append("<IDType>");
                returnStr.Append(PublicFuction.CNullToStr(TblSource.Rows[i]["IDType"]));
                returnStr.Append("</IDType>");

                returnStr.Append("<IDNumber>");
                returnStr.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(TblSource.Rows[i]["IDNumber"])));
                returnStr.Append("</IDNumber>");

                returnStr.Append("<Gender>");
                returnStr.Append(PublicFuction.CNullToStr(TblSource.Rows[i]["Gender"]));
                returnStr.Append("</Gender>");

                returnStr.Append("<Birthday>");
                // An empty birthday stays blank; any other value is converted with
                // Convert.ToDateTime and written as yyyy-MM-dd.
                returnStr.Append(PublicFuction.CNullToStr(TblSource.Rows[i]["Birthday"]) == "" ? "" : Convert.ToDateTime(PublicFuction.CNullToStr(TblSource.Rows[i]["Birthday"])).ToString("yyyy-MM-dd"));
                returnStr.Append("</Birthday>");

                returnStr.Append("<NativePlace>");
                returnStr.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(TblSource.Rows[i]["NativePlace"])));
                returnStr.Append("</NativePlace>");

                returnStr.Append("<CountryID>");
                returnStr.Append(PublicFuction.CNullToStr(TblSource.Rows[i]["CountryID"]));
                returnStr.Append("</CountryID>");

                returnStr.Append("<ProvinceID>");
                returnStr.Append(PublicFuction.CNullToStr(TblSource.Rows[i]["ProvinceID"]));
                returnStr.Append("</ProvinceID>");

                returnStr.Append("<CityID>");
                returnStr.Append(PublicFuction.CNullToStr(TblSource.Rows[i]["CityID"]));
                returnStr.Append("</CityID>");

                returnStr.Append("<AreaID>");
                returnStr.Append(PublicFuction.CNullToStr(TblSource.Rows[i]["AreaID"]));
                returnStr.Append("</AreaID>");

                returnStr.Append("<Address>");
                returnStr.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(TblSource.Rows[i]["Address"])));
                returnStr.Append("</Address>");

                returnStr.Append("<MailAddress>");
                returnStr.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(TblSource.Rows[i]["MailAddress"])));
                returnStr.Append("</MailAddress>");

                returnStr.Append("<PostCode>");
                returnStr.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(TblSource.Rows[i]["PostCode"])));
                returnStr.Append("</PostCode>");

                returnStr.Append("<Phone>");
                returnStr.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(TblSource.Rows[i]["Phone"])));
                returnStr.Append("</Phone>");

                returnStr.Append("<MobilePhone>");
                returnStr.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(TblSource.Rows[i]["MobilePhone"])));
                returnStr.Append("</MobilePhone>");

                returnStr.Append("<Email>");
                returnStr.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(TblSource.Rows[i]["Email"])));
                returnStr.Append("</Email>");

                returnStr.Append("<Hobby>");
                returnStr.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(TblSource.Rows[i]["Hobby"])));
                returnStr.Append("</Hobby>");

                returnStr.Append("<Career>");
                returnStr.Append(PublicFuction.CNullToStr(TblSource.Rows[i]["Career"]));
                returnStr.Append("</Career>");

                returnStr.Append("<OtherCareer>");
                returnStr.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(TblSource.Rows[i]["OtherCareer"])));
                returnStr.Append("</OtherCareer>");

                returnStr.Append("<FamilyIncome>");
                returnStr.Append(PublicFuction.CNullToStr(TblSource.Rows[i]["FamilyIncome"]));
                returnStr.Append("</FamilyIncome>");

                returnStr.Append("<Education>");
                returnStr.Append(PublicFuction.CNullToStr(TblSource.Rows[i]["Education"]));
                returnStr.Append("</Education>");

                returnStr.Append("<Introducer>");
                returnStr.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(TblSource.Rows[i]["Introducer"])));
                returnStr.Append("</Introducer>");

                returnStr.Append("<Summary>");
                returnStr.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(TblSource.Rows[i]["Summary"])));
                returnStr.Append("</Summary>");

                // A NegotiationID of 0 marks the plain customer row from the first part of the
                // query; a non-zero value identifies one negotiation.
                returnStr.Append("<NegotiationID>");
                returnStr.Append(PublicFuction.CNullToStr(TblSource.Rows[i]["NegotiationID"]));
                returnStr.Append("</NegotiationID>");
                returnStr.Append("<BusinessID>");
                returnStr.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(TblSource.Rows[i]["BusinessID"])));
                returnStr.Append("</BusinessID>");
                returnStr.Append("<NegotiationContent>");
                returnStr.Append(System.Security.SecurityElement.Escape(PublicFuction.CNullToStr(TblSource.Rows[i]["NegotiationContent"])));
                returnStr.Append("</NegotiationContent>");

                returnStr.Append("</Item>");
            }
            returnStr.Append("</TABLE>");

            // The whole text is percent-encoded by JScript escape, so the client must unescape it
            // before parsing.
            return Microsoft.JScript.GlobalObject.escape(returnStr.ToString());
        }
    }
}
