/*
 * Lists the change records of the employee given by the "userid" query string, with paging, and
 * lets users holding the Modify right cancel one. Page_Load stores the employee id, the permission
 * and the operator in ViewState. Juge hides the add button for an employee whose IsDifficulty is
 * "3". Cancelling a record restores the user's saved status and clears the pending FlowStatus for
 * TypeID "6", then logs the action, deletes the record and rebinds. Paging handlers only move
 * CurrentPageIndex; BindDataGrid re-queries the data every time.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
	/// <summary>
	/// FireList 的摘要说明。
	/// </summary>
	public class FireList : BasePage
	{
		HumanResourceLib.HumanInfo.ChangeDetail cd = new HumanResourceLib.HumanInfo.ChangeDetail();
		COSystemLib.Ado.SystemOperationLog sol = new COSystemLib.Ado.SystemOperationLog();
		COSystemLib.Ado.SystemUsers su = new COSystemLib.Ado.SystemUsers();
		protected int intCurrentPage=0;

		#region 页面初始化

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack) 
			{
				COSystemLib.Base.Authorization auth = new COSystemLib.Base.Authorization("10400510"); //离职
				if (!auth.Modify) 
				{
					btnAdd.Visible = false;
				}
				
				// Stored as "1" or "0" because MyDataGrid_ItemCreated reads it on later postbacks
				// to decide whether the delete link is shown.
				this.ViewState["Authorization_Modify"] = auth.Modify?"1":"0";
				this.ViewState["registerPerson"] = getSession("userid").ToString();
				// Every query, log entry and transfer on this page uses this id.
				this.ViewState["userID"] = Request.QueryString["userid"].ToString();

				Juge();
				BindDataGrid();  
			}
		}
		#endregion

		#region 查询权限
		/// <summary>
		/// Sets jugeVisible to 1 for IsDifficulty "3" and to 2 otherwise. The value is forwarded to
		/// FireAdd.aspx, and 1 also hides the add button.
		/// </summary>
		private void Juge()
		{
			su.findByUser(this.ViewState["userID"].ToString());
			if(su.fieldByName("IsDifficulty").ToString().Equals("3"))
			{
				this.ViewState["jugeVisible"]=1;
			}else
			{
				this.ViewState["jugeVisible"]=2;
			}
			if(this.ViewState["jugeVisible"].ToString().Equals("1"))
			{
				btnAdd.Visible=false;
			}
		}
		#endregion

		#region 列表中处理功能
		public void DataOperate(object source, DataGridCommandEventArgs e)
		{
			// The record id is read from the hidden input at position 3 in the first cell, so this
			// depends on the grid template's layout.
			String sID=((HtmlInputHidden)e.Item.Cells[0].Controls[3]).Value;
			if(((LinkButton)e.CommandSource).CommandName == "view") 
			{
				Server.Transfer("FireAdd.aspx?id="+sID+"&userid="+this.ViewState["userID"].ToString()+"&jugeVisible="+this.ViewState["jugeVisible"].ToString()+"&isAdd=2");     
			}
			if(((LinkButton)e.CommandSource).CommandName == "cancle") 
			{
				// Returns silently without the Modify right, or when the record belongs to another
				// employee.
				if (!new COSystemLib.Base.Authorization("10400510").Modify) return;
				cd.findById(sID);
				if (!PublicFuction.CNullToStr(cd.fieldByName("UserId")).Equals(this.ViewState["userID"].ToString())) return;
				String isDifficulty = PublicFuction.CNullToStr(cd.fieldByName("isDifficulty"));
				String cerName = PublicFuction.CNullToStr(cd.fieldByName("certificateName"));
				string strSQL = "";
				// An empty stored status resets the user to '2'. Otherwise both the stored status
				// and the certificate name are written back.
				if(isDifficulty.Equals(""))
				{
					//原状态,为空则初始
					strSQL+="Update System_users set isDifficulty='2' where userId='"+this.ViewState["userID"].ToString().Replace("'", "''")+"' \n ";
				}else
				{
					strSQL+="Update System_users set isDifficulty='"+isDifficulty.Replace("'", "''")+"' where userId='"+this.ViewState["userID"].ToString().Replace("'", "''")+"' \n";
					strSQL+="Update System_users set CertificateName='"+cerName.Replace("'", "''")+"' where userId='"+this.ViewState["userID"].ToString().Replace("'", "''")+"' \n";
				}
				if(cd.fieldByName("TypeID").ToString().Equals("6"))//离职
				{
					strSQL+="Update System_users set FlowStatus=null where userId='"+this.ViewState["userID"].ToString().Replace("'", "''")+"' \n";//清空离职待办
				}
				// All updates go in one batch. The log text is built from cd's fields before the
				// record is deleted.
				COSystemLib.DataSource.Execute(strSQL, null);
				sol.add(this.ViewState["registerPerson"].ToString(), "撤消变动纪录："+"变动类型"+cd.fieldByName("TypeID").ToString()+"员工"+
							cd.fieldByName("UserId").ToString()+"于"+cd.fieldByName("ForceDate").ToString()+"离职"+
							cd.fieldByName("NowDep").ToString()+"部门"+cd.fieldByName("NowPost").ToString()+"岗位|操作时间："+
							PublicFuction.CNullToStr(System.DateTime.Now.ToShortDateString()+" "+ System.DateTime.Now.ToLongTimeString()),
							Request.UserHostAddress);
				cd.delete(Convert.ToInt64(sID));
				BindDataGrid(); 
			}
		}

		#endregion

		#region 绑定DataGrid

		/// <summary>
		/// Rounds the page count up, e.g. 25 rows with PageSize 10 give 3 pages. If a deletion
		/// leaves the current index at or beyond that count, it moves to the last page, or to 0
		/// when there are no rows. A null table leaves the grid unchanged.
		/// </summary>
		private void BindDataGrid()
		{
			DataTable myDataTable = new DataTable();
			myDataTable = cd.query(" b.userid='"+this.ViewState["userID"].ToString().Replace("'", "''")+"' ");
			if (myDataTable!=null)
			{
				//绑定到容器
				int intTotalRecs = myDataTable.Rows.Count;
				MyDataGrid.DataSource=myDataTable; 
				int intTotalPage=0;
				if (intTotalRecs%MyDataGrid.PageSize==0)
					intTotalPage = intTotalRecs/MyDataGrid.PageSize;
				else
					intTotalPage = intTotalRecs/MyDataGrid.PageSize+1;       
				if (MyDataGrid.CurrentPageIndex >= intTotalPage) MyDataGrid.CurrentPageIndex = intTotalPage == 0? 0: intTotalPage-1;
				MyDataGrid.DataBind();
				lblRecNum.Text = intTotalRecs.ToString();
				ShowStats();
			}
		}
		#endregion

		#region 显示分页信息
		/// <summary>
		/// Dropdown items show 1-based page numbers but carry 0-based indexes as values. The
		/// navigation links are hidden when there is only one page, and the links that point past
		/// the first or last page are hidden at those ends.
		/// </summary>
		private void ShowStats()
		{
			int curpage;
			curpage=this.MyDataGrid.CurrentPageIndex;
			lblCurrentPage.Text = Convert.ToString(curpage+1);
			lblTotalPage.Text = this.MyDataGrid.PageCount.ToString();
			ddlCurrentPage.Items.Clear();

			for(int i=0;i<this.MyDataGrid.PageCount;i++) 
				ddlCurrentPage.Items.Add(new ListItem(Convert.ToString(i+1),i.ToString()));                  
			this.ddlCurrentPage.SelectedIndex=curpage;
			//翻页超链接
			if (this.MyDataGrid.PageCount>1)
			{
				if (this.MyDataGrid.CurrentPageIndex == (this.MyDataGrid.PageCount -1))
				{   //last page
					this.lnkFirst.Visible = true;
					this.lnkPrevious.Visible = true;
					this.lnkNext.Visible = false;
					this.lnkLast.Visible = false;
				}
				else if  (this.MyDataGrid.CurrentPageIndex == 0)
				{   //first page
					this.lnkFirst.Visible = false;
					this.lnkPrevious.Visible = false;
					this.lnkNext.Visible = true;
					this.lnkLast.Visible = true;
				}
				else 
				{  //middle page
					this.lnkFirst.Visible = true;
					this.lnkPrevious.Visible = true;
					this.lnkNext.Visible = true;
					this.lnkLast.Visible = true;               
				}
			}
			else
			{
				this.lnkNext.Visible = false;
				this.lnkLast.Visible = false;
				this.lnkFirst.Visible = false;
				this.lnkPrevious.Visible = false;
			}
		}
		#endregion

		#region 翻页功能
		/// <summary>
		/// Any CommandArgument other than Next, Previous or Last, such as the first-page link's,
		/// goes to page 0. The grid is rebound because its data is not kept across postbacks.
		/// </summary>
		private void Link_Click(Object sender, EventArgs e) 
		{
			String s=((LinkButton)sender).CommandArgument;
			switch(s) 
			{
				case "Next" :
					if (this.MyDataGrid.CurrentPageIndex < (this.MyDataGrid.PageCount - 1))
						this.MyDataGrid.CurrentPageIndex += 1;
					break;
				case "Previous":
					if (this.MyDataGrid.CurrentPageIndex > 0)
						this.MyDataGrid.CurrentPageIndex -= 1;
					break ;
				case "Last":
					this.MyDataGrid.CurrentPageIndex = (this.MyDataGrid.PageCount - 1);
					break ;
				default:
					this.MyDataGrid.CurrentPageIndex = 0;
					break ;
			}
			this.BindDataGrid();
		}
		#endregion
	
		#region 选择页数功能
		private void ddlCurrentPage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The value is the 0-based index, so it can be compared with PageCount directly.
			int goPageNumber=int.Parse(ddlCurrentPage.SelectedItem.Value);
			if (goPageNumber<this.MyDataGrid.PageCount) 
			{
				this.MyDataGrid.CurrentPageIndex=goPageNumber;
			}
			BindDataGrid();
		}

		#endregion

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 此调用是 ASP.NET Web 窗体设计器所必需的。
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
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			this.ddlCurrentPage.SelectedIndexChanged += new System.EventHandler(this.ddlCurrentPage_SelectedIndexChanged);
			this.lnkFirst.Click += new System.EventHandler(this.Link_Click);
			this.lnkPrevious.Click += new System.EventHandler(this.Link_Click);
			this.lnkNext.Click += new System.EventHandler(this.Link_Click);
			this.lnkLast.Click += new System.EventHandler(this.Link_Click);
			this.MyDataGrid.ItemCreated += new System.Web.UI.WebControls.DataGridItemEventHandler(this.MyDataGrid_ItemCreated);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			// isAdd=1 opens FireAdd.aspx for a new record; the view command passes isAdd=2
			// together with the record id.
			Server.Transfer("FireAdd.aspx?userid="+this.ViewState["userID"].ToString()+"&jugeVisible="+this.ViewState["jugeVisible"].ToString()+"&isAdd=1");     
		}

		private void btnBack_Click(object sender, System.EventArgs e)
		{
			Server.Transfer("UserInfo.aspx?userid="+this.ViewState["userID"].ToString());
		}

		protected System.Web.UI.WebControls.Button btnAdd;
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
		/// Runs whenever rows are created, postbacks included, so the Modify flag comes from
		/// ViewState. Users holding the right get a confirmation prompt on the delete link; for
		/// others the link is hidden.
		/// </summary>
		private void MyDataGrid_ItemCreated(Object sender, DataGridItemEventArgs e)
		{  
			switch(e.Item.ItemType) 
			{
				case ListItemType.Item:
				case ListItemType.AlternatingItem:
				case ListItemType.EditItem:
					LinkButton btnDelete = (LinkButton)e.Item.FindControl("btnDelete");
	                if(this.ViewState["Authorization_Modify"].ToString().Equals("1"))
					{
						btnDelete.Attributes.Add("onclick","return confirm('你是否确定撤消?')");
					}else
					{
						btnDelete.Visible = false;
					}
					break;
			} 
		} 
	
	}
}
