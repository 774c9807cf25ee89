/*
 * Edits one role record. On the first request it loads the record, found by row id or by RoleID,
 * into the form controls. ViewState then carries ID, RoleID, departmentID and Condition across
 * postbacks. Saving works two ways: a server postback through getData and update, or the Ajax Save
 * method, which receives a packed string. Both treat a return of 100 from update as success.
 * Delete runs only when the role has no users and no rights. The other buttons redirect to related
 * role pages with RoleID in the query string. Permission code 90104015 gates saving and deleting.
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
	/// 角色编辑
	/// </summary>
	public partial class RolesEdit : BasePage
	{
		protected HtmlForm RolesFrom;
		protected HtmlInputButton btnSave;
		protected System.Web.UI.WebControls.Button btnDelete;
    protected System.Web.UI.WebControls.Button ttnPer;
		protected HtmlInputButton btnBack;
		protected HtmlInputHidden RowID;
		protected System.Web.UI.WebControls.Label roleNameLab;
		protected System.Web.UI.WebControls.TextBox roleName;
		protected System.Web.UI.WebControls.RequiredFieldValidator vrftxtroleName;
		protected System.Web.UI.WebControls.Label descriptionLab;
        protected System.Web.UI.WebControls.TextBox description;
        protected System.Web.UI.WebControls.Label departmentIdLab;
        protected System.Web.UI.WebControls.TextBox txtDepartmentName;
        protected System.Web.UI.WebControls.TextBox hidDepartmentID;

		protected System.Web.UI.WebControls.DropDownList ddlHomePage;
        protected Button btnDesk;
        protected Button btnRoleUser;
        protected Button btnSpecial;

        protected HtmlInputText OrderID;

		/// <summary>
		/// One SystemRoles instance per request; setData loads it, and the save and delete handlers
		/// then call it.
		/// </summary>
		private SystemRoles sr = new SystemRoles();

		protected void Page_Load(object sender, System.EventArgs e)
		{
            // Registers the department tree type so its Ajax methods can be called from this page
            // as well.
            Utility.RegisterTypeForAjax(typeof(WebRoot.SystemManager.system.DepartmentTree));
            Utility.RegisterTypeForAjax(typeof(RolesEdit));
            if (!IsPostBack)
			{

                // ID is the row id of the role; when absent it stays empty, and setData then looks
                // the role up by RoleID.
                this.ViewState["ID"] = Request.QueryString["id"] != null ? Request.QueryString["id"].ToString() : "";

                // RoleID comes from the query string when present; otherwise it falls back to the
                // row id just stored.
                this.ViewState["RoleID"] = Request.QueryString["roleid"] != null ? Request.QueryString["roleid"].ToString() : this.ViewState["ID"];
                this.ViewState["RoleID"] = Request.QueryString["RoleID"] != null ? Request.QueryString["RoleID"].ToString() : this.ViewState["RoleID"];
                this.ViewState["Condition"] = Request.QueryString["Condition"] != null ?  Request.QueryString["Condition"].ToString() : "";
                // setData runs only on the first request; on postbacks the controls and ViewState
                // keep what it set.
                setData();
			}

            #region 权限判断
            Authorization atz = new Authorization("90104015");

            //如果没有修改权限，则隐藏“保存”按钮
            if (atz.Modify == false)
            {
                // This check runs on every request, after setData, so the Save button stays hidden
                // on postbacks too.
                btnSave.Visible = false;
            }
            #endregion
		}
		
		protected override void setData()
		{
            if (this.ViewState["ID"].ToString().Equals(""))
            {
                // With no row id, the role is looked up by its RoleID field instead.
                sr.findByfldName("RoleID", this.ViewState["RoleID"].ToString());
            }
            else
            {
				sr.findById(this.ViewState["ID"].ToString());
			}

            if (this.ViewState["ID"].ToString().Equals(""))
            {
                // The row id found by the RoleID lookup is written back, so later saves and
                // deletes use it.
                this.ViewState["ID"] = sr.fieldByName("id").ToString();
            }
			roleName.Text = sr.fieldByName("roleName").ToString();
			description.Text = sr.fieldByName("description").ToString();
            string departmenID = sr.fieldByName("departmentID").ToString();
            hidDepartmentID.Text = departmenID;
            OrderID.Value = sr.fieldByName("OrderID").ToString();
            // RoleID is replaced with the value stored in the record, whatever the query string
            // held.
            this.ViewState["RoleID"] = sr.fieldByName("RoleID").ToString();

            this.ViewState["departmentID"] = sr.fieldByName("departmentID").ToString();

            // The home-page dropdown is filled and preselected with the role's stored HomePage
            // value.
            new BindData("100", ddlHomePage, 7,  sr.fieldByName("HomePage").ToString()); 

            if (!string.IsNullOrEmpty(departmenID))
            {
                DataTable dt = new SystemDepartment().findDepName(departmenID);
                // When the department lookup returns no row, the name box is left empty.
                string departmentName = dt.Rows.Count > 0 ? dt.Rows[0]["DepartmentName"].ToString() : "";
                txtDepartmentName.Text = departmentName;
            }

            // RowID exposes the resolved row id to the client.
            RowID.Value = this.ViewState["ID"].ToString();
		}

		protected override void getData()
		{
            // Single quotes are removed from the department id. The cleaned value is also kept in
            // ViewState, because btnSave_Click uses it for the redirect.
            this.ViewState["departmentID"] = hidDepartmentID.Text.ToString().Replace("'", "");
            this.pageData.add("roleName", roleName.Text);
			this.pageData.add("description", description.Text);
			this.pageData.add("departmentID", hidDepartmentID.Text.ToString().Replace("'", ""));
            this.pageData.add("OrderID", OrderID.Value);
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
		}
        #endregion

        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Save(string SaveString)
        {
              
            Authorization atz = new Authorization("90104015");
            if (atz.Modify == false)
            {
                // Without Modify permission the reply is a message string, not "100".
                return "没有修改权限！";
            }
            // Only the text before the first '№' is parsed into key/value pairs; the rest is
            // ignored.
            string[] temp = SaveString.Split('№');
            Hashtable ht = PublicFunction.Str2HashTable(temp[0]);
            // Each of roleName, description, HomePage, DepartmentID, OrderID and ID must be
            // present in that text, because every value is converted with ToString.
            string roleName = ht["roleName"].ToString();
            string description = ht["description"].ToString();
            string homePage = ht["HomePage"].ToString();
            string DepartmentID = ht["DepartmentID"].ToString();
            string OrderID = ht["OrderID"].ToString();

            string ID = ht["ID"].ToString();
            // The third argument is always "1" here and in btnSave_Click.
            int LINE = sr.update(roleName, description, "1",homePage,DepartmentID,OrderID, PublicFuction.CNullToInt64(ID));

            // update returns 100 on success; any other value becomes an error message for the
            // client.
            if (LINE == 100)
            {
                return "100";
            }
            return "修改时出错！";           
            
            
        }

        protected void btnSave_Click(object sender, System.EventArgs e)
        {
                // getData must run first: it fills pageData and sets ViewState departmentID, which
                // the update and the redirect below both read.
                getData();
                int LINE = sr.update(pageData.getValue("roleName"),
                    pageData.getValue("description"),
                    "1", ddlHomePage.SelectedItem.Value,
                    pageData.getValue("departmentID"), pageData.getValue("OrderID"),
                    PublicFuction.CNullToInt64(this.ViewState["ID"].ToString()));

                // On success the browser goes to the role list for this department; on any other
                // result the page simply renders again with no message.
                if (LINE == 100)
                {
                    Response.Redirect("DepartmentRole.aspx?departmentid=" + this.ViewState["departmentID"].ToString());
                }
        }

		protected void ttnPer_Click(object sender ,EventArgs e)
		{
            // Moves to the permission assignment page for this role.
            Response.Redirect("PermissionToRole.aspx?roleID=" + this.ViewState["RoleID"].ToString());

        }
        /// <summary>
        /// 删除按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnDelete_Click(object sender, System.EventArgs e)
        {
            // The checks run in order: Delete permission, then users in the role, then rights
            // granted to it; the first that fails shows a message and stops.
            if (!new Authorization("90104015").Delete)
            {
                COSystemLib.Base.PublicFuction.PopMsg("没有删除权限！");
                return;
            }
            //判断该角色下是否有员工
            SystemRoleUser sru = new SystemRoleUser();
            DataTable dt = sru.findByRId(this.ViewState["RoleID"].ToString());
            if (dt.Rows.Count > 0)
            {
                COSystemLib.Base.PublicFuction.PopMsg("已经存在该角色的员工，请先保证该角色下没有员工！");
                return;
            }
            else
            {
                //判断该角色下是否有权限
                SystemRoleRight srr = new SystemRoleRight();
                DataTable dtRole = srr.findByRoleID(this.ViewState["RoleID"].ToString());
                if (dtRole.Rows.Count > 0)
                {
                    COSystemLib.Base.PublicFuction.PopMsg("已经存在该角色的权限，请先保证该角色下没有权限！");
                    return;
                }
                else
                { 
                    // The delete uses the row id from ViewState, while the checks above use
                    // RoleID.
                    sr.delete(COSystemLib.Base.PublicFuction.CNullToInt64(this.ViewState["ID"]));
                    // After deleting, a script is written out that shows an alert and calls the
                    // parent window's doBack.
                    Response.Write("<script type=\"text/javascript\">alert(\"删除成功！\");parent.doBack();</script>");
                }
            }
        }
        /// <summary>
        ///  桌面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnDesk_Click(object sender, EventArgs e)
        {
            // The desktop settings page is two folders up from this one.
            Response.Redirect("../../RoleDeskSet.aspx?RoleID=" + this.ViewState["RoleID"].ToString());
        }

        protected void btnSpecial_Click(object sender, EventArgs e)
        {
            Response.Redirect("RoleSpecial.aspx?RoleID=" + this.ViewState["RoleID"].ToString());
        }

        protected void btnRoleUser_Click(object sender, EventArgs e)
        {
            // The role name is taken from the text box as it stands, which may include unsaved
            // edits.
            Response.Redirect("RoleUser.aspx?RoleID=" + this.ViewState["RoleID"].ToString() + "&RoleName=" + roleName.Text);
        }
		#endregion
	}
}
