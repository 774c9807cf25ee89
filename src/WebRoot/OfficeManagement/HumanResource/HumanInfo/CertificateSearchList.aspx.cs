/*
 * Lists certificates in a paged DataGrid, filtered by an SQL condition fragment that is kept in
 * ViewState["sql"] across postbacks. On the first load the "action" query value sets that
 * fragment, and only "Wake" adds a filter. After that the query button rebuilds it from the search
 * fields, and every bind passes it with the session user ID to findCertificate. BindDataGrid
 * clamps the page index, then calls ShowStats to refresh the page labels, the page drop-down and
 * the navigation links; the link and drop-down handlers only move CurrentPageIndex and rebind. The
 * print button hands the same fragment to the print page through Context.Items.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo 
{
	/// <summary>
	/// CertificateSearchList 的摘要说明。
	/// </summary>
	public class CertificateSearchList : BasePage
	{
		protected System.Web.UI.WebControls.Button btnQuery;
		protected System.Web.UI.WebControls.Label departmentIdLab;
		protected System.Web.UI.WebControls.Label userNameLab;
		protected System.Web.UI.WebControls.TextBox UserName;
		protected System.Web.UI.WebControls.Label flowBeginDateLab;
		protected System.Web.UI.WebControls.TextBox BeginDate;
		protected System.Web.UI.WebControls.TextBox EndDate;
		protected System.Web.UI.WebControls.Label titleLab;
		protected System.Web.UI.WebControls.CheckBoxList IsStatus;
		protected System.Web.UI.WebControls.Label lblCurrentPage;
		protected System.Web.UI.WebControls.Label lblTotalPage;
		protected System.Web.UI.WebControls.Label lblRecNum;
		protected System.Web.UI.WebControls.DropDownList ddlCurrentPage;
		protected System.Web.UI.WebControls.LinkButton lnkFirst;
		protected System.Web.UI.WebControls.LinkButton lnkPrevious;
		protected System.Web.UI.WebControls.LinkButton lnkNext;
		protected System.Web.UI.WebControls.LinkButton lnkLast;
		protected System.Web.UI.WebControls.TextBox CertificateID;
		protected System.Web.UI.WebControls.Label Label8;
		protected System.Web.UI.WebControls.TextBox CertificateName;
		protected System.Web.UI.WebControls.DataGrid MyDataGrid;

		/// <summary>
		/// Zero-based index of the page being shown; ShowStats and the paging handlers copy it from
		/// MyDataGrid.CurrentPageIndex.
		/// </summary>
		protected int intCurrentPage = 0;
        HumanResourceLib.HumanInfo.Certificate ct = new HumanResourceLib.HumanInfo.Certificate();
		ReportManagerLib.Report rt = new ReportManagerLib.Report();
		
		protected System.Web.UI.WebControls.PlaceHolder jsHolder;
		protected System.Web.UI.WebControls.Repeater MyRepeater;
		protected System.Web.UI.WebControls.LinkButton printButton;
		protected System.Web.UI.WebControls.TextBox ReportID;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				// Set on every first load so the ToString call in BindDataGrid finds a value; with
				// no recognised action it stays empty.
				this.ViewState["sql"]="";
				if(Request.QueryString["action"]!=null)
				{
					switch (Request.QueryString["action"].ToString())
					{
						// Keeps certificates with a ValidDate after 1900-01-01 whose ID falls in
						// the union of four sets: those valid in the current week when the chosen
						// reminder row has TimeType '1', in the current month when TimeType is
						// '2', within BeForeDays days when TimeType is null or '0', and any whose
						// ValidDate is today or earlier. The reminder row is one row taken from
						// the union of the newest WakeType '4' row for the session user's roles
						// and the newest WakeType '4' row overall.
						case "Wake":
							this.ViewState["sql"]=" A.ValidDate >'1900-01-01' And A.ID IN(\n"+
								"      Select A.ID FROM HR_Certificate A \n"+
								"      Left Join ( \n"+
								"\t        Select top 1 BeForeDays ,TimeType FROM System_WakeSetup Where ID IN( \n"+
								"\t\t\t    Select top 1 ID From System_WakeSetup Where WakeType='4'  And Roles IN "+
								"(Select Convert(varchar(20),RoleID) From System_RoleUser Where UserID="+Session["UserID"].ToString()+" )  Order By ID Desc  \n"+
								"\t\t\t\tUNION\n"+
								"\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='4'  Order By ID Desc\n"+
								"\t\t\t)\n" +
								"\t\t) B On 1=1\t\t\n"+
								"\t\tWhere DATEDIFF(week,GetDate(),A.ValidDate)=0 And B.TimeType='1' \n"+
								"\t\tUNION\n"+
								"\t\tSelect A.ID FROM HR_Certificate \n"+
								"\t\tLeft Join (\n"+
								"\t\t\tSelect top 1 BeForeDays ,TimeType FROM System_WakeSetup Where ID IN(\n"+
								"\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='4'  And  Roles IN "+
								"(Select Convert(varchar(20),RoleID) From System_RoleUser Where UserID="+Session["UserID"].ToString()+" )  "+
								"Order By ID Desc \n"+
								"\t\t\t\tUNION\n"+
								"\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='4'  Order By ID Desc\n"+
								"\t\t\t)\n" +
								"\t\t) B On 1=1\t\n"+
								"\t\tWhere DATEDIFF(month,GetDate(),A.ValidDate)=0 And B.TimeType='2' \n"+
								"\t\tUNION\n"+
								"\t\tSelect A.ID FROM HR_Certificate \n"+
								"\t\tLeft Join (\n"+
								"\t\t\tSelect top 1 BeForeDays ,TimeType FROM System_WakeSetup Where ID IN(\n"+
								"\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='4'  And  Roles IN "+
								"(Select Convert(varchar(20),RoleID) From System_RoleUser Where UserID="+Session["UserID"].ToString()+" ) "+
								"Order By ID Desc \n"+
								"\t\t\t\tUNION\n"+
								"\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='4'  Order By ID Desc\n"+
								"\t\t\t)\n" +
								"\t\t) B On 1=1\t\n"+
								"\t\tWhere DATEDIFF(day,GetDate(),A.ValidDate) <=B.BeForeDays And IsNull(B.TimeType,'0')='0' \n"+
								"\t\tUNION\n"+
								"\t\tSelect A.ID FROM HR_Certificate \n"+
								"\t\tWhere DATEDIFF(day,GetDate(),A.ValidDate) <=0 \n"+
								")\n";
							break;
						default:
							break;
					}
				}
				// The repeater is bound before the grid; both run only on the first request, and
				// later binds come from the handlers.
				initPage();
				this.BindDataGrid();
			}
		}
		
		private void initPage()
		{
			// Loads the report definitions for a fixed code into the repeater; when printing, the
			// ReportID text box supplies the chosen one.
			System.Data.DataTable dt=rt.findDefinitionList("10409005");
			MyRepeater.DataSource=dt;
			MyRepeater.DataBind();
		}
		
		public void DataOperate(object source,DataGridCommandEventArgs e)
		{
		}

		private void BindDataGrid() 
		{
			// Whatever condition is current (empty, Wake, or built by the query button) is re-run
			// on every bind, so paging always shows the latest filter.
			string sql=this.ViewState["sql"].ToString();
			
			System.Data.DataTable  dt   = ct.findCertificate(sql,getSession("UserID").ToString());
			if(dt!=null)
			{
				int rowCnt          = dt.Rows.Count;
				MyDataGrid.DataSource=dt;
				int count=0;
				// Ceiling of rows over page size: 45 rows at 20 per page give 45 % 20 = 5, so 45 /
				// 20 + 1 = 3 pages; 40 rows give exactly 2.
				if ( rowCnt % MyDataGrid.PageSize == 0 )
					count = rowCnt / MyDataGrid.PageSize ;
				else 
					count = rowCnt / MyDataGrid.PageSize + 1;
				// A narrower filter can leave the old index past the end, and binding a paged
				// DataGrid with an index outside its page range throws; for example, index 5 with
				// 3 pages becomes 2, and zero rows reset it to 0.
				if( MyDataGrid.CurrentPageIndex >= count )
					MyDataGrid.CurrentPageIndex=count==0?0:count-1;
				lblRecNum.Text=rowCnt.ToString();
				MyDataGrid.DataBind();
				ShowStats();
			}
		}

		private void ShowStats()
		{
			intCurrentPage=MyDataGrid.CurrentPageIndex;
			lblCurrentPage.Text=Convert.ToString(intCurrentPage+1);
			lblTotalPage.Text=MyDataGrid.PageCount.ToString();
			// Rebuilt on every bind because the page count changes with the filter; item text is
			// 1-based, while item value is the 0-based index that
			// ddlCurrentPage_SelectedIndexChanged reads back.
			ddlCurrentPage.Items.Clear();
			int i; 
			for (i=0;i<MyDataGrid.PageCount;i++) 
				ddlCurrentPage.Items.Add(new ListItem(Convert.ToString(i+1),i.ToString()));
			
			ddlCurrentPage.SelectedIndex=intCurrentPage;
		
			if(MyDataGrid.PageCount>1)
			{
				if( MyDataGrid.CurrentPageIndex == ((MyDataGrid.PageCount) - 1) ) 
				{
					lnkFirst.Enabled=true;
					lnkPrevious.Enabled=true;
					lnkNext.Enabled= false;
					lnkLast.Enabled= false;
					// The link texts hold image names, and the '_e' variant marks a disabled link;
					// Replace leaves text already in the wanted state unchanged, so repeated binds
					// are harmless.
					lnkFirst.Text=lnkFirst.Text.Replace("prev_1_e.gif","prev_1.gif");
					lnkPrevious.Text=lnkPrevious.Text.Replace("prev_e.gif","prev.gif");
					lnkNext.Text=lnkNext.Text.Replace("next.gif","next_e.gif");
					lnkLast.Text=lnkLast.Text.Replace("next_1.gif","next_1_e.gif");
				}
				else if( MyDataGrid.CurrentPageIndex == 0 ) 
				{
					lnkFirst.Enabled=false;
					lnkPrevious.Enabled=false;
					lnkNext.Enabled= true;
					lnkLast.Enabled= true;
					lnkFirst.Text=lnkFirst.Text.Replace("prev_1.gif","prev_1_e.gif");
					lnkPrevious.Text=lnkPrevious.Text.Replace("prev.gif","prev_e.gif");
					lnkNext.Text=lnkNext.Text.Replace("next_e.gif","next.gif");
					lnkLast.Text=lnkLast.Text.Replace("next_1_e.gif","next_1.gif");
				}
				else
				{
					lnkFirst.Enabled=true;
					lnkPrevious.Enabled=true;
					lnkNext.Enabled= true;
					lnkLast.Enabled= true;
					lnkFirst.Text=lnkFirst.Text.Replace("prev_1_e.gif","prev_1.gif");
					lnkPrevious.Text=lnkPrevious.Text.Replace("prev_e.gif","prev.gif");
					lnkNext.Text=lnkNext.Text.Replace("next_e.gif","next.gif");
					lnkLast.Text=lnkLast.Text.Replace("next_1_e.gif","next_1.gif");
				}
			}
			else
			{
				// With a single page or none, all four links are disabled.
				lnkNext.Enabled= false;
				lnkLast.Enabled= false;
				lnkFirst.Enabled=false;
				lnkPrevious.Enabled=false;
				lnkFirst.Text=lnkFirst.Text.Replace("prev_1.gif","prev_1_e.gif");
				lnkPrevious.Text=lnkPrevious.Text.Replace("prev.gif","prev_e.gif");
				lnkNext.Text=lnkNext.Text.Replace("next.gif","next_e.gif");
				lnkLast.Text=lnkLast.Text.Replace("next_1.gif","next_1_e.gif");
			}		
		}
		private void Link_Click(object sender, System.EventArgs e)
		{
			// CommandArgument selects the move; any value other than Next, Previous or Last goes
			// to page 0.
			string cmdArgs = ((LinkButton) sender).CommandArgument;
			switch(cmdArgs)
			{
				case "Next": 
					if (MyDataGrid.CurrentPageIndex < (MyDataGrid.PageCount-1))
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
			intCurrentPage=MyDataGrid.CurrentPageIndex;
			BindDataGrid();
		}

		private void ddlCurrentPage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The item value is the 0-based page index; an index that is no longer below PageCount
			// is ignored, and the current page is bound again.
			intCurrentPage = Int32.Parse(ddlCurrentPage.SelectedItem.Value);
		    if(intCurrentPage < MyDataGrid.PageCount)
			{
				MyDataGrid.CurrentPageIndex = intCurrentPage;
			}
			BindDataGrid();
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
			this.btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
			this.printButton.Click += new System.EventHandler(this.printButton_Click);
			this.Load += new System.EventHandler(this.Page_Load);
			this.ddlCurrentPage.SelectedIndexChanged += new System.EventHandler(this.ddlCurrentPage_SelectedIndexChanged);
			this.lnkFirst.Click += new System.EventHandler(this.Link_Click);
			this.lnkPrevious.Click += new System.EventHandler(this.Link_Click);
			this.lnkNext.Click += new System.EventHandler(this.Link_Click);
			this.lnkLast.Click += new System.EventHandler(this.Link_Click);
		}
		#endregion
		private void btnQuery_Click(object sender, System.EventArgs e)
		{
			// Starting with 1=1 lets each filter be appended with a leading And whether or not
			// earlier ones were added; every text value has its single quotes doubled before it is
			// placed inside a quoted literal.
			string condition=" 1=1 ";
			if(!CertificateID.Text.Equals(""))
			{
				condition+=" And CertificateNo like ('%"+CertificateID.Text.Replace("'","''")+"%')";
			}
			if(!UserName.Text.Equals(""))
			{
				condition+=" And B.UserName like ('%"+UserName.Text.Replace("'","''")+"%')";
			}
			if(!CertificateName.Text.Equals(""))
			{
				condition+=" And A.CertificateName like ('%"+CertificateName.Text.Replace("'","''")+"%')";
			}
			if(!BeginDate.Text.Equals(""))
			{
				// DATEDIFF(day, ValidDate, BeginDate) <= 0 keeps certificates valid until
				// BeginDate or later; the EndDate test below, with >= 0, keeps those valid until
				// EndDate or earlier.
				condition+=" And  DATEDIFF(day,ValidDate,'"+BeginDate.Text.Replace("'","''")+"')<=0 ";
			}
			if(!EndDate.Text.Equals(""))
			{
				condition+=" And DATEDIFF(day,ValidDate,'"+EndDate.Text.Replace("'","''")+"')>=0";
			}
			string isStatus = "";
			// The values of all ticked boxes are concatenated in list order, so the switch matches
			// exact combinations. Only '-1' ticked keeps expired certificates and only '1' keeps
			// current ones; '-1' plus '1' gives '-11', which, like no tick at all, adds nothing.
			for (int i = 0; i < IsStatus.Items.Count; i++)
			{
				if (IsStatus.Items[i].Selected)
				{
					isStatus += IsStatus.Items[i].Value ;
				}
			}
			switch(isStatus)
			{
				case "-1":
					condition += " And A.ValidDate< GetDate() ";
					break;
				case "1":
					condition += " And A.ValidDate>= GetDate() ";
					break;
				case "-11":
				default:
					break;
			}
			// Replaces any earlier condition, including the one set by action=Wake.
			this.ViewState["sql"]=condition;
			BindDataGrid();
		}

		private void printButton_Click(object sender, System.EventArgs e)
		{
			// Context.Items survives Server.Transfer, so the print page receives the current
			// condition without it appearing in the URL; the report choice travels in the query
			// string instead.
			Context.Items["sql"]=this.ViewState["sql"].ToString();
			Server.Transfer("CertificateSearchListPrint.aspx?ReportID="+ReportID.Text);
		}
	}
}
