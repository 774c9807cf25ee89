/*
 * Creates a new role, either from a full postback or from an AjaxPro Save call. On the first
 * request the department id from the query string is kept in ViewState and in the hidden
 * department field. clearData then fills the home page list and looks up the department name. Both
 * save paths call SystemRoles.add with the same argument order and treat a return of 100 as
 * success. The Add right from Authorization hides the save button and is checked again inside
 * Save, because the Ajax call does not pass through the page.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using COSystemLib;
using COSystemLib.Base;
using AjaxPro;
using COSystemLib.Ado;

namespace WebRoot.OfficeManagement.SystemManager.system
{
	/// <summary>
	/// 角色添加
	/// </summary>
	public partial class RolesAdd : BasePage
	{
		protected HtmlInputButton btnSave;
		protected System.Web.UI.WebControls.Button btnBack;
		protected System.Web.UI.WebControls.Label roleNameLab;
		protected System.Web.UI.WebControls.TextBox roleName;
		protected System.Web.UI.WebControls.TextBox description;
		protected System.Web.UI.WebControls.Label descriptionLab;
		protected System.Web.UI.WebControls.RequiredFieldValidator vrftxtroleName;
		protected System.Web.UI.WebControls.DropDownList ddlHomePage;
        protected System.Web.UI.WebControls.TextBox txtDepartmentName;
        protected System.Web.UI.WebControls.TextBox hidDepartmentID;		

        protected HtmlInputText OrderID;

		private SystemRoles sr = new SystemRoles();
 
		private void Page_Load(object sender, System.EventArgs e)
		{
            // DepartmentTree is registered as well, so the page's client script can call that
            // class's Ajax methods.
            Utility.RegisterTypeForAjax(typeof(WebRoot.SystemManager.system.DepartmentTree));
            Utility.RegisterTypeForAjax(typeof(RolesAdd));
            if(!IsPostBack)
            {   
                this.ViewState["departmentID"] = Request.QueryString["departmentid"] == null ? "" : Request.QueryString["departmentid"].ToString();
                if(this.ViewState["departmentID"].ToString() != "")
                   hidDepartmentID.Text =  this.ViewState["departmentID"].ToString() ?? "";
                
               

                // clearData reads ViewState["departmentID"], so it must run after that value is
                // set above.
                clearData();
            }

            #region 权限判断
            // The rights check runs on every request, so the button also stays hidden on
            // postbacks.
            Authorization atz = new Authorization("90104015");
            if (atz.Add == false)
            {
                btnSave.Visible = false;
            }
            #endregion
        }

		protected override void getData()
		{
            // Single quotes are stripped from the department id before it is stored, both in
            // ViewState and in pageData.
            this.ViewState["departmentID"] = hidDepartmentID.Text.ToString().Replace("'", "");
            this.pageData.add("roleName", roleName.Text);
            this.pageData.add("description", description.Text);
            this.pageData.add("departmentID", hidDepartmentID.Text.ToString().Replace("'", ""));
            this.pageData.add("OrderID", OrderID.Value);
		}

		protected override void setData()
		{
		}

		protected override void clearData()
		{
            new BindData("100", ddlHomePage, 7, "6"); 

			roleName.Text="";
			description.Text="";

            // The department name is looked up from the stored id; when nothing matches, the box
            // is left empty.
            DataTable dt = new SystemDepartment().findDepName(this.ViewState["departmentID"].ToString());
            string departmentName = dt.Rows.Count > 0 ? dt.Rows[0]["DepartmentName"].ToString() : "";
            txtDepartmentName.Text = departmentName; 
		}

		#region 事件处理
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Save(string SaveString)
        {
            Authorization atz = new Authorization("90104015");
            if (atz.Add == false)
            {
                return PublicFunction.escape("新增时出错！");
            }
            // Only the text before the first '№' separator is used. It is parsed into key/value
            // pairs, and each key read below must be present, or ToString on a missing entry
            // throws.
            string[] temp = SaveString.Split('№');
            Hashtable ht = PublicFunction.Str2HashTable(temp[0]);

            string roleName = ht["roleName"].ToString();
            string description = ht["description"].ToString();
            string homePage = ht["HomePage"].ToString();
            string DepartmentID = ht["DepartmentID"].ToString();
            string OrderID = ht["OrderID"].ToString();


            // The third argument is always "1" here and in btnSave_Click.
            int LINE = sr.add(roleName, description, "1", homePage, DepartmentID,OrderID);
            if (LINE == 100)
            {
                // The reply is escaped; "100" signals success, and every other outcome gives the
                // same error text.
                return PublicFunction.escape("100");

            }
            return PublicFunction.escape("新增时出错！");
            

        }


		private void btnSave_Click(object sender, System.EventArgs e)
		{            
			getData();

            // Uses the values gathered by getData, plus the home page taken directly from the
            // drop-down.
            int LINE = sr.add(pageData.getValue("roleName"),
                              pageData.getValue("description"),
                              "1",
                              ddlHomePage.SelectedItem.Value,
                              pageData.getValue("departmentID"),
                              pageData.getValue("OrderID"));

			if(LINE == 100)
			{
				// After a successful add the form is reset for another entry and keeps the same
				// department.
				clearData();
            }
        }
        private void btnBack_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("DepartmentRole.aspx");
        }

        #endregion
	}
}
