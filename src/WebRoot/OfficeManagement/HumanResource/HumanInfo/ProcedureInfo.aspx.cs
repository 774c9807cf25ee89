/*
 * Edits an employee's rows in HR_ProcedureInfo through an HTML table built on the server. On first
 * load, parameter values of type "10400506" are read into dtValue. getSelect emits them as a
 * script array, and setData uses them as options in one table row per stored record, then passes
 * the row count to page script through nodesnum6. Saving reads rows 0 to nodesnum6-1 from the
 * posted form. It deletes all of the employee's rows and inserts the kept ones in a single SQL
 * batch inside one transaction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;


using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Ado;

/**************
 描述：  		手续登记表查询
 **************/


namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
	/// <summary>
	/// ProcedureInfo 的摘要说明。
	/// </summary>
	public class ProcedureInfo : BasePage
	{
		protected System.Web.UI.WebControls.PlaceHolder bsPc;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.Button btnBack;
		protected System.Web.UI.WebControls.PlaceHolder jsPc;

		/// <summary>
		/// Filled only on the first request; the save handler does not use it.
		/// </summary>
		SystemParamValue spv=new SystemParamValue();
		DataTable dtValue=new DataTable();
		private void Page_Load(object sender, System.EventArgs e)
		{
			if(!IsPostBack)
			{
				// The userid parameter must be present, since ToString is called on it directly.
				ViewState["userId"] = Request.QueryString["userid"].ToString();
				dtValue=spv.findByType("10400506");
				// Both getSelect and setData read dtValue, so it must be loaded first.
				getSelect();
				setData();				
				//检查权限  
				Authorization auth=new Authorization("10400510");
				if(!auth.Modify)
				{
					this.btnSave.Visible=false;//无修改权限就表示没有保存权限
				}
			}
		}
	


		/// <summary>
		/// 控件
		/// </summary>
		private void getSelect()
		{
			
			
			StringBuilder Draw=new StringBuilder();//初始化一个Stringbuilder来装网页元素的对应值
			Draw.Append("<script language=javascript>\r\n");
			Draw.Append("var tmpArray = new Array();\r\n");//构建数组
			for (int i = 0; i < dtValue.Rows.Count; i++)//循环创建每个层级的option	
			{
				string pNodeText = dtValue.Rows[i]["ParamValueName"].ToString();
				string pType = dtValue.Rows[i]["ParamValue"].ToString();
				// Each entry joins the name and the value with a dash; name A with value 3 gives
				// 'A-3'.
				Draw.Append("tmpArray["+i+"]='"+pNodeText+"-"+pType+"'\r\n");
			}
			Draw.Append("</script>");
			bsPc.Controls.Add(new LiteralControl(Draw.ToString()));//返还经过控件：第七列HTML编码			
			
		}
		
		
		/// <summary>
		/// 填充数据
		/// </summary>
		protected override void setData()
		{
			DataTable dt=new DataTable();
			// The user ID is written into the quoted SQL text with its quotes doubled.
			DataSource.Query(" select * from HR_ProcedureInfo where userId='"+ViewState["userId"].ToString().Replace("'","''")+"'   ",null,dt);
			if(dt!=null&&dt.Rows.Count>0)
			{
				// x numbers the type6_x_ field names that btnSave_Click reads back; it counts up
				// alongside i.
				int x=0;
				for(int i=0;i<dt.Rows.Count;i++)
				{
					jsPc.Controls.Add(new LiteralControl("<tr>"));
					jsPc.Controls.Add(new LiteralControl("<td><input type='checkbox' name='check_type6' value="+x+"></td>"));
					// The "0" option is the empty choice; a row still showing it is skipped on
					// save.
					jsPc.Controls.Add(new LiteralControl("<td><select name='type6_"+x+"_typeId' style='width=98%'><option value='0'>---请选择---</option>"));
					for(int j=0;j<dtValue.Rows.Count;j++)
					{
						jsPc.Controls.Add(new LiteralControl("<option value='"+dtValue.Rows[j]["ParamValue"].ToString()+"'>"+dtValue.Rows[j]["ParamValueName"].ToString()+"</option>"));
					}
					// The stored type is selected by script after the options are written, because
					// each option is a separate literal.
					jsPc.Controls.Add(new LiteralControl("<script>eval(\"myForm.type6_"+x+"_typeId\").value='"+HttpUtility.JavaScriptStringEncode(dt.Rows[i]["typeId"].ToString())+"';</script> \r\n"));
					jsPc.Controls.Add(new LiteralControl("</select></td>"));
					jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type6_"+x+"_place' value='"+HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[i]["place"]))+"' style='width=98%'></td>"));
					// dealTime must contain a space, because only the part before the first space
					// is shown; the field is read-only and set through the calendar popup.
					jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type6_"+x+"_dealTime' value='"+dt.Rows[i]["dealTime"].ToString().Substring(0,dt.Rows[i]["dealTime"].ToString().IndexOf(" "))+"'  style='width=80%' readonly='true'><IMG style='CURSOR: hand' onclick='fPopUpCalendarDlg(type6_"+x+"_dealTime);return false' src='../../../images/OfficeManagement/datetime.gif' align='absMiddle'></td>"));
					jsPc.Controls.Add(new LiteralControl("<td><select name='type6_"+x+"_inOrOut' style='width=98%'>"));
					// The fixed codes 1 to 4 are saved exactly as posted.
					jsPc.Controls.Add(new LiteralControl("<option value='1'>转入</option><option value='2'>转出</option><option value='3'>终结</option><option value='4'>其他</option>"));
					jsPc.Controls.Add(new LiteralControl("<script>eval(\"myForm.type6_"+x+"_inOrOut\").value='"+HttpUtility.JavaScriptStringEncode(dt.Rows[i]["inOrOut"].ToString())+"';</script> \r\n"));
					jsPc.Controls.Add(new LiteralControl("</select></td>"));
					jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type6_"+x+"_remark' value='"+HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[i]["remark"]))+"' style='width=98%'></td>"));
					jsPc.Controls.Add(new LiteralControl("</tr>"));			
					x++;
				}
				// Passes the number of rendered rows to page script and to the nodesnum6 field
				// that the save handler reads.
				jsPc.Controls.Add(new LiteralControl("<script>rowindex6='"+x+"';document.all.nodesnum6.value=rowindex6;</script>"));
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
			this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	

		private void btnSave_Click(object sender, System.EventArgs e)
		{
			StringBuilder tmpStr=new StringBuilder();
			// With xact_abort on, a failing insert rolls back the delete too; the posted rows
			// fully replace the employee's old set.
			tmpStr.Append(" set xact_abort on begin tran delete from HR_ProcedureInfo where userId='"+ViewState["userId"].ToString().Replace("'","''")+"' \n ");
			
			// nodesnum6 must be posted; it sets how many row indexes are read.
			int nodesNum = PublicFuction.CNullToInt(Request.Form["nodesnum6"].ToString());
			if(nodesNum>0)
			{
				for(int i=0;i<nodesNum;i++)
				{	
							
					// A row is kept only with a type other than 0 and a non-empty dealTime;
					// skipped rows are not reinserted after the delete.
					if(Request.Form["type6_"+PublicFuction.CNullToStr(i)+"_typeId"]!=null&&!Request.Form["type6_"+PublicFuction.CNullToStr(i)+"_typeId"].Equals("0")
						&&Request.Form["type6_"+PublicFuction.CNullToStr(i)+"_dealTime"]!=null&&!Request.Form["type6_"+PublicFuction.CNullToStr(i)+"_dealTime"].Equals(""))//必须有类型和出现时间才保存
					{
						string type6Id=Request.Form["type6_"+PublicFuction.CNullToStr(i)+"_typeId"].ToString().Replace("'","''");
						string type6Place=Request.Form["type6_"+PublicFuction.CNullToStr(i)+"_place"].ToString().Replace("'","''");
						string type6DealTime=Request.Form["type6_"+PublicFuction.CNullToStr(i)+"_dealTime"].ToString().Replace("'","''");				
						string type6InOrOut=Request.Form["type6_"+PublicFuction.CNullToStr(i)+"_inOrOut"].ToString().Replace("'","''");
						string type6Remark=Request.Form["type6_"+PublicFuction.CNullToStr(i)+"_remark"].ToString().Replace("'","''");						
						// Values are inserted by position: user, type, place, dealTime, inOrOut,
						// session user ID, current time, remark; the table's column order must
						// match.
						tmpStr.Append(" insert into HR_ProcedureInfo values('"+ViewState["userId"].ToString().Replace("'","''")+"','"+type6Id+"','"+type6Place+"','"+type6DealTime+"','"+type6InOrOut+"','"+getSession("userid").ToString()+"','"+PublicFuction.CNullToStr(DateTime.Now.ToShortDateString()+" "+DateTime.Now.ToLongTimeString())+"','"+type6Remark+"') \n ");
						
					}
				}
				// tmpStr always starts with the delete text, so this test always passes and the
				// batch runs even when no row was kept, removing all of the user's rows.
				if(tmpStr!=null&&!tmpStr.ToString().Trim().Equals(""))
				{
					tmpStr.Append(" commit tran ");
					DataSource.Execute(tmpStr.ToString(),null);
				}
				PublicFuction.PopMsg("处理成功！");
				// Only this branch moves to the employee page; with nodesnum6 at 0, the else
				// branch deletes all rows and stays on this page.
				Server.Transfer("UserInfo.aspx?userid="+ViewState["userId"].ToString());
			}
			else
			{
				DataSource.Execute(tmpStr.ToString()+" commit tran ",null);
			}
			
		}

		private void btnBack_Click(object sender, EventArgs e)
		{
			// Leaves without saving anything.
			Server.Transfer("UserInfo.aspx?userid=" + ViewState["userId"].ToString());
		}
	}
}
