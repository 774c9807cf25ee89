/*
 * Lists the parameter values of the type named by the "paramtypeid" query string and lets the user
 * add, edit or delete them. Page_Load stores the permission flags and the type ID in ViewState,
 * sets add mode and binds the grid; BindDataGrid loads the values and ShowStats redraws the pager.
 * DataOperate handles row commands: delete rebinds, and selected copies a row into the form and
 * switches to edit mode. btnSave_Click reads the form through getData, checks for duplicates with
 * findIsAdd, then calls add or update2. Shared state lives in ViewState (ID, paramValue,
 * PrecinctID, OperateStatus) and in the wpv field.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using COSystemLib.Base;
using COSystemLib.Ado;

namespace WebRoot.OfficeManagement.SystemManager.system
{
	/// <summary>
	/// Description of ParamValueEdit.
	/// </summary>
	public class ParamValueEdit : BasePage
	{
		protected System.Web.UI.WebControls.TextBox PrecinctName;
		protected System.Web.UI.WebControls.HiddenField PrecinctID;
		protected System.Web.UI.WebControls.Label kindLabel;
		protected System.Web.UI.WebControls.TextBox txt_stepID;
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.TextBox txt_toStepID;
		protected System.Web.UI.WebControls.DataGrid MyDataGrid;
		protected System.Web.UI.WebControls.Panel infoPanel1;
		/// <summary>
		/// Created fresh for each request; BindDataGrid replaces it with the object returned by
		/// getValues, and the delete, query, add and update calls use whichever instance is
		/// current.
		/// </summary>
		COSystemLib.Ado.SystemParamValue wpv=new SystemParamValue();
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnBack;
		protected System.Web.UI.WebControls.Panel infoPanel333;
		protected System.Web.UI.WebControls.TextBox paramValueName;
		protected System.Web.UI.WebControls.TextBox paramValue;
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator2;
		protected System.Web.UI.WebControls.CompareValidator CompareValidator3;
		protected System.Web.UI.WebControls.RangeValidator RangeValidator1;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox OrderId;
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator3;
        protected System.Web.UI.WebControls.Label lblCurrentPage;
        protected System.Web.UI.WebControls.Label lblTotalPage;
        protected System.Web.UI.WebControls.Label lblRecNum;
        protected System.Web.UI.WebControls.DropDownList ddlCurrentPage;
        protected System.Web.UI.WebControls.LinkButton lnkFirst;
        protected System.Web.UI.WebControls.LinkButton lnkPrevious;
        protected System.Web.UI.WebControls.LinkButton lnkNext;
        protected System.Web.UI.WebControls.LinkButton lnkLast;
        /// <summary>
        /// Zero-based page index, copied from the grid by ShowStats.
        /// </summary>
        protected int intCurrentPage=0; 
		
		
		private void Page_Load(object sender, System.EventArgs e)
		{
		
			//Put user code to initialize the page here
			COSystemLib.Base.Authorization aut=new COSystemLib.Base.Authorization("90100500");
			// Without add rights the save button is hidden, but all three flags are still stored
			// below.
			if(!aut.Add)
			{
				btnSave.Visible=false;
			}
			// Flags are kept as "1"/"0" strings so MyDataGrid_ItemCreated can read them during
			// binding on later postbacks, when this code path has already run.
			ViewState["Authorization_Add"] = aut.Add?"1":"0";
				
			ViewState["Authorization_Delete"] = aut.Delete?"1":"0";
				
			ViewState["Authorization_Modify"] = aut.Modify?"1":"0";
			if(!IsPostBack)
			{
			    // Needs the paramtypeid query value, because ToString is called on it directly;
			    // every later bind and save reads the type from ViewState.
			    ViewState["paramTypeID"]=Request.QueryString["paramtypeid"].ToString();
				// The form starts in add mode; only the "selected" command switches it to
				// EditData.
				ViewState["OperateStatus"] = "AddData";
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
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			this.btnBack.Click += new System.EventHandler(this.Button4_Click);
			this.ddlCurrentPage.SelectedIndexChanged += new System.EventHandler(this.ddlCurrentPage_SelectedIndexChanged);
			this.lnkFirst.Click += new System.EventHandler(this.Link_Click);
			this.lnkPrevious.Click += new System.EventHandler(this.Link_Click);
			this.lnkNext.Click += new System.EventHandler(this.Link_Click);
			this.lnkLast.Click += new System.EventHandler(this.Link_Click);
			this.MyDataGrid.ItemDataBound += new System.Web.UI.WebControls.DataGridItemEventHandler(this.MyDataGrid_ItemCreated);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Copies the three text boxes into pageData under keys that btnSave_Click reads back with
		/// getValue.
		/// </summary>
		protected override void getData()
		{
		   pageData.add("paramValueName",this.paramValueName.Text);
		   pageData.add("paramValue",this.paramValue.Text);
		   pageData.add("OrderId",this.OrderId.Text);
		   
		}

		/// <summary>
		/// Resets the form to a blank add state, with PrecinctID "0" paired with the default
		/// precinct text.
		/// </summary>
		protected override void clearData()
		{
			paramValue.ReadOnly=false;
			this.paramValueName.Text="";
			this.paramValue.Text="";
			this.PrecinctID.Value = "0";
			this.PrecinctName.Text = "所有项目";
			this.OrderId.Text="";
			
		}
		public void DataOperate(object source, DataGridCommandEventArgs e)
	   {
          // The record ID is taken from the hidden input at index 3 of the first cell's controls,
          // so the row template must keep it there; the ID stays in ViewState for a later update.
          ViewState["ID"]=((HtmlInputHidden)e.Item.Cells[0].Controls[3]).Value;
	
          if (((LinkButton)e.CommandSource).CommandName == "delete") 
		  {       
		          // Convert.ToInt64 throws on a non-numeric ID; the "selected" branch uses
		          // TryParse instead.
		          wpv.delete(Convert.ToInt64(ViewState["ID"].ToString()));

			      BindDataGrid();     
					
           }

			 if (((LinkButton)e.CommandSource).CommandName == "selected")
		              
				      {       
					    long selectedId;
					    if(long.TryParse(ViewState["ID"].ToString(), out selectedId))
					    {
					    // The ID is parsed to a long before being appended to the filter, so only
					    // digits reach the query text.
					    DataTable myDT=wpv.query(" and A.ID="+selectedId.ToString());
						if(myDT.Rows.Count>0)
						{
							paramValueName.Text=myDT.Rows[0]["ParamValueName"].ToString();
							paramValue.Text=myDT.Rows[0]["ParamValue"].ToString();
							OrderId.Text=myDT.Rows[0]["OrderId"].ToString();
							PrecinctID.Value = myDT.Rows[0]["PrecinctID"].ToString();
							PrecinctName.Text = myDT.Rows[0]["PrecinctName"].ToString();
							// The loaded value and precinct are kept so that btnSave_Click can
							// skip the duplicate check when neither has changed.
							ViewState["paramValue"] = myDT.Rows[0]["ParamValue"].ToString();
							ViewState["PrecinctID"] = myDT.Rows[0]["PrecinctID"].ToString();
							// EditData makes the next save call update2 instead of add.
							ViewState["OperateStatus"] = "EditData";
						}
					    }
						 
				     }
        }
		
/// <summary>
/// 显示datagrid
/// </summary>
		private void BindDataGrid()
		{						
		    wpv = new SystemParamType().getValues(ViewState["paramTypeID"].ToString());
			if(wpv.Data!=null)
			{
				int rowscount=wpv.RowsCount;
				this.MyDataGrid.DataSource=wpv.Data;
				int pageCount=0;
				// Ceiling division: for example, 23 rows with PageSize 10 gives 2 with remainder
				// 3, so 3 pages.
				if (rowscount%this.MyDataGrid.PageSize==0)
	              pageCount=rowscount/this.MyDataGrid.PageSize;
				else
	              pageCount=rowscount/this.MyDataGrid.PageSize+1;
				// Clamps an out-of-range page index, for example after deleting the last row on
				// the final page. With 20 rows, PageSize 10 and index 2, pageCount is 2, so the
				// index becomes 1; with no rows it becomes 0.
				if(!(this.MyDataGrid.CurrentPageIndex<pageCount))
	             this.MyDataGrid.CurrentPageIndex=pageCount==0?pageCount:pageCount-1;
				this.MyDataGrid.DataBind();
				lblRecNum.Text=rowscount.ToString();
				ShowStats();

			}
 		
		}
		
  #region "分页"
        /// <summary>
        /// Redraws the pager from the grid state, so it must run after DataBind.
        /// </summary>
        private void ShowStats()
        {
            intCurrentPage  = MyDataGrid.CurrentPageIndex;

            lblCurrentPage.Text  = Convert.ToString(intCurrentPage + 1);
            lblTotalPage.Text = MyDataGrid.PageCount.ToString();

            //Rebuild Dropdownlist
            ddlCurrentPage.Items.Clear();
           // Item text is the 1-based page number and the value is the zero-based index, which
           // ddlCurrentPage_SelectedIndexChanged parses back.
           for(int i=0;i<MyDataGrid.PageCount;i++)
               ddlCurrentPage.Items.Add(new ListItem(Convert.ToString(i + 1), i.ToString()));
 
            ddlCurrentPage.SelectedIndex = intCurrentPage;

            // With several pages, the link states depend on position, and each link's image name
            // is swapped between its normal and "_e" form to match.
            if (MyDataGrid.PageCount > 1)
            {
                if (MyDataGrid.CurrentPageIndex == (MyDataGrid.PageCount - 1))
                {
                    lnkFirst.Enabled=true;
                    lnkPrevious.Enabled=true;
                    lnkNext.Enabled=false;
                    lnkLast.Enabled=false;
                    // Replace changes the text only if the other image name is present, so running
                    // it repeatedly leaves the text stable.
                    lnkFirst.Text = lnkFirst.Text.Replace("prev_1_e.gif", "prev_1.gif"); 
                    lnkPrevious.Text = lnkPrevious.Text.Replace("prev_e.gif", "prev.gif");
                    lnkNext.Text = lnkNext.Text.Replace("next.gif", "next_e.gif");
                    lnkLast.Text = lnkLast.Text.Replace("next_1.gif", "next_1_e.gif");
                    
                }

                else if (MyDataGrid.CurrentPageIndex==0)
                {
                    lnkFirst.Enabled=false;
                    lnkPrevious.Enabled=false;
                    lnkNext.Enabled=true;
                    lnkLast.Enabled=true; 
                    lnkFirst.Text = lnkFirst.Text.Replace("prev_1.gif", "prev_1_e.gif"); 
                    lnkPrevious.Text = lnkPrevious.Text.Replace("prev.gif", "prev_e.gif");
                    lnkNext.Text = lnkNext.Text.Replace("next_e.gif", "next.gif");
                    lnkLast.Text = lnkLast.Text.Replace("next_1_e.gif", "next_1.gif");

                }
                
                else 
                {

                    lnkFirst.Enabled=true;
                    lnkPrevious.Enabled=true;
                    lnkNext.Enabled=true;
                    lnkLast.Enabled=true; 
                    lnkFirst.Text = lnkFirst.Text.Replace("prev_1_e.gif", "prev_1.gif"); 
                    lnkPrevious.Text = lnkPrevious.Text.Replace("prev_e.gif", "prev.gif");
                    lnkNext.Text = lnkNext.Text.Replace("next_e.gif", "next.gif");
                    lnkLast.Text = lnkLast.Text.Replace("next_1_e.gif", "next_1.gif");
                 


                }


            }
            else
            {

                // A single page disables every navigation link.
                lnkNext.Enabled=false;
                lnkLast.Enabled=false;
                lnkFirst.Enabled=false;
                lnkPrevious.Enabled=false;
                lnkFirst.Text = lnkFirst.Text.Replace("prev_1.gif", "prev_1_e.gif"); 
                lnkPrevious.Text = lnkPrevious.Text.Replace("prev.gif", "prev_e.gif");
                lnkNext.Text = lnkNext.Text.Replace("next.gif", "next_e.gif");
                lnkLast.Text = lnkLast.Text.Replace("next_1.gif", "next_1_e.gif");
            }

        }

         private void Link_Click(object sender, System.EventArgs e)
        {
           // Next and Previous stay within bounds, Last jumps to PageCount-1, and any other
           // argument, including First, goes to page 0.
           string arg = ((LinkButton)sender).CommandArgument;

            switch(arg)
            {
                case "Next":
                    if(MyDataGrid.CurrentPageIndex< (MyDataGrid.PageCount-1))
                        MyDataGrid.CurrentPageIndex += 1;
                    break;
                case "Previous":
                    if (MyDataGrid.CurrentPageIndex>0)
                        MyDataGrid.CurrentPageIndex -= 1;
                    break;
                case "Last":
                    MyDataGrid.CurrentPageIndex=(MyDataGrid.PageCount-1);
                    break;
                default:
                    MyDataGrid.CurrentPageIndex=0;
                    break;
            }

            // The rebind applies the new index and refreshes the pager.
            BindDataGrid();
        }

        private void ddlCurrentPage_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int selectedIndex = int.Parse(ddlCurrentPage.SelectedItem.Value);
            // The selected index is applied only if it is still a valid page.
            if (selectedIndex < MyDataGrid.PageCount)
            {
                MyDataGrid.CurrentPageIndex=selectedIndex;
            }

            BindDataGrid();
         }
        #endregion

		private void Button4_Click(object sender, System.EventArgs e)
		{
			Server.Transfer("~/SystemManager/system/ParamTypeQueryList.aspx");
		}

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			this.getData();
			// An empty precinct is saved as "0", the same value clearData sets.
			string precinctId = string.IsNullOrEmpty(PrecinctID.Value)?"0":PrecinctID.Value;//项目ID
			string precinctName = PrecinctName.Text;//项目名称
			if(ViewState["OperateStatus"].ToString()=="AddData")
			{
			    //如果是新增 判断同一参数类型下参数值不允许重复
			    DataTable dt = wpv.findIsAdd(ViewState["paramTypeID"].ToString(), pageData.getValue("paramValue"),precinctId,null);
				// A row whose Flag starts with "0" counts as a duplicate; a null or empty result
				// allows the insert.
				if(dt!=null && dt.Rows.Count>0 && dt.Rows[0]["Flag"].ToString().Substring(0,1).Equals("0"))
				{ 
				    PublicFuction.PopMsg("保存失败，参数值不允许重复！");
				}
				else
				{
    				int ires=wpv.add(ViewState["paramTypeID"].ToString(),pageData.getValue("paramValueName"),pageData.getValue("paramValue"),pageData.getValue("OrderId"),precinctId);
    			
    				// Only a result of 100 clears the form and rebinds; any other result leaves
    				// the form as it is, with no message.
    				if(ires==100)
    				{
    				  clearData();
    				  this.BindDataGrid();
    				}
			    }
			}
			else
			{
			    //如果参数值早已修改了，则判断将改之后的与同一个参数类型下的参数值相比不允许重复
			    if(ViewState["paramValue"].ToString() != pageData.getValue("paramValue") || ViewState["PrecinctID"].ToString() != precinctId)
			    {
			        // Runs only when the value or precinct differs from what was loaded, so an
			        // unchanged record skips the check; the record's own ID is passed along with
			        // the type, value and precinct.
			        DataTable dt = wpv.findIsAdd(ViewState["paramTypeID"].ToString(), pageData.getValue("paramValue"),precinctId,ViewState["ID"].ToString());
				    if(dt!=null && dt.Rows.Count>0 && dt.Rows[0]["Flag"].ToString().Substring(0,1).Equals("0"))
			    	{ 
				        PublicFuction.PopMsg("保存失败，参数值不允许重复！");
				        // Returning here stops update2 from running after a duplicate is found.
				        return;
				    } 
			    }
			    
			    //更新
				int ires=wpv.update2(pageData.getValue("paramValueName"),pageData.getValue("paramValue"),pageData.getValue("OrderId"),precinctId,Convert.ToInt64(ViewState["ID"].ToString()));
				// Results -1 and -2 are rejections by business rules and get their own messages;
				// 100 means success.
				if(ires==-1)
				{
				    PublicFuction.PopMsg("保存失败，原因：【挂账是否交帐】已经设为0，所以当前值不能设为1！");
				}
				else if(ires==-2)
				{
				    PublicFuction.PopMsg("保存失败，原因：【是否票据核销后才能对挂账销账】已经设为1，所以当前值不能设为0！");
				}
				else if(ires==100)
				{
				    clearData();
				    this.BindDataGrid();
				    // Returning to add mode makes the next save insert a new record.
				    this.ViewState["OperateStatus"] = "AddData";
				}
			}
		}

		/// <summary>
		/// Wired to ItemDataBound, so it runs for each row during DataBind; header, footer and
		/// pager rows are skipped. Each data row must contain btnDelete and btnEdit, and the
		/// ViewState flags decide whether each button is shown and gets a browser confirm prompt.
		/// </summary>
		private void MyDataGrid_ItemCreated(object sender, System.Web.UI.WebControls.DataGridItemEventArgs e)
		{
			switch(e.Item.ItemType)
			{
				case ListItemType.Item:
				case ListItemType.AlternatingItem:
				case ListItemType.EditItem:

				LinkButton delBtn=(LinkButton)(e.Item.FindControl("btnDelete"));
				LinkButton editBtn=(LinkButton)e.Item.FindControl("btnEdit");

				
				if(ViewState["Authorization_Delete"].ToString().Equals("1"))
				{
					delBtn.Attributes.Add("onclick","return confirm('你是否确定删除?')");
					delBtn.Visible=true;
				}
				else
				{
					delBtn.Visible=false;
				}

				if(ViewState["Authorization_Modify"].ToString().Equals("1"))
				{
					editBtn.Attributes.Add("onclick","return confirm('你是否确定修改此项?')");
					editBtn.Visible=true;
				}
				else
				{
					editBtn.Visible=false;
				}

				break;
			}
		}
	
	}
}
