/*
 * Lists one employee's training records in a paged DataGrid and lets the user page through them,
 * view, add or delete records. On the first request, Page_Load keeps the user id from the query
 * string and a "1"/"0" Modify flag in ViewState, which later postbacks rely on. Every change goes
 * back through BindDataGrid: paging links, the page dropdown and deletes all do. BindDataGrid
 * re-queries all rows, keeps the page index in range, binds, and calls ShowStats to refresh the
 * counters and pager links. Row commands and buttons move to the edit or user-info page with
 * Server.Transfer, always carrying the user id.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;
using COSystemLib.Business;
using HumanResourceLib.Closing;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
	
	public class UserTrainAssess2 : COSystemLib.Base.BasePage
	{
		/// <summary>
		/// Hidden on first load when the user lacks Modify permission.
		/// </summary>
		protected System.Web.UI.WebControls.Button btnNewAdd;
		

		
		protected System.Web.UI.WebControls.Button btnUserInfo;
		protected System.Web.UI.WebControls.Label lblCurrentPage;
		protected System.Web.UI.WebControls.Label lblTotalPage;
		protected System.Web.UI.WebControls.Label lblRecNum;
		/// <summary>
		/// Zero-based copy of MyDataGrid.CurrentPageIndex, refreshed by ShowStats.
		/// </summary>
		protected int intCurrentPage = 0;
		protected System.Web.UI.WebControls.DropDownList ddlCurrentPage;
		protected System.Web.UI.WebControls.LinkButton lnkFirst;
		protected System.Web.UI.WebControls.LinkButton lnkPrevious;
		protected System.Web.UI.WebControls.LinkButton lnkNext;
		protected System.Web.UI.WebControls.LinkButton lnkLast;
        /// <summary>
        /// Shared data access object: BindDataGrid reads through findByUserID, and DataOperate
        /// deletes through it.
        /// </summary>
        private HumanResourceLib.Training.UserTraining ut = new HumanResourceLib.Training.UserTraining();
		protected System.Web.UI.WebControls.DataGrid MyDataGrid;
		
		
		//页面加载
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				// Kept in ViewState so paging, delete and the transfers still know the user after
				// the query string is gone on postback.
				this.ViewState["userId"] = PublicFuction.CNullToStr(Request.QueryString["userid"]);
				Authorization m_Authorization = new Authorization("10400510");
                if (!m_Authorization.Modify)
                {
                    this.btnNewAdd.Visible = false;
                }
                // Stored as "1"/"0" so DataOperate can check permission on postback without
                // building Authorization again.
                this.ViewState["Authorization_Modify"] = m_Authorization.Modify ? "1" : "0";
				BindDataGrid();
			}
		}

		//指明按钮类型
		public void DataOperate(Object source, DataGridCommandEventArgs e)
		{
			// The record id comes from the hidden input at Controls[3] of the first cell, so
			// reordering that template cell breaks this cast.
			HtmlInputHidden hid=(HtmlInputHidden)e.Item.Cells[0].Controls[3] ;
			string cultivateID = hid.Value;
			if( ((LinkButton)e.CommandSource).CommandName=="view")
			{
				// isAdd=2 makes UserTrainningEdit2 take its load-by-id branch, because it only
				// starts a blank record for "1".
				Server.Transfer("UserTrainningEdit2.aspx?id=" + cultivateID + "&userid=" + (string)this.ViewState["userId"]+"&isAdd=2");
			}

			// Delete runs only when the stored flag is "1". Rebinding afterwards drops the row and
			// moves the page index back if the last page became empty.
			if( ((LinkButton)e.CommandSource).CommandName=="delete" && (string)this.ViewState["Authorization_Modify"]=="1")
			{
				ut.delete(cultivateID);
				this.BindDataGrid();
			}

		}

		//读出数据
		private void BindDataGrid()
		{
            // The full list is fetched and bound on every call, and the grid shows the slice at
            // CurrentPageIndex.
            DataTable dt = ut.findByUserID(this.ViewState["userId"].ToString());
			if(dt != null)
			{
                int sumRec = dt.Rows.Count;
				
				MyDataGrid.DataSource = dt;
                int cpage = 0;
                // Ceiling division for the page count. With PageSize 10: 25 rows gives 2 remainder
                // 5, so 3 pages; 20 rows gives 2; 0 rows gives 0.
                if (sumRec % MyDataGrid.PageSize == 0) 
				{
					cpage = sumRec / MyDataGrid.PageSize;
				}
                else
				{
					cpage = sumRec / MyDataGrid.PageSize + 1;
				}
                // Pulls an out-of-range index back before binding, for example after deleting the
                // only row on the last page. It goes to the last page, or to 0 when there are no
                // rows.
                if (!(MyDataGrid.CurrentPageIndex < cpage))
                    MyDataGrid.CurrentPageIndex = cpage == 0 ? 0 : cpage - 1;
				MyDataGrid.DataBind();
				
                this.lblRecNum.Text = sumRec.ToString();
				// Called after DataBind because ShowStats reads PageCount, which binding sets.
				ShowStats();
			}

			// Runs even when dt is null, using whatever items the grid already holds.
			int rec_join = this.MyDataGrid.Items.Count;
			if (rec_join>0)
			{
				// Only the last item on the current page gets confirm prompts and is forced
				// visible and enabled. This assumes the item template has controls with ids
				// btnDelete and btnEdit.
				LinkButton but_del = (LinkButton)this.MyDataGrid.Items[rec_join-1].FindControl("btnDelete");
				LinkButton but_change=(LinkButton)this.MyDataGrid.Items[rec_join-1].FindControl("btnEdit");
				if (rec_join>0)
				{
					
					but_del.Attributes.Add("onclick","return confirm('您真的要删除此培训记录吗?')");
					but_del.Enabled=true;
					but_del.Visible=true;
					but_change.Attributes.Add("onclick","return confirm('您真的要修改此培训记录吗?')");
					but_change.Enabled=true;
					but_change.Visible=true;
				}
			}

		}

		//显示统计信息
		private void ShowStats()
		{
			// Rebuilds the page labels and the dropdown, then sets each pager link's enabled state
			// and image to match the current position.
			this.intCurrentPage=MyDataGrid.CurrentPageIndex;
			lblCurrentPage.Text=System.Convert.ToString(intCurrentPage+1);
			lblTotalPage.Text=MyDataGrid.PageCount.ToString();
			// Items show one-based text with zero-based values. For 3 pages the items are "1"/"0",
			// "2"/"1" and "3"/"2", so SelectedIndex equals the page index.
			ddlCurrentPage.Items.Clear();
			for(int i=0;i<MyDataGrid.PageCount;i++)
				ddlCurrentPage.Items.Add(new ListItem(System.Convert.ToString(i+1),i.ToString()));
			ddlCurrentPage.SelectedIndex=intCurrentPage;

			// Each link's Text holds an image name that is swapped between the plain and "_e"
			// forms to match Enabled. Replace does nothing when the text is already in the target
			// form.
			if(MyDataGrid.PageCount > 1)
			{
				if (MyDataGrid.CurrentPageIndex == MyDataGrid.PageCount - 1)
				{
					this.lnkFirst.Enabled = true;
					this.lnkPrevious.Enabled = true;
					this.lnkNext.Enabled = false;
					this.lnkLast.Enabled = false;
					lnkFirst.Text = this.lnkFirst.Text.Replace("prev_1_e.gif", "prev_1.gif");
					lnkPrevious.Text = this.lnkPrevious.Text.Replace("prev_e.gif", "prev.gif");
					lnkNext.Text = this.lnkNext.Text.Replace("next.gif", "next_e.gif");
					lnkLast.Text = this.lnkLast.Text.Replace("next_1.gif", "next_1_e.gif");
				}
				else if (MyDataGrid.CurrentPageIndex == 0)
				{
					// First page of several: First and Previous are off, Next and Last are on.
					this.lnkFirst.Enabled = false;
					this.lnkPrevious.Enabled = false;
					this.lnkNext.Enabled = true;
					this.lnkLast.Enabled = true;
					this.lnkFirst.Text = lnkFirst.Text.Replace("prev_1.gif", "prev_1_e.gif");
					this.lnkPrevious.Text = lnkPrevious.Text.Replace("prev.gif", "prev_e.gif");
					this.lnkNext.Text = lnkNext.Text.Replace("next_e.gif", "next.gif");
					this.lnkLast.Text = lnkLast.Text.Replace("next_1_e.gif", "next_1.gif");
                }		
				else
				{
					// Middle page: all four links are enabled with plain images.
					this.lnkFirst.Enabled = true;
					this.lnkPrevious.Enabled = true;
					this.lnkNext.Enabled = true;
					this.lnkLast.Enabled = true;
					this.lnkFirst.Text = this.lnkFirst.Text.Replace("prev_1_e.gif", "prev_1.gif");
					this.lnkPrevious.Text = this.lnkPrevious.Text.Replace("prev_e.gif", "prev.gif");
					this.lnkNext.Text = this.lnkNext.Text.Replace("next_e.gif", "next.gif");
					this.lnkLast.Text = this.lnkLast.Text.Replace("next_1_e.gif", "next_1.gif");
				}
			}
			else
			{
				// One page or none: every link is disabled.
				this.lnkNext.Enabled = false;
				this.lnkLast.Enabled = false;
				this.lnkFirst.Enabled = false;
				this.lnkPrevious.Enabled = false;
				this.lnkFirst.Text = this.lnkFirst.Text.Replace("prev_1.gif", "prev_1_e.gif");
				this.lnkPrevious.Text = this.lnkPrevious.Text.Replace("prev.gif", "prev_e.gif");
				this.lnkNext.Text = this.lnkNext.Text.Replace("next.gif", "next_e.gif");
				this.lnkLast.Text = this.lnkLast.Text.Replace("next_1.gif", "next_1_e.gif");
			}
		}

		//统计信息上一个/下一个按钮响应事件
		private void Link_Click(object sender, System.EventArgs e)
		{
            // Any CommandArgument other than Next, Previous or Last goes to page 0, including the
            // First link's.
            string mode = ((System.Web.UI.WebControls.LinkButton)sender).CommandArgument;
			switch(mode)
			{
				case "Next":
					// Next and Previous stay inside [0, PageCount-1], measured against PageCount
					// from the previous binding.
					if(MyDataGrid.CurrentPageIndex < MyDataGrid.PageCount - 1 )
					{
						MyDataGrid.CurrentPageIndex += 1;
					}
					break;
				case "Previous":
					if(MyDataGrid.CurrentPageIndex>0)
					{
						MyDataGrid.CurrentPageIndex -= 1;
					}
					break;
				case "Last":
					MyDataGrid.CurrentPageIndex = MyDataGrid.PageCount - 1;
					break;
				default:
					MyDataGrid.CurrentPageIndex = 0;
					break;
			}
			// Rebinding is required because the data source is not kept across postbacks, so
			// BindDataGrid queries again.
			this.BindDataGrid();
		}

		//统计信息选中当前页下拉按钮响应事件
		private void ddlCurrentPage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The value is the zero-based index written by ShowStats.
			int eValue=Int32.Parse(ddlCurrentPage.SelectedItem.Value);

			// Ignores an index beyond the grid's current page count and keeps the present page.
			if(eValue<MyDataGrid.PageCount)
			{
				this.MyDataGrid.CurrentPageIndex=eValue;
			}
			BindDataGrid();
		}

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches the button, link, dropdown and Load handlers before
		/// base.OnInit runs.
		/// </summary>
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
			this.btnNewAdd.Click += new System.EventHandler(this.btnNewAdd_Click);
			this.btnUserInfo.Click += new System.EventHandler(this.btnUserInfo_Click);
			this.ddlCurrentPage.SelectedIndexChanged += new System.EventHandler(this.ddlCurrentPage_SelectedIndexChanged);
			this.lnkFirst.Click += new System.EventHandler(this.Link_Click);
			this.lnkPrevious.Click += new System.EventHandler(this.Link_Click);
			this.lnkNext.Click += new System.EventHandler(this.Link_Click);
			this.lnkLast.Click += new System.EventHandler(this.Link_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnNewAdd_Click(object sender, System.EventArgs e)
		{
			// isAdd=1 makes UserTrainningEdit2 start with blank fields and later call add.
			Server.Transfer("UserTrainningEdit2.aspx?id=" + this.ID + "&userid=" + (string)this.ViewState["userId"] +"&isAdd=1");
		}

		private void btnUserInfo_Click(object sender, System.EventArgs e)
		{
			// Returns to the employee's info page with the same user id.
			Server.Transfer("UserInfo.aspx?userid=" + (string)this.ViewState["userId"]); 
		}
	}
}
