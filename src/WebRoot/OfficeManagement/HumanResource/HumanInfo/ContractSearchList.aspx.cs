/*
 * Contract search page: on first load it fills the filter lists, binds the report list and turns
 * the form fields into a SQL condition fragment kept in ViewState["sql"]. Every later action reads
 * that stored fragment, not the live fields. BindDataGrid passes it to findContract and pages the
 * result, the paging links and page dropdown move CurrentPageIndex and rebind, and printButton
 * sends the same rows to a chosen report. Only btnQuery rebuilds the fragment, so edited fields
 * have no effect until it is clicked. ViewState["action"] picks between the plain search and
 * "Wake" mode, which puts a fixed contract subquery in front of the user's filters.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Services;

using COSystemLib.Base;
using COSystemLib.Business;
using System.Text;

using HumanResourceLib.HumanInfo;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public class ContractSearchList : BasePage
	{
        protected System.Web.UI.WebControls.TextBox ContractID;
        protected System.Web.UI.WebControls.Label flowBeginDateLab;
        protected System.Web.UI.WebControls.Repeater MyRepeater;
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.Button btnQuery;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnBack;
        protected System.Web.UI.HtmlControls.HtmlInputText txtNewDepartmentName;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidDepartmentID;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.TextBox userName;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidUserID;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.DropDownList post;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.CheckBoxList isDifficulty;
        protected System.Web.UI.WebControls.DropDownList userType;
        protected System.Web.UI.WebControls.TextBox BeginDate;
        protected System.Web.UI.WebControls.TextBox EndDate;
        protected System.Web.UI.WebControls.TextBox BegBeginDate;
        protected System.Web.UI.WebControls.TextBox BegEndDate;
        protected System.Web.UI.WebControls.TextBox EndBeginDate;
        protected System.Web.UI.WebControls.TextBox EndEndDate;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox IsNoEnd;
        protected System.Web.UI.WebControls.CheckBoxList IsStatus;
        protected System.Web.UI.WebControls.TextBox ReportID;
        protected System.Web.UI.WebControls.LinkButton printButton;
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
        /// Mirror of MyDataGrid.CurrentPageIndex, zero-based; ShowStats adds one when displaying
        /// it.
        /// </summary>
        protected int intCurrentPage = 0;
        //报表
        ReportManagerLib.Report rt = new ReportManagerLib.Report();
        //人力资源
        Contract ct = new Contract();

		protected void Page_Load(object sender, System.EventArgs e)
		{
            // Runs on every request, postbacks included, so the DepartmentTree AjaxPro methods
            // stay callable from the page's script.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.SystemManager.system.DepartmentTree));//注册AjaxPro
			if (!IsPostBack) 
			{
                // Stored as "" rather than null when the query string lacks it, because clearData
                // and SetCondition call ToString on it; ViewState keeps it for later postbacks.
                this.ViewState["action"] = Request.QueryString["action"] != null ? Request.QueryString["action"] : "";

                // Order matters: clearData needs the action stored above, and SetCondition reads
                // the IsStatus selections that clearData makes.
                clearData();
				initPage();
                SetCondition();

                // The grid is bound only when some filter exists; since clearData preselects the
                // first status, a first load normally yields a status clause and so binds.
                if (this.ViewState["sql"] != null && !this.ViewState["sql"].ToString().Equals(""))
                {
                    BindDataGrid();
                }
            }
		}

        #region 附加方法

        /// <summary>
        /// Each clause starts with "And" and uses the aliases A, B and D, so the fragment only
        /// works after a condition in a query that defines those aliases. A clause is added only
        /// when its field is filled in, so an empty form gives an empty string, except in Wake
        /// mode.
        /// </summary>
        private void SetCondition() 
        {
            //人员信息
            string sSql = "";

            //查询条件

            if (!hidUserID.Value.Equals(string.Empty))
            {
                // A picked user ID list takes precedence; the typed name is used only when no ID
                // is held.
                sSql += " And A.UserID IN (" + COSystemLib.Base.PublicFuction.CStrToSqlStr(hidUserID.Value) + ") \n"; 
            }
            else 
            {
                if (!userName.Text.Equals(""))
                {
                    // Doubling single quotes keeps the typed name inside the SQL string literal;
                    // the match is a substring match on B.UserName.
                    sSql += " And B.UserName like ('%" + userName.Text.Replace("'", "''") + "%')";
                }
            }

            //签订日期
            if (!BeginDate.Text.Equals(""))
            {
                // DATEDIFF(day, SignDate, entered) is at most 0 when the sign date is on or after
                // the entered date: a sign date 9 days later gives -9 and is kept. This is the
                // lower bound.
                sSql += " And  DATEDIFF(day,A.SignDate,'" + BeginDate.Text.Replace("'", "''") + "')<=0 "; 
            }
            // Upper bound: the difference must be 0 or more, so the sign date falls on or before
            // the entered date. Both bounds are inclusive.
            if (!EndDate.Text.Equals(""))
            {
                sSql += " And DATEDIFF(day,A.SignDate,'" + EndDate.Text.Replace("'", "''") + "')>=0"; 
            }
            //合同起始日期
            if (!BegBeginDate.Text.Equals(""))
            {
                // The same pair of inclusive bounds applied to the contract start date, and below
                // to the contract end date.
                sSql += " And  DATEDIFF(day,A.BeginDate,'" + BegBeginDate.Text.Replace("'", "''") + "')<=0 "; 
            }
            if (!BegEndDate.Text.Equals(""))
            {
                sSql += " And DATEDIFF(day,A.BeginDate,'" + BegEndDate.Text.Replace("'", "''") + "')>=0"; 
            }
            //合同终止日期
            if (!EndBeginDate.Text.Equals(""))
            {
                sSql += " And  DATEDIFF(day,A.EndDate,'" + EndBeginDate.Text.Replace("'", "''") + "')<=0 "; 
            }
            if (!EndEndDate.Text.Equals(""))
            {
                sSql += " And DATEDIFF(day,A.EndDate,'" + EndEndDate.Text.Replace("'", "''") + "')>=0"; 
            }
            
            //选用部门
            if (!hidDepartmentID.Value.Equals("") && !hidDepartmentID.Value.Equals("0"))
            {
				// A comma after the first character means several departments, matched exactly. A
				// single ID, such as "5", is matched through the ancestor path instead, so '%|5|%'
				// also takes every department under department 5.
				if (hidDepartmentID.Value.IndexOf(",") > 0)
				{
					sSql += " and D.DepartmentID IN (" + ToIdList(hidDepartmentID.Value) + " )  \n";
				}
				else
				{
					// Appending the department's own ID and '|' to AncestorID puts the department
					// itself into the searched path, so it matches as well as its descendants.
					sSql += " and D.AncestorID+Convert(varchar(20),D.DepartmentID)+'|' Like '%|" + hidDepartmentID.Value.Replace("'","") + "|%' \n";
				}
            }

            //员工职务
            if (!post.SelectedValue.Equals("") && !post.SelectedValue.Equals("0"))
            {
                // "0" and an empty value both mean no filter; ToIdList keeps only digits and
                // commas from the selected value.
                sSql += " and B.post in (" + ToIdList(post.SelectedValue) + ") \n";
            }
            //员工类别
            if (!userType.SelectedValue.Equals("") && !userType.SelectedValue.Equals("0"))
            {
                sSql += " and B.userType in (" + ToIdList(userType.SelectedValue) + ") \n";
            }
            //员工分类
            string catagoryIDList="";
            // Collects the values of all ticked categories into a comma list, for example "1,3,"
            // before the trailing comma is cut off below.
            for (int i = 0; i < isDifficulty.Items.Count; i++)
            {
                if (isDifficulty.Items[i].Selected)
                {
                    catagoryIDList = catagoryIDList + ToIdList(isDifficulty.Items[i].Value) + ",";
                }
            }
            if (!catagoryIDList.Equals(""))
            {
                // The loop always leaves one trailing comma, which is removed here before the IN
                // clause is built.
                catagoryIDList = catagoryIDList.Substring(0, catagoryIDList.Length - 1);
                sSql += " and B.isDifficulty in(" + catagoryIDList + ") \n";
            }

            //合同状态
            string strIDList = "";
            for (int i = 0; i < IsStatus.Items.Count; i++)
            {
                if (IsStatus.Items[i].Selected)
                {
                    strIDList = strIDList + ToIdList(IsStatus.Items[i].Value) + ",";
                }
            }
            // Same trailing-comma trim as for categories; the clause is added only when at least
            // one status is ticked.
            strIDList = strIDList.Length > 0 ? strIDList.Substring(0, strIDList.Length - 1) : "";
            if (strIDList.Length > 0)
            {
                sSql += " And A.Status IN(" + strIDList + ") \n";
            }

            //是否无合同终止
            if (IsNoEnd.Checked)
            {
                // A null end date counts as year 1900, so this keeps contracts with no end date or
                // with an end date in year 1900 or 9999.
                sSql += " And Year(IsNull(A.EndDate,'1900-01-01')) IN(1900,9999)  \n";
            }

            //未复职 和 即将到期
            switch (this.ViewState["action"].ToString())
            {
                case "Wake"://未复职
                    
                    // Keeps only each user's latest contract, excludes isDifficulty 3, and
                    // excludes users whose latest type-5 change record has no contract signed on
                    // or after its ForceDate. It then restricts to status-1 contracts ending this
                    // week (@TimeType '1'), this month ('2'), within @BeForeDays days (null or
                    // '0'), or already past their end date, plus any status-2 contract. The batch
                    // that runs this text must supply @TimeType and @BeForeDays. The user's own
                    // filters follow the prefix.
                    this.ViewState["sql"]= " And A.ID IN(Select Max(ID) From HR_Contract Group By UserID) And B.isDifficulty  not in (3)  \n" +
                        "                       --复职并且未签合同 \n" +
                        "And A.UserID Not IN ( \n" +
                        "--复职之后签订合同\n" +
                        "	Select A.UserID from (Select UserID,Max(ID) As ID from HR_ChangeDetail Where TypeID=5 Group By UserID)A \n" +
                        "	Where A.UserID Not IN(\n" +
                        "		Select A.UserID from (Select UserID,Max(ID) As ID from HR_ChangeDetail Where TypeID=5 Group By UserID) A\n" +
                        "		Left Join HR_ChangeDetail B On A.ID=B.ID\n" +
                        "		Left Join HR_Contract C On A.UserID=C.UserID\n" +
                        "		Where B.ForceDate<= C.SignDate\n" +
                        "	)\n" +
                        ") \n" +
                        " And A.ID IN(\n" +
                        "                    Select ID FROM HR_Contract  \n"+
                        "	Where Status IN(1) And DATEDIFF(week,GetDate(),EndDate)=0 And @TimeType='1'  \n"+
                        "	UNION \n"+
                        "	Select ID FROM HR_Contract \n"+
                        "	Where Status IN(1) And DATEDIFF(month,GetDate(),EndDate)=0 And @TimeType='2' \n"+
                        "	UNION\n"+
                        "	Select ID FROM HR_Contract \n"+
                        "	Where Status IN(1) And DATEDIFF(day,GetDate(),EndDate) BETWEEN 0 And  IsNull(@BeForeDays,0) And IsNull(@TimeType,0)='0' \n" +
                        "	UNION\n" +
                        "	Select ID FROM HR_Contract \n" +
                        "	Where Status IN(1) And DATEDIFF(d,GetDate(),EndDate)<0 --过期\n"+
                        "UNION\n" +
                        "	Select ID FROM HR_Contract Where Status IN(2)  \n"+
                        ")\n" + sSql;
                    break;
                default:
                    // In any other mode, including the default "", the stored condition is just
                    // the user's filters.
                    this.ViewState["sql"] = sSql;//查询条件
                    break;
            }
        }

        //只保留数字和逗号
        private static string ToIdList(string sValue)
        {
            // Drops every character other than digits and commas, for example "12, 3a" becomes
            // "12,3"; empty input gives an empty string.
            StringBuilder sb = new StringBuilder();
            foreach (char c in sValue)
            {
                if ((c >= '0' && c <= '9') || c == ',')
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }

        //初始化职务、员工类别、合同状态
        protected override void clearData()
        {
            // The lists have to be filled here, before Items[0] of IsStatus is selected below.
            new COSystemLib.BindData("10405009", this.userType, 1, "");//员工类别  
            new COSystemLib.BindData("30", this.post, 1, "");//员工职务
            new COSystemLib.BindData("10400505", this.IsStatus, 1, "");//初始化合同状态

			//默认有效
            this.IsStatus.Items[0].Selected = true;

            //未复职 默认使用的合同
            if (this.ViewState["action"].ToString() == "Wake")
            {
                // In Wake mode every status is ticked, so the status clause lists all of them
                // rather than only the first.
                for (int i = 0; i < this.IsStatus.Items.Count; i++)
                {
                    this.IsStatus.Items[i].Selected = true;
                }
            }
        }

        //初始化报表列表
		private void initPage()
        {
            // The returned report definitions fill MyRepeater; printButton later uses the report
            // ID chosen from this list.
            DataTable dt = rt.findDefinitionList("10400528");
            this.MyRepeater.DataSource = dt;
            this.MyRepeater.DataBind();

            // Without an UrlReferrer query value the page is treated as opened from the main menu,
            // so there is nothing to go back to.
            if (Request.QueryString["UrlReferrer"] == null)//由主菜单点击过来 则隐藏返回按钮
            {
                this.btnBack.Visible = false;
            }
		}

        public void DataOperate(object source, DataGridCommandEventArgs e)
        {
        }

        //绑定数据
        private void BindDataGrid()
        {
            // Uses the fragment stored by the last SetCondition, so paging keeps the last applied
            // search even if the fields were edited since.
            string strCondition = this.ViewState["sql"].ToString();//查询条件

            DataTable dt = ct.findContract(strCondition);
            if (dt != null)
            {
                int rowNum = dt.Rows.Count;
                MyDataGrid.DataSource = dt;

                //当点击查看时  该页具体数据被删时 页数回退一页
                int pagenum = 0;
                // Rounds the page count up: 45 rows at page size 20 give 2 full pages plus 1, so 3
                // pages.
                if (rowNum % MyDataGrid.PageSize == 0)
                    pagenum = rowNum / MyDataGrid.PageSize;
                else
                    pagenum = rowNum / MyDataGrid.PageSize + 1;

                // With 3 pages and index 3 the index drops to 2; with no rows it becomes 0. This
                // keeps the index inside the new page range before DataBind.
                if (MyDataGrid.CurrentPageIndex >= pagenum)
                    MyDataGrid.CurrentPageIndex = pagenum == 0 ? 0 : pagenum - 1;

                MyDataGrid.DataBind();
                lblRecNum.Text = rowNum.ToString();
                ShowStats();
            }
        }

        private void ShowStats()
        {
            // Reads the index after DataBind, so any clamp done in BindDataGrid is reflected in
            // the labels.
            intCurrentPage = MyDataGrid.CurrentPageIndex;
            lblCurrentPage.Text = System.Convert.ToString(intCurrentPage + 1);
            lblTotalPage.Text = MyDataGrid.PageCount.ToString();
            ddlCurrentPage.Items.Clear();

            // Item text is one-based and the value zero-based: 3 pages give "1","2","3" with
            // values "0","1","2", which ddlCurrentPage_SelectedIndexChanged parses back.
            for (int i = 0; i < MyDataGrid.PageCount; i++)
                ddlCurrentPage.Items.Add(new ListItem(System.Convert.ToString(i + 1), i.ToString()));

            ddlCurrentPage.SelectedIndex = intCurrentPage;
            if (MyDataGrid.PageCount > 1)
            {
                // The last page is checked first, so with several pages the last page shows only
                // First and Previous and the first page shows only Next and Last.
                if (MyDataGrid.CurrentPageIndex == MyDataGrid.PageCount - 1)
                {
                    lnkFirst.Visible = true;
                    lnkPrevious.Visible = true;
                    lnkNext.Visible = false;
                    lnkLast.Visible = false;
                }
                else if (MyDataGrid.CurrentPageIndex == 0)
                {
                    lnkFirst.Visible = false;
                    lnkPrevious.Visible = false;
                    lnkNext.Visible = true;
                    lnkLast.Visible = true;
                }
                else
                {
                    lnkFirst.Visible = true;
                    lnkPrevious.Visible = true;
                    lnkNext.Visible = true;
                    lnkLast.Visible = true;
                }
            }
            else
            {
                // A single page, or none, hides all four links.
                lnkNext.Visible = false;
                lnkLast.Visible = false;
                lnkFirst.Visible = false;
                lnkPrevious.Visible = false;
            }
        }

        protected void Link_Click(object sender, EventArgs e)
        {
            string strArgu;
            // The CommandArgument set on each link decides the move; any value other than Next,
            // Previous or Last, such as First, goes to page 0.
            strArgu = ((LinkButton)sender).CommandArgument;
            switch (strArgu)
            {
                case "Next":
                    {
                        // Next and Previous change the index only when it stays within 0 to
                        // PageCount - 1.
                        if (MyDataGrid.CurrentPageIndex < (MyDataGrid.PageCount - 1))
                            MyDataGrid.CurrentPageIndex = MyDataGrid.CurrentPageIndex + 1;
                        break;
                    }
                case "Previous":
                    {
                        if (MyDataGrid.CurrentPageIndex > 0)
                            MyDataGrid.CurrentPageIndex = MyDataGrid.CurrentPageIndex - 1;
                        break;
                    }
                case "Last":
                    {
                        MyDataGrid.CurrentPageIndex = (MyDataGrid.PageCount - 1);
                        break;
                    }
                default:
                    {
                        MyDataGrid.CurrentPageIndex = 0;
                        break;
                    }
            }
            intCurrentPage = MyDataGrid.CurrentPageIndex;
            // Rebinds from the stored condition; BindDataGrid pulls the index back into range if
            // the row count has shrunk.
            BindDataGrid();
        }

        protected void ddlCurrentPage_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The item value is the zero-based page index written by ShowStats; an index not below
            // PageCount is ignored.
            intCurrentPage = int.Parse(ddlCurrentPage.SelectedItem.Value);
            if (intCurrentPage < MyDataGrid.PageCount)
            {
                MyDataGrid.CurrentPageIndex = intCurrentPage;
            }
            BindDataGrid();
        }

        #endregion

        #region Web 窗体设计器生成的代码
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

        protected void btnQuery_Click(object sender, EventArgs e)
        {
            // The only place after the first load where the condition is rebuilt from the form; it
            // must run before BindDataGrid reads ViewState["sql"].
            SetCondition();
            BindDataGrid();
        }

        /// <summary>
        /// 按当前查询条件输出报表
        /// </summary>
        protected void printButton_Click(object sender, EventArgs e)
        {
            if (!ReportID.Text.Equals(""))
            {
                // The report ID is kept in ViewState, so a later click with an empty box reuses
                // the last one; with none ever given, nothing is printed.
                this.ViewState["ReportID"] = ReportID.Text;
            }
            if (this.ViewState["ReportID"] == null)
            {
                return;
            }

            // Runs the last applied condition again and passes every matching row, not just the
            // visible page, to the report.
            DataTable Dt = ct.findContract(this.ViewState["sql"].ToString());

            ReportManagerLib.Report report = new ReportManagerLib.Report();
            report.SetPageSize(40);
            Response.Write(report.ReportView(this.ViewState["ReportID"].ToString(), Dt));
            // Ends the response, so the report output written above is all the browser receives
            // instead of the page markup.
            Response.End();
        }

        /// <summary>
        /// Wraps the value as "第" + value + "次"; an empty string is shown as 第0次.
        /// </summary>
        protected string GetNumAfter2008(string sValue)
        {
            if (sValue == "")
                return "第0次";
            else
                return "第" + sValue + "次";
        }
    }
}
