/*
 * Code-behind for an HR query-condition page that, on first load, clears its search fields and
 * fills its drop-down lists, and exposes AjaxPro methods for browser script. Each request
 * registers the page and a department-tree type with AjaxPro so their AjaxMethod members can be
 * called from the client. Province, city and county selects form a cascade: clearData fills the
 * top level from System_Area rows whose parent code is '0001' and disables the other two, and
 * GetArea returns the children of a chosen code. GetColumns and Save pass grid column settings
 * through Grid, keyed by MenuID.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib.Ado;
using COSystemLib.Tools;
using System.Data.SqlClient;
using System.Text;
using Microsoft.JScript;


using COSystemLib.Base;
using AjaxPro;


namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public partial class QueryCondition : BasePage
    {
        SystemUsers su = new SystemUsers();
       
        /// <summary>
        /// Parsed to an Int64 by GetColumns as the key for the grid column query.
        /// </summary>
        public string MenuID = "10400520";

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration runs on postbacks too, so the client proxies are emitted whenever the
            // page renders.
            Utility.RegisterTypeForAjax(typeof(WebRoot.SystemManager.system.DepartmentTree));
            Utility.RegisterTypeForAjax(typeof(QueryCondition));  
            if (!IsPostBack)
            {
                // Only the first request resets and binds; on postback, view state keeps the
                // user's selections.
                clearData();
            }

        }

        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetColumns()
        {

            // Session is read-only here; the returned table is turned into JSON and then escaped
            // for the client.
            DataTable dt = new Grid().Query(PublicFuction.CNullToInt64(MenuID));
           
            return PublicFunction.escape(PublicFunction.Data2Json(dt));
        }

        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string Save(string SaveString)
        {
          
            // The client's string is handed to Grid unchanged, and Grid's result code comes back
            // as escaped JSON.
            return PublicFunction.escape(PublicFunction.Code2Json(new Grid().Save(SaveString)));

        }

        protected override void clearData()
        {
            //员工姓名
            a_username_l.Text = "";
            // The salary-level picker image is hidden unless the current user may read control
            // 10400510_01.
            SystemPageControlRoleRights LevelRole = new SystemPageControlRoleRights("10400510_01", "薪资等级");
            if (!LevelRole.Read)
            {
                imgSalaryLevel.Visible = false;
            }
            //性别
            new COSystemLib.BindData("6", a_sex_e, 1, "");
            //政治面貌
            new COSystemLib.BindData("16", a_polity_e, 1, "");
            //用工型态
            new COSystemLib.BindData("28", a_worktype_e, 1, "");
            //用人方式
            new COSystemLib.BindData("10405009", a_userType_e, 1, "");
            //财务类型
            new COSystemLib.BindData("29", a_bankType_e, 1, "");
            //劳动合同签署公司
            new COSystemLib.BindData(null, a_WorkCompany_e, "HR_WorkCompany", "WorkCompanyName", "ID", null);
            //是否退伍军人
            new COSystemLib.BindData("3", a_isVeteran_ni_Null_2, 1, "");
            //是否加入工会
            new COSystemLib.BindData("3", a_isClub_ni_Null_2, 1, "");
            //计划生育情况
            new COSystemLib.BindData("10405016", a_FertilityPlanning_e, 7, "");
            //工牌结算表发放
            new COSystemLib.BindData("22", cd_IsCancleWorkNo_e, 1, "");
            a_homePlace_l.Text = "";
            a_workDate_f.Text = "";
            a_workDate_t.Text = "";
            a_birthday_f.Text = "";
            a_birthday_t.Text = "";
            a_birthday_ff.Text = "";
            a_birthday_tt.Text = "";
            new COSystemLib.BindData("3", a_bankcode_n, 1, "");
            // An empty dataTerm leaves the appended placeholder selected in the province list.
            GeneralCode(QueryArea(" And A.ParentAreaCode='0001'"), a_State_e, "");
            // City and county hold only the placeholder and stay disabled until script fills them
            // from GetArea.
            a_City_e.Attributes.Add("disabled", "disabled");
            a_County_e.Attributes.Add("disabled", "disabled");
            a_City_e.Items.Add(new ListItem("---请选择---", "0"));
            a_County_e.Items.Add(new ListItem("---请选择---", "0"));

        }


        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetArea(string AreaCode)
        {
            StringBuilder sb = new StringBuilder();
            // The code goes through CStrToSqlStr before it is placed inside the quoted parent-code
            // condition.
            DataTable dt = QueryArea(" And A.ParentAreaCode='" + PublicFuction.CStrToSqlStr(AreaCode) + "'");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];
                // A comma goes before every row but the first, so two rows give {..},{..}, and no
                // rows give an empty Item array.
                sb.Append((i > 0 ? "," : string.Empty));
                sb.Append("{AreaCode:\"" + dr["AreaCode"].ToString() + "\",AreaName:\"" + dr["AreaName"] + "\"}");
            }
            // Keys are unquoted, so this is a script object literal in parentheses, not strict
            // JSON; the result is percent-encoded like the JScript escape function.
            return GlobalObject.escape("({Item:[" + sb.ToString() + "]})");
        }

        /// <summary>
        /// 查询区域信息
        /// </summary>
        /// <param name="Condition"></param>
        /// <returns></returns>
        public DataTable QueryArea(string Condition)
        {
            // The 1=1 clause lets every condition begin with " And"; a null or empty condition
            // returns all areas.
            string sql = "Select * From System_Area A Where 1=1 \n";
            if (!String.IsNullOrEmpty(Condition))
            {
                sql += Condition;
            }
            sql += " Order By A.[ParentAreaCode],A.OrderID,A.AreaCode";

            DataTable dt = new DataTable();
            COSystemLib.DataSource.Query(sql, null, dt);
            return dt;
        }

        /// <summary>
        /// 绑定下拉菜单
        /// </summary>
        public void GeneralCode(DataTable dt, HtmlSelect ddlTmp, string dataTerm)
        {

            ddlTmp.DataSource = dt;
            ddlTmp.DataTextField = "AreaName";
            ddlTmp.DataValueField = "AreaCode";
            ddlTmp.DataBind();
            if (ddlTmp != null)
            {
                // The placeholder is appended after binding and selected, so it sits last and is
                // the default choice.
                ddlTmp.Items.Add(new ListItem("---请选择---", "0"));
                ddlTmp.SelectedIndex = ddlTmp.Items.Count - 1;
            }
            if (!String.IsNullOrEmpty(dataTerm))
            {
                ListItem tmp = ddlTmp.Items.FindByValue(dataTerm);
                if (tmp != null)
                {
                    // The old selection is cleared first so that only the matching item stays
                    // selected.
                    ddlTmp.SelectedIndex = -1;
                    tmp.Selected = true;
                }
            }
        }

        #region Web Form Designer generated code
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {

        }
        #endregion

    }
}
