/*
 * Shows one PunishmentsSet record read-only. On first load, the record ID, employee ID and user
 * name move from the query string into ViewState. setData then loads the record by ID and copies
 * its fields into the controls, and the back button returns to the list for the same employee.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
//
//
//文件名称：HRPerPunishmentsView 
//功能：员工奖惩信息查看界面
//
	/// <summary>
	///HRPerPunishmentsView 的摘要说明。
	/// </summary>
	public class PerPunishmentsView : BasePage
	{	
		protected System.Web.UI.WebControls.Button btnBack;
		protected System.Web.UI.WebControls.Label PunishmentsTypeLab;
		protected System.Web.UI.WebControls.DropDownList PunishmentsTypeID;
		protected System.Web.UI.WebControls.Label PunishmentsNameLab;
		protected System.Web.UI.WebControls.TextBox PunishmentsTitle;
		protected System.Web.UI.WebControls.Label PunishmentsDepictLab;
		protected System.Web.UI.WebControls.TextBox PunishmentsDepict;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox PunishmentsUserID;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox Deal;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox PunishmentsDate;

		//关键字段 ：	ID
		Hr.Punishments.PunishmentsSet bs=new Hr.Punishments.PunishmentsSet();
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// The id parameter must be present, since ToString is called on it directly.
				ViewState["ID"]=Request.QueryString["id"].ToString();
				ViewState["userId"] = PublicFuction.CNullToStr(Request.QueryString["userid"]);
				ViewState["userName"] = PublicFuction.CNullToStr(Request.QueryString["userName"]);
				setData();
			}
		}
		
		//填充数据
		protected override void setData()
		{		
			// findById loads the record into bs, and the following fieldByName calls read from it,
			// so this call must come first.
			bs.findById(ViewState["ID"].ToString());
			// The type dropdown is filled from HR_PunishmentsType and set to the record's
			// PunishmentsTypeID.
			new BindData(null, PunishmentsTypeID, "HR_PunishmentsType", "PunishmentsName", "PunishmentsTypeID", null, bs.fieldByName("PunishmentsTypeID").ToString());
			PunishmentsTitle.Text=bs.fieldByName("PunishmentsTitle").ToString();
			PunishmentsDepict.Text=bs.fieldByName("Depict").ToString();
			// Shows the name passed in the query string rather than a value read from the record.
			PunishmentsUserID.Text=ViewState["userName"].ToString();  
			Deal.Text=bs.fieldByName("Deal").ToString();
			// Removes " 0:00:00", so a value stored at midnight shows only its date; any other
			// time stays visible.
			PunishmentsDate.Text=bs.fieldByName("PunishmentsDate").ToString().Replace(" 0:00:00","");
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
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnBack_Click(object sender, EventArgs e)
		{
			// Returns to the list, which needs only the employee ID.
			Server.Transfer("PerPunishmentsList.aspx?userid=" + ViewState["userId"].ToString());
		}
	}
}
