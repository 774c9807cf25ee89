/*
 * Loads one user's personal record, chosen by the userid query parameter, into an edit form. On
 * the first request, setData fills the shared su object through findByUser, then copies its fields
 * into text boxes, code-list dropdowns (via BindData) and date boxes formatted as yyyy-MM-dd. The
 * province, city and county selects cascade. setData fills each level from System_Area rows whose
 * ParentAreaCode is the code stored for the level above, and disables a level when its parent is
 * empty or "0". GetArea, exposed through AjaxPro, returns the children of a given area code as an
 * escaped script literal. Finally, the visibility of the batch-edit marker elements comes from
 * parameter group 10400510.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using  System.Text;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;


namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    /// <summary>
    /// Edit page for a user's personal details; it inherits from BasePage, which declares the
    /// setData it overrides.
    /// </summary>
    public class UserPerInfoEdit : BasePage
    {
        /// <summary>
        /// ASP.NET binds these fields by matching control IDs in the page markup. The chk* elements
        /// are markers whose visibility setData sets. The validators are not referenced anywhere in
        /// this code.
        /// </summary>
        protected HtmlForm myForm;
        protected HtmlGenericControl PageT;
        protected HtmlInputButton btnNext;
        protected HtmlInputButton btnBack;
        protected Label userName;
        protected DropDownList nation;
        protected HtmlGenericControl chknation;
        protected CompareValidator Comparenation;
        protected Label marriedLab;
        protected DropDownList married;
        protected HtmlGenericControl chkmarried;
        protected CompareValidator Comparemarried;
        protected Label polityLab;
        protected DropDownList polity;
        protected HtmlGenericControl chkpolity;
        protected CompareValidator Comparepolity;
        protected Label Label1;
        protected DropDownList educationType;
        protected Label eduLevelLab;
        protected DropDownList eduLevel;
        protected HtmlGenericControl chkeduLevel;
        protected CompareValidator reqeduLevel;
        protected Label Label3;
        protected DropDownList degree;
        protected TextBox homePlace;
        protected HtmlGenericControl chkhomePlace;
        protected RequiredFieldValidator RequiredhomePlace;
        protected TextBox speciality;
        protected HtmlGenericControl chkspeciality;
        protected TextBox school;
        protected HtmlGenericControl chkschool;
        protected TextBox traineeSchool;
        protected DropDownList IsClub;
        protected TextBox JoinClubDate;
        protected TextBox joinPartyDate;
        protected TextBox joinPartyAddress;
        protected TextBox joinWorkDate;
        protected HtmlGenericControl chkjoinWorkDate;
        protected DropDownList FertilityPlanning;
        protected DropDownList isVeteran;
        protected DropDownList isPolity;
        protected DropDownList isCrime;
        protected DropDownList blood;
        protected TextBox height;
        protected TextBox weight;
        protected TextBox health;
        protected TextBox DisHistory;
        protected TextBox strongSuit;
        protected TextBox mobilePhone;
        protected ValidationSummary ValidationSummary1;
        protected HtmlGenericControl chkmobilePhone;
        protected TextBox mobileCutty;
        protected RegularExpressionValidator checkmobileCutty;
        protected HtmlGenericControl chkmobileCutty;
        protected TextBox companyPhone;
        protected TextBox CompanyCutty;
        protected TextBox OfficePhone;
        protected HtmlGenericControl chkOfficePhone;
        protected TextBox HomePhone;
        protected HtmlGenericControl chkHomePhone;
        protected TextBox OtherPhone;
        protected TextBox urgencyContractPer;
        protected HtmlGenericControl chkurgencyContractPer;
        protected TextBox urgencyContractPhone;
        protected HtmlGenericControl chkurgencyContractPhone;
        protected TextBox email;
        protected RegularExpressionValidator checkEmail;
        protected TextBox nowPlaceAddress;
        protected HtmlGenericControl chknowPlaceAddress;
        protected TextBox nowPlaceAddressCode;
        protected RegularExpressionValidator checkNowPlaceAddressCode;
        protected HtmlGenericControl chknowPlaceAddressCode;
        /// <summary>
        /// Plain HTML selects for the area cascade; GeneralCode binds them with AreaName as text
        /// and AreaCode as value.
        /// </summary>
        protected HtmlSelect State;
        protected HtmlSelect City;
        protected HtmlSelect County;
        protected TextBox homeAddress;
        protected HtmlGenericControl chkhomeAddress;
        protected TextBox homeAddressCode;
        protected RegularExpressionValidator checkHomeAddressCode;
        protected HtmlGenericControl chkhomeAddressCode;
        protected TextBox policePhone;
        protected Label privadeCashLab;
        protected TextBox privadeCash;
        protected TextBox SocialBase;
        protected Label helpLiveNoLab;
        protected TextBox helpLiveNo;
        protected TextBox tempLiveNo;
        protected TextBox Archives;

        /// <summary>
        /// One instance per request. Every fieldByName read in setData depends on findByUser having
        /// been called on it first.
        /// </summary>
        SystemUsers su = new SystemUsers();
        /// <summary>
        /// Ajax registration runs on every request, including postbacks, so the browser-side
        /// proxies for GetArea and the other registered types stay available.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //Ajax注册
            AjaxPro.Utility.RegisterTypeForAjax(typeof(UserPerInfoEdit));
            // Other page types are registered here too, so their Ajax methods can be called from
            // this page's script.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(UserInfo));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.SystemManager.system.DepartmentTree));
            // The record is read and the form filled only on first load; on postbacks the controls
            // keep their posted values.
            if (!IsPostBack)
            {
                // The userid query parameter must be present on first load. It is saved in
                // ViewState so later postbacks still know which user is being edited.
                this.ViewState["userID"] = Request.QueryString["userid"].ToString();
                this.setData();
            }
        }
        /// <summary>
        /// 查询省市区
        /// </summary>
        /// <param name="Condition"></param>
        /// <returns></returns>
        public DataTable QueryArea(string Condition)
        {
            // "Where 1=1" lets every caller pass a condition that starts with " And ..." without
            // checking whether a WHERE clause already exists.
            string strSql = "Select * From System_Area A Where 1=1 \n";
            if (!string.IsNullOrEmpty(Condition))
            {
                // Condition is appended as raw SQL, so callers must pass a complete clause. A null
                // or empty Condition returns every area row.
                strSql += Condition;
            }
            // Siblings under the same parent come out in OrderID order, then by AreaCode, and that
            // is the order they appear in the selects.
            strSql += " Order By A.[ParentAreaCode],A.OrderID,A.AreaCode";
            DataTable dtblResult = new DataTable();
            // No parameter collection is passed, so every value must already be embedded in
            // strSql.
            DataSource.Query(strSql, null, dtblResult);
            return dtblResult;
        }
        /// <summary>
        /// Callable from browser script through AjaxPro, with read-only session access.
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetArea(string AreaCode)
        {
            StringBuilder sb = new StringBuilder();
            // Returns only the direct children of AreaCode; the value goes through CStrToSqlStr
            // before it is placed between quotes.
            DataTable dt = QueryArea(" And A.ParentAreaCode='" + PublicFuction.CStrToSqlStr(AreaCode) + "'");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // A comma goes before every item except the first, so three rows produce three
                // object literals separated by two commas.
                sb.Append(i > 0 ? "," : string.Empty);
                DataRow dr = dt.Rows[i];
                // Each row becomes an object literal with AreaCode and AreaName properties, both
                // written inside double quotes.
                sb.Append("{AreaCode:\"" + dr["AreaCode"].ToString() + "\",AreaName:\"" + dr["AreaName"] + "\"}");
            }
            // The outer parentheses let the text be evaluated as an object expression rather than
            // a block. With no child rows the text before escaping is ({Item:[]}).
            return Microsoft.JScript.GlobalObject.escape("({Item:[" + sb.ToString() + "]})");
        }
        /// <summary>
        /// Binds dt to ddlTmp, adds a placeholder, and then selects dataTerm if it matches one of
        /// the values.
        /// </summary>
        public void GeneralCode(DataTable dt, System.Web.UI.HtmlControls.HtmlSelect ddlTmp, string dataTerm)
        {
            // Binding replaces any existing items, so each call starts from the rows in dt alone.
            ddlTmp.DataSource = dt;
            ddlTmp.DataTextField = "AreaName";
            ddlTmp.DataValueField = "AreaCode";
            ddlTmp.DataBind();
            if (ddlTmp != null)
            {
                // The "please select" placeholder has value "0" and is added after binding, so it
                // is always the last item. It stays selected unless dataTerm matches an item.
                ddlTmp.Items.Add(new ListItem("---请选择---", "0"));
                ddlTmp.SelectedIndex = ddlTmp.Items.Count - 1;
            }
            // An empty dataTerm, or one not found among the values, leaves the placeholder
            // selected.
            if (!string.IsNullOrEmpty(dataTerm))
            {
                ListItem item = ddlTmp.Items.FindByValue(dataTerm);
                if (item != null)
                {
                    // Clears the current placeholder selection before marking the match, so only
                    // the matched item ends up selected.
                    ddlTmp.SelectedIndex = -1;
                    item.Selected = true;
                }
            }
        }
        /// <summary>
        /// 设置页面数据
        /// </summary>
        protected override void setData()
        {

            //给主页面标题赋值
            PageT.Visible = (Request["Action"] != null && Request["Action"].ToString().Equals("Add"));
            //查询用户信息
            su.findByUser(this.ViewState["userID"].ToString());
            // Everything below reads from the record that findByUser loaded into su.
            userName.Text = su.fieldByName("UserName").ToString();
            //是否退伍军人
            new BindData("3", isVeteran, 1, su.fieldByName("Isveteran").ToString());
            //是否是团员和是否党派
            new BindData("3", IsClub, 1, su.fieldByName("IsClub").ToString());
            // BindData instances are created only for their effect on the control passed in; none
            // is stored.
            new BindData("3", isPolity, 1, su.fieldByName("isPolity").ToString());
            new BindData("10405014", isCrime, 1, su.fieldByName("isCrime").ToString());
            // FertilityPlanning is bound with 7 as the third argument, where every other list here
            // uses 1.
            new BindData("10405016", FertilityPlanning, 7, su.fieldByName("FertilityPlanning").ToString());
            //政治面貌
            new BindData("16", polity, 1, su.fieldByName("polity").ToString());
            //婚否
            new BindData("7", married, 1, su.fieldByName("married").ToString());
            //最高学历
            new BindData("5", eduLevel, 1, su.fieldByName("eduLevel").ToString());
            //教育类型
            new BindData("10400534", educationType, 1, su.fieldByName("educationType").ToString());
            //学位
            new BindData("10400535", degree, 1, su.fieldByName("degree").ToString());
            //民族
            new BindData("10400502", nation, 1, su.fieldByName("nation").ToString());
            //血型
            new BindData("4", blood, 1, su.fieldByName("blood").ToString());
            //培训学校
            traineeSchool.Text = su.fieldByName("traineeSchool").ToString();
            //入党地
            joinPartyAddress.Text = su.fieldByName("joinPartyAddress").ToString();
            //临时住宅证号
            tempLiveNo.Text = su.fieldByName("tempLiveNo").ToString();
            //身高
            height.Text = su.fieldByName("height").ToString();
            //户居地
            homeAddressCode.Text = su.fieldByName("homeAddressCode").ToString();
            //户居地址
            homeAddress.Text = su.fieldByName("homeAddress").ToString();
            //特长
            strongSuit.Text = su.fieldByName("strongSuit").ToString();
            //加入共青团日期

            JoinClubDate.Text = PublicFuction.CNullToDate(su.fieldByName("JoinClubDate"), "yyyy-MM-dd");

            //省份信息
            GeneralCode(
               QueryArea(" And A.ParentAreaCode='0001'"),
               State,
                su.fieldByName("State").ToString());

            //市信息
            if (!string.IsNullOrEmpty(su.fieldByName("State").ToString()) && !su.fieldByName("State").ToString().Equals("0"))
            {
                // The city list is built only when a province is stored and it is not the
                // placeholder "0". It is filled with that province's children, and the stored City
                // is preselected.
                GeneralCode(
               QueryArea(" And A.ParentAreaCode='" + PublicFuction.CStrToSqlStr(su.fieldByName("State").ToString()) + "'"),
               City,
                su.fieldByName("City").ToString());
            }
            else
            {
                // Without a province, both lower levels stay unbound and disabled, since the
                // county depends on the city.
                City.Attributes.Add("disabled", "disabled");
                County.Attributes.Add("disabled", "disabled");
            }

            //区信息
            if (!string.IsNullOrEmpty(su.fieldByName("City").ToString()) && !su.fieldByName("City").ToString().Equals("0"))
            {
                // The county is checked on its own against City. For example, a stored province
                // with an empty or "0" city still fills City but disables County.
                GeneralCode(
               QueryArea(" And A.ParentAreaCode='" + PublicFuction.CStrToSqlStr(su.fieldByName("City").ToString()) + "'"),
               County,
                su.fieldByName("County").ToString());
            }
            else
            {
                // Adding the attribute twice is harmless, because it just sets the same disabled
                // value again when the province branch has already run.
                County.Attributes.Add("disabled", "disabled");
            }

            //健康状况
            health.Text = su.fieldByName("health").ToString();
            //救助户口簿号
            helpLiveNo.Text = su.fieldByName("helpLiveNo").ToString();
            //体重
            weight.Text = su.fieldByName("weight").ToString();
            //现住地邮编
            nowPlaceAddressCode.Text = su.fieldByName("nowPlaceAddressCode").ToString();

            //专业
            speciality.Text = su.fieldByName("speciality").ToString();
            //籍贯
            homePlace.Text = su.fieldByName("homePlace").ToString();
            //毕业学校
            school.Text = su.fieldByName("school").ToString();
            //办公电话
            OfficePhone.Text = su.fieldByName("OfficePhone").ToString();
            //手机
            mobilePhone.Text = su.fieldByName("mobilePhone").ToString();
            //手机短号
            mobileCutty.Text = su.fieldByName("mobileCutty").ToString();
            //单位电话
            companyPhone.Text = su.fieldByName("companyPhone").ToString();
            //单位短号
            CompanyCutty.Text = su.fieldByName("CompanyCutty").ToString();
            //存款
            privadeCash.Text = su.fieldByName("privadeCash").ToString();
            //参加工作时间
            if (!PublicFuction.CNullToStr(su.fieldByName("joinWorkDate")).Equals(""))
            {
                // The date is formatted only when the stored value is non-empty; otherwise the box
                // is explicitly cleared.
                joinWorkDate.Text = PublicFuction.CNullToDate(su.fieldByName("joinWorkDate"), "yyyy-MM-dd");
            }
            else
            {
                // Setting an empty string ensures the box shows nothing rather than any default
                // text.
                joinWorkDate.Text = "";
            }
            //参加党派时间
            if (!PublicFuction.CNullToStr(su.fieldByName("joinPartyDate")).Equals(""))
            {
                // The party-join date follows the same rule as the work date: format when present,
                // clear otherwise.
                joinPartyDate.Text = PublicFuction.CNullToDate(su.fieldByName("joinPartyDate"), "yyyy-MM-dd");
            }
            else
            {
                // Cleared for the same reason as joinWorkDate when no date is stored.
                joinPartyDate.Text = "";
            }
            //email
            email.Text = su.fieldByName("email").ToString();
            //紧急联系人
            urgencyContractPer.Text = su.fieldByName("urgencyContractPer").ToString();
            //紧急联系人电话
            urgencyContractPhone.Text = su.fieldByName("urgencyContractPhone").ToString();
            //家庭电话
            HomePhone.Text = su.fieldByName("HomePhone").ToString();
            //其他电话
            OtherPhone.Text = su.fieldByName("OtherPhone").ToString();
            //现住地
            nowPlaceAddress.Text = su.fieldByName("nowPlaceAddress").ToString();
            //慢性病病史
            DisHistory.Text = su.fieldByName("DisHistory").ToString();
            //社保基数
            SocialBase.Text = su.fieldByName("SocialBase").ToString();
            //档案编号
            Archives.Text = su.fieldByName("Archives").ToString();
            //亲属警察电话
            policePhone.Text = su.fieldByName("policePhone").ToString();


            #region 为批量修改设置页面控件的隐藏显示

            // Each marker is shown only when parameter group 10400510 contains a row with the
            // given ParamValueID and ParamValue '1'. For example, a row with ParamValueID=6 and
            // ParamValue '1' shows chknowPlaceAddress, while a missing row or any other value
            // hides it.
            SystemParamValue objParamValue = new SystemParamValue();
            // The table is read once, and every DataTable.Select below filters these same rows in
            // memory.
            DataTable dtParam = objParamValue.queryParam(10400510);
            //现住地址
            chknowPlaceAddress.Visible = dtParam.Select("ParamValueID=6 And ParamValue='1'").Length > 0;
            //现住地邮编
            chknowPlaceAddressCode.Visible = dtParam.Select("ParamValueID=18 And ParamValue='1'").Length > 0;
            //户居地
            chkhomeAddress.Visible = dtParam.Select("ParamValueID=7 And ParamValue='1'").Length > 0;
            //户居邮邮编
            chkhomeAddressCode.Visible = dtParam.Select("ParamValueID=19 And ParamValue='1'").Length > 0;
            //家庭电话
            chkHomePhone.Visible = dtParam.Select("ParamValueID=8 And ParamValue='1'").Length > 0;
            //专业
            chkspeciality.Visible = dtParam.Select("ParamValueID=1 And ParamValue='1'").Length > 0;
            //毕业学校
            chkschool.Visible = dtParam.Select("ParamValueID=2 And ParamValue='1'").Length > 0;
            //办公电话
            chkOfficePhone.Visible = dtParam.Select("ParamValueID=3 And ParamValue='1'").Length > 0;
            //手机
            chkmobilePhone.Visible = dtParam.Select("ParamValueID=4 And ParamValue='1'").Length > 0;
            //手机短号
            chkmobileCutty.Visible = dtParam.Select("ParamValueID=5 And ParamValue='1'").Length > 0;
            //最高学历
            chkeduLevel.Visible = dtParam.Select("ParamValueID=11 And ParamValue='1'").Length > 0;
            //籍贯
            chkhomePlace.Visible = dtParam.Select("ParamValueID=12 And ParamValue='1'").Length > 0;
            //紧急联系人
            chkurgencyContractPer.Visible = dtParam.Select("ParamValueID=16 And ParamValue='1'").Length > 0;
            //紧急联系人电话
            chkurgencyContractPhone.Visible = dtParam.Select("ParamValueID=17 And ParamValue='1'").Length > 0;

            //民族
            chknation.Visible = dtParam.Select("ParamValueID=24 And ParamValue='1'").Length > 0;
            //婚否
            chkmarried.Visible = dtParam.Select("ParamValueID=25 And ParamValue='1'").Length > 0;
            //政治面貌
            chkpolity.Visible = dtParam.Select("ParamValueID=26 And ParamValue='1'").Length > 0;
            //参加工作时间
            chkjoinWorkDate.Visible = dtParam.Select("ParamValueID=27 And ParamValue='1'").Length > 0;
            #endregion
        }

        /// <summary>
        /// InitializeComponent runs before base.OnInit, which keeps the usual page setup order.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Has no body; it exists only for the OnInit call.
        /// </summary>
        private void InitializeComponent()
        {
        }
    }
}
