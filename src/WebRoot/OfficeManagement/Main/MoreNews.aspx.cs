/*
 * Lists published items in a paged DataGrid and opens the one the user picks. On the first load,
 * Page_Load fills the kind drop-down from the KindID query value and binds the grid. After that,
 * the search button, the page drop-down and the four paging links each change the filters or
 * MyDataGrid.CurrentPageIndex and call BindDataGrid again. BindDataGrid rebuilds the SQL filter
 * from the form controls, queries rs, rebinds, and lets ShowStats sync the page labels, page list
 * and link states. A title click reaches DataOperate, which transfers to a detail page chosen by
 * the row's kind.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using AjaxPro;
using WebRoot.SystemManager.system;


namespace WebRoot.OfficeManagement.Main
{
	public class MoreNews : BasePage
	{
		protected System.Web.UI.WebControls.Button Button1;	
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox publishTitle;
		protected System.Web.UI.WebControls.TextBox FromBy;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.TextBox txtEndDate;
		protected System.Web.UI.WebControls.DataGrid MyDataGrid;
		protected System.Web.UI.WebControls.Label lblRecNum;
		protected System.Web.UI.WebControls.Label lblCurrentPage;
		protected System.Web.UI.WebControls.Label lblTotalPage;
		protected System.Web.UI.WebControls.DropDownList ddlCurrentPage;
		protected System.Web.UI.WebControls.LinkButton lnkFirst;
		protected System.Web.UI.WebControls.LinkButton lnkPrevious;
		protected System.Web.UI.WebControls.LinkButton lnkNext;
		protected System.Web.UI.WebControls.LinkButton lnkLast;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.DropDownList pRange;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.DropDownList resourceKind;
        protected PlaceHolder jsPc;

        /// <summary>
        /// rs runs the filtered query, and kind fills the resourceKind list.
        /// </summary>
        private HumanResourceLib.Recruitting.Resource rs = new HumanResourceLib.Recruitting.Resource();
		private HumanResourceLib.Recruitting.Kind kind = new HumanResourceLib.Recruitting.Kind();



		#region 页码计算
		//定义当前页
		protected int intCurrentPage = 0;
		#endregion
		private const string BackupPath="..\\Main\\";
		private void Page_Load(object sender, System.EventArgs e)
		{
            // DepartmentTree is registered for AjaxPro on every request, postbacks included.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(DepartmentTree));
            if (!IsPostBack)
			{
				// A missing KindID becomes an empty string before it is passed to KdSelect.
				string kindId = Request.QueryString["KindID"] != null ? Request.QueryString["KindID"].ToString() : "";
				kind.KdSelect(resourceKind,kindId);
				BindDataGrid();
			}
		}

		/// <summary>
		/// Handles grid item commands by reading hidden inputs from the first cell of the clicked
		/// row.
		/// </summary>
		public void DataOperate(object source,System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
            #region 定义变量 AutuID,CommandName
            // The cast requires the command source to be a LinkButton.
            string commandName = ((System.Web.UI.WebControls.LinkButton)e.CommandSource).CommandName;
            // The fixed indexes 3, 5 and 7 depend on the exact order of controls in the first
            // cell's template. Changing that markup shifts them.
            string AutuID=((HtmlInputHidden)e.Item.Cells[0].Controls[3]).Value;
			string TableKind=((HtmlInputHidden)e.Item.Cells[0].Controls[5]).Value;
            string MeetingID = ((HtmlInputHidden)e.Item.Cells[0].Controls[7]).Value;
            #endregion


            switch (commandName)
            {
                case "Title":
                    // TableKind "2" opens the meeting view and "3" the document view, both keyed
                    // by MeetingID. Any other value opens ViewNews keyed by AutuID.
                    if (TableKind.Equals("2"))
                    {
                        // Server.Transfer runs the target page inside the same request, so the
                        // browser keeps the current URL.
                        Server.Transfer("..\\Main\\MeetingNews.aspx?meetingid=" + MeetingID);
                    }
                    else if (TableKind.Equals("3"))
                    {
                        Server.Transfer("..\\Main\\DocumentNews.aspx?meetingid=" + MeetingID);
                    }
                    else
                    {
                        Server.Transfer("..\\Main\\ViewNews.aspx?id=" + AutuID);
                    }
                    break;
            }
		}

		private void BindDataGrid()
		{
			// The base filter keeps items whose start date is on or before today (DateDiff in days
			// of at least 0) and whose state is 2 or 3. Every clause starts with "and" so it can
			// follow an existing condition.
			string strWhere = " And DateDiff(dd,A.StartDate,getDate())>=0 and A.state in (2,3) \n";
			// Any pRange value other than "0" narrows the result to that single state.
			if(pRange.SelectedValue != "0") strWhere += " and A.state="+pRange.SelectedValue+" \n";
			if(pRange.SelectedValue == "2" || pRange.SelectedValue == "3")
            { 
			}
			if(resourceKind.SelectedValue != "0")
			{
                // Trailing pairs of zeros are stripped to get a code prefix. For example, 01020000
                // becomes 0102, so the like matches that code and every code starting with it.
                strWhere += " and A.kindId like '" + System.Text.RegularExpressions.Regex.Replace(resourceKind.SelectedValue, "(00)+$", "").Replace("'", "''") + "%' \n";
			}
			// Single quotes in text filters are doubled before the text is placed inside a quoted
			// SQL literal.
			if(!FromBy.Text.Trim().Equals(""))
				strWhere += " and A.FromBy like '%" + FromBy.Text.Trim().Replace("'", "''") + "%' \n";
			if(publishTitle.Text != "") strWhere += " and A.title like '%" + publishTitle.Text.Replace("'", "''") + "%'\n";
			// Both date bounds compare against A.startDate and are inclusive.
			if(txtStartDate.Text != "") strWhere += " and A.startDate>='" + txtStartDate.Text.Replace("'", "''") + "' \n";
			if(txtEndDate.Text != "") strWhere += " and A.startDate<='" + txtEndDate.Text.Replace("'", "''") + "'\n";
			DataTable dt = rs.query(strWhere);
			BindDataGrid(dt);
		}
		/// <summary>
		/// A null table leaves the grid, the record count and the paging controls unchanged.
		/// </summary>
		private void BindDataGrid(DataTable dt)
		{
			if(dt != null)
			{
				//获取当前查询条件所返回的总记录数
				int intRecordNum = dt.Rows.Count;
				//绑定到DataGrid
				MyDataGrid.DataSource = dt;
				//当有删除足够数量的记录导致目前页码不存在时才置为当前页为末页
				int intPageSizeNum;
				// The page count is records divided by PageSize, rounded up. With PageSize 10: 25
				// records give 3 pages, 20 give 2, and 0 give 0.
				if(intRecordNum % MyDataGrid.PageSize == 0)intPageSizeNum = intRecordNum / MyDataGrid.PageSize;else intPageSizeNum = (intRecordNum / MyDataGrid.PageSize) + 1;
				// If the current index is past the last page, for example after a narrower search,
				// it moves to the last page, or to 0 when there are no records. DataBind would
				// reject an out-of-range index.
				if(MyDataGrid.CurrentPageIndex < intPageSizeNum) ;else MyDataGrid.CurrentPageIndex = (intPageSizeNum == 0 ? 0 : intPageSizeNum - 1);
                //绑定数据
                MyDataGrid.DataBind();

                lblRecNum.Text = intRecordNum.ToString();
                //Visible Buttons and Labels
                ShowStats();
			}
		}

		#region DataGrid翻页计算函数
		/// <summary>
		/// Rebuilds the page drop-down and sets each paging link's enabled state and image.
		/// </summary>
		private void ShowStats() 
		{
			//if there's one page only, no visible needed
			intCurrentPage = MyDataGrid.CurrentPageIndex;
			lblCurrentPage.Text = Convert.ToString(intCurrentPage + 1);
			lblTotalPage.Text = MyDataGrid.PageCount.ToString();
			ddlCurrentPage.Items.Clear();
			for (int i = 0 ; i < MyDataGrid.PageCount; i++)
				ddlCurrentPage.Items.Add(new ListItem(Convert.ToString(i + 1), i.ToString()));
			// The list has one item per page, so SelectedIndex equals the page index.
			ddlCurrentPage.SelectedIndex = intCurrentPage;
			// With several pages: the last page disables Next and Last, the first page disables
			// First and Previous, and any middle page enables all four.
			if(MyDataGrid.PageCount>1)
			{
				if(MyDataGrid.CurrentPageIndex==((MyDataGrid.PageCount)-1))
				{
					lnkFirst.Enabled = true;
					lnkPrevious.Enabled = true;
					lnkNext.Enabled = false;
					lnkLast.Enabled = false;
					// A disabled link shows the _e image. Each Replace changes nothing when the
					// target name is already present, since prev_1_e.gif does not contain
					// prev_1.gif, so repeated calls stay consistent.
					lnkFirst.Text = lnkFirst.Text.Replace("prev_1_e.gif", "prev_1.gif");
					lnkPrevious.Text = lnkPrevious.Text.Replace("prev_e.gif", "prev.gif");
					lnkNext.Text = lnkNext.Text.Replace("next.gif", "next_e.gif");
					lnkLast.Text = lnkLast.Text.Replace("next_1.gif", "next_1_e.gif");
				}
				else if(MyDataGrid.CurrentPageIndex==0)
				{
					lnkFirst.Enabled = false;
					lnkPrevious.Enabled = false;
					lnkNext.Enabled = true;
					lnkLast.Enabled = true;
					lnkFirst.Text = lnkFirst.Text.Replace("prev_1.gif", "prev_1_e.gif");
					lnkPrevious.Text = lnkPrevious.Text.Replace("prev.gif", "prev_e.gif");
					lnkNext.Text = lnkNext.Text.Replace("next_e.gif", "next.gif");
					lnkLast.Text = lnkLast.Text.Replace("next_1_e.gif", "next_1.gif");
				}
				else
				{
					lnkFirst.Enabled = true;
					lnkPrevious.Enabled = true;
					lnkNext.Enabled = true;
					lnkLast.Enabled = true;
					lnkFirst.Text = lnkFirst.Text.Replace("prev_1_e.gif", "prev_1.gif");
					lnkPrevious.Text = lnkPrevious.Text.Replace("prev_e.gif", "prev.gif");
					lnkNext.Text = lnkNext.Text.Replace("next_e.gif", "next.gif");
					lnkLast.Text = lnkLast.Text.Replace("next_1_e.gif", "next_1.gif");
				}

			}
			else
			{
				// With one page or none, all four links are disabled.
				lnkNext.Enabled = false;
				lnkLast.Enabled = false;
				lnkFirst.Enabled = false;
				lnkPrevious.Enabled = false;
				lnkFirst.Text = lnkFirst.Text.Replace("prev_1.gif", "prev_1_e.gif");
				lnkPrevious.Text = lnkPrevious.Text.Replace("prev.gif", "prev_e.gif");
				lnkNext.Text = lnkNext.Text.Replace("next.gif", "next_e.gif");
				lnkLast.Text = lnkLast.Text.Replace("next_1.gif", "next_1_e.gif");
			}
		}
		
		/// <summary>
		/// The drop-down's SelectedIndex equals the page index because ShowStats builds one item
		/// per page in order.
		/// </summary>
		private void ddlCurrentPage_selectedChanged(Object sender, EventArgs e) 
		{
			MyDataGrid.CurrentPageIndex = ddlCurrentPage.SelectedIndex;
			BindDataGrid();
		}

        /// <summary>
        /// CommandArgument picks the move. Next and Previous stay within the page range, and any
        /// argument not listed goes to the first page.
        /// </summary>
        private void Link_Click(Object sender, EventArgs e)
        {
            
            string arg = ((LinkButton)sender).CommandArgument;

            switch (arg)
            {
                case "Next":
                     //NEXT
                            if (MyDataGrid.CurrentPageIndex < (MyDataGrid.PageCount - 1))
                            MyDataGrid.CurrentPageIndex += 1;
                     break;
                case "Previous":
                            //PREV
                            if (MyDataGrid.CurrentPageIndex > 0) MyDataGrid.CurrentPageIndex -= 1;
                     break;
                case "Last":
                            //LAST
                            MyDataGrid.CurrentPageIndex = (MyDataGrid.PageCount - 1);
                    break;
                default:
                            //FIRST
                            MyDataGrid.CurrentPageIndex = 0;
                    break;
            }

            BindDataGrid();
        }

		private void ddlCurrentPage_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Parses the selected item's value as a page index and applies it only when it is
			// below PageCount.
			int intCurrentPage=int.Parse(ddlCurrentPage.SelectedItem.Value);
			if(intCurrentPage<MyDataGrid.PageCount) MyDataGrid.CurrentPageIndex=intCurrentPage;
			BindDataGrid();
		}
		#endregion

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// The handlers for the search button, the page drop-down and the paging links are attached
		/// in InitializeComponent, before base.OnInit.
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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.ddlCurrentPage.SelectedIndexChanged += new System.EventHandler(this.ddlCurrentPage_selectedChanged);
			this.lnkFirst.Click += new System.EventHandler(this.Link_Click);
			this.lnkPrevious.Click += new System.EventHandler(this.Link_Click);
			this.lnkNext.Click += new System.EventHandler(this.Link_Click);
			this.lnkLast.Click += new System.EventHandler(this.Link_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// A search keeps the current page index, and BindDataGrid clamps it if the new result has
		/// fewer pages.
		/// </summary>
		private void Button1_Click(object sender, System.EventArgs e)
		{
			BindDataGrid();
		}
	}
}
