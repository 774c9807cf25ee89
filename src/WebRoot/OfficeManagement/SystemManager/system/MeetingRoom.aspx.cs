/*
 * Runs the add-meeting-room form. On first load the text fields are cleared and the status list is
 * bound. On save, getData copies the control values into pageData and they are passed to
 * SystemMeetingRoom.add. The Save button is hidden for users without add rights on authorization
 * code "90102005", and Back transfers to the room list.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;
using COSystemLib.Business;

namespace WebRoot.OfficeManagement.SystemManager.system
{
	/// <summary>
	/// MeetingRoom 的摘要说明。
	/// </summary>
	public class MeetingRoom : BasePage
	{
		/// <summary>
		/// One SystemMeetingRoom per page instance, so it lives for a single request only.
		/// </summary>
		SystemMeetingRoom smr = new SystemMeetingRoom();
		#region Web 窗体控件声明

#pragma warning disable 0169
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnBack;
		protected System.Web.UI.WebControls.Label userNameLab;
		protected System.Web.UI.WebControls.TextBox userName;
		protected System.Web.UI.WebControls.RequiredFieldValidator vrftxtflowName;
		protected System.Web.UI.WebControls.Label roomEquipmentLab;
		protected System.Web.UI.WebControls.TextBox roomEquipment;
		protected System.Web.UI.WebControls.Label summaryLab;
		protected System.Web.UI.WebControls.TextBox summary;
		protected System.Web.UI.WebControls.DropDownList roomStatus;
		protected System.Web.UI.WebControls.Label roomStatusLab;
		protected System.Web.UI.WebControls.Label roomNameLab;
		protected System.Web.UI.WebControls.TextBox roomName;
		protected System.Web.UI.WebControls.CompareValidator Comparevalidator2;
#pragma warning restore 0169

		#endregion
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The rights check runs before the IsPostBack branch, so it is applied on every
			// request, postbacks included.
			Authorization auth=new Authorization("90102005");
			if(!auth.Add)
			{
				this.btnSave.Visible=false;
			}
			if(!IsPostBack)
			{
				this.clearData();
			}
		}
		#region 性能重载
		protected override void getData()
		{
			pageData.add("roomName",this.roomName.Text);
			// SelectedItem is read directly, so roomStatus must hold a selection after binding.
			pageData.add("roomStatus",this.roomStatus.SelectedItem.Value);
			pageData.add("roomEquipment",this.roomEquipment.Text);
			pageData.add("summary",this.summary.Text);
		}
		protected override void setData()
		{

		}
		protected override void clearData()
		{
			this.roomName.Text="";
			this.roomEquipment.Text="";
			this.summary.Text="";
			// The status options come from BindData, not from markup, so clearData must run on
			// first load to fill the list.
			new COSystemLib.BindData("12", roomStatus,1);

		}
		#endregion 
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

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			getData();
			int i=smr.add(pageData.getValue("roomName"),pageData.getValue("roomStatus"),pageData.getValue("roomEquipment"),pageData.getValue("summary"));
			// Only a return of 100 clears the form for the next room; any other value keeps the
			// entered values.
			if(i==100)
			{
				clearData();
			}
		}

		private void btnBack_Click(object sender, System.EventArgs e)
		{
			// Server.Transfer runs the list page in the same request, and the browser URL does not
			// change.
			Server.Transfer("../../../SystemManager/system/MeetingRoomList.aspx");
		}
	}
}
