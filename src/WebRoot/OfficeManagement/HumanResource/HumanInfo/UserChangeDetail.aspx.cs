/*
 * Lists staff change records from HR_ChangeDetail in a paged DataGrid, filtered by change type,
 * date range, department, post, business, user type and name, and can also render the same rows as
 * a report. btnQuery_Click builds one SQL string per change type and stores it in
 * ViewState["sql"]. BindDataGrid then reruns that stored string through getTable into the shared
 * table dt, binds the grid and lets ShowStats redraw the pager. The paging handlers and
 * printButton_Click reuse the stored query rather than the current filter controls. getData must
 * run before a query is built, because the filters read department, post and name back out of
 * pageData.
 */
using COSystemLib.Ado;
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using COSystemLib;
using AjaxPro;
using System.Collections.Generic;
using COSystemLib.Base;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    /// <summary>
    /// Code-behind for the change-detail page; relies on BasePage for pageData, clearData and
    /// getData, which this class overrides.
    /// </summary>
    public class UserChangeDetail : BasePage
    {
        /// <summary>
        /// Bound by initPage to the list of report definitions the user can pick from before
        /// printing.
        /// </summary>
        protected System.Web.UI.WebControls.Repeater MyRepeater;
        /// <summary>
        /// Zero-based index of the grid page last shown; ShowStats sets it from
        /// MyDataGrid.CurrentPageIndex.
        /// </summary>
        protected int intCurrentPage = 0;
        /// <summary>
        /// Result table shared by BindDataGrid and printButton_Click; getTable clears and refills
        /// it on each call, so it only ever holds the latest run of the stored query.
        /// </summary>
        DataTable dt = new DataTable();

        protected System.Web.UI.HtmlControls.HtmlForm myForm;
        protected System.Web.UI.WebControls.DataGrid MyDataGrid;
        protected System.Web.UI.WebControls.Button btnQuery;
        protected System.Web.UI.WebControls.TextBox BeginDate;
        protected System.Web.UI.WebControls.TextBox EndDate;
        protected System.Web.UI.HtmlControls.HtmlInputText txtNewDepartmentName;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidDepartmentID;
        protected System.Web.UI.WebControls.TextBox userName;
        /// <summary>
        /// User type filter; the value "0" or an empty value means no filter in every query branch.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList userType;
        /// <summary>
        /// Change type selector whose value picks the case in btnQuery_Click; the value "3" also
        /// enables ChangeKindID.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList changeType;
        protected System.Web.UI.WebControls.CompareValidator checkChangeType;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        /// <summary>
        /// Kind-of-change filter that only the case 3 query reads; the value "0" means all kinds.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList ChangeKindID;
        protected System.Web.UI.HtmlControls.HtmlInputText PostName;
        /// <summary>
        /// Hidden post id filled on the client; getData copies it into pageData under "post".
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden PostID;
        protected System.Web.UI.WebControls.PlaceHolder jsPc;
        protected System.Web.UI.HtmlControls.HtmlInputText BusinessName;
        /// <summary>
        /// Hidden business id; unlike department and post it is read directly, not through
        /// pageData.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden BusinessID;
        protected System.Web.UI.HtmlControls.HtmlGenericControl tobar;
        /// <summary>
        /// Report chosen for printing; a non-empty value is remembered in ViewState["ReportID"] so
        /// later prints can leave it blank.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox ReportID;
        protected System.Web.UI.WebControls.LinkButton printButton;
        protected System.Web.UI.WebControls.Label lblCurrentPage;
        protected System.Web.UI.WebControls.Label lblTotalPage;
        protected System.Web.UI.WebControls.Label lblRecNum;
        /// <summary>
        /// Page jump list whose item text is the one-based page number and whose value is the
        /// zero-based index.
        /// </summary>
        protected System.Web.UI.WebControls.DropDownList ddlCurrentPage;
        protected System.Web.UI.WebControls.LinkButton lnkFirst;
        protected System.Web.UI.WebControls.LinkButton lnkPrevious;
        protected System.Web.UI.WebControls.LinkButton lnkNext;
        protected System.Web.UI.WebControls.LinkButton lnkLast;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Registers the department tree class with AjaxPro on every request, postbacks
            // included, so client script can call its methods.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.SystemManager.system.DepartmentTree));

            if (!IsPostBack)
            {
                // The condition 1<>1 is never true, so the first bind returns no rows but still
                // gives the grid its columns.
                this.ViewState["sql"] = " select * from hr_changedetail where 1<>1 ";
                // Dropdowns are filled before the first bind, and only on the first load, so they
                // keep the user's selection across postbacks.
                clearData();
                BindDataGrid();
                initPage();
                // ChangeKindID only matters for change type "3", so it starts disabled whenever
                // another type is preselected.
                if (!changeType.SelectedItem.Value.Equals("3"))
                {
                    ChangeKindID.Attributes.Add("disabled", "disabled");
                }
                
            }
        }

        /// <summary>
        /// Fills the user type and change kind dropdowns from their code lists through
        /// COSystemLib.BindData.
        /// </summary>
        protected override void clearData()
        {
            new COSystemLib.BindData("10405009", userType, 1, "");
            new COSystemLib.BindData("10400514", ChangeKindID, 1, "");
        }

        /// <summary>
        /// Copies department, post and user name into pageData; each query branch reads them back
        /// with pageData.getValue.
        /// </summary>
        protected override void getData()
        {
            pageData.add("departmentId", hidDepartmentID.Value);
            pageData.add("post", PostID.Value);
            pageData.add("UserName", userName.Text);
        }

        /// <summary>
        /// Reruns whatever SQL is stored in ViewState["sql"] into dt after clearing the old rows.
        /// </summary>
        void getTable()
        {
            dt.Clear();
            COSystemLib.DataSource.Query(this.ViewState["sql"].ToString(), null, dt);
        }

        /// <summary>
        /// Loads the report definition list into MyRepeater; called once on first load.
        /// </summary>
        void initPage()
        {
            ReportManagerLib.Report myReport = new ReportManagerLib.Report();
            DataTable dtreport = myReport.findDefinitionList("10400525");

            MyRepeater.DataSource = dtreport;
            MyRepeater.DataBind();
        }

        /// <summary>
        /// Reruns the stored query, binds it and refreshes the pager, keeping the current page
        /// index inside the new result.
        /// </summary>
        void BindDataGrid()
        {
            getTable();
            if (dt != null)
            {
                int intRecCount = dt.Rows.Count;
                MyDataGrid.DataSource = dt;

                int intPageCount = 0;

                // Ceiling division of rows by page size: with PageSize 20, 40 rows give 2 pages
                // and 45 rows give 45/20 + 1 = 3.
                if (intRecCount % MyDataGrid.PageSize == 0)
                    intPageCount = intRecCount / MyDataGrid.PageSize;
                else
                    intPageCount = intRecCount / MyDataGrid.PageSize + 1;

                // A new query can return fewer pages than the index kept from the last one, and
                // DataGrid paging rejects an index beyond its pages. Example: on index 4 with 45
                // rows at 20 per page, the index drops to 2; with 0 rows it becomes 0.
                if (MyDataGrid.CurrentPageIndex >= intPageCount)
                    MyDataGrid.CurrentPageIndex = intPageCount == 0 ? 0 : intPageCount - 1;

                MyDataGrid.DataBind();

                // Shows the total row count of the query, not the number of rows on the current
                // page.
                lblRecNum.Text = intRecCount.ToString();
                ShowStats();
            }

        }

        /// <summary>
        /// Updates page labels, rebuilds the jump list and enables or disables the four navigation
        /// links for the current position.
        /// </summary>
        private void ShowStats()
        {

            intCurrentPage = MyDataGrid.CurrentPageIndex;
            lblCurrentPage.Text = Convert.ToString(intCurrentPage + 1);
            // Uses the grid's own PageCount after DataBind rather than the count worked out in
            // BindDataGrid.
            lblTotalPage.Text = MyDataGrid.PageCount.ToString();

            // Rebuilt on every bind because the page count changes with each query.
            ddlCurrentPage.Items.Clear();
            for (int i = 0; i < MyDataGrid.PageCount; i++)
                ddlCurrentPage.Items.Add(new ListItem(Convert.ToString(i + 1), i.ToString()));

            // Item i stands for page index i, so the selected index equals the page index.
            ddlCurrentPage.SelectedIndex = intCurrentPage;

            // With more than one page the links depend on position; otherwise every link is
            // disabled.
            if (MyDataGrid.PageCount > 1)
            {
                // On the last page only First and Previous stay active.
                if (MyDataGrid.CurrentPageIndex == MyDataGrid.PageCount - 1)
                {
                    lnkFirst.Enabled = true;
                    lnkPrevious.Enabled = true;
                    lnkNext.Enabled = false;
                    lnkLast.Enabled = false;

                    // The link text holds an image file name; the "_e" variant is swapped in for
                    // disabled links. The pairs never contain each other, so a Replace that finds
                    // nothing leaves the text as it is, and repeated calls do no harm.
                    lnkFirst.Text = lnkFirst.Text.Replace(@"prev_1_e.gif", @"prev_1.gif");
                    lnkPrevious.Text = lnkPrevious.Text.Replace(@"prev_e.gif", @"prev.gif");
                    lnkNext.Text = lnkNext.Text.Replace(@"next.gif", @"next_e.gif");
                    lnkLast.Text = lnkLast.Text.Replace(@"next_1.gif", @"next_1_e.gif");
                }
                else if (MyDataGrid.CurrentPageIndex == 0)
                {
                    // On the first page only Next and Last stay active.
                    lnkFirst.Enabled = false;
                    lnkPrevious.Enabled = false;
                    lnkNext.Enabled = true;
                    lnkLast.Enabled = true;

                    lnkFirst.Text = lnkFirst.Text.Replace(@"prev_1.gif", @"prev_1_e.gif");
                    lnkPrevious.Text = lnkPrevious.Text.Replace(@"prev.gif", @"prev_e.gif");
                    lnkNext.Text = lnkNext.Text.Replace(@"next_e.gif", @"next.gif");
                    lnkLast.Text = lnkLast.Text.Replace(@"next_1_e.gif", @"next_1.gif");
                }
                else
                {
                    // On a middle page all four links are active and all use the normal images.
                    lnkFirst.Enabled = true;
                    lnkPrevious.Enabled = true;
                    lnkNext.Enabled = true;
                    lnkLast.Enabled = true;

                    lnkFirst.Text = lnkFirst.Text.Replace(@"prev_1_e.gif", @"prev_1.gif");
                    lnkPrevious.Text = lnkPrevious.Text.Replace(@"prev_e.gif", @"prev.gif");
                    lnkNext.Text = lnkNext.Text.Replace(@"next_e.gif", @"next.gif");
                    lnkLast.Text = lnkLast.Text.Replace(@"next_1_e.gif", @"next_1.gif");
                }
            }
            else
            {
                // With one page or none, all links are disabled and show the "_e" images.
                lnkNext.Enabled = false;
                lnkLast.Enabled = false;
                lnkFirst.Enabled = false;
                lnkPrevious.Enabled = false;

                lnkFirst.Text = lnkFirst.Text.Replace(@"prev_1.gif", @"prev_1_e.gif");
                lnkPrevious.Text = lnkPrevious.Text.Replace(@"prev.gif", @"prev_e.gif");
                lnkNext.Text = lnkNext.Text.Replace(@"next.gif", @"next_e.gif");
                lnkLast.Text = lnkLast.Text.Replace(@"next_1.gif", @"next_1_e.gif");
            }
        }

        /// <summary>
        /// Shared click handler for the four navigation links, keyed on each link's
        /// CommandArgument.
        /// </summary>
        protected void Link_Click(Object sender, EventArgs e)
        {
            // "Next", "Previous" and "Last" are matched exactly; any other argument, such as a
            // first-page link's, falls to the default and goes to index 0.
            string strArgs = ((LinkButton)sender).CommandArgument;

            switch (strArgs)
            {
                case "Next":
                    // Moves forward only when not already on the last page, and back only when not
                    // on the first.
                    if (MyDataGrid.CurrentPageIndex < (MyDataGrid.PageCount - 1))
                        MyDataGrid.CurrentPageIndex += 1;
                    break;
                case "Previous":
                    if (MyDataGrid.CurrentPageIndex > 0)
                        MyDataGrid.CurrentPageIndex -= 1;
                    break;
                case "Last":
                    // Jumps to the last page; BindDataGrid still lowers the index if the rerun
                    // query has fewer pages.
                    MyDataGrid.CurrentPageIndex = (MyDataGrid.PageCount - 1);
                    break;
                default:
                    MyDataGrid.CurrentPageIndex = 0;
                    break;
            }

            intCurrentPage = MyDataGrid.CurrentPageIndex;

            // Rebinding reruns the query stored in ViewState, so paging shows the last searched
            // results even if the filter controls have since changed.
            BindDataGrid();
        }

        protected void ddlCurrentPage_SelectedIndexChanged(Object sender, EventArgs e)
        {
            // The item value is the zero-based page index set up in ShowStats.
            int intIndex = int.Parse(ddlCurrentPage.SelectedItem.Value);
            // Ignores an index past the grid's current page count; the rebind below happens either
            // way.
            if (intIndex < MyDataGrid.PageCount)
            {
                MyDataGrid.CurrentPageIndex = intIndex;
            }
            BindDataGrid();
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Wires designer components before the base page initialises.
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
        }
        #endregion
        /// <summary>
        /// Renders the chosen report from the last searched rows straight into the response,
        /// replacing the page.
        /// </summary>
        protected void printButton_Click(object sender, System.EventArgs e)
        {
            // Refreshes pageData from the controls; the rows themselves come from the stored
            // query, not from pageData.
            getData();

            // An empty box keeps the report chosen in an earlier print.
            if (!ReportID.Text.Equals(""))
            {
                this.ViewState["ReportID"] = ReportID.Text;
            }
            // With no report ever chosen, the click writes nothing and the page renders as usual.
            if (this.ViewState["ReportID"] == null)
            {
                return;
            }

            // Reruns the stored query, so the report holds every matching row, not only the grid
            // page on screen.
            getTable();
            ReportManagerLib.Report myReport = new ReportManagerLib.Report();
            myReport.SetPageSize(38);
            string strTime = string.Empty;
            // Builds the date range caption: both dates give "begin～end"; with no begin date, the
            // end date, or today as yyyy-MM-dd, is followed by 止. A blank end date matches the
            // queries, which then stop at GetDate().
            if (!EndDate.Text.Equals(""))
            {
                strTime = EndDate.Text;
            }
            else
            {
                strTime = System.DateTime.Now.ToString("yyyy-MM-dd");
            }

            if (!BeginDate.Text.Equals(""))
            {
                strTime = BeginDate.Text + "～" + strTime;
            }
            else
            {
                strTime += "止";
            }
            // The company Logo path is prefixed with three "../" steps, which climbs from the
            // OfficeManagement/HumanResource/HumanInfo folder up to the web root.
            SystemCompany MyCompany = new SystemCompany();
            MyCompany.findAll();

            //打印

            Response.Write(myReport.ReportView(this.ViewState["ReportID"].ToString(), dt, "(DataTimeAmbit)=" + strTime + "|(CompanyLogo)=../../../" + MyCompany.fieldByName("Logo")));


            // Ends the response so the normal page markup is not sent after the report output.
            Response.End();
        }
        /// <summary>
        /// 查询
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnQuery_Click(object sender, EventArgs e)
        {
            // Must come first, because the department, post and name filters below are read from
            // pageData.
            this.getData();
            // Re-applied on each query, since the disabled state is set from code. For any type
            // other than "3", the kind is reset to "0" and the list is disabled; type "3" enables
            // it.
            if (!changeType.SelectedItem.Value.Equals("3"))
            {
                ChangeKindID.Text = "0";
                ChangeKindID.Attributes.Remove("disabled");
                ChangeKindID.Attributes.Add("disabled", "disabled"); ;
            }
            else
                ChangeKindID.Attributes.Remove("disabled");
            // Turns the selected change type into the number that chooses the query below.
            int changeTypeNum = COSystemLib.Base.PublicFuction.CStrToInt(changeType.SelectedItem.Value);
            string strSQL = string.Empty;
            string strSQL2 = string.Empty;
            // Each case picks a base SELECT whose WHERE clause is already open, then appends
            // filters that all start with "and". Any new filter must keep that form and go before
            // the closing ORDER BY.
            switch (changeTypeNum)
            {
                //入职
                case 1:
                    // Entry records: types 1 and 5, leaving out any such record for a user who has
                    // a later type 5 record, so each user shows only records not followed by a
                    // type 5 change. AssuranceFlag is 是 for a non-empty AssuranceInfo and 否 for
                    // empty or null.
                    strSQL = @"SELECT A.*,B.UserName,B1.DepartmentName,G.paramValueName As TypeName,B.IsDifficulty,C.AncestorName as NowDepartmentName,D.AncestorName as NewDepartmentName, 
e.paramValueName as NowPostName,f.paramValueName as NewPostName, 
C1.paramValueName as NowBusinessName,D1.paramValueName as NewBusinessName, 
E1.paramValueName as NowSalaryLevelName,F1.paramValueName as NewSalaryLevelName, 
CONVERT(VARCHAR(10),A.ForceDate,120) AS ForceDateTime, 
case when Len(b.AssuranceInfo)>0 then '是' when Len(b.AssuranceInfo)=0  then '否'  when b.AssuranceInfo is Null  then '否' end as AssuranceFlag, 
S.paramValueName as SexName,b.PostTitle 
 From HR_ChangeDetail A 
LEFT JOIN System_users B on A.UserID = B.UserID 
LEFT JOIN System_department C on A.NowDep = C.DepartmentID 
LEFT JOIN System_department D on A.NewDep = D.DepartmentID 
LEFT JOIN System_department B1 on B.DepartmentID = B1.DepartmentID 
Left Join System_ParamValue E on A.NowPost =e.ParamValue and e.ParamTypeId=30 
Left Join System_ParamValue F on A.NewPost =f.ParamValue and f.ParamTypeId=30 
Left Join System_ParamValue C1 on A.NowBusiness =C1.ParamValue and C1.ParamTypeId=10400501 
Left Join System_ParamValue D1 on A.NewBusiness =D1.ParamValue and D1.ParamTypeId=10400501 
Left Join System_ParamValue E1 on A.NowSalaryLevel =E1.ParamValue and E1.ParamTypeId=27 
Left Join System_ParamValue F1 on A.NewSalaryLevel =F1.ParamValue and F1.ParamTypeId=27 
Left Join System_ParamValue G on A.TypeID =G.ParamValue and G.ParamTypeId=10400507 
left join system_paramValue S on b.sex=S.paramValue and S.paramTypeId = 6 
  Where a.TypeId In(1,5) 
   And A.ID Not In (Select A.ID From HR_ChangeDetail A 
   Left Join HR_ChangeDetail B On A.UserID=B.UserID And B.TypeID=5 And A.ForceDate<B.ForceDate 
    Where A.TypeID In (1,5) And B.ID Is Not Null ) 
";

                    // SqlText doubles single quotes, so the typed date stays inside its quoted
                    // literal.
                    if (!BeginDate.Text.Equals(""))
                    {
                        strSQL = strSQL + "and a.ForceDate>='" + SqlText(BeginDate.Text) + "' \n";
                    }
                    if (!EndDate.Text.Equals(""))
                    {
                        strSQL = strSQL + "and a.ForceDate<='" + SqlText(EndDate.Text) + "' \n";
                    }
                    else
                    {
                        // Without an end date, records dated after now are left out.
                        strSQL = strSQL + "and a.ForceDate<=GetDate() \n";
                    }

                    if (!userType.SelectedValue.Equals("0") && !userType.SelectedValue.Equals(""))
                    {
                        // SqlIdList keeps only digits and commas, so the selected value can go
                        // into the IN list unquoted.
                        strSQL = strSQL + "and B.userType IN(" + SqlIdList(userType.SelectedValue) + ")\n";
                    }

                    //部门
                    if (!pageData.getValue("departmentId").Equals("0") && !pageData.getValue("departmentId").Equals(""))
                    {
                        // A value containing a comma (not at position 0) is treated as a list of
                        // exact departments; a single id also matches its descendants.
                        if (pageData.getValue("departmentId").IndexOf(",") > 0)
                        {
                            strSQL = strSQL + " and B1.DepartmentID IN (" + SqlIdList(pageData.getValue("departmentId")) + " )  \n";
                        }
                        else
                        {
                            // Matches the department id as a whole '|'-delimited segment of the
                            // ancestor path plus the department's own id. Example: if the built
                            // string is "|1|4|9|", choosing 4 or 9 matches and choosing 49 does
                            // not.
                            strSQL = strSQL + " and B1.AncestorID+Convert(varchar(20),B1.DepartmentID)+'|' Like '%|" + SqlIdList(pageData.getValue("departmentId")) + "|%' \n";
                        }
                    }
                    //岗位
                    if (!pageData.getValue("post").Equals(string.Empty) && !pageData.getValue("post").Equals("0"))
                    {
                        // Filters on the user's current post in System_users, not on the post
                        // stored in the change record.
                        strSQL = strSQL + " and b.post IN(" + SqlIdList(pageData.getValue("post")) + ")  ";
                    }
                    // Checked for null because it is read straight from the control rather than
                    // from pageData.
                    if (BusinessID != null && !BusinessID.Value.Equals("0") && !BusinessID.Value.Equals(""))
                    {
                        strSQL = strSQL + " And B.Business  IN(" + SqlIdList(BusinessID.Value) + ") \n";
                    }

                    if (!pageData.getValue("UserName").Equals(""))
                    {
                        // Substring match on the user name; SqlText keeps quotes in the name from
                        // ending the literal.
                        strSQL = strSQL + " and b.UserName like '%" + SqlText(pageData.getValue("UserName")) + "%'  ";
                    }
                //部门权限过滤
                    if (Session["ManageDepartmentsID"] != null && Session["ManageDepartmentsID"].ToString().Trim().Length > 0)
                    {
                        // The session value only switches this filter on; the rows are limited to
                        // changes whose NewDep appears in the logged-in user's department rights.
                        strSQL = strSQL + " And Exists(Select 1 From System_UserDepartmentRight DR Where DR.UserID=" + SystemUsers.UserID + " And DR.DepartmentID=A.NewDep ) \n";
                    }
                    // Groups rows by department order, then by effective date within each
                    // department.
                    strSQL = strSQL + " Order by B1.OrderStr,A.ForceDate  \n";
                    break; ;
                case 6:
                    // Type 5 records only, without the later-record exclusion used for entries;
                    // the filters are the same as in case 1.
                    strSQL = @"SELECT A.*,B.UserName,B1.DepartmentName,G.paramValueName As TypeName,B.IsDifficulty,C.AncestorName as NowDepartmentName,D.AncestorName as NewDepartmentName, 
e.paramValueName as NowPostName,f.paramValueName as NewPostName, 
C1.paramValueName as NowBusinessName,D1.paramValueName as NewBusinessName, 
E1.paramValueName as NowSalaryLevelName,F1.paramValueName as NewSalaryLevelName, 
CONVERT(VARCHAR(10),A.ForceDate,120) AS ForceDateTime, 
case when Len(b.AssuranceInfo)>0 then '是' when Len(b.AssuranceInfo)=0  then '否'  when b.AssuranceInfo is Null  then '否' end as AssuranceFlag, 
S.paramValueName as SexName,b.PostTitle 
 From HR_ChangeDetail A 
LEFT JOIN System_users B on A.UserID = B.UserID 
LEFT JOIN System_department C on A.NowDep = C.DepartmentID 
LEFT JOIN System_department D on A.NewDep = D.DepartmentID 
LEFT JOIN System_department B1 on B.DepartmentID = B1.DepartmentID 
Left Join System_ParamValue E on A.NowPost =e.ParamValue and e.ParamTypeId=30 
Left Join System_ParamValue F on A.NewPost =f.ParamValue and f.ParamTypeId=30 
Left Join System_ParamValue C1 on A.NowBusiness =C1.ParamValue and C1.ParamTypeId=10400501 
Left Join System_ParamValue D1 on A.NewBusiness =D1.ParamValue and D1.ParamTypeId=10400501 
Left Join System_ParamValue E1 on A.NowSalaryLevel =E1.ParamValue and E1.ParamTypeId=27 
Left Join System_ParamValue F1 on A.NewSalaryLevel =F1.ParamValue and F1.ParamTypeId=27 
Left Join System_ParamValue G on A.TypeID =G.ParamValue and G.ParamTypeId=10400507 
left join system_paramValue S on b.sex=S.paramValue and S.paramTypeId = 6 
  Where a.TypeId In(5) 
";

                    if (!BeginDate.Text.Equals(""))
                    {
                        strSQL = strSQL + "and a.ForceDate>='" + SqlText(BeginDate.Text) + "' \n";
                    }
                    if (!EndDate.Text.Equals(""))
                    {
                        strSQL = strSQL + "and a.ForceDate<='" + SqlText(EndDate.Text) + "' \n";
                    }
                    else
                    {
                        strSQL = strSQL + "and a.ForceDate<=GetDate() \n";
                    }

                    if (!userType.SelectedValue.Equals("0") && !userType.SelectedValue.Equals(""))
                    {
                        strSQL = strSQL + "and B.userType IN(" + SqlIdList(userType.SelectedValue) + ")\n";
                    }

                    //部门
                    if (!pageData.getValue("departmentId").Equals("0") && !pageData.getValue("departmentId").Equals(""))
                    {
                        if (pageData.getValue("departmentId").IndexOf(",") > 0)
                        {
                            strSQL = strSQL + " and B1.DepartmentID IN (" + SqlIdList(pageData.getValue("departmentId")) + " )  \n";
                        }
                        else
                        {
                            strSQL = strSQL + " and B1.AncestorID+Convert(varchar(20),B1.DepartmentID)+'|' Like '%|" + SqlIdList(pageData.getValue("departmentId")) + "|%' \n";
                        }
                    }
                    //岗位
                    if (!pageData.getValue("post").Equals(string.Empty) && !pageData.getValue("post").Equals("0"))
                    {
                        strSQL = strSQL + " and b.post IN(" + SqlIdList(pageData.getValue("post")) + ")  ";
                    }
                    if (BusinessID != null && !BusinessID.Value.Equals("0") && !BusinessID.Value.Equals(""))
                    {
                        strSQL = strSQL + " And B.Business  IN(" + SqlIdList(BusinessID.Value) + ") \n";
                    }

                    if (!pageData.getValue("UserName").Equals(""))
                    {
                        strSQL = strSQL + " and b.UserName like '%" + SqlText(pageData.getValue("UserName")) + "%'  ";
                    }
                    //部门权限过滤
                    if (Session["ManageDepartmentsID"] != null && Session["ManageDepartmentsID"].ToString().Trim().Length > 0)
                    {
                        // The department rights check again uses the target department NewDep.
                        strSQL = strSQL + " And Exists(Select 1 From System_UserDepartmentRight DR Where DR.UserID=" + SystemUsers.UserID + " And DR.DepartmentID=A.NewDep ) \n";
                    }
                    strSQL = strSQL + " Order by B1.OrderStr,A.ForceDate  \n";
                    break; ;

                //调离
                case 2:
                    //传空值过去

                    break;

                //内部调动
                case 3:
                    // Internal transfers: type 3 rows with a new department or post. TypeName adds
                    // the change kind in brackets when one maps, and each New* name falls back to
                    // the Now* name when nothing new was set, so an unchanged attribute shows its
                    // current value.
                    strSQL = @"SELECT A.*,B.UserName,B1.DepartmentName, case when gg.paramValueName is null then G.paramValueName else G.paramValueName + '(' + gg.paramValueName + ')' end As TypeName,B.IsDifficulty,
C.AncestorName as NowDepartmentName,D.AncestorName as NewDepartmentName, 
e.paramValueName as NowPostName,case when f.paramValueName is Null then e.paramValueName when f.paramValueName is Not Null then f.paramValueName end as NewPostName, 
C1.paramValueName as NowBusinessName,case when D1.paramValueName Is Null then C1.paramValueName when D1.paramValueName Is not Null then  D1.paramValueName end as NewBusinessName, 
E1.paramValueName as NowSalaryLevelName,case when F1.paramValueName is Null then E1.paramValueName when F1.paramValueName is Not Null then F1.paramValueName end as NewSalaryLevelName, 
CONVERT(VARCHAR(10),A.ForceDate,120) AS ForceDateTime, 
S.paramValueName as SexName,b.PostTitle 
 From HR_ChangeDetail A 
LEFT JOIN System_users B on A.UserID = B.UserID 
LEFT JOIN System_department C on A.NowDep = C.DepartmentID 
LEFT JOIN System_department D on A.NewDep = D.DepartmentID 
LEFT JOIN System_department B1 on B.DepartmentID = B1.DepartmentID 
Left Join System_ParamValue E on A.NowPost =e.ParamValue and e.ParamTypeId=30 
Left Join System_ParamValue F on A.NewPost =f.ParamValue and f.ParamTypeId=30 
Left Join System_ParamValue C1 on A.NowBusiness =C1.ParamValue and C1.ParamTypeId=10400501 
Left Join System_ParamValue D1 on A.NewBusiness =D1.ParamValue and D1.ParamTypeId=10400501 
Left Join System_ParamValue E1 on A.NowSalaryLevel =E1.ParamValue and E1.ParamTypeId=27 
Left Join System_ParamValue F1 on A.NewSalaryLevel =F1.ParamValue and F1.ParamTypeId=27 
Left Join System_ParamValue G on A.TypeID =G.ParamValue and G.ParamTypeId=10400507 
left join system_paramValue S on b.sex=S.paramValue and S.paramTypeId = 6 
left join system_paramValue gg on a.ChangeKindID=gg.paramValue and gg.paramTypeId = 10400514 
 where a.TypeId=3 And (A.NewDep Is Not Null Or A.NewPost Is Not Null ) 
";
                    // "0" means every kind, which is also what the disabled list is reset to for
                    // other types.
                    if (!ChangeKindID.SelectedItem.Value.Equals("0"))
                    {
                        // Compared as a quoted string, with quotes doubled by SqlText.
                        strSQL = strSQL + "and a.ChangeKindID='" + SqlText(ChangeKindID.SelectedItem.Value) + "' \n";
                    }


                    if (!BeginDate.Text.Equals(""))
                    {
                        strSQL = strSQL + "and a.ForceDate>='" + SqlText(BeginDate.Text) + "' \n";
                    }
                    if (!EndDate.Text.Equals(""))
                    {
                        strSQL = strSQL + "and a.ForceDate<='" + SqlText(EndDate.Text) + "' \n";
                    }
                    else
                    {
                        strSQL = strSQL + "and a.ForceDate<=GetDate() \n";
                    }

                    //部门
                    if (!pageData.getValue("departmentId").Equals("0") && !pageData.getValue("departmentId").Equals(""))
                    {
                        if (pageData.getValue("departmentId").IndexOf(",") > 0)
                        {
                            strSQL = strSQL + " and B1.DepartmentID IN (" + SqlIdList(pageData.getValue("departmentId")) + " )  \n";
                        }
                        else
                        {
                            strSQL = strSQL + " and B1.AncestorID+Convert(varchar(20),B1.DepartmentID)+'|' Like '%|" + SqlIdList(pageData.getValue("departmentId")) + "|%' \n";
                        }
                    }
                    //岗位
                    if (!pageData.getValue("post").Equals(string.Empty) && !pageData.getValue("post").Equals("0"))
                    {
                        strSQL = strSQL + " and b.post IN(" + SqlIdList(pageData.getValue("post")) + ")  ";
                    }
                    if (BusinessID != null && !BusinessID.Value.Equals("0") && !BusinessID.Value.Equals(""))
                    {
                        strSQL = strSQL + " And B.Business  IN(" + SqlIdList(BusinessID.Value) + ") \n";
                    }

                    if (!pageData.getValue("UserName").Equals(""))
                    {
                        strSQL = strSQL + " and b.UserName like '%" + SqlText(pageData.getValue("UserName")) + "%'  ";
                    }

                    if (!userType.SelectedValue.Equals("0") && !userType.SelectedValue.Equals(""))
                    {
                        strSQL = strSQL + "and B.userType IN(" + SqlIdList(userType.SelectedValue) + ")\n";
                    }
                    //部门权限过滤
                    if (Session["ManageDepartmentsID"] != null && Session["ManageDepartmentsID"].ToString().Trim().Length > 0)
                    {
                        // A transfer is visible when either its source (NowDep) or its target
                        // (NewDep) is in the user's rights; the UNION of the two ID sets covers
                        // moves into and out of managed departments.
                        strSQL = strSQL + " And Exists(\n" +
                                            "Select 1 From (Select A1.ID From HR_ChangeDetail A1 Where Exists(Select 1 From System_UserDepartmentRight DR Where DR.UserID=" + SystemUsers.UserID + " And DR.DepartmentID=A1.NewDep ) \n" +
                                            "Union \n" +
                                            "Select A2.ID From HR_ChangeDetail A2 Where Exists(Select 1 From System_UserDepartmentRight DR Where DR.UserID=" + SystemUsers.UserID + " And DR.DepartmentID=A2.NowDep ) \n" +
                                            ") AA Where AA.ID=A.ID )\n";
                    }

                    strSQL = strSQL + " Order by B1.OrderStr,A.ForceDate  \n";
                    break; ;

                //转正
                case 4:
                    // Regularisation records, type 4. WorkAge is 试用 when UserStatus is 1;
                    // otherwise it is bucketed by DATEDIFF in years from WorkDate, which counts
                    // calendar year boundaries, so a WorkDate in December of last year already
                    // counts as 1. AssuranceInfo shows 有 only for the exact values '1' or '1,2'.
                    strSQL = @"SELECT A.*,B.UserName,B1.DepartmentName,G.paramValueName As TypeName,B.IsDifficulty,C.AncestorName as NowDepartmentName,D.AncestorName as NewDepartmentName, 
e.paramValueName as NowPostName,f.paramValueName as NewPostName, 
C1.paramValueName as NowBusinessName,D1.paramValueName as NewBusinessName, 
E1.paramValueName as NowSalaryLevelName,F1.paramValueName as NewSalaryLevelName, 
CONVERT(VARCHAR(10),A.ForceDate,120) AS ForceDateTime, 
CONVERT(VARCHAR(10),b.WorkDate,120) AS WorkDate, 
case when a.UserStatus=1 then '试用' when dateDiff(yy,b.workdate,getdate())<1 then '一年内' 
when dateDiff(yy,b.workdate,getdate())>=1 and dateDiff(yy,b.workdate,getdate())<=3 then '1-3年' 
when dateDiff(yy,b.workdate,getdate())>3 then '3年以上' end as WorkAge, 
case when b.assuranceInfo='1' or b.assuranceInfo='1,2' then '有' else '无' end as AssuranceInfo, 
convert(varchar(10),a.salaryEndDate,120) as SalaryEndDateTime,
S.paramValueName as SexName,b.PostTitle 
 From HR_ChangeDetail A 
LEFT JOIN System_users B on A.UserID = B.UserID 
LEFT JOIN System_department C on A.NowDep = C.DepartmentID 
LEFT JOIN System_department D on A.NewDep = D.DepartmentID 
LEFT JOIN System_department B1 on B.DepartmentID = B1.DepartmentID 
Left Join System_ParamValue E on A.NowPost =e.ParamValue and e.ParamTypeId=30 
Left Join System_ParamValue F on A.NewPost =f.ParamValue and f.ParamTypeId=30 
Left Join System_ParamValue C1 on A.NowBusiness =C1.ParamValue and C1.ParamTypeId=10400501 
Left Join System_ParamValue D1 on A.NewBusiness =D1.ParamValue and D1.ParamTypeId=10400501 
Left Join System_ParamValue E1 on A.NowSalaryLevel =E1.ParamValue and E1.ParamTypeId=27 
Left Join System_ParamValue F1 on A.NewSalaryLevel =F1.ParamValue and F1.ParamTypeId=27 
Left Join System_ParamValue G on A.TypeID =G.ParamValue and G.ParamTypeId=10400507 
left join system_paramValue S on b.sex=S.paramValue and S.paramTypeId = 6 
where a.TypeId=4 
";

                    if (!BeginDate.Text.Equals(""))
                    {
                        strSQL = strSQL + "and a.ForceDate>='" + SqlText(BeginDate.Text) + "' \n";
                    }
                    if (!EndDate.Text.Equals(""))
                    {
                        strSQL = strSQL + "and a.ForceDate<='" + SqlText(EndDate.Text) + "' \n";
                    }
                    else
                    {
                        strSQL = strSQL + "and a.ForceDate<=GetDate() \n";
                    }

                    //部门
                    if (!pageData.getValue("departmentId").Equals("0") && !pageData.getValue("departmentId").Equals(""))
                    {
                        if (pageData.getValue("departmentId").IndexOf(",") > 0)
                        {
                            strSQL = strSQL + " and B1.DepartmentID IN (" + SqlIdList(pageData.getValue("departmentId")) + " )  \n";
                        }
                        else
                        {
                            strSQL = strSQL + " and B1.AncestorID+Convert(varchar(20),B1.DepartmentID)+'|' Like '%|" + SqlIdList(pageData.getValue("departmentId")) + "|%' \n";
                        }
                    }
                    //岗位
                    if (!pageData.getValue("post").Equals(string.Empty) && !pageData.getValue("post").Equals("0"))
                    {
                        strSQL = strSQL + " and b.post IN(" + SqlIdList(pageData.getValue("post")) + ")  ";
                    }
                    if (BusinessID != null && !BusinessID.Value.Equals("0") && !BusinessID.Value.Equals(""))
                    {
                        strSQL = strSQL + " And B.Business  IN(" + SqlIdList(BusinessID.Value) + ") \n";
                    }

                    if (!pageData.getValue("UserName").Equals(""))
                    {
                        strSQL = strSQL + " and b.UserName like '%" + SqlText(pageData.getValue("UserName")) + "%'  ";
                    }

                    if (!userType.SelectedValue.Equals("0") && !userType.SelectedValue.Equals(""))
                    {
                        strSQL = strSQL + "and B.userType IN(" + SqlIdList(userType.SelectedValue) + ")\n";
                    }

                    //部门权限过滤
                    if (Session["ManageDepartmentsID"] != null && Session["ManageDepartmentsID"].ToString().Trim().Length > 0)
                    {
                        // Unlike the other branches, the rights check uses only the current
                        // department NowDep.
                        strSQL = strSQL + " And Exists(Select 1 From System_UserDepartmentRight DR Where DR.UserID=" + SystemUsers.UserID + " And DR.DepartmentID=A.NowDep ) \n";
                    }

                    strSQL = strSQL + " Order by B1.OrderStr,A.ForceDate  \n";
                    break; ;

                //升迁实验包括  加薪
                case 5:
                    // Promotions and raises: type 2 or 3 rows with a positive new salary level or
                    // new business, where IsNull treats a missing value as 0. New business and
                    // salary names fall back to the current ones, IsBond shows 需 only when
                    // IsCancleWorkNo is '1', and PostName is the user's present post.
                    strSQL = @"SELECT A.*,B.UserName,B1.DepartmentName,B2.paramValueName As PostName,G.paramValueName As TypeName,B.IsDifficulty,C.AncestorName as NowDepartmentName,D.AncestorName as NewDepartmentName, 
e.paramValueName as NowPostName,f.paramValueName as NewPostName, 
C1.paramValueName as NowBusinessName,case when D1.paramValueName Is Null Then C1.paramValueName When D1.paramValueName Is Not Null then   D1.paramValueName end  as NewBusinessName, 
E1.paramValueName as NowSalaryLevelName,case when F1.paramValueName Is Null Then E1.paramValueName When F1.paramValueName Is Not Null then  F1.paramValueName  End  as NewSalaryLevelName, 
CONVERT(VARCHAR(10),A.ForceDate,120) AS ForceDateTime,CONVERT(VARCHAR(10),B.WorkDate,120) AS WorkDate, 
case when a.IsCancleWorkNo = '1' then '需' when a.IsCancleWorkNo = '0'  then ''  when a.IsCancleWorkNo = ''  then '' 
when a.IsCancleWorkNo is null then ''  end as IsBond, 
S.paramValueName as SexName,b.PostTitle  
 From HR_ChangeDetail A 
LEFT JOIN System_users B on A.UserID = B.UserID 
LEFT JOIN System_department C on A.NowDep = C.DepartmentID 
LEFT JOIN System_department D on A.NewDep = D.DepartmentID 
LEFT JOIN System_department B1 on B.DepartmentID = B1.DepartmentID 
left join system_paramValue B2 on b.Post=B2.paramValue and B2.paramTypeId =30 
Left Join System_ParamValue E on A.NowPost =e.ParamValue and e.ParamTypeId=30 
Left Join System_ParamValue F on A.NewPost =f.ParamValue and f.ParamTypeId=30 
Left Join System_ParamValue C1 on A.NowBusiness =C1.ParamValue and C1.ParamTypeId=10400501 
Left Join System_ParamValue D1 on A.NewBusiness =D1.ParamValue and D1.ParamTypeId=10400501 
Left Join System_ParamValue E1 on A.NowSalaryLevel =E1.ParamValue and E1.ParamTypeId=27 
Left Join System_ParamValue F1 on A.NewSalaryLevel =F1.ParamValue and F1.ParamTypeId=27 
Left Join System_ParamValue G on A.TypeID =G.ParamValue and G.ParamTypeId=10400507 
left join system_paramValue S on b.sex=S.paramValue and S.paramTypeId = 6 
where a.TypeId IN(2,3) 
And (IsNull(a.NewSalaryLevel,0)>0  OR IsNull(a.NewBusiness,0)>0 )  
";

                    if (!BeginDate.Text.Equals(""))
                    {
                        strSQL = strSQL + "and a.ForceDate>='" + SqlText(BeginDate.Text) + "' \n";
                    }
                    if (!EndDate.Text.Equals(""))
                    {
                        strSQL = strSQL + "and a.ForceDate<='" + SqlText(EndDate.Text) + "' \n";
                    }
                    else
                    {
                        strSQL = strSQL + "and a.ForceDate<=GetDate() \n";
                    }

                    //部门
                    if (!pageData.getValue("departmentId").Equals("0") && !pageData.getValue("departmentId").Equals(""))
                    {
                        if (pageData.getValue("departmentId").IndexOf(",") > 0)
                        {
                            strSQL = strSQL + " and B1.DepartmentID IN (" + SqlIdList(pageData.getValue("departmentId")) + " )  \n";
                        }
                        else
                        {
                            strSQL = strSQL + " and B1.AncestorID+Convert(varchar(20),B1.DepartmentID)+'|' Like '%|" + SqlIdList(pageData.getValue("departmentId")) + "|%' \n";
                        }
                    }
                    //岗位
                    if (!pageData.getValue("post").Equals(string.Empty) && !pageData.getValue("post").Equals("0"))
                    {
                        strSQL = strSQL + " and b.post IN(" + SqlIdList(pageData.getValue("post")) + ")  ";
                    }
                    if (BusinessID != null && !BusinessID.Value.Equals("0") && !BusinessID.Value.Equals(""))
                    {
                        strSQL = strSQL + " And B.Business  IN(" + SqlIdList(BusinessID.Value) + ") \n";
                    }

                    if (!pageData.getValue("UserName").Equals(""))
                    {
                        strSQL = strSQL + " and b.UserName like '%" + SqlText(pageData.getValue("UserName")) + "%'  ";
                    }

                    if (!userType.SelectedValue.Equals("0") && !userType.SelectedValue.Equals(""))
                    {
                        strSQL = strSQL + "and B.userType IN(" + SqlIdList(userType.SelectedValue) + ")\n";
                    }
                    //部门权限过滤
                    if (Session["ManageDepartmentsID"] != null && Session["ManageDepartmentsID"].ToString().Trim().Length > 0)
                    {
                        // Visible when either the source or the target department is in the user's
                        // rights, as in case 3.
                        strSQL = strSQL + " And Exists(\n" +
                                            "Select 1 From (Select A1.ID From HR_ChangeDetail A1 Where Exists(Select 1 From System_UserDepartmentRight DR Where DR.UserID=" + SystemUsers.UserID + " And DR.DepartmentID=A1.NewDep ) \n" +
                                            "Union \n" +
                                            "Select A2.ID From HR_ChangeDetail A2 Where Exists(Select 1 From System_UserDepartmentRight DR Where DR.UserID=" + SystemUsers.UserID + " And DR.DepartmentID=A2.NowDep ) \n" +
                                            ") AA Where AA.ID=A.ID )\n";
                    }
                    // Same ordering as the other branches: department order, then effective date.
                    strSQL = strSQL + " Order by B1.OrderStr,A.ForceDate  \n";
                    break; ;

                // Unlisted types leave strSQL empty.
                default:
                    break;
            }

            // Stored so that paging, page jumps and printing rerun exactly this query on later
            // postbacks.
            this.ViewState["sql"] = strSQL;
            BindDataGrid();
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' SQL literal, e.g. O'Neil
        /// becomes O''Neil; null gives an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Strips every character except digits and commas, e.g. "12, 7a" becomes "12,7"; null
        /// gives an empty string.
        /// </summary>
        private static string SqlIdList(string value)
        {
            return value == null ? string.Empty : Regex.Replace(value, "[^0-9,]", "");
        }

    }
}
