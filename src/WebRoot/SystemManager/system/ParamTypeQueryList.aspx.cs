/*
 * Lists parameter types in a paged DataGrid, filtered by two optional text boxes, and sends a
 * selected type on to a value editing page. The filter texts are copied into ViewState by the
 * query button, so every later paging postback rebuilds the same filter in BindDataGrid. Each
 * paging control only changes CurrentPageIndex and then calls BindDataGrid, which reloads the
 * data, clamps the page index and calls ShowStats to refresh the page labels, the page drop-down
 * and the enabled state and images of the navigation links.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace WebRoot.SystemManager.system
{
	/// <summary>
	/// ParamTypeQueryList 的摘要说明。
	/// </summary>
	public class ParamTypeQueryList : BasePage
	{
		protected System.Web.UI.WebControls.Label handlePanelLabel;
		protected System.Web.UI.WebControls.Panel handlePanel;
		protected System.Web.UI.WebControls.DataGrid MyDataGrid;
		protected System.Web.UI.WebControls.Panel infoPanel1;
		protected System.Web.UI.WebControls.Label lblRecNum;
		protected System.Web.UI.WebControls.Label lblCurrentPage;
		protected System.Web.UI.WebControls.Label lblTotalPage;
		protected System.Web.UI.WebControls.DropDownList ddlCurrentPage;
		protected System.Web.UI.WebControls.LinkButton lnkFirst;
		protected System.Web.UI.WebControls.LinkButton lnkPrevious;
		protected System.Web.UI.WebControls.LinkButton lnkNext;
		protected System.Web.UI.WebControls.LinkButton lnkLast;
		protected System.Web.UI.WebControls.Button btnQuery;
		
		/// <summary>
		/// One SystemParamType instance per request; BindDataGrid checks its Data property after
		/// findAll.
		/// </summary>
		private SystemParamType spt = new SystemParamType();

		protected int intCurrentPage = 0;
		
		protected System.Web.UI.WebControls.Label userNameLab;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.TextBox TypeName;
		protected System.Web.UI.WebControls.TextBox ValueName;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			Authorization auth = new Authorization(@"90100500");
			// Only the first load binds here; postbacks are bound by the event handler that caused
			// them.
			if(!IsPostBack)
			{
				BindDataGrid();
			}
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			btnQuery.Click += new System.EventHandler(this.btnQuery_Click);
			ddlCurrentPage.SelectedIndexChanged += new System.EventHandler(this.ddlCurrentPage_SelectedIndexChanged);
			lnkFirst.Click += new System.EventHandler(this.Link_Click);
			lnkPrevious.Click += new System.EventHandler(this.Link_Click);
			lnkNext.Click += new System.EventHandler(this.Link_Click);
			lnkLast.Click += new System.EventHandler(this.Link_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		public void DataOperate(object source,System.Web.UI.WebControls.DataGridCommandEventArgs e)
		{
			// The hidden inputs are read by position in the first cell, so these indexes depend on
			// the grid template's markup order.
			string strID = ((HtmlInputHidden)e.Item.Cells[0].Controls[3]).Value;
			string paramTypeID = ((HtmlInputHidden)e.Item.Cells[0].Controls[5]).Value;
			string paramType = ((HtmlInputHidden)e.Item.Cells[0].Controls[7]).Value;
			if ( ((LinkButton)e.CommandSource).CommandName =="paramTypeFlag" )
			{
				// Type "1" goes to the single-value edit page; any other value goes to the value
				// list page, both by Server.Transfer.
				if(paramType.Equals("1"))//单值
				{
					Server.Transfer("~/OfficeManagement/SystemManager/system/ParamValueEdit.aspx?paramtypeid="+paramTypeID);
				}
				else//多值
				{
					Server.Transfer("ParamValueQueryList.aspx?paramtypeid="+paramTypeID);
				}
			}
		}
		
		private void BindDataGrid()
		{
			string strSql="";
			// The filter text comes from ViewState, not the text boxes, so it stays the one last
			// applied by the query button even while the user pages.
			if(ViewState["TypeName"]!=null && !ViewState["TypeName"].ToString().Equals(""))
			{
				// Single quotes are doubled before the text goes into the LIKE pattern; each
				// clause begins with " And ".
				strSql = strSql +  " And paramInModel like '%"+ViewState["TypeName"].ToString().Replace("'","''")+"%' ";
			}
			if(ViewState["ValueName"]!=null && !ViewState["ValueName"].ToString().Equals(""))
			{
				strSql = strSql + " And paramTypeName like '%"+ViewState["ValueName"].ToString().Replace("'","''")+"%' ";
			}
			DataTable DT = spt.findAll(strSql);
			if(spt.Data!=null)
			{
				int rows = DT.Rows.Count;
				MyDataGrid.DataSource = DT;
				int total=0;
				// Rounds the page count up, e.g. 45 rows with PageSize 10: 45 / 10 = 4, remainder
				// 5, so total = 5.
				if(rows % MyDataGrid.PageSize == 0)
				{
					total = rows / MyDataGrid.PageSize;
				}
				else
				{
					total = rows / MyDataGrid.PageSize + 1;
				}
			
				// DataGrid raises an error on DataBind when CurrentPageIndex is not below its page
				// count, so an index left over from a larger result is moved to the last page, or
				// to 0 when there are no rows.
				if(MyDataGrid.CurrentPageIndex >= total)
				{
					MyDataGrid.CurrentPageIndex = total==0?0:total-1;
				}
				MyDataGrid.DataBind();
				lblRecNum.Text = rows.ToString();
				ShowStats();
			}
		}

		private void ShowStats()
		{
			intCurrentPage = MyDataGrid.CurrentPageIndex;
			lblCurrentPage.Text = Convert.ToString(intCurrentPage+1);
			lblTotalPage.Text = MyDataGrid.PageCount.ToString();
			// The list is rebuilt on every bind: item text is the 1-based page number and its
			// value is the 0-based index read by ddlCurrentPage_SelectedIndexChanged.
			ddlCurrentPage.Items.Clear();
			for (int i =0 ; i < MyDataGrid.PageCount ; i++)
				ddlCurrentPage.Items.Add(new ListItem(Convert.ToString(i+1),i.ToString()));
			ddlCurrentPage.SelectedIndex = intCurrentPage;
			// The link text holds image markup; the "_e" image variant is swapped in for each
			// disabled link and out for each enabled one.
			if(MyDataGrid.PageCount > 1)
			{
				// On the last page only First and Previous stay active.
				if(MyDataGrid.CurrentPageIndex==MyDataGrid.PageCount-1)
				{
					lnkFirst.Enabled = true;
					lnkPrevious.Enabled = true;
					lnkNext.Enabled = false;
					lnkLast.Enabled = false;
					lnkFirst.Text = lnkFirst.Text.Replace("prev_1_e.gif","prev_1.gif");  
					lnkPrevious.Text = lnkPrevious.Text.Replace("prev_e.gif","prev.gif");  
					lnkNext.Text = lnkNext.Text.Replace("next.gif","next_e.gif");  
					lnkLast.Text = lnkLast.Text.Replace("next_1.gif","next_1_e.gif");  
				}
				else if(MyDataGrid.CurrentPageIndex==0)
				{
					lnkFirst.Enabled = false;
					lnkPrevious.Enabled = false;
					lnkNext.Enabled = true;
					lnkLast.Enabled = true;
					lnkFirst.Text = lnkFirst.Text.Replace("prev_1.gif","prev_1_e.gif");  
					lnkPrevious.Text = lnkPrevious.Text.Replace("prev.gif","prev_e.gif");  
					lnkNext.Text = lnkNext.Text.Replace("next_e.gif","next.gif");  
					lnkLast.Text = lnkLast.Text.Replace("next_1_e.gif","next_1.gif");  
				}
				else
				{
					lnkFirst.Enabled = true;
					lnkPrevious.Enabled = true;
					lnkNext.Enabled = true;
					lnkLast.Enabled = true;              
					lnkFirst.Text = lnkFirst.Text.Replace("prev_1_e.gif","prev_1.gif");  
					lnkPrevious.Text = lnkPrevious.Text.Replace("prev_e.gif","prev.gif");  
					lnkNext.Text = lnkNext.Text.Replace("next_e.gif","next.gif");  
					lnkLast.Text = lnkLast.Text.Replace("next_1_e.gif","next_1.gif");              
				}
			}
			else
			{
				// With one page or none, all four links are disabled and show their "_e" images.
				lnkNext.Enabled = false;
				lnkLast.Enabled = false;
				lnkFirst.Enabled = false;
				lnkPrevious.Enabled = false;
				lnkFirst.Text = lnkFirst.Text.Replace("prev_1.gif","prev_1_e.gif");  
				lnkPrevious.Text = lnkPrevious.Text.Replace("prev.gif","prev_e.gif");  
				lnkNext.Text = lnkNext.Text.Replace("next.gif","next_e.gif");  
				lnkLast.Text = lnkLast.Text.Replace("next_1.gif","next_1_e.gif");                       
			}
		}

		private void Link_Click(Object sender, System.EventArgs e)
		{
			string strArg;
			strArg = ((LinkButton)sender).CommandArgument;
			switch(strArg)
			{
				case "Next" :
					// Next and Previous stop at the ends rather than wrapping.
					if(MyDataGrid.CurrentPageIndex < (MyDataGrid.PageCount -1) )
						MyDataGrid.CurrentPageIndex += 1;
					break;
				case "Previous" :
					if(MyDataGrid.CurrentPageIndex > 0)
						MyDataGrid.CurrentPageIndex -= 1;
					break;
				case "Last" :
					MyDataGrid.CurrentPageIndex = (MyDataGrid.PageCount - 1);
					break;
				// Any other argument, such as the First link's, returns to page 0.
				default :
					MyDataGrid.CurrentPageIndex = 0;
					break;
			}
			BindDataGrid();
		}

		private void ddlCurrentPage_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			int intPageIndex;
			intPageIndex = int.Parse(ddlCurrentPage.SelectedItem.Value);
			// The selected value is the 0-based index; one that is not below the page count leaves
			// the current page as it is.
			if(intPageIndex < MyDataGrid.PageCount)
			{
				MyDataGrid.CurrentPageIndex = intPageIndex;
			}

			BindDataGrid();
		}


		private void btnQuery_Click(object sender, System.EventArgs e)
		{
			// The filters are saved to ViewState so paging postbacks keep using them; the page
			// index is not reset here, and BindDataGrid moves it back if the new result has fewer
			// pages.
			ViewState["TypeName"]=TypeName.Text;
			ViewState["ValueName"]=ValueName.Text;
			BindDataGrid();
		}


	}
}
