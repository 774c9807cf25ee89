/*
 * Renders one employee's training-experience rows as editable HTML inputs into the jsPc
 * placeholder and builds toolbar links in BTN from the user's permissions. Inputs are named
 * type3_{index}_{field}, and the client functions addRow3, deleteRow and parent.SaveUserInfo act
 * on them. The emitted rowindex3 script variable carries the row count so rows added on the client
 * continue the numbering.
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
	public class UserTrainningEdit : COSystemLib.Base.BasePage
	{
		protected System.Web.UI.WebControls.PlaceHolder bsPc;
		

	                   
		/// <summary>
		/// Provides findByUserID for setData.
		/// </summary>
		private HumanResourceLib.HumanInfo.TrainExperience te = new HumanResourceLib.HumanInfo.TrainExperience();
		protected System.Web.UI.WebControls.PlaceHolder jsPc;
		/// <summary>
		/// Public so the markup can write it out. It stays empty in View mode or when no permission
		/// is granted.
		/// </summary>
		public string BTN=string.Empty;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
				//员工培训信息
				this.ViewState["userID"] = Request.QueryString["userid"].ToString();
				// Runs before the View check, so read-only viewing still shows the rows.
				setData();
				// Any View value in the request suppresses every toolbar link.
				if(Request["View"]!=null)
				{
					return;
				}
				else
				{
					// Each granted permission appends its own link, so BTN may hold zero to three
					// links.
					Authorization authorization = new Authorization("1040051025");
					if(authorization.Add)
					{
						BTN+="<a class=\"btn\" href=\"javascript:void(0);\" onclick=\"addRow3(LessonTable3);\">增加</a>";
					}
					if(authorization.Modify)
					{
						BTN+="<a class=\"btn\" href=\"javascript:void(0);\" onclick=\"parent.SaveUserInfo(null);\">保存</a>";
					}
					if(authorization.Delete)
					{
						BTN+="<a class=\"btn\" href=\"javascript:void(0);\" onclick=\"if(isdel()){deleteRow('check_type3',LessonTable3);}\">删除</a>";
					}
				}
			}
		}
	
		protected override void setData()
		{
			// Emits nothing when the user has no rows, including the rowindex3 script.
			DataTable dt = this.te.findByUserID(this.ViewState["userID"].ToString());
			if(dt != null && dt.Rows.Count > 0)
			{
				// rowCount equals i here and numbers the input names, so rows post as
				// type3_0_trainDate, type3_1_trainDate and so on.
				int rowCount=0;
				for(int i=0;i<dt.Rows.Count;i++)
				{
					jsPc.Controls.Add(new LiteralControl("<tr>"));
					
					// All checkboxes share the name check_type3 and carry their row index, which
					// lets deleteRow find the checked rows.
					jsPc.Controls.Add(new LiteralControl("<td><input type='checkbox' name='check_type3' id='check_type3' value="+rowCount+"></td>"));
					jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type3_"+rowCount+"_trainDate' id='type3_"+rowCount+"_trainDate' value='"+AttrEncode(dt.Rows[i]["trainDate"])+"' style='width=98%'></td>"));
					jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type3_"+rowCount+"_trainName' id='type3_"+rowCount+"_trainName' value='"+AttrEncode(dt.Rows[i]["trainName"])+"' style='width=98%'></td>"));
					jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type3_"+rowCount+"_trainDep' id='type3_"+rowCount+"_trainDep' value='"+AttrEncode(dt.Rows[i]["trainDep"])+"' style='width=98%'></td>"));
                    jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type3_"+rowCount+"_certificate' id='type3_"+rowCount+"_certificate' value='"+AttrEncode(dt.Rows[i]["certificate"])+"' style='width=98%'></td>"));
					jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type3_"+rowCount+"_remark' id='type3_"+rowCount+"_remark' value='"+AttrEncode(dt.Rows[i]["remark"])+"' style='width=98%'></td>"));
					// MaxLength 14 and the check_number2 keypress filter limit what can be typed
					// into the amount field.
					jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type3_"+rowCount+"_reimburseAmount' id='type3_"+rowCount+"_reimburseAmount' value='"+AttrEncode(dt.Rows[i]["reimburseAmount"])+"' style='width=98%;text-align:right' MaxLength=\"14\" onkeypress=\"return check_number2();\"></td>"));
					jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type3_"+rowCount+"_reimbursePeople' id='type3_"+rowCount+"_reimbursePeople' value='"+AttrEncode(dt.Rows[i]["reimbursePeople"])+"' style='width=98%'></td>"));
                    // The date is formatted through CNullToDateString, and focusing the field
                    // opens WdatePicker with the format yyyy-MM-dd.
                    jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type3_" + rowCount + "_reimburseDate' id='type3_" + rowCount + "_reimburseDate' value='" + AttrEncode(PublicFuction.CNullToDateString(dt.Rows[i]["reimburseDate"])) + "' style='width=98%' onfocus=\"WdatePicker({dateFmt:'yyyy-MM-dd'});\" class=\"DTB Wdate\"></td>"));
					jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type3_"+rowCount+"_reimburseRemark' id='type3_"+rowCount+"_reimburseRemark' value='"+AttrEncode(dt.Rows[i]["reimburseRemark"])+"' style='width=98%'></td>"));

					jsPc.Controls.Add(new LiteralControl("</tr>"));
					rowCount++;
				}
				// Passes the count as a string. With 3 rows it becomes rowindex3='3', so the next
				// client-added row uses index 3.
				jsPc.Controls.Add(new LiteralControl("<script>rowindex3='"+rowCount+"';</script>"));
				
			}
		}

		/// <summary>
		/// HtmlEncode plus a ' to &amp;#39; swap, because values go into single-quoted attributes.
		/// For example O'Neil becomes O&amp;#39;Neil. Null or DBNull becomes an empty string.
		/// </summary>
		private static string AttrEncode(object value)
		{
			return HttpUtility.HtmlEncode(Convert.ToString(value)).Replace("'", "&#39;");
		}
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent only hooks Page_Load.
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
