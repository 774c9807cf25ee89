/*
 * Lists business code rules in a paged DataGrid with an optional filter on the code type name. The
 * filter text is kept in ViewState, so the paging links and the page dropdown keep it across
 * postbacks. Each paging handler changes CurrentPageIndex and then calls BindDataGrid, which
 * reloads the data, clamps the page index and refreshes the paging controls through ShowStats. A
 * grid command redirects to CodeRoleIndex.aspx to edit the chosen row. BindCodeType is public
 * because CodeRoleIndex also uses it to load a single row.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;
namespace WebRoot.OfficeManagement.SystemManager.system
{
    public  class CodeRoleList :  BasePage
    {
        protected System.Web.UI.WebControls.Button btnQuery;
        protected System.Web.UI.WebControls.TextBox TypeName;
        protected System.Web.UI.WebControls.Label lblCurrentPage;
        protected System.Web.UI.WebControls.Label lblTotalPage;
        protected System.Web.UI.WebControls.Label lblRecNum;
        protected System.Web.UI.WebControls.DropDownList ddlCurrentPage;
        protected System.Web.UI.WebControls.LinkButton lnkFirst;
        protected System.Web.UI.WebControls.LinkButton lnkPrevious;
        protected System.Web.UI.WebControls.LinkButton lnkNext;
        protected System.Web.UI.WebControls.LinkButton lnkLast;
        /// <summary>
        /// Holds the 0-based page index, set by ShowStats.
        /// </summary>
        protected int intCurrentPage = 0;

        protected System.Web.UI.WebControls.DataGrid MyDataGrid;

        private void Page_Load(object sender, System.EventArgs e)
        {
            Authorization Auth = new Authorization("90100520");
            if (!IsPostBack)
            {
                BindDataGrid();
            }
        }

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
        {
            this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
            this.ddlCurrentPage.SelectedIndexChanged += new System.EventHandler(this.ddlCurrentPage_SelectedIndexChanged);
            this.lnkFirst.Click += new System.EventHandler(this.Link_Click);
            this.lnkPrevious.Click += new System.EventHandler(this.Link_Click);
            this.lnkNext.Click += new System.EventHandler(this.Link_Click);
            this.lnkLast.Click += new System.EventHandler(this.Link_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        protected override void OnInit(EventArgs e)
        {
           
            InitializeComponent();
            base.OnInit(e);
        }

        public  void DataOperate(object source, DataGridCommandEventArgs e)
        {
            // The row ID is read from the fourth control in the first cell, a hidden input, so
            // this depends on the control order in the grid template.
            string ID = ((HtmlInputHidden)e.Item.Cells[0].Controls[3]).Value;
            Response.Redirect("CodeRoleIndex.aspx?ID=" + ID);
        }

        private void BindDataGrid()
        {
            string strQry = "";
            if (ViewState["CodeTypeName"] != null && !ViewState["CodeTypeName"].ToString().Equals(""))
            {
                // The filter uses LIKE with the term wrapped in %, and single quotes are doubled
                // so the term stays inside the literal.
                strQry = strQry + " And CodeTypeName like '%" + ViewState["CodeTypeName"].ToString().Replace("'", "''") + "%' ";
            }

            try
            {
                DataTable codeType = BindCodeType(strQry);
                if (codeType != null)
                {
                    int i = codeType.Rows.Count;
                    MyDataGrid.DataSource = codeType;
                    int pagecount = 0;
                    // The page count is the ceiling of rows divided by PageSize: 25 rows at size
                    // 10 give 3 pages, and 0 rows give 0.
                    if ((i % MyDataGrid.PageSize) == 0)
                        pagecount = i / MyDataGrid.PageSize;
                    else
                        pagecount = i / MyDataGrid.PageSize + 1;

                    // After a narrower filter the old index can point past the end, so it is
                    // pulled back before DataBind. For example, index 4 with 3 pages becomes 2,
                    // and with no rows it becomes 0.
                    if (MyDataGrid.CurrentPageIndex >= pagecount)
                        MyDataGrid.CurrentPageIndex = pagecount == 0 ? 0 : pagecount - 1;
                    MyDataGrid.DataBind();
                    lblRecNum.Text = i.ToString();
                    ShowStats();
                }
            }
            catch
            {
                // Any failure in the query or the binding is reported in a popup instead of an
                // error page.
                PublicFuction.PopMsg("查询业务编码规则失败！");
            }
        }

        private void ShowStats()
        {
            intCurrentPage = MyDataGrid.CurrentPageIndex;
            lblCurrentPage.Text = System.Convert.ToString(intCurrentPage + 1);
            lblTotalPage.Text = MyDataGrid.PageCount.ToString();

            // The dropdown is rebuilt on every bind. Each item's text is the 1-based page number
            // and its value is the 0-based index, which ddlCurrentPage_SelectedIndexChanged parses
            // back.
            ddlCurrentPage.Items.Clear();

            for (int i = 0; i < MyDataGrid.PageCount; i++)
                ddlCurrentPage.Items.Add(new ListItem(System.Convert.ToString(i + 1), i.ToString()));

            ddlCurrentPage.SelectedIndex = intCurrentPage;
            // The image names in each link's Text are swapped between the normal and "_e" variants
            // to match the link's Enabled state. Each Replace leaves an already swapped name
            // unchanged, so repeating it on every bind has no further effect.
            if (MyDataGrid.PageCount > 1)
            {
                // On the last page only First and Previous work. On the first page only Next and
                // Last work. On a middle page all four work.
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
        private void Link_Click(object sender, System.EventArgs e)
        {
            // The link's CommandArgument picks the move. Next and Previous stop at the ends, and
            // Last jumps to PageCount - 1 taken from the previous bind. Any other argument goes to
            // the first page.
            string cmdName = ((LinkButton)sender).CommandArgument;
            switch (cmdName)
            {
                case "Next":
                    if (MyDataGrid.CurrentPageIndex < (MyDataGrid.PageCount - 1))
                        MyDataGrid.CurrentPageIndex++;
                    break;
                case "Previous":
                    if (MyDataGrid.CurrentPageIndex > 0)
                        MyDataGrid.CurrentPageIndex--;
                    break;
                case "Last":
                    MyDataGrid.CurrentPageIndex = (MyDataGrid.PageCount - 1);
                    break;
                default:
                    MyDataGrid.CurrentPageIndex = 0;
                    break;
            }
            BindDataGrid();
        }

        private void ddlCurrentPage_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The value is the 0-based index set by ShowStats. An index not below PageCount is
            // ignored, and the current page is bound again.
            int tmp = int.Parse(ddlCurrentPage.SelectedItem.Value);
            if (tmp < MyDataGrid.PageCount)
            {
                MyDataGrid.CurrentPageIndex = tmp;
            }
            BindDataGrid();
        }

        private void btnQuery_Click(object sender, System.EventArgs e)
        {
            // The filter is stored before binding so later paging postbacks reuse it. The page
            // index is not reset here; BindDataGrid clamps it when the result is shorter.
            ViewState["CodeTypeName"] = TypeName.Text;
            BindDataGrid();

        }
        public DataTable BindCodeType(string strWhere)
        {
            DataTable codeType = new DataTable();
            try
            {
                string strSql;
                // The left join adds CodeRoleName from parameter type 90100501 and keeps rules
                // that have no matching parameter. "where 1=1" lets callers append clauses that
                // begin with And.
                strSql = " select a.*,b.ParamValueName CodeRoleName from System_CodeRole a \n" +
                    " left join System_paramValue b on a.CodeRole=b.ParamValue and b.ParamTypeID='90100501' \n" +
                    " where 1=1 " + strWhere;
                COSystemLib.DataSource.Query(strSql, null, codeType);
                return codeType;
            }
            catch (Exception e)
            {
                // Rethrows with only the message text of the original exception.
                throw new Exception(e.Message);
            }
        }
    }
}
