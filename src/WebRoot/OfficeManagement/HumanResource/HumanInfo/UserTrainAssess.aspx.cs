/*
 * Lists a user's training assessment records in a paged DataGrid, with first/previous/next/last
 * links and a page drop-down. On the first load, parameter 10405013 decides whether to hand the
 * request to UserTrainAssess2.aspx. Otherwise BindDataGrid queries the records and ShowStats
 * refreshes the page labels and links. The grid's data source is not kept between postbacks, so
 * every paging handler sets CurrentPageIndex and then calls BindDataGrid to query and bind again.
 * The user ID travels in ViewState.
 */
#region

using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;
using HumanResourceLib;

#endregion

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public class UserTrainAssess : BasePage
    {
        protected Button btnBack;
        protected Label lblCurrentPage;
        protected Label lblTotalPage;
        protected Label lblRecNum;
        protected DropDownList ddlCurrentPage;
        protected LinkButton lnkFirst;
        protected LinkButton lnkPrevious;
        protected LinkButton lnkNext;
        protected LinkButton lnkLast;
        protected DataGrid MyDataGrid;
        /// <summary>
        /// Copy of CurrentPageIndex set by ShowStats and Link_Click. Like every field, it starts
        /// again at 0 on each request.
        /// </summary>
        protected int intCurrentPage = 0;
        SystemParamValue spv = new SystemParamValue();

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                ViewState["userId"] = PublicFuction.CNullToStr(Request.QueryString["userid"]);
                DataTable docKind=spv.findByType("10405013");
                // The transfer happens only when the first row of this parameter's values is "0".
                // A null or empty table falls through to the grid.
                if (docKind != null && docKind.Rows != null && docKind.Rows.Count > 0 &&Convert.ToString(docKind.Rows[0]["ParamValue"]).Equals("0"))
                {
                    // Server.Transfer ends the current request, so BindDataGrid is never reached
                    // on this path.
                    Server.Transfer("UserTrainAssess2.aspx?userid=" + ViewState["userId"].ToString());
                }
                else
                {
                    
                BindDataGrid();

                }
            }
        }
	
        private void BindDataGrid()
        {
            DataTable dt = new DataTable();
            ParameterList pl = new ParameterList();
            pl.addParameter("@UserID", SqlDbType.NVarChar, 0, ViewState["userId"].ToString());
            DataSource.Query(" select A.*,b.userName,c.lessonName from HR_TrainingUserAssess A left join system_users b on  a.userId=b.userId  \n"
+ " left join HR_Traininglesson C on A.lessonId = C.lessonId  \n"
+ " where A.userId=@UserID  ", pl, dt);
            //分页
            if (dt != null)
            {
                int iSum = dt.Rows.Count;
                MyDataGrid.DataSource = dt;
                int iPsCount = 0;

                // Page count is computed by ceiling division. For example, 25 rows at a page size
                // of 10 give 2 full pages plus 1, so 3 pages, while 20 rows give exactly 2.
                if (iSum % MyDataGrid.PageSize == 0)
                    iPsCount = iSum / MyDataGrid.PageSize;
                else
                    iPsCount = iSum / MyDataGrid.PageSize + 1;

                // The index is clamped before binding, because binding with an index past the last
                // page fails and the record count can shrink between requests. With 3 pages an
                // index of 5 becomes 2; with no rows it becomes 0.
                if (MyDataGrid.CurrentPageIndex >= iPsCount)
                {
                    if (iPsCount != 0)
                        MyDataGrid.CurrentPageIndex = iPsCount - 1;
                    else
                        MyDataGrid.CurrentPageIndex = 0;
                }
                MyDataGrid.DataBind();

                lblRecNum.Text = iSum.ToString();

                ShowStats();
            }

        }

        /// <summary>
        /// Reads PageCount, which DataBind sets, so this must run after binding.
        /// </summary>
        private void ShowStats()
        {
            intCurrentPage = MyDataGrid.CurrentPageIndex;

            lblCurrentPage.Text = System.Convert.ToString(intCurrentPage + 1);
            lblTotalPage.Text = MyDataGrid.PageCount.ToString();
            ddlCurrentPage.Items.Clear();
            // The drop-down items show 1-based page numbers but carry 0-based indexes as values.
            // ddlCurrentPage_SelectedIndexChanged parses those values straight into
            // CurrentPageIndex.
            for (int i = 0; i < MyDataGrid.PageCount; i++)
                ddlCurrentPage.Items.Add(new ListItem(System.Convert.ToString(i + 1), i.ToString()));

            ddlCurrentPage.SelectedIndex = intCurrentPage;


            // Each link image swaps between the normal file and its "_e" variant to match the
            // link's enabled state. The last-page test comes before the first-page test, and with
            // one page or none every link is disabled.
            if (MyDataGrid.PageCount > 1)
            {
                if (MyDataGrid.CurrentPageIndex == MyDataGrid.PageCount - 1)
                {
                    lnkFirst.Enabled = true;
                    lnkPrevious.Enabled = true;
                    lnkNext.Enabled = false;
                    lnkLast.Enabled = false;
                    lnkFirst.Text = lnkFirst.Text.Replace("prev_1_e.gif", "prev_1.gif");
                    lnkPrevious.Text = lnkPrevious.Text.Replace("prev_e.gif", "prev.gif");
                    lnkNext.Text = lnkNext.Text.Replace("next.gif", "next_e.gif");
                    lnkLast.Text = lnkLast.Text.Replace("next_1.gif", "next_1_e.gif");

                }
                else if (MyDataGrid.CurrentPageIndex == 0)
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
        private void Link_Click(object sender, System.EventArgs e)
        {
            // CommandArgument is set in the markup. Any value other than Next, Previous or Last,
            // including First, goes to page 0.
            string cmd = ((LinkButton)sender).CommandArgument;
            switch (cmd)
            {
                case "Next":
                    if (MyDataGrid.CurrentPageIndex < (MyDataGrid.PageCount - 1))
                        MyDataGrid.CurrentPageIndex += 1;
                    break;
                case "Previous":
                    if (MyDataGrid.CurrentPageIndex > 0)
                        MyDataGrid.CurrentPageIndex -= 1;
                    break;
                case "Last":
                    MyDataGrid.CurrentPageIndex = (MyDataGrid.PageCount - 1);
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
            int newPage = int.Parse(ddlCurrentPage.SelectedItem.Value);
            // A value past the last page leaves the index unchanged, and the grid is rebound
            // either way.
            if (newPage < MyDataGrid.PageCount)
            {
                MyDataGrid.CurrentPageIndex = newPage;
            }
            BindDataGrid();
        }

        #region Web 窗体设计器生成的代码

        override protected void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Page_Load and every paging handler are attached here rather than by name, so a handler
        /// missing from this list never runs.
        /// </summary>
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
        #endregion
        private void btnBack_Click(object sender, System.EventArgs e)
        {
            // Goes back to UserInfo.aspx for the same user, using the ID kept in ViewState.
            Server.Transfer("UserInfo.aspx?userid=" + ViewState["userId"].ToString());
        }
    }
}
