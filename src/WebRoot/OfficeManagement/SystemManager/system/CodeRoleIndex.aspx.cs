/*
 * Edits one business code rule row in System_CodeRole. The row ID comes from the query string, and
 * the fields are loaded through CodeRoleList.BindCodeType. btnSave writes the prefix, length,
 * postfix, start number, rule type and remark back with an UPDATE; the code type name is shown but
 * never written. After a save the form is reloaded from the database, so it shows the stored
 * values.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;

namespace WebRoot.OfficeManagement.SystemManager.system
{
	public class CodeRoleIndex : BasePage
	{
        protected System.Web.UI.WebControls.Button btnSave;
        protected System.Web.UI.WebControls.Button btnBack;
        protected System.Web.UI.WebControls.TextBox txtCodeTypeName;
        protected System.Web.UI.WebControls.TextBox txtPrefix;
        protected System.Web.UI.WebControls.TextBox txtLength;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator3;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected System.Web.UI.WebControls.TextBox txtPostfix;
        protected System.Web.UI.WebControls.TextBox txtBeginNo;
        protected System.Web.UI.WebControls.TextBox txtRemark;
        protected System.Web.UI.WebControls.CompareValidator CompareValidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;
        protected System.Web.UI.WebControls.CompareValidator Comparevalidator3;
        protected System.Web.UI.WebControls.CompareValidator CompareValidator2;
        protected System.Web.UI.WebControls.DropDownList ddlCodeRole;
        private void Page_Load(object sender, System.EventArgs e)
		{
            // 在此处放置使用代码以初始化页面
            Authorization Auth = new Authorization("90100520");

            if (!IsPostBack)
            {
                long id;
                // A missing or non-numeric ID parses to 0. The ID is kept in ViewState as text so
                // later postbacks update the same row.
                long.TryParse(Request.QueryString["ID"], out id);
                ViewState["ID"] = id.ToString();
                setData();
            }
        }

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
        {
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
        protected override void OnInit(EventArgs e)
        {
           
            InitializeComponent();
            base.OnInit(e);
        }

        protected override void getData()
        {
            pageData.add("Prefix", txtPrefix.Text);
            pageData.add("Length", txtLength.Text);
            pageData.add("Postfix", txtPostfix.Text);
            pageData.add("BeginNo", txtBeginNo.Text);
            pageData.add("CodeRole", ddlCodeRole.SelectedValue);
            pageData.add("Remark", txtRemark.Text);
        }

        protected override void setData() 
        {
            // The row is loaded through the list page's BindCodeType, which accepts an extra " and
            // ..." clause. Rows[0] is read directly, so an ID with no matching row throws here.
            string where = " and a.ID=" + ViewState["ID"].ToString();
            DataTable dt = new CodeRoleList().BindCodeType(where);
            txtCodeTypeName.Text = dt.Rows[0]["CodeTypeName"].ToString();
            txtPrefix.Text = dt.Rows[0]["Prefix"].ToString();
            txtLength.Text = dt.Rows[0]["Length"].ToString();
            txtPostfix.Text = dt.Rows[0]["Postfix"].ToString();
            txtBeginNo.Text = dt.Rows[0]["BeginNo"].ToString();
            txtRemark.Text = dt.Rows[0]["Remark"].ToString();

            // The rule type list is filled from parameter type 90100501 with the stored CodeRole
            // preselected. BindCodeType joins on the same type to get the display name.
            new BindData("90100501", this.ddlCodeRole, 1, dt.Rows[0]["CodeRole"].ToString());
        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            getData();
            try
            {
                // Any exception from Save, including one raised for a negative return code, ends
                // in the failure message. On success, setData reloads the form from the database.
                Save(ViewState["ID"].ToString(), pageData.getValue("Prefix"), pageData.getValue("Length"), pageData.getValue("Postfix"), pageData.getValue("BeginNo"), pageData.getValue("CodeRole"), pageData.getValue("Remark"));
                PublicFuction.PopMsg("保存业务编码规则成功！");
                setData();
            }
            catch
            {
                PublicFuction.PopMsg("保存业务编码规则失败！");
            }
        }

        private void btnBack_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("CodeRoleList.aspx");
        }

        private static string SqlText(string value)
        {
            // Doubles single quotes so each value stays inside its quoted SQL literal; for
            // example, O'K becomes O''K. Null stays null.
            return value == null ? null : value.Replace("'", "''");
        }

        private void Save(string ID, string Prefix, string Length, string Postfix, string BeginNo, string CodeRole, string Remark)
        {
            string strSql;
            // Every field, including Length and BeginNo, is written as a quoted string. ID comes
            // from ViewState, where Page_Load stored a parsed long.
            strSql = " update System_CodeRole set Prefix='" + SqlText(Prefix) + "',\n" +
                " Length='" + SqlText(Length) + "',\n" +
                " Postfix='" + SqlText(Postfix) + "',\n" +
                " BeginNo='" + SqlText(BeginNo) + "',\n" +
                " CodeRole='" + SqlText(CodeRole) + "',\n" +
                " Remark='" + SqlText(Remark) + "' where ID=" + ID;

            try
            {
                COSystemLib.Base.ReturnCode rc;
                rc = COSystemLib.DataSource.Execute(strSql, null);

                // A negative Code becomes an exception carrying rc.Message. The catch rethrows
                // only the message, so btnSave_Click receives a plain Exception.
                if (rc.Code < 0)
                {
                    throw new Exception(rc.Message);
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
	}
}
