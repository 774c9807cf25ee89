/*
 * Shows a read-only grid of the values of the parameter type in the "paramtypeid" query string,
 * bound once on the first request. Button1 transfers back to the parameter type list.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using COSystemLib.Base;
using COSystemLib.Ado;

namespace WebRoot.SystemManager.system
{
	/// <summary>
	/// Description of ParamValueQueryList.
	/// </summary>
	public class ParamValueQueryList : BasePage
	{
		protected System.Web.UI.WebControls.Button Button1;
		protected System.Web.UI.WebControls.DataGrid MyDataGrid;
		COSystemLib.Ado.SystemParamValue wpv=new SystemParamValue();
		private void Page_Load(object sender, System.EventArgs e)
		{
		
			//Put user code to initialize the page here
			COSystemLib.Base.Authorization aut=new COSystemLib.Base.Authorization("90100500");

			if(!IsPostBack)
			{
			    // Needs the paramtypeid query value; BindDataGrid reads the type ID from
			    // ViewState, not from the query string.
			    ViewState["paramTypeID"]=Request.QueryString["paramtypeid"].ToString();
				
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
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		

/// <summary>
/// 显示datagrid
/// </summary>
		private void BindDataGrid()
		{						
		    // Replaces wpv with the values of this type; the grid is bound only when Data is not
		    // null.
		    wpv = new SystemParamType().getValues(ViewState["paramTypeID"].ToString());
			if(wpv.Data!=null)
			{
				this.MyDataGrid.DataSource=wpv.Data;
				this.MyDataGrid.DataBind();

			}
 		
		}

		private void Button1_Click(object sender, System.EventArgs e)
		{
			Server.Transfer("ParamTypeQueryList.aspx");
		}
	
	}
}
