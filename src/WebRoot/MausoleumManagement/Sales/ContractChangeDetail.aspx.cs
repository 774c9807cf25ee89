/*
 * Server side of an ASP.NET page that changes a tomb-purchase contract. On the first GET,
 * Page_Load reads the session user and looks up the user's role. It then fills the drop-down
 * selects from parameter and area tables and sets the string fields for the discount approver,
 * default discount rate and permission flags. All later work runs in AjaxPro methods that client
 * script calls: reading a contract and its changed successor, room-pattern prices, maintenance and
 * art flags, searching customers with their open negotiations, and submitting the change through
 * Contract.ContractModify. Replies are plain strings: key=value pairs joined with §, Code|Summary,
 * JSON plus an ID list, or an escaped pseudo-XML or HTML fragment that the client must unescape
 * and parse.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;

//==form7
using AjaxPro;
using Microsoft.JScript;
using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Ado;
using LmglClass.House;
using LmglClass.Sales;
//==endform7

namespace WebRoot.MausoleumManagement.Sales
{
    /// <summary>
    /// ContractChangeDetail 的摘要说明。
    /// </summary>
    public class ContractChangeDetail : BasePage
    {
        /// <summary>
        /// Server controls tied to the page markup by field name. BindControl fills Department, the
        /// c- and cu- parameter lists, cCountryID, cuCountryID and PrecinctID. HouseID,
        /// CustomerSource, cGender, cuGender, cuIsCenotaph and the province, city and area selects
        /// are not filled anywhere in this class.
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
        /// <summary>
        /// Hidden input whose value is neither read nor written in this class.
        /// </summary>
        protected HtmlInputHidden TID;

        /// <summary>
        /// Today's date as yyyy-MM-dd, set again on every request that runs Page_Load, postbacks
        /// included.
        /// </summary>
        protected string CurrDate = string.Empty;
        /// <summary>
        /// Read from the session on each Page_Load; ToString on a missing session key throws, so
        /// the page only works for a session that already holds UserID and UserName.
        /// </summary>
        protected string UserID = string.Empty;
        protected string UserName = string.Empty;
        /// <summary>
        /// Set only on the first GET: "1" when AuthorizationNoMsg grants Add for the shown
        /// permission code, otherwise "0".
        /// </summary>
        protected string HasContractReview = "0";
        /// <summary>
        /// Default approver taken from the first row of GetDiscountApproveUserInfo(true); both
        /// fields stay empty when that table has no rows.
        /// </summary>
        protected string DiscountUserID = string.Empty;
        protected string DiscountUserName = string.Empty;
        /// <summary>
        /// DisRate is the default discount rate from TombBuy as float text; DisRatePermission holds
        /// "0", "1" or "2" from DisRateChangeUser.
        /// </summary>
        protected string DisRate = string.Empty;
        protected string DisRatePermission = string.Empty;
        /// <summary>
        /// Holds "1" when Contract.CanChangeUser allows it, otherwise an empty string, never "0".
        /// </summary>
        protected string CanChangeUserName = string.Empty; //是否能修改客户和业务员
        /// <summary>
        /// First RoleID returned for the session user. A user with several roles keeps only the
        /// first row, and a user with none gets an empty string.
        /// </summary>
        protected string RoleID = "";

        #region Event

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registers this class and three related page classes with AjaxPro so their AjaxMethod
            // members get client proxies; it sits outside the IsPostBack check so the registration
            // also happens on postbacks.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ContractChangeDetail));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(NegotiationDetail));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ContractCheckList));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(TombBuyDetail));

            CurrDate = DateTime.Now.ToString("yyyy-MM-dd");
            UserID = System.Web.HttpContext.Current.Session["UserID"].ToString();
            UserName = System.Web.HttpContext.Current.Session["UserName"].ToString();
            // Everything in this block runs only on the first GET. The string fields it sets are
            // plain fields, not view state, so on a postback they keep their initializer values,
            // e.g. RoleID is "" and HasContractReview is "0".
            if (!IsPostBack)
            {
                //公共楼附属楼使用权限控制
                DataTable dt = new DataTable();
                // The query text is built from the session UserID and filled into dt through
                // DataSource.Query.
                string roleSql = "select RoleID from System_RoleUser " +
                    " where UserID = " +
                    System.Web.HttpContext.Current.Session["UserID"].ToString();
                DataSource.Query(roleSql,null,dt);
                // Only the first row counts, so the result depends on the order in which the
                // database returns a user's roles.
                RoleID = dt.Rows.Count > 0 ? dt.Rows[0][0].ToString() : "";
                BindControl();
                GetDiscountUser();
                AuthorizationNoMsg auth = new AuthorizationNoMsg("201610");
                HasContractReview = auth.Add ? "1" : "0";
                // A new Contract instance is created only to ask CanChangeUser.
                CanChangeUserName = new LmglClass.Sales.Contract().CanChangeUser() ? "1" : "";
            }
        }

        #endregion

        #region AjaxMethod

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public int CheckIsPaid(int id)
        {
            int flag = 0;
            LmglClass.Sales.Contract myContract = new LmglClass.Sales.Contract();
            flag = myContract.IsPaid(id) ? 1 : 0;
            return flag;
        }

        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string GetDiscountUserList()
        {
            //查询当前标准折扣率,如果当前折扣率小于标准折扣率则需要折扣优惠审批人员审批
            LmglClass.Sales.TombBuy myBuy = new TombBuy();
            float defDisRate = myBuy.GetDefaultDisRate();
            //取折扣人员
            string discountPeopleId = string.Empty;
            string discountUserList = string.Empty;
            // Each approver ID is followed by a pipe, e.g. users 5 and 9 give "5|9|"; the trailing
            // pipe stays, so a client-side split yields an empty last item.
            DataTable dt = myBuy.GetDiscountApproveUserInfo();
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    discountPeopleId += dt.Rows[i]["UserID"].ToString() + "|";
                }
            }
            // The whole approver table as JSON and the ID list are joined with §. With a null or
            // empty table the ID part is empty and the JSON part is whatever Data2Json returns for
            // that input.
            discountUserList = PublicFunction.Data2Json(dt);
            return discountUserList + "§" + discountPeopleId;
        }

        /// <summary>
        /// Unlike GetDiscountUserList, this passes true and keeps only the first row's UserID and
        /// UserName. It is called once from Page_Load.
        /// </summary>
        private void GetDiscountUser()
        {
            //查询当前标准折扣率,如果当前折扣率小于标准折扣率则需要折扣优惠审批人员审批
            LmglClass.Sales.TombBuy myBuy = new TombBuy();
            DataTable dt = myBuy.GetDiscountApproveUserInfo(true);
            if (dt != null && dt.Rows.Count > 0)
            {
                DiscountUserID = dt.Rows[0]["UserID"].ToString();
                DiscountUserName = dt.Rows[0]["UserName"].ToString();
            }
        }

        /// <summary>
        /// 获得变更折扣的权限 0没权限，2主负责人，1副负责人
        /// </summary>
        /// <returns></returns>
        private int DisRateChangeUser()
        {

            // Starts at 0 and only changes on an exact, case-sensitive match between a ParamValue
            // and the session user name. The local UserName hides the field of the same name and
            // is read straight from the session.
            int RateChangePower = 0;
            string UserName = HttpContext.Current.Session["UserName"].ToString();
            SystemParamValue myValue = new SystemParamValue();
            //查询主负责人
            int flag = 1;
            // Both passes filter this one table in memory with DataTable.Select, so the parameter
            // table is queried only once.
            DataTable dt = myValue.queryParam(20150535);
            // Rows with ParamFlag 1 give power 2 on a match; the loop stops at the first match.
            DataRow[] mRow = dt.Select("ParamFlag = " + flag);
            if (mRow.Length > 0)
            {
                for (int i = 0; i < mRow.Length; i++)
                {
                    if (mRow[i]["ParamValue"].ToString() == UserName)
                    {
                        RateChangePower = 2;
                        break;
                    }

                }
            }

            //查询副负责人
            flag = 0;
            // The ParamFlag 0 pass runs after the first pass and overwrites its result, so a name
            // listed under both flags ends with 1, not 2.
            DataRow[] vRow = dt.Select("ParamFlag = " + flag);
            if (vRow.Length > 0)
            {
                for (int i = 0; i < vRow.Length; i++)
                {
                    if (vRow[i]["ParamValue"].ToString() == UserName)
                    {
                        RateChangePower = 1;
                        break;
                    }

                }
            }
            return RateChangePower;
        }

        private void BindControl()
        {
            // Computed here so that Page_Load's single BindControl call sets the permission text
            // along with the lists.
            DisRatePermission = DisRateChangeUser().ToString();
            //---------------------------楼盘-----------------------------------------------           

            new BindData().BindDataForHtml(Department, "DepartmentName", "DepartmentID"
                , "select DepartmentID,DepartmentName from System_Department where TypeID = 3 order by DepartmentID asc");
            //---------------------------顾客--------------------------------------------
            new BindData().BindDataForHtml(cIDType, "ParamValueName", "ParamValue"
                , "select * from System_ParamValue where ParamTypeID = '20100505' ");
            // Country options are System_Area rows whose ParentAreaCode is '0000'.
            new BindData().BindDataForHtml(cCountryID, "AreaName", "AreaCode"
                , "select * from System_Area where ParentAreaCode = '0000' ");
            new BindData().BindDataForHtml(cCareer, "ParamValueName", "ParamValue"
                , "select * from System_ParamValue where ParamTypeID = '20100515' ");
            new BindData().BindDataForHtml(cFamilyIncome, "ParamValueName", "ParamValue"
                , "select * from System_ParamValue where ParamTypeID = '20100510' ");
            new BindData().BindDataForHtml(cEducation, "ParamValueName", "ParamValue"
                , "select * from System_ParamValue where ParamTypeID = '20100520' ");

            //---------------------------使用方--------------------------------------------
            new BindData().BindDataForHtml(cuIDType, "ParamValueName", "ParamValue"
                , "select * from System_ParamValue where ParamTypeID = '20100505' ");
            new BindData().BindDataForHtml(cuCountryID, "AreaName", "AreaCode"
                , "select * from System_Area where ParentAreaCode = '0000' ");
            new BindData().BindDataForHtml(cuCareer, "ParamValueName", "ParamValue"
                , "select * from System_ParamValue where ParamTypeID = '20100515' ");
            new BindData().BindDataForHtml(cuFamilyIncome, "ParamValueName", "ParamValue"
                , "select * from System_ParamValue where ParamTypeID = '20100510' ");
            new BindData().BindDataForHtml(cuEducation, "ParamValueName", "ParamValue"
                , "select * from System_ParamValue where ParamTypeID = '20100520' ");
            new BindData().BindDataForHtml(cuTombUseType, "ParamValueName", "ParamValue"
                , "select * from System_ParamValue where ParamTypeID = '20100525' ");

            //----------------------关系------------------------------------------
            new BindData().BindDataForHtml(cuRelation, "ParamValueName", "ParamValue"
                , "select * from System_ParamValue where ParamTypeID = '20100530' ");

            //----楼盘---
            DataTable dt = new HouseInfo().GetManagePrecinct();

            DisRate = new LmglClass.Sales.TombBuy().GetDefaultDisRate().ToString();

            // Options are appended in the table's row order, with ResName as text and ID as value;
            // a null or empty table leaves PrecinctID unchanged.
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string value = dt.Rows[i]["ID"].ToString();
                    string text = dt.Rows[i]["ResName"].ToString();
                    ListItem li = new ListItem(text, value);
                    PrecinctID.Items.Add(li);
                }
            }
        }

        /// <summary>
        /// 根据合同ID取得变更后合同的Id
        /// </summary>
        /// <param name="cId">合同Id</param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string GetNewContractId(string cId)
        {
            // Returns the ContractId from the first row of GetChangedContractId, or an empty
            // string when there is no row.
            string id = string.Empty;
            LmglClass.Sales.Contract myContract = new LmglClass.Sales.Contract();
            DataTable dt = myContract.GetChangedContractId(cId);
            if (dt != null && dt.Rows.Count > 0)
            {
                id = dt.Rows[0]["ContractId"].ToString();
            }
            return id;
        }

        /// <summary>
        /// 获取合同一条记录信息
        /// </summary>
        /// <param name="ID">合同Id</param>
        /// <returns>返回Hashtable转换过的string类型数据</returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetTombBuy(string ID)
        {
            // Flattens the Hashtable into key=value pairs separated by §, in whatever order the
            // Hashtable enumerates. For example, {Price: 100, Rate: 0.9} gives
            // "Price=100§Rate=0.9" once the trailing § is cut off. An empty table gives an empty
            // string.
            string hasStr = string.Empty;
            LmglClass.Sales.TombBuy TombBuy = new LmglClass.Sales.TombBuy();
            Hashtable has = TombBuy.TombBuyGetOne(ID);
            foreach (string key in has.Keys)
            {
                hasStr += key + "=" + has[key] + "§";
            }
            if (hasStr.Length > 0)
                hasStr = hasStr.Substring(0, hasStr.Length - 1);
            return hasStr;
        }

        /// <summary>
        /// 合同变更
        /// </summary>
        /// <param name="modify_string">合同信息</param>
        /// <param name="changeStr">会员变更详细情况</param>
        /// <param name="chargeChange">费用变更情况</param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string ModifyTombBuy(string modify_string, string changeStr, string chargeChange)
        {
            // The three client strings go to ContractModify unchanged. The initial "0" and the new
            // ReturnCode are both replaced by its result, and the reply is Code|Summary, e.g. code
            // 1 with summary OK gives "1|OK".
            string result = "0";    //修改结果
            ReturnCode returncode = new COSystemLib.Base.ReturnCode();
            LmglClass.Sales.Contract myContract = new LmglClass.Sales.Contract();

            returncode = myContract.ContractModify(modify_string, changeStr, chargeChange);

            result = returncode.Code.ToString() + "|" + returncode.Summary.ToString();
            return result;
        }
        /// <summary>
        /// 获取房间格局价格信息
        /// </summary>
        /// <param name="NegotiationID"></param>
        /// <param name="HouseID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetRoomPatternPriceInfo(string NegotiationID, string HouseID)
        {
            // Uses the same §-joined key=value encoding as GetTombBuy, with the trailing separator
            // removed.
            string resultStr = string.Empty;
            LmglClass.Sales.Choose myChoose = new LmglClass.Sales.Choose();
            Hashtable resultHashTable = myChoose.ChooseGetRoomPatternPriceInfo(NegotiationID, HouseID);

            foreach (string key in resultHashTable.Keys)
            {
                resultStr += key + "=" + resultHashTable[key] + "§";
            }

            if (resultStr.Length > 0)
                resultStr = resultStr.Substring(0, resultStr.Length - 1);

            return resultStr;
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetCustomerNegotiationListByName(string CName)
        {
            StringBuilder strResult = new StringBuilder();
            // Single quotes are doubled so the name can sit inside the quoted SQL literals; a null
            // name becomes empty and only matches customers whose name is empty.
            string safeName = (CName ?? string.Empty).Replace("'", "''");
            // The first branch returns each matching customer once, with NegotiationID 0 and empty
            // negotiation fields. The second adds one row per negotiation of that customer whose
            // Status is below 5. Both keep only customers that are not canceled and whose
            // CustomerType has '1' as its first or second character, e.g. '01' passes and '00'
            // does not.
            string strSql = @"select 0 as NegotiationID ,'' as BusinessID,'' as NegotiationContent,* from Lmgl_Tenement_CustomerInfo  
where CustomerName = '" + safeName + @"'  
and (substring(CustomerType,1,1) = '1' or substring(CustomerType,2,1) = '1') and IsCanceled = 0 
union all  
select b.ID as NegotiationID ,b.BusinessID,b.NegotiationContent,a.* from Lmgl_Tenement_CustomerInfo a 
inner join Lmgl_Charge_Negotiation b on b.CustomerID = a.ID and b.Status < 5 
where a.CustomerName = '" + safeName + @"'  
and (substring(a.CustomerType,1,1) = '1' or substring(a.CustomerType,2,1) = '1') and a.IsCanceled = 0   
";
            DataTable dt = new DataTable();
            COSystemLib.DataSource.Query(strSql, null, dt);

            // Builds a pseudo-XML reply: <TABLE>, then <Count> with the row count, then one <Item>
            // per row with each column as a child tag; values are appended exactly as CNullToStr
            // returns them.
            strResult.Append("<TABLE>");
            strResult.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strResult.Append("<Item>");
                strResult.Append("<ID>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["ID"]));
                strResult.Append("</ID>");
                strResult.Append("<CustomerID>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["CustomerID"]));
                strResult.Append("</CustomerID>");
                strResult.Append("<CustomerName>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["CustomerName"]));
                strResult.Append("</CustomerName>");
                strResult.Append("<IDType>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["IDType"]));
                strResult.Append("</IDType>");
                strResult.Append("<IDNumber>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["IDNumber"]));
                strResult.Append("</IDNumber>");
                strResult.Append("<Gender>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["Gender"]));
                strResult.Append("</Gender>");
                strResult.Append("<Birthday>");
                // A non-empty Birthday is reformatted to yyyy-MM-dd; a value that
                // Convert.ToDateTime cannot parse throws and ends the whole call.
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["Birthday"]) == "" ? "" : System.Convert.ToDateTime(PublicFuction.CNullToStr(dt.Rows[i]["Birthday"])).ToString("yyyy-MM-dd"));
                strResult.Append("</Birthday>");
                strResult.Append("<NativePlace>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["NativePlace"]));
                strResult.Append("</NativePlace>");
                strResult.Append("<CountryID>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["CountryID"]));
                strResult.Append("</CountryID>");
                strResult.Append("<ProvinceID>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["ProvinceID"]));
                strResult.Append("</ProvinceID>");
                strResult.Append("<CityID>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["CityID"]));
                strResult.Append("</CityID>");
                strResult.Append("<AreaID>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["AreaID"]));
                strResult.Append("</AreaID>");
                strResult.Append("<Address>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["Address"]));
                strResult.Append("</Address>");
                strResult.Append("<MailAddress>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["MailAddress"]));
                strResult.Append("</MailAddress>");
                strResult.Append("<PostCode>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["PostCode"]));
                strResult.Append("</PostCode>");
                strResult.Append("<Phone>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["Phone"]));
                strResult.Append("</Phone>");
                strResult.Append("<MobilePhone>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["MobilePhone"]));
                strResult.Append("</MobilePhone>");
                strResult.Append("<Email>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["Email"]));
                strResult.Append("</Email>");
                strResult.Append("<Hobby>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["Hobby"]));
                strResult.Append("</Hobby>");
                strResult.Append("<Career>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["Career"]));
                strResult.Append("</Career>");
                strResult.Append("<OtherCareer>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["OtherCareer"]));
                strResult.Append("</OtherCareer>");
                strResult.Append("<FamilyIncome>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["FamilyIncome"]));
                strResult.Append("</FamilyIncome>");
                strResult.Append("<Education>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["Education"]));
                strResult.Append("</Education>");
                strResult.Append("<Introducer>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["Introducer"]));
                strResult.Append("</Introducer>");
                strResult.Append("<Summary>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["Summary"]));
                strResult.Append("</Summary>");
                strResult.Append("<NegotiationID>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["NegotiationID"]));
                strResult.Append("</NegotiationID>");
                strResult.Append("<BusinessID>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["BusinessID"]));
                strResult.Append("</BusinessID>");
                strResult.Append("<NegotiationContent>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["NegotiationContent"]));
                strResult.Append("</NegotiationContent>");
                strResult.Append("</Item>");
            }
            strResult.Append("</TABLE>");
            // JScript escape percent-encodes the fragment the same way JavaScript escape does, so
            // the client has to unescape it before parsing.
            return GlobalObject.escape(strResult.ToString());
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetChooseListByNID(string NegotiationID)
        {
            StringBuilder strResult = new StringBuilder();
            long negotiationId;
            // A NegotiationID that does not parse leaves negotiationId at 0, so only a number
            // reaches the SQL and invalid input queries negotiation 0.
            long.TryParse(NegotiationID, out negotiationId);
            // Lists the houses chosen under the negotiation whose choose record is not canceled,
            // joined to Crm_HouseInfo for the house name.
            string strSql = @"select a.HouseID, b.HouseName from Lmgl_Charge_Choose a inner join Crm_HouseInfo b on b.ID = a.HouseID where a.NegotiationID = " + negotiationId + @" and a.IsCanceled = 0  
";
            DataTable dt = new DataTable();
            COSystemLib.DataSource.Query(strSql, null, dt);

            // Same <TABLE>/<Count>/<Item> layout as GetCustomerNegotiationListByName, with only
            // HouseID and HouseName per item.
            strResult.Append("<TABLE>");
            strResult.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                strResult.Append("<Item>");
                strResult.Append("<HouseID>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["HouseID"]));
                strResult.Append("</HouseID>");
                strResult.Append("<HouseName>");
                strResult.Append(PublicFuction.CNullToStr(dt.Rows[i]["HouseName"]));
                strResult.Append("</HouseName>");
                strResult.Append("</Item>");
            }
            strResult.Append("</TABLE>");
            return GlobalObject.escape(strResult.ToString());
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetRoomPatternList(string HouseID, string NegotiationID)
        {
            StringBuilder sb = new StringBuilder();
            DataTable dt = new DataTable();
            // Writes one radio button per room pattern of the house. All buttons share the name
            // rdoRoomPattern and call setPriceForRoomPattern with their pattern ID on click.
            dt = new HouseInfo().GetRoomPattern(HouseID);
            LmglClass.Sales.Choose myChoose = new LmglClass.Sales.Choose();
            // id stays "0" when NegotiationID is "0" or null. Otherwise it takes the RoomPatternID
            // stored for that negotiation and house, and the radio whose ID text equals it is
            // written as checked.
            string id = "0";
            if (NegotiationID != "0" && NegotiationID != null)
            {
                Hashtable resultHashTable = myChoose.ChooseGetRoomPatternPriceInfo(NegotiationID, HouseID);
                id = PublicFuction.CNullToStr(resultHashTable["RoomPatternID"]);
            }
            if (dt.Rows.Count > 0)
            {
                string shuiResult = string.Empty;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Label text is the pattern name followed by the GraveNumName in parentheses,
                    // e.g. "A(2)".
                    shuiResult = dt.Rows[i]["RoomPatternName"] + "(" + dt.Rows[i]["GraveNumName"] + ")";
                    string ss = "";
                    if (id == dt.Rows[i]["RoomPatternID"].ToString())
                    {
                        ss = "checked";

                    }
                    sb.Append("<input id=\"rdoRoomPattern" + dt.Rows[i]["RoomPatternID"] + "\" " +
                        ss + @" type=""radio"" name=""rdoRoomPattern"" value=""" + dt.Rows[i]["RoomPatternID"] +
                        "\"  onclick=\"setPriceForRoomPattern('" + dt.Rows[i]["RoomPatternID"] + "');\" />");
                    sb.Append("<label>" + shuiResult + "，价格：</label>");
                    // Each price label gets an id built from the pattern ID, e.g. pattern 12 gets
                    // lblRoomPatternPrice_12, and shows TombPrice in red followed by 元.
                    sb.Append("<label id=\"lblRoomPatternPrice_" + dt.Rows[i]["RoomPatternID"] + "\" style=\"color:red;\">" + dt.Rows[i]["TombPrice"] + "</label> 元");
                    sb.Append("<label>，" + dt.Rows[i]["Remark"] + "</label>");
                    // <br> goes only between entries, so three patterns give two breaks; with no
                    // patterns the reply is an escaped empty string.
                    if (i != dt.Rows.Count - 1)
                    {
                        sb.Append("<br>");
                    }
                }
            }
            return GlobalObject.escape(sb.ToString());
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetRoomPatternList2(string HouseID, string NegotiationID,string SeletedPatternID)
        {
            // Produces the same markup as GetRoomPatternList, with two more reasons to write
            // checked: a match on SeletedPatternID, or a house that has exactly one pattern.
            StringBuilder sb = new StringBuilder();
            DataTable dt = new DataTable();
            dt = new HouseInfo().GetRoomPattern(HouseID);
            LmglClass.Sales.Choose myChoose = new LmglClass.Sales.Choose();
            string id = "0";
            if (NegotiationID != "0" && NegotiationID != null)
            {
                Hashtable resultHashTable = myChoose.ChooseGetRoomPatternPriceInfo(NegotiationID, HouseID);
                id = PublicFuction.CNullToStr(resultHashTable["RoomPatternID"]);
            }
            if (dt.Rows.Count > 0)
            {
                string shuiResult = string.Empty;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    shuiResult = dt.Rows[i]["RoomPatternName"] + "(" + dt.Rows[i]["GraveNumName"] + ")";
                    string ss = "";
                    if (id == dt.Rows[i]["RoomPatternID"].ToString())
                    {
                        ss = "checked";

                    }
                    // These checks only ever set ss and never clear it, so when the negotiation's
                    // stored pattern and SeletedPatternID differ, both of those radios are written
                    // with checked.
                    if (SeletedPatternID == dt.Rows[i]["RoomPatternID"].ToString())
                    {
                        ss = "checked";

                    }
                    // A house with a single pattern always gets its one radio checked, even with
                    // no negotiation and no selection.
                    if (dt.Rows.Count == 1)
                    {
                        ss = "checked";

                    }
                    sb.Append("<input id=\"rdoRoomPattern" + dt.Rows[i]["RoomPatternID"] + "\" " +
                        ss + @" type=""radio"" name=""rdoRoomPattern"" value=""" + dt.Rows[i]["RoomPatternID"] +
                        "\"  onclick=\"setPriceForRoomPattern('" + dt.Rows[i]["RoomPatternID"] + "');\" />");
                    sb.Append("<label>" + shuiResult + "，价格：</label>");
                    sb.Append("<label id=\"lblRoomPatternPrice_" + dt.Rows[i]["RoomPatternID"] + "\" style=\"color:red;\">" + dt.Rows[i]["TombPrice"] + "</label> 元");
                    sb.Append("<label>，" + dt.Rows[i]["Remark"] + "</label>");
                    if (i != dt.Rows.Count - 1)
                    {
                        sb.Append("<br>");
                    }
                }
            }
            return GlobalObject.escape(sb.ToString());
        }

        /// <summary>
        /// 获取墓穴养护服务
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetMaintenanceInfo(string ID)
        {
            // Returns TombBuy.GetMaintenanceInfo for the given ID in the same §-joined key=value
            // form as GetTombBuy; an empty table gives an empty string.
            string resultStr = string.Empty;
            LmglClass.Sales.TombBuy myTombBuy = new LmglClass.Sales.TombBuy();
            Hashtable resultHashTable = myTombBuy.GetMaintenanceInfo(ID);

            foreach (String key in resultHashTable.Keys)
            {
                resultStr += key + "=" + resultHashTable[key] + "§";
            }

            if (resultStr.Length > 0)
                resultStr = resultStr.Substring(0, resultStr.Length - 1);

            return resultStr;
        }
        /// <summary>
        /// 获取墓穴艺术类型标记
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetTombArtInfo(string HouseID)
        {
            // Defaults to "0", and a non-numeric HouseID becomes 0 before it reaches the SQL. Only
            // the first CRM_RoomInfo row's IsArt is returned, as its ToString text, and it is
            // escaped like the other fragments.
            string result = "0";

            long houseId;
            long.TryParse(HouseID, out houseId);
            string sql = "select * from CRM_RoomInfo where HouseID = " + houseId;
            DataTable dt = new DataTable();
            COSystemLib.DataSource.Query(sql, null, dt);
            if (dt != null && dt.Rows.Count>0)
            {
                result = dt.Rows[0]["IsArt"].ToString();
            }

            return GlobalObject.escape(result);
        }
        #endregion
    }
}
