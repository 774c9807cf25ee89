/*
 * Shows one training record form for adding or editing an employee's training. Page_Load keeps
 * userid, isAdd and the record id in ViewState. When isAdd is "1", clearData fills the department
 * and post dropdowns from the user's own record and blanks the fields. Otherwise setData loads the
 * record through ut.findById and reads it back with fieldByName. On save, getData copies the
 * controls into pageData, then save calls ut.add or ut.update with positional arguments and writes
 * an operation log. btnSave_Click returns to the list only when the result is positive.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Business;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
	public class UserTrainningEdit2 : COSystemLib.Base.NewBasePage
	{
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnBack;

		

	
		/// <summary>
		/// Used only by clearData to look up the user's department and post.
		/// </summary>
		private COSystemLib.Ado.SystemUsers su=new COSystemLib.Ado.SystemUsers();
		private HumanResourceLib.Training.UserTraining ut=new HumanResourceLib.Training.UserTraining();
		/// <summary>
		/// Writes an operation-log entry on every save.
		/// </summary>
		private COSystemLib.Ado.SystemOperationLog  sol = new COSystemLib.Ado.SystemOperationLog();
		
		
		protected System.Web.UI.WebControls.Label remarkLab;
		protected System.Web.UI.WebControls.TextBox remark;
		protected System.Web.UI.WebControls.Label departmentIdLab;
		protected System.Web.UI.WebControls.DropDownList departmentId;
		protected System.Web.UI.WebControls.CompareValidator checkDepartmentId;
		protected System.Web.UI.WebControls.Label postLab;
		protected System.Web.UI.WebControls.DropDownList post;
		protected System.Web.UI.WebControls.CompareValidator checkPost;
		protected System.Web.UI.WebControls.Label trainingDateLab;
		protected System.Web.UI.WebControls.TextBox trainingDate;
		protected System.Web.UI.WebControls.Label trainingCompanyLab;
		protected System.Web.UI.WebControls.TextBox trainingCompany;
		protected System.Web.UI.WebControls.Label trainingTypeLab;
		protected System.Web.UI.WebControls.TextBox trainingType;
		protected System.Web.UI.WebControls.Label trainingContentLab;
		protected System.Web.UI.WebControls.TextBox trainingContent;
		protected System.Web.UI.WebControls.Label trainintResultLab;
		protected System.Web.UI.WebControls.TextBox trainintResult;
		protected System.Web.UI.WebControls.Label isCertificateLab;
		protected System.Web.UI.WebControls.TextBox isCertificate;
		
		protected System.Web.UI.HtmlControls.HtmlTable	 Tab ;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			this.ViewState["UserID"] = PublicFuction.CNullToStr(Request.QueryString["userid"]);
			this.ViewState["isAdd"] = PublicFuction.CNullToStr(Request.QueryString["isAdd"]);
            // Without Modify permission the save button is hidden.
            COSystemLib.Base.Authorization authorization = new COSystemLib.Base.Authorization("104005");
            if(!authorization.Modify)
            {
                this.btnSave.Visible = false;
            }
			
			if (!IsPostBack) 
			{
				// Only "1" starts a new record. Any other value, including "2" from the list page
				// or an empty string, loads the record named by id.
				if(this.ViewState["isAdd"].ToString().Equals("1")){
					clearData();
				}else{
					this.ViewState["ID"] = PublicFuction.CNullToStr(Request.QueryString["id"]);
					setData();
				}
			}

		}

		protected override void clearData()
		{
			//获取用户信息
			System.Data.DataTable userDt = this.su.findUser(this.ViewState["UserID"].ToString());
            // Department becomes null and post becomes "" when the user is not found. Either is
            // then passed on as the selected value.
            string departmentID = (userDt != null && userDt.Rows.Count > 0 && userDt.Rows[0] != null) ? userDt.Rows[0]["DepartmentID"].ToString() : null;
            string selectedPost = (userDt != null && userDt.Rows.Count > 0 && userDt.Rows[0] != null) ? userDt.Rows[0]["Post"].ToString() : "";
            Department dep = new Department();
            // Needs Session["UserID"]; if it is missing, ToString throws.
            dep.DepSelect(departmentId, departmentID, Session["UserID"].ToString());
            // Fills the post dropdown and preselects selectedPost.
            BindData bd = new BindData("30", post, 1, selectedPost);
			
			this.trainingDate.Text = "";
			this.trainingCompany.Text = "";
			this.trainingType.Text = "";
			this.trainingContent.Text = "";
			this.trainintResult.Text = "";
			this.isCertificate.Text = "";
			this.remark.Text = "";
			
			
		}
		protected override void setData()
		{
            // Loads the record into ut, and every fieldByName call below reads from it, so this
            // call must come first.
            this.ut.findById(this.ViewState["ID"].ToString());

            Department dep = new Department();
            dep.DepSelect(departmentId, this.ut.fieldByName("DepartmentId").ToString(), Session["UserID"].ToString());
            BindData bd = new BindData("30", post, 1, this.ut.fieldByName("PostID").ToString());
			
			this.trainingDate.Text = this.ut.fieldByName("TrainingDate").ToString();
			this.trainingCompany.Text = this.ut.fieldByName("TrainingCompany").ToString();
			this.trainingType.Text = this.ut.fieldByName("TrainingType").ToString();
			this.trainingContent.Text = this.ut.fieldByName("TrainingContent").ToString();
			this.trainintResult.Text = this.ut.fieldByName("TrainingResult").ToString();
			this.isCertificate.Text = this.ut.fieldByName("IsCertificate").ToString();
			this.remark.Text = this.ut.fieldByName("Remark").ToString();

		}
		protected override void getData()
		{
			// Reads SelectedItem, so both dropdowns must hold a selected item when saving.
			pageData.add("departmentId",this.departmentId.SelectedItem.Value);
			pageData.add("departmentName",this.departmentId.SelectedItem.Text);
			pageData.add("post",this.post.SelectedItem.Value);
			pageData.add("trainingDate",this.trainingDate.Text);
			pageData.add("trainingCompany",this.trainingCompany.Text);
			pageData.add("trainingType",this.trainingType.Text);
			pageData.add("trainingContent",this.trainingContent.Text);
			// These keys must match the getValue keys in save exactly, or the value is lost.
			pageData.add("trainintResult",this.trainintResult.Text);
			pageData.add("isCertificate",this.isCertificate.Text);
			pageData.add("remark",this.remark.Text);
            /////////////////////////增加修改人信息////////////////
            string userID = null;
            // Prefers Session["UserID"] and falls back to Session["userid"]. It stays null when
            // neither is set.
            if (Session["UserID"] != null)
            {
                userID = Session["UserID"].ToString();
            }
            else if (Session["userid"] != null)
            {
                userID = Session["userid"].ToString();
            }

            pageData.add("updateUserID", userID);
            // Date only, for example 2024-03-05 in yyyy-MM-dd form.
            pageData.add("updateDate", System.DateTime.Now.ToString("yyyy-MM-dd"));
		}
	
		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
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
		private long save()
		{
			long rValue = 0;
			//获取用户信息
            getData();
			// add takes UserID first; update takes the record ID last. Both take pageData values
			// by position, so argument order must match their signatures.
			if(this.ViewState["isAdd"].ToString().Equals("1"))
			{
				rValue=this.ut.add(this.ViewState["UserID"].ToString(),
					pageData.getValue("departmentId"),
					pageData.getValue("departmentName"),
					pageData.getValue("post"),
					pageData.getValue("trainingDate"),
					pageData.getValue("trainingCompany"),
					pageData.getValue("trainingType"),
					pageData.getValue("trainingContent"),
                    pageData.getValue("trainintResult"),
					pageData.getValue("isCertificate"),
					pageData.getValue("updateDate"),
					pageData.getValue("updateUserID"),
					pageData.getValue("remark"));
			}
			else
			{
				rValue = this.ut.update(
					pageData.getValue("departmentId"),
					pageData.getValue("departmentName"),
	                pageData.getValue("post"),
					pageData.getValue("trainingDate"),
					pageData.getValue("trainingCompany"),
					pageData.getValue("trainingType"),
					pageData.getValue("trainingContent"),
					pageData.getValue("trainintResult"),
					pageData.getValue("isCertificate"),
					pageData.getValue("updateDate"),
					pageData.getValue("updateUserID"),					
					pageData.getValue("remark"),
					this.ViewState["ID"].ToString());
			}

			// 保存操作日志
			sol.add(getSession("userid").ToString(),"增加员工培训信息：员工ID["+ViewState["UserID"].ToString()+"]"+",培训时间["+pageData.getValue("trainingDate")+"]"+",培训方式["+pageData.getValue("trainingType")+"] 操作时间：" + COSystemLib.Base.PublicFuction.CNullToStr(System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToLongTimeString()) + "" + "", Request.UserHostAddress);
			

			// The log is written whether add or update returned a positive value or not.
			return rValue;
		}

		private void btnBack_Click(object sender, System.EventArgs e)
		{
			// Returns to the list for the same user.
			Server.Transfer("UserTrainAssess2.aspx?userid=" + (string)this.ViewState["UserID"]); 
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			long rValue = this.save();
			// Only a positive result shows the message and returns to the list. Otherwise the form
			// stays and no message is shown.
			if(rValue > 0)
			{
				PublicFuction.PopMsg("处理成功！");
				Server.Transfer("UserTrainAssess2.aspx?userid=" + (string)this.ViewState["UserID"]); 
			}
			
		}
	}
}
