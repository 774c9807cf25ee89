/*
 * Renders one employee's work-experience rows as editable HTML inputs into jsPc and builds
 * permission-based toolbar links in BTN. It follows the same pattern as the training editor but
 * with the type2 name prefix, check_type2 checkboxes and the rowindex2 counter. Saving is
 * triggered on the client through parent.SaveUserInfo.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;
using COSystemLib.Business;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
	/// <summary>
	/// UserWorkExperienceEdit 的摘要说明。
	/// </summary>
	public class UserWorkExperienceEdit : COSystemLib.Base.BasePage
	{
		protected System.Web.UI.WebControls.PlaceHolder bsPc;

		

	                   
		/// <summary>
		/// Provides findByUserID for setData.
		/// </summary>
		private HumanResourceLib.HumanInfo.Experience ep = new HumanResourceLib.HumanInfo.Experience();
		protected System.Web.UI.HtmlControls.HtmlForm myForm;
		protected System.Web.UI.WebControls.PlaceHolder jsPc;

		/// <summary>
		/// Empty in View mode or when no permission is granted.
		/// </summary>
		public string BTN=string.Empty;
		
		
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
				// Needs userid in the query string, or ToString throws.
				this.ViewState["userID"] = Request.QueryString["userid"].ToString();
				// Runs before the View check, so rows show in read-only mode as well.
				setData();
				//工作经历
				if(Request["View"]!=null)
				{
					return;
				}
				else
				{
                    // Add, Modify and Delete each append their own link.
                    Authorization authorization = new Authorization("1040051020");
					if(authorization.Add)
					{
						BTN+="<a href=\"javascript:void(0);\" class=\"btn\" onclick=\"addRow2(LessonTable2);\">增加</a>";

					}
					if(authorization.Modify)
					{
						BTN+="<a href=\"javascript:void(0);\" class=\"btn\" onclick=\"parent.SaveUserInfo(null);\">保存</a>";
					}
					if(authorization.Delete)
					{
						BTN+="<a href=\"javascript:void(0);\"class=\"btn\" onclick=\"javascript:if(isdel()){deleteRow('check_type2',LessonTable2);}\">删除</a>";
					}
				}
			}
		}
	
		protected override void setData()
		{
			// Emits nothing, not even the rowindex2 script, when there are no rows.
			System.Data.DataTable dt = this.ep.findByUserID(this.ViewState["userID"].ToString());
			if(dt != null && dt.Rows.Count > 0)
			{
				int rowCount=0;
				for(int i=0;i<dt.Rows.Count;i++)
				{
					jsPc.Controls.Add(new LiteralControl("<tr>"));
					
					jsPc.Controls.Add(new LiteralControl("<td><input type='checkbox' name='check_type2' id='check_type2' value="+rowCount+"></td>"));
					jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type2_"+rowCount+"_workDate' id='type2_"+rowCount+"_workDate' value='"+AttrEncode(dt.Rows[i]["workDate"])+"' style='width=98%'></td>"));
					// The posted name is type2_{n}_dep while the id is type2_{n}_dept. Code that
					// reads the form must use the name.
					jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type2_"+rowCount+"_dep' id='type2_"+rowCount+"_dept' value='"+AttrEncode(dt.Rows[i]["dept"])+"' style='width=98%'></td>"));
					jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type2_"+rowCount+"_job' id='type2_"+rowCount+"_job' value='"+AttrEncode(dt.Rows[i]["job"])+"' style='width=98%'></td>"));
					jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type2_"+rowCount+"_remark' id='type2_"+rowCount+"_remark' value='"+AttrEncode(dt.Rows[i]["remark"])+"' style='width=98%'></td>"));
					jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type2_"+rowCount+"_fireReason' id='type2_"+rowCount+"_fireReason' value='"+AttrEncode(dt.Rows[i]["fireReason"])+"' style='width=98%'></td>"));
					
					jsPc.Controls.Add(new LiteralControl("</tr>"));
					rowCount++;
				}
				// Gives client-added rows the next index, for example '2' after two rows.
				jsPc.Controls.Add(new LiteralControl("<script>rowindex2='"+rowCount+"';</script>"));
			}
		}

		/// <summary>
		/// Encodes values for single-quoted attributes and turns null or DBNull into an empty
		/// string.
		/// </summary>
		private static string AttrEncode(object value)
		{
			return HttpUtility.HtmlEncode(Convert.ToString(value)).Replace("'", "&#39;");
		}
	
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// No event handlers are attached here.
		/// </summary>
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

		}
		#endregion
	}
}
