/*
 * Builds a printable staff roster from HR data. On first load it turns the escaped Condition
 * request value into a filter and queries the HR report for the current user. If the stored report
 * named by ReportID has non-empty ReportContent, the output of ReportView is written instead of
 * the page. Otherwise the page draws its own table. It loads the grid column settings into
 * Columns, writes the header cells, then writes body rows split into pages of 36, with each
 * department's cell merged across its rows by rowspan, and ends with a record-count footer.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using COSystemLib;
using System.Text;
using COSystemLib.Ado;
using COSystemLib.Base;
using ReportManagerLib;
namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public class UserMusterPrint : COSystemLib.Base.BasePage
    {
        /// <summary>
        /// Receives the header literal from drawTop and then the whole body literal from print, in
        /// that order.
        /// </summary>
        protected System.Web.UI.WebControls.PlaceHolder jsPc;
        protected System.Web.UI.WebControls.Label yearMonth; 
        /// <summary>
        /// Receives only the record-count footer written by drawBottom.
        /// </summary>
        protected System.Web.UI.WebControls.PlaceHolder bsPc;
        protected System.Web.UI.WebControls.Panel Panel1;
        #region 属性
        /// <summary>
        /// Set from the HtmlEncoded title query value in DefaultPrint and repeated in the heading
        /// of every page after the first.
        /// </summary>
        protected string title = string.Empty;
        protected string columnname = string.Empty;
        /// <summary>
        /// Key passed to the Grid query in DefaultPrint to load the column settings for this
        /// roster.
        /// </summary>
        public string  MenuID = "10400520";
        private COSystemLib.Base.SystemPageControlRoleRights cr;
        /// <summary>
        /// Empty until DefaultPrint fills it; GetHead and print both read its ColumnCN, ColumnEN
        /// and IsShow fields, so it must be loaded before either runs.
        /// </summary>
        private DataTable Columns = new DataTable();
        #endregion

        #region 加载
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                DataTable dt = GetUser();
                // ReportID must be present in the query string; ToString on a missing value throws
                // before anything is drawn.
                string id = Request.QueryString["ReportID"].ToString();
                ReportManagerLib.Report report = new ReportManagerLib.Report();
                report.findReport(id);
                // An empty or whitespace ReportContent means no stored template exists, so the
                // page draws the roster itself.
                if (string.IsNullOrEmpty(report.fieldByName("ReportContent").ToString().Trim()))
                {
                    DefaultPrint(dt);
                }
                else
                {
                    // The response is cleared and ended around the report output, so only the
                    // ReportView markup is sent and the rest of the page is not rendered.
                    Response.Clear();
                    ReportManagerLib.Report report1 = new ReportManagerLib.Report();
                    report1.SetPageSize(40);
                    Response.Write(report1.ReportView(id, dt));
                    Response.End();
                }
            }

        }
        #endregion

        #region 获取人员列表
        public DataTable GetUser()
        {
            // Condition is expected to contain the PublicFunction.ars separator at least once,
            // since both str[0] and str[1] are read below.
            string condition = Request["Condition"] != null ? PublicFunction.unescape(Request["Condition"].ToString()) : string.Empty;
            string[] str = condition.Split(PublicFunction.ars);
            condition = new QueryResult().GetAction(str[1]);
            condition += new QueryResult().GetCondition(str[0]);
			// Unless the lowercased condition already mentions isdifficulty after its first
			// character, rows are limited to isDifficulty 1 or 2.
			condition += condition.ToLower().IndexOf("isdifficulty") > 0 ? string.Empty : " And A.isDifficulty in (1,2) ";
            
            // The current user's ID goes to the query together with the built condition.
            DataTable st = new ReportManagerLib.HrReport().query(condition, SystemUsers.UserID.ToString());
            return st;
        }
        #endregion

        #region 非基表打印方式
        private void DefaultPrint(DataTable dt)
        {
            title = HttpUtility.HtmlEncode(Request.QueryString["title"].ToString());

            // Columns must be loaded before drawTop, because GetHead builds its default column set
            // from it.
            Columns = new COSystemLib.Tools.Grid().Query(PublicFuction.CNullToInt64(MenuID));
            cr = new COSystemLib.Base.SystemPageControlRoleRights("10400510_01", "薪资等级");

            drawTop();
            // Shows the print time on the first page; later pages write their own timestamp inside
            // print.
            yearMonth.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            print(dt);
            drawBottom(dt);
        }

        /// <summary>
        /// 画上部
        /// </summary>
        private void drawTop()
        {
            jsPc.Controls.Add(new System.Web.UI.LiteralControl(GetHead()));
        }

        /// <summary>
        /// Returns one header row. It must yield the same columns, in the same order, as the cells
        /// print writes for each row.
        /// </summary>
        private string GetHead()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("  <tr height='23'>");
            sb.Append(@" <td class='Table_special3' width='120'>部门</TD>
 <TD class='Table_special3' width='24'>序号</TD>
 <TD class='Table_special3' width='60'>姓名</TD>
 <TD class='Table_special3' width='50'>性别</TD>
"); 
            // sAction picks the extra columns: birthday, trial status and date, or the configured
            // columns by default.
            string sad = Request["sAction"] != null ? Request["sAction"].ToString() : string.Empty;
            switch (sad)
            {
                case "Birthday":
                    sb.Append(@"<td class='Table_special3' width='70' nowrap>出生年月</td>");
                    break;
                case "Trial":
                    sb.Append(@"<td class='Table_special3' width='50' nowrap>状态</td><td class='Table_special3' width='50' nowrap>转正日期</td>");
                    break;
                default:
                    for (int i = 0, j = Columns.Rows.Count; i < j; i++)
                    {
                        DataRow dr = Columns.Rows[i];

                        // Department and name are skipped here because they are always written as
                        // fixed columns above.
                        if (!dr["ColumnCN"].ToString().Equals("部门") && !dr["ColumnCN"].ToString().Equals("姓名"))
                        {
                            // Under Desk6 the 最后工作日 column is shown even when its IsShow is zero;
                            // print uses the same test so the header and body stay aligned.
                            if (sad == "Desk6" && dr["ColumnCN"].ToString().Equals("最后工作日"))
                            {
                                sb.Append(@" <TD class='Table_special3'>" + dr["ColumnCN"] + @"</TD>
");
                            }
                            else
                            {
                                if (PublicFuction.CNullToInt(dr["IsShow"]) > 0)
                                    sb.Append(@" <TD class='Table_special3'>" + dr["ColumnCN"] + @"</TD>
");
                            }
                        }
                    }
                    if (Request["ColumnName"] != null)
                    {
                        // Adds one extra header cell showing the encoded ColumnName, or a blank
                        // when the value is empty; print pairs it with an empty body cell.
                        sb.Append(" <TD class='Table_special3' width='50'>" + (string.IsNullOrEmpty(Request["ColumnName"].ToString()) ? "&nbsp;" : HttpUtility.HtmlEncode(Request["ColumnName"].ToString())) + @"</TD>
");
                    }
                    break;
            }
            return sb.ToString();
        }

        #region 内容
        private void print(System.Data.DataTable dt)
        {
            // Pages are counted by rounding up. For example, 80 rows give 80 % 36 = 8, so pn = 2 +
            // 1 = 3, while 72 rows give exactly 2. With no rows, pn is 0 and an empty literal is
            // added.
            int rn = 36;//每页显示行数
            int pn = 0;

            if (dt != null)
            {
                if (dt.Rows.Count % rn > 0)
                {
                    pn = dt.Rows.Count / rn + 1;
                }
                else
                {
                    pn = dt.Rows.Count / rn;
                }
                string thtml = string.Empty;
                string nhtml = string.Empty;
                // rowspan counts the rows covered by the current department cell. irow is the
                // sequence number within a department name. t_departmentid holds the departmentId
                // of the last row that wrote a department cell, and t_departmentid1 holds the last
                // departmentName used for numbering.
                int rowspan = 1;
                int irow = 1;
                string t_departmentid = string.Empty;
                string t_departmentid1 = string.Empty;
                StringBuilder thtmlh = new StringBuilder();
                for (int i = 0; i < pn; i++)
                {
                    if (i > 0)
                    {
                        // Closes the last department group of the previous page. It then resets
                        // the group state so the first row of the new page writes its own
                        // department cell. irow is not reset, so numbering carries on across the
                        // page break.
                        thtmlh = thtmlh.Replace("rowspan=number", "rowspan=" + rowspan);
                        rowspan = 1;
                        t_departmentid = string.Empty;
                        thtmlh.Append("</table>\r\n<p>&nbsp;<br></p>");
                        thtmlh.Append(@"<p class='pageend'></p>
 <table cellSpacing='0' cellPadding='0' width='100%' border='0'>
 <tr><td class='printtitle' colspan=20 align='center'>" + title + @"</td></tr>
 <tr><td width='80%'>&nbsp;</td><td width='6%'>日期</td><td width='14%'>" + DateTime.Now.ToString("yyyy-MM-dd HH:mm") + @"</td></tr></table>
<table class='Table_special' cellSpacing='0' cellPadding='0' width='100%' border='0'>
");
                        thtmlh.Append(GetHead());
                    }
                    // Covers rows 36*i through 36*i+35; the bound check below stops at the end of
                    // the final, partly filled page.
                    for (int p = rn * i; p < rn * (i + 1); p++)
                    { 
                        if (p < dt.Rows.Count)
                        {
                            StringBuilder handn = new StringBuilder();
                            DataRow row = dt.Rows[p];
                            // A missing sAction is null and falls to default, as in GetHead.
                            switch (Request["sAction"])
                            {
                                case "Birthday":
                                    handn.Append(@"<td class='Table_special4' width='70' nowrap>" + PublicFuction.CNullToDate(row["birthday"], "yyyy-MM-dd") + @"</td>");
                                    break;
                                case "Trial":
                                    handn.Append(@"<td class='Table_special4' width='50' nowrap>" + HttpUtility.HtmlEncode(row["isDifficultyName"].ToString()) + @"</td><td class='Table_special4' width='50' nowrap>"
                                    + PublicFuction.CNullToDate(row["BeginWorkDate"], "yyyy-MM-dd") + @"</td>");
                                    break;
                                default:
                                    for (int j = 0, k = Columns.Rows.Count; j < k; j++)
                                    {
                                        DataRow dr = Columns.Rows[j];

                                        if (!dr["ColumnCN"].ToString().Equals("部门") && !dr["ColumnCN"].ToString().Equals("姓名"))//未选择则不显示
                                        {
                                            if (PublicFuction.CNullToInt(dr["IsShow"]) > 0 || "Desk6".Equals(Request["sAction"]) && dr["ColumnCN"].ToString().Equals("最后工作日"))
                                            {
                                                string colName = Columns.Rows[j]["ColumnEN"].ToString();//Columns:显示的字段
                                                bool IsShow = PublicFuction.CNullToInt(Columns.Rows[j]["IsShow"]) > 0;

                                                // Cells for columns absent from dt become a blank.
                                                // DateTime columns are formatted as yyyy-MM-dd
                                                // before encoding, and all other values use
                                                // ToString.
                                                string s = dt.Columns.Contains(colName) ? HttpUtility.HtmlEncode(dt.Columns[colName].DataType.Name.Equals("DateTime") ? PublicFuction.CNullToDate(row[colName], "yyyy-MM-dd") : row[colName].ToString()) : "&nbsp;";
                                                
                                                    handn.Append(@" <TD class='Table_special4'>" + (string.IsNullOrEmpty(s) ? "&nbsp;" : s) + @"</TD>
");
                                            }
                                        }
                                    }
                                    if (Request["ColumnName"] != null)
                                    {
                                        handn.Append(@" <TD class='Table_special4' width='50'>&nbsp;</TD>
");
                                    }
                                    break;
                            }
                            // departmentid holds departmentName and departmentid1 holds
                            // departmentId. Numbering follows the name, while cell merging follows
                            // the ID.
                            string departmentid = dt.Rows[p]["departmentName"].ToString();
                            string departmentid1 = dt.Rows[p]["departmentId"].ToString();
                            if (departmentid != t_departmentid1)
                            {
                                irow = 1;
                                t_departmentid1 = departmentid;
                            }
                            else
                            {
                                irow++;
                            }

                            // A new departmentId starts a group. The pending "rowspan=number"
                            // placeholder is replaced first. Replace acts on the whole builder,
                            // but earlier placeholders are already resolved, so only the open
                            // group changes.
                            if (departmentid1 != t_departmentid)
                            {
                                if (rowspan > 0)
                                {
                                    thtmlh = thtmlh.Replace("rowspan=number", "rowspan=" + rowspan);
                                    rowspan = 1;
                                }
                                thtml = "<tr height='21'>\r\n";
                                // Rows at layer 1 show their own department name; deeper rows show
                                // AncestorName.
                                if (dt.Rows[p]["layer"].ToString().Equals("1"))
                                {
                                    thtml = thtml + "<td class='Table_special4' align=left rowspan=number>" + HttpUtility.HtmlEncode(dt.Rows[p]["departmentName"].ToString()) + @"</td>
";
                                }
                                else
                                {
                                    thtml = thtml + "<td class='Table_special4' align=left  rowspan=number>" + HttpUtility.HtmlEncode(dt.Rows[p]["AncestorName"].ToString()) + @"</td>
";
                                }
                                thtml = thtml + @"<td class='Table_special4' align=center width='24'>" + irow + @"</td>
<td class='Table_special4' align=left width='60'>" + HttpUtility.HtmlEncode(dt.Rows[p]["userName"].ToString()) + @"</td>
<td class='Table_special4' align=left >" + HttpUtility.HtmlEncode(dt.Rows[p]["SexName"].ToString()) + @"</td>
";
                                thtml += handn.ToString();
                                thtml += "</tr>";
                                t_departmentid = departmentid1;
                                thtmlh.Append(thtml);

                            }
                            else
                            {
                                // Rows that continue a group leave out the department cell because
                                // the spanning cell above covers them. For example, rows A, A, B
                                // give A's cell rowspan=2 when B starts.
                                nhtml = @"<tr height='21'>
<td class='Table_special4' align=center width='24'>" + irow + @"</td>
<td class='Table_special4' align=left width='60'>" + HttpUtility.HtmlEncode(dt.Rows[p]["userName"].ToString()) + @"</td>
<td class='Table_special4' align=left >" + HttpUtility.HtmlEncode(dt.Rows[p]["SexName"].ToString()) + @"</td>
";
                                nhtml += handn.ToString();
                                nhtml += "</tr>";
                                rowspan = rowspan + 1;
                                thtmlh.Append(nhtml);
                            }
                        }
                    }
                    // Resolves the group still open at the end of each page, so no placeholder
                    // reaches the output.
                    thtmlh = thtmlh.Replace("rowspan=number", "rowspan=" + rowspan);
                }
                // All pages go into one literal, added after the header literal that drawTop put
                // in jsPc.
                jsPc.Controls.Add(new System.Web.UI.LiteralControl(thtmlh.ToString()));
            }
        }
        #endregion
        /// <summary>
        /// 画下
        /// </summary>
        private void drawBottom(DataTable dt)
        {
            bsPc.Controls.Add(new System.Web.UI.LiteralControl("<tr height='30'>"));
            // The count covers all rows across every page.
            bsPc.Controls.Add(new System.Web.UI.LiteralControl("<td align='center'>---共" + dt.Rows.Count + "条记录---</td>"));
            bsPc.Controls.Add(new System.Web.UI.LiteralControl("</tr>"));
        } 
        #endregion

        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs first so Page_Load is attached before base initialisation
            // continues.
            base.OnInit(e);
        }
        #endregion

        #region 设计器支持所需的方法 - 不要使用代码编辑器修改
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
