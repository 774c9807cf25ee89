/*
 * Lists one user's assessment records in a paged DataGrid. The user id comes from the query string
 * on first load and then lives in view state. Every bind re-queries all rows and lets the grid
 * show one page. The pager links and the page drop-down only change CurrentPageIndex and call
 * BindDataGrid, which clamps the index and has ShowStats rebuild labels, drop-down and link
 * states.
 */
namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    using COSystemLib;
    using COSystemLib.Base;
    using System;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    public class UserAssessList : BasePage
    {
        /// <summary>
        /// Data source used by every bind; the row count it returns is the total, and paging
        /// happens only in the grid.
        /// </summary>
        private Hr.Assess.AssessOf bs = new Hr.Assess.AssessOf();
        protected Button btnBack;
        protected Label lblCurrentPage;
        protected Label lblTotalPage;
        protected Label lblRecNum;
        protected DropDownList ddlCurrentPage;
        protected LinkButton lnkFirst;
        protected LinkButton lnkPrevious;
        protected LinkButton lnkNext;
        protected LinkButton lnkLast;
        protected int intCurrentPage = 0;
        protected DataGrid MyDataGrid;

        private void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                this.ViewState["userId"] = PublicFuction.CNullToStr(Request.QueryString["userid"]);
                BindDataGrid();
            }
        }

        /// <summary>
        /// Handles grid item commands; only "view" acts, and any other command name does nothing.
        /// </summary>
        public void DataOperate(object source, DataGridCommandEventArgs e)
        {
            // Reads the record id and user name from hidden inputs at control positions 3 and 5 of
            // the first cell, so the item template must keep that order.
            string strID = ((HtmlInputHidden)e.Item.Cells[0].Controls[3]).Value;
            string UserName = ((HtmlInputHidden)e.Item.Cells[0].Controls[5]).Value;
            LinkButton theBtn = (LinkButton)e.CommandSource;
            if (theBtn.CommandName == "view")  //查看
            {
                this.Server.Transfer("UserAssessView.aspx?id=" + strID + "&userid=" + this.ViewState["userId"].ToString() + "&userName=" + UserName);
            }
        }

        /// <summary>
        /// Re-queries on every call because the grid keeps no data source across postbacks; a null
        /// table leaves grid, count and pager untouched.
        /// </summary>
        private void BindDataGrid()
        {
            //绑定数据
            System.Data.DataTable dt = bs.findByUserId(this.ViewState["userId"].ToString());
            if (dt != null)
            {
                int countnum = dt.Rows.Count;
                MyDataGrid.DataSource = dt;
                int PageCount = 0;
                // Ceiling division: 23 rows with PageSize 10 gives 2 plus 1, so 3 pages; 20 rows
                // gives exactly 2.
                if (countnum % MyDataGrid.PageSize == 0)
                    PageCount = countnum / MyDataGrid.PageSize;
                else
                    PageCount = countnum / MyDataGrid.PageSize + 1;
                // Pulls an out-of-range index back to the last page, e.g. index 3 with 3 pages
                // becomes 2, and to 0 when there are no rows.
                if (!(MyDataGrid.CurrentPageIndex < PageCount))
                    MyDataGrid.CurrentPageIndex = PageCount == 0 ? 0 : PageCount - 1;
                MyDataGrid.DataBind();
                this.lblRecNum.Text = countnum.ToString();

                //显示当前页面状态
                ShowStats();
            }
        }

        private void ShowStats()
        {
            intCurrentPage = this.MyDataGrid.CurrentPageIndex;
            lblCurrentPage.Text = Convert.ToString(intCurrentPage + 1);
            lblTotalPage.Text = this.MyDataGrid.PageCount.ToString();

            ddlCurrentPage.Items.Clear();
            // Rebuilt each time with text i+1 and value i, so the selected index equals the page
            // index.
            for (int i = 0; i < this.MyDataGrid.PageCount; i++)
                ddlCurrentPage.Items.Add(new ListItem(Convert.ToString(i + 1), i.ToString()));
            ddlCurrentPage.SelectedIndex = intCurrentPage;

            // With several pages, the last page disables Next and Last, the first page disables
            // First and Previous, and a middle page enables all four.
            if (this.MyDataGrid.PageCount > 1)
            {
                if (this.MyDataGrid.CurrentPageIndex == this.MyDataGrid.PageCount - 1)//已到最后一页
                {
                    lnkFirst.Enabled = true;
                    lnkPrevious.Enabled = true;
                    lnkNext.Enabled = false;
                    lnkLast.Enabled = false;

                    // Link text holds an image file name; each Replace swaps the plain and "_e"
                    // names to match Enabled, and leaves the text unchanged when nothing matches.
                    lnkFirst.Text = lnkFirst.Text.Replace("prev_1_e.gif", "prev_1.gif");
                    lnkPrevious.Text = lnkPrevious.Text.Replace("prev_e.gif", "prev.gif");
                    lnkNext.Text = lnkNext.Text.Replace("next.gif", "next_e.gif");
                    lnkLast.Text = lnkLast.Text.Replace("next_1.gif", "next_1_e.gif");
                }
                else if (this.MyDataGrid.CurrentPageIndex == 0)//在第一页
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
                else//在中间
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
                // Zero or one page: every link is disabled.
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
        /// Shared by all four pager links, told apart by CommandArgument; any argument other than
        /// Next, Previous or Last goes to page 0.
        /// </summary>
        private void Link_Click(object sender, System.EventArgs e)
        {
            string Str = ((LinkButton)sender).CommandArgument;
            switch (Str)
            {
                case "Next":
                    // PageCount here comes from the previous bind; BindDataGrid's clamp corrects
                    // an index that no longer fits.
                    if (MyDataGrid.CurrentPageIndex < (MyDataGrid.PageCount - 1))
                    {
                        MyDataGrid.CurrentPageIndex += 1;
                    }
                    break;
                case "Previous":
                    if (MyDataGrid.CurrentPageIndex > 0)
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
            intCurrentPage = MyDataGrid.CurrentPageIndex;
            BindDataGrid();
        }

        private void ddlCurrentPage_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The value is the zero-based index written by ShowStats; an index not below PageCount
            // is ignored, but the grid is still rebound.
            int intPageIndex = int.Parse(ddlCurrentPage.SelectedItem.Value);
            if (intPageIndex < MyDataGrid.PageCount)
            {
                MyDataGrid.CurrentPageIndex = intPageIndex;
            }
            BindDataGrid();
        }

        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            this.ddlCurrentPage.SelectedIndexChanged += new System.EventHandler(this.ddlCurrentPage_SelectedIndexChanged);
            this.lnkFirst.Click += new System.EventHandler(this.Link_Click);
            this.lnkPrevious.Click += new System.EventHandler(this.Link_Click);
            this.lnkNext.Click += new System.EventHandler(this.Link_Click);
            this.lnkLast.Click += new System.EventHandler(this.Link_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }

        private void btnBack_Click(object sender, System.EventArgs e)
        {
            this.Server.Transfer("UserInfo.aspx?userid=" + this.ViewState["userId"].ToString());
        }

    }
}
