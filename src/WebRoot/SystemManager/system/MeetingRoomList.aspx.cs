/*
 * Lists all meeting rooms in a DataGrid and links to the add and edit pages. Rights for the
 * authorization code are read on every request and stored in view state as "1" or "0" flags, and a
 * missing Add right also hides the add button. The grid is bound only on first load and relies on
 * view state after that.
 */
using System;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;
using COSystemLib.Business;

namespace WebRoot.SystemManager.system
{
	/// <summary>
	/// MeetingRoomList 的摘要说明。
	/// </summary>
	public class MeetingRoomList : BasePage
	{
		SystemMeetingRoom smr = new SystemMeetingRoom();
		#region Web 窗体控件声明

#pragma warning disable 0169
		protected System.Web.UI.WebControls.Button btnAdd;
		protected System.Web.UI.WebControls.DataGrid MyDataGrid;
		protected System.Web.UI.WebControls.Label lblCurrentPage;
		protected System.Web.UI.WebControls.Label lblTotalPage;
		protected System.Web.UI.WebControls.Label lblRecNum;
		protected System.Web.UI.WebControls.DropDownList ddlCurrentPage;
		protected System.Web.UI.WebControls.LinkButton lnkFirst;
		protected System.Web.UI.WebControls.LinkButton lnkPrevious;
		protected System.Web.UI.WebControls.LinkButton lnkNext;
		protected System.Web.UI.WebControls.LinkButton lnkLast;
#pragma warning restore 0169

		#endregion
		#region Page_Load
		private void Page_Load(object sender, System.EventArgs e)
		{
			Authorization auth=new Authorization("90102005");
			if(!auth.Add)
			{
				this.btnAdd.Visible=false;
			}
			this.ViewState["Authorization_Add"]=auth.Add?"1":"0";
			this.ViewState["Authorization_Delete"]=auth.Delete?"1":"0";
			this.ViewState["Authorization_Modify"]=auth.Modify?"1":"0";
			if(!IsPostBack)
			{
				this.BindDataGrid();
			}
		}
		/// <summary>
		/// Grid command handler. The room id comes from control index 3 of the first cell, which
		/// must be an HtmlInputHidden, or the as-cast gives null and Value throws. Only the
		/// RoomName command navigates.
		/// </summary>
		public void DataOperate(object source,DataGridCommandEventArgs e)
		{
			string id=(e.Item.Cells[0].Controls[3] as HtmlInputHidden).Value;
			if(((LinkButton)e.CommandSource).CommandName=="RoomName")
			{
				// The path is relative to this page and leads into the OfficeManagement folder,
				// the same base the add button uses.
				Server.Transfer("../../OfficeManagement/SystemManager/system/MeetingRoomEdit.aspx?id="+id);
			}
		}
		#endregion Page_Load 结束

		
		private void BindDataGrid()
		{
			smr.findAll();
			// If findAll leaves Data null, the grid is not bound at all.
			if(smr.Data!=null)
			{
				
				MyDataGrid.DataSource=smr.Data;
				MyDataGrid.DataBind();
			}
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
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			Server.Transfer("../../OfficeManagement/SystemManager/system/MeetingRoom.aspx");
		}
	}
}
