/*
 * Lists the records returned by SystemOnline.findAll in a paged DataGrid on first load. When a
 * date is picked in the calendar, it writes script that sends two frames of the parent window to
 * pages for that date.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace WebRoot
{
	public class HomePageToolPanle : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.DataGrid MyDataGrid;
		protected System.Web.UI.WebControls.Calendar Calendar1;
		
		/// <summary>
		/// An Authorization object is built with its code on every request, before the grid logic.
		/// The grid is bound only on the first request; after that it is rebuilt from view state on
		/// postbacks.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			COSystemLib.Base.Authorization auth = new Authorization("100505");
			if(!IsPostBack)
			{
				BindDataGrid();				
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
			this.Calendar1.SelectionChanged += new System.EventHandler(this.Calendar1_SelectionChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Expects the grid's first cell to hold a hidden input at control index 3, or the cast
		/// fails. Server.Transfer runs the target page within this same request.
		/// </summary>
		public void DataOperate(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			string cid = ((HtmlInputHidden)e.Item.Cells[0].Controls[3]).Value;	
			if (((LinkButton)e.CommandSource).CommandName == "FlowName")
			{	
				Server.Transfer("WorkFlowStepQueryList.aspx");
			}
		}

		private void BindDataGrid()
		{
			SystemOnline online = new SystemOnline();
			online.findAll();//读取所有信息						
			if(online.Data!=null)
			{				
				int rowsCount = online.RowsCount;
				MyDataGrid.DataSource = online.Data;
				int i=0;
				// This is the page count rounded up: 23 rows at page size 10 gives 3 pages, and 20
				// rows gives 2. If the stored index is no longer below the count, for example
				// because rows were removed, it is clamped to the last page, or 0 when there are
				// no rows. The grid then never binds to a page past the end.
				if (rowsCount%MyDataGrid.PageSize == 0)
					i = rowsCount/MyDataGrid.PageSize;
				else
					i = rowsCount/MyDataGrid.PageSize +1;
				if(!(MyDataGrid.CurrentPageIndex < i))
					MyDataGrid.CurrentPageIndex =  i==0?0:i-1;
				MyDataGrid.DataBind();
			}
		}

		private void Calendar1_SelectionChanged(object sender, System.EventArgs e)
		{
			// The date uses the server culture's short date format. Each script block names a
			// frame of the parent window, and both frames get the same date.
			string date = Calendar1.SelectedDate.ToShortDateString().ToString();			
			Response.Write("<script language=javascript>parent.CurrentWorkIframe.location='HomePageCurrentWork.aspx?date=" + date + "';</script>");
			Response.Write("<script language=javascript>parent.MeetingIframe.location='HomePageMeeting.aspx?date=" + date + "';</script>");
		}
	}
}
