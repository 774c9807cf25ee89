/*
 * Lists one employee's PunishmentsSet records in a paged DataGrid, keeping the employee ID in
 * ViewState across postbacks. The paging links and the page dropdown only move CurrentPageIndex,
 * then call BindDataGrid. BindDataGrid requeries all rows, keeps the page index in range, binds
 * the grid and calls ShowStats. ShowStats redraws the page labels, the dropdown and the enabled
 * state of the navigation links. The view command transfers to the detail page with the record ID,
 * the employee ID and the user name.
 */
using System;
using System.Data;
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
//文件名称：PerPunishmentsList 
//功能：员工奖惩信息列表
//
	/// <summary>
	///HrPerPunishmentsList 的摘要说明。
	/// </summary>
	public class PerPunishmentsList : BasePage
	{
		protected System.Web.UI.WebControls.Button btnBack;
		protected System.Web.UI.WebControls.Label lblCurrentPage;
		protected System.Web.UI.WebControls.Label lblTotalPage;
		protected System.Web.UI.WebControls.Label lblRecNum;
		protected System.Web.UI.WebControls.DropDownList ddlCurrentPage;
		protected System.Web.UI.WebControls.LinkButton lnkFirst;
		protected System.Web.UI.WebControls.LinkButton lnkPrevious;
		protected System.Web.UI.WebControls.LinkButton lnkNext;
		protected System.Web.UI.WebControls.LinkButton lnkLast;
		protected System.Web.UI.WebControls.DataGrid MyDataGrid;

		/// <summary>
		/// Created once per request and reused by every BindDataGrid call.
		/// </summary>
		private Hr.Punishments.PunishmentsSet bs=new Hr.Punishments.PunishmentsSet();
		/// <summary>
		/// Mirrors the grid's zero-based page index; ShowStats and Link_Click set it.
		/// </summary>
		protected int intCurrentPage=0;
		
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		protected override void OnInit(EventArgs e)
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
			btnBack.Click += new System.EventHandler(this.btnBack_Click);
			this.ddlCurrentPage.SelectedIndexChanged += new EventHandler(ddlCurrentPage_SelectedIndexChanged);
			this.lnkFirst.Click += new EventHandler(Link_Click);
			this.lnkPrevious.Click += new EventHandler(Link_Click);
			this.lnkNext.Click += new EventHandler(Link_Click);
			this.lnkLast.Click += new EventHandler(Link_Click);		
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		#region 初始化函数
		private void Page_Load(object sender, System.EventArgs e)
		{ 
			if(!IsPostBack)
			{
				// Stored on the first load because later postbacks no longer read the query
				// string.
				ViewState["userId"] = PublicFuction.CNullToStr(Request.QueryString["userid"]);
				BindDataGrid();
			}
		}	
		#endregion

		
		#region 数据列表显示
		/// <summary>
		/// The record ID and user name come from hidden inputs at control positions 3 and 5 of the
		/// first cell, so the grid template must keep that layout; only the "view" command acts.
		/// </summary>
		public void DataOperate(Object source,System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			string ID = ((HtmlInputHidden)e.Item.Cells[0].Controls[3]).Value;//隐藏列
			string userName = ((HtmlInputHidden)e.Item.Cells[0].Controls[5]).Value;//隐藏列
			if((((LinkButton)e.CommandSource).CommandName=="view"))
			{
				// The detail page reads id, userid and userName from this query string.
				Server.Transfer("PerPunishmentsView.aspx?id="+ID+"&userid="+ViewState["userId"].ToString()+"&userName="+userName);
			}
		}
		#endregion
		
		#region 绑定列表
		private void BindDataGrid()
		{
			// Every bind reloads the employee's full result set and lets the grid page it; a null
			// table leaves the grid and labels unchanged.
			DataTable pDataTable = bs.findByUserId(ViewState["userId"].ToString());
			if (pDataTable != null)
			{
				int intRecCount = pDataTable.Rows.Count;
				//读取表中的数据
				this.MyDataGrid.DataSource = pDataTable;
				//计算总页数
				int pageCount;
				// Ceiling division: 25 rows with PageSize 10 give 3 pages, and 20 give 2. If rows
				// shrank so the current index lies past the last page, the index moves to the last
				// page, or to 0 when there are none.
				if (((intRecCount%this.MyDataGrid.PageSize) == 0))
				{
					pageCount = intRecCount/this.MyDataGrid.PageSize;
				}
				else
				{
					pageCount = intRecCount/this.MyDataGrid.PageSize + 1;
				}

				//防止数据的删除导致的当前页的更改
				if(this.MyDataGrid.CurrentPageIndex >= pageCount)
					this.MyDataGrid.CurrentPageIndex = pageCount==0?0:pageCount-1;
				//绑定
				this.MyDataGrid.DataBind();
				// Total record count, not the number shown on this page.
				this.lblRecNum.Text = intRecCount.ToString(); 
				// Runs after DataBind because it reads PageCount, which the grid sets while
				// binding.
				ShowStats();//显示统计结果
			}
		}
		
		/// <summary>
		/// 当前页面控制
		/// </summary>
		private void ShowStats()
		{
			intCurrentPage = this.MyDataGrid.CurrentPageIndex;
			lblCurrentPage.Text = Convert.ToString(intCurrentPage + 1);
			lblTotalPage.Text = MyDataGrid.PageCount.ToString();

			//清除当前下拉菜单里的所有选项
			this.ddlCurrentPage.Items.Clear();
			// Each item shows a 1-based page number but holds the 0-based index that
			// ddlCurrentPage_SelectedIndexChanged parses back.
			for(int i=0;i<MyDataGrid.PageCount;i++)
			{
				ddlCurrentPage.Items.Add(new ListItem(Convert.ToString(i+1),i.ToString()));
			}
			//将当前页选中
			ddlCurrentPage.SelectedIndex = intCurrentPage;

			//当前页控制
			if (MyDataGrid.PageCount > 1)
			{ 
				//当前页为最后一页
				if ((MyDataGrid.CurrentPageIndex == MyDataGrid.PageCount-1))
				{
					// Last page: back navigation is enabled and forward is disabled; each link's
					// image is swapped between the plain name and its "_e" variant to match.
					this.lnkFirst.Enabled = true;
					this.lnkPrevious.Enabled = true;
					this.lnkNext.Enabled = false;
					this.lnkLast.Enabled = false;
					this.lnkFirst.Text = this.lnkFirst.Text.Replace("prev_1_e.gif","prev_1.gif");
					this.lnkPrevious.Text = this.lnkPrevious.Text.Replace("prev_e.gif","prev.gif");
					this.lnkNext.Text = this.lnkNext.Text.Replace("next.gif","next_e.gif");
					this.lnkLast.Text = this.lnkLast.Text.Replace("next_1.gif","next_1_e.gif");
				}
			
				//当前页为首页
				else if (MyDataGrid.CurrentPageIndex == 0)
				{
					// First page: the reverse of the last-page case.
					this.lnkFirst.Enabled = false;
					this.lnkPrevious.Enabled = false;
					this.lnkNext.Enabled = true;
					this.lnkLast.Enabled = true;
					this.lnkFirst.Text = this.lnkFirst.Text.Replace("prev_1.gif","prev_1_e.gif");
					this.lnkPrevious.Text = this.lnkPrevious.Text.Replace("prev.gif","prev_e.gif");
					this.lnkNext.Text = this.lnkNext.Text.Replace("next_e.gif","next.gif");
					this.lnkLast.Text = this.lnkLast.Text.Replace("next_1_e.gif","next_1.gif");
				}
			
				//当前页为其他
				else
				{
					// Middle page: all four links are enabled with plain images.
					this.lnkFirst.Enabled = true;
					this.lnkPrevious.Enabled = true;
					this.lnkNext.Enabled = true;
					this.lnkLast.Enabled = true;
					this.lnkFirst.Text = this.lnkFirst.Text.Replace("prev_1_e.gif","prev_1.gif");
					this.lnkPrevious.Text = this.lnkPrevious.Text.Replace("prev_e.gif","prev.gif");
					this.lnkNext.Text = this.lnkNext.Text.Replace("next_e.gif","next.gif");
					this.lnkLast.Text = this.lnkLast.Text.Replace("next_1_e.gif","next_1.gif");			
				}
			}
			else
			{
				// With one page or none, every link is disabled and shows its "_e" image.
				this.lnkNext.Enabled = false;
				this.lnkLast.Enabled = false;
				this.lnkFirst.Enabled = false;
				this.lnkPrevious.Enabled = false;
				this.lnkFirst.Text = this.lnkFirst.Text.Replace("prev_1.gif","prev_1_e.gif");
				this.lnkPrevious.Text = this.lnkPrevious.Text.Replace("prev.gif","prev_e.gif");
				this.lnkNext.Text = this.lnkNext.Text.Replace("next.gif","next_e.gif");
				this.lnkLast.Text = this.lnkLast.Text.Replace("next_1.gif","next_1_e.gif");
			}
		}
		
		private void Link_Click(object sender, System.EventArgs e)
		{
			// CommandArgument picks the move; anything other than Next, Previous or Last,
			// including First, goes to page 0.
			string cmdName = ((LinkButton)sender).CommandArgument;

			switch (cmdName)
			{
				case "Next":
					// Next and Previous stop at the ends instead of leaving the valid range.
					if (this.MyDataGrid.CurrentPageIndex < (this.MyDataGrid.PageCount - 1))
						this.MyDataGrid.CurrentPageIndex ++;
					break;
				case "Previous":
					if(this.MyDataGrid.CurrentPageIndex >0 )
						this.MyDataGrid.CurrentPageIndex --;
					break;
				case "Last":
					this.MyDataGrid.CurrentPageIndex = (this.MyDataGrid.PageCount - 1);
					break;
				default:
					this.MyDataGrid.CurrentPageIndex = 0;
					break;
			}
			// BindDataGrid then rebinds and may clamp the index again if the row count changed.
			this.intCurrentPage = this.MyDataGrid.CurrentPageIndex;
			BindDataGrid();
		}
		
		//改变当前页
		private void ddlCurrentPage_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The value is the 0-based index; an index at or past PageCount is ignored and the
			// current page is rebound.
			int intPage = int.Parse(this.ddlCurrentPage.SelectedItem.Value);
			if (intPage < this.MyDataGrid.PageCount)
			{
				this.MyDataGrid.CurrentPageIndex = intPage;
			}
			BindDataGrid();
		}
		#endregion

		private void btnBack_Click(object sender, EventArgs e)
		{
			// Returns to the employee page with the same user ID.
			Server.Transfer("UserInfo.aspx?userid=" + ViewState["userId"].ToString());
		}
	}
}
