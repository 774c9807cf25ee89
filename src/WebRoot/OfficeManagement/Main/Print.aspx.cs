/*
 * Prints the step history of one workflow progress, given by the progressid query value. On the
 * first load, Page_Load stores the id in ViewState and drawDetail writes a header row. drawDetail
 * then writes two rows for each sub-step that WorkFlow.findSubProgress returns: one with its
 * number, start time, handler, handling time, step name and status, and one with its advice text
 * spanning the remaining five columns.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using WorkFlowLib;


namespace WebRoot.OfficeManagement.Main
{
	/// <summary>
	/// 流程查询表单
	/// </summary>
	public class Print : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.PlaceHolder bsPc;
        /// <summary>
        /// Created per request and used only by drawDetail.
        /// </summary>
        WorkFlow wf = new WorkFlow();
		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
                this.ViewState["progressID"] = Request.QueryString["progressid"].ToString();
                drawDetail();
			}
		}

		

		private void drawDetail()   //流程列表
		{

			// Only tr and td markup is emitted, so the enclosing table must come from the page
			// markup.
			bsPc.Controls.Add(new LiteralControl("<tr bgcolor='#c6c6c6' height='27px'>"));
			bsPc.Controls.Add(new LiteralControl("<td align='center' class='Table_special33'>序号</td>"));
			bsPc.Controls.Add(new LiteralControl("<td align='center' class='Table_special33'>步骤开始时间</td>"));
			bsPc.Controls.Add(new LiteralControl("<td align='center' class='Table_special33'>处理人</td>"));
			bsPc.Controls.Add(new LiteralControl("<td align='center' class='Table_special33'>步骤处理时间</td>"));
			bsPc.Controls.Add(new LiteralControl("<td align='center' class='Table_special33'>步骤名称</td>"));
            bsPc.Controls.Add(new LiteralControl("<td align='center' class='Table_special34'>步骤状态</td>"));
			bsPc.Controls.Add(new LiteralControl("</tr>"));
			DataTable dt = new DataTable();
            dt = wf.findSubProgress(this.ViewState["progressID"].ToString());
			if(dt!=null&&dt.Rows.Count>0)
			{
				for(int i=0;i<dt.Rows.Count;i++)
				{
					string bgcolor = "#e3e3e3";
					// Both rows of one step share a colour, which alternates between white and
					// #e3e3e3 by step index.
					if(i%2==0)
					{
						bgcolor = "#ffffff";
					}
					// The advice is encoded first. Then line breaks become br tags and each ASCII
					// or full-width space becomes two &nbsp; entities, so the inserted markup is
					// not itself encoded.
					string note=HttpUtility.HtmlEncode(dt.Rows[i]["Advice"].ToString()).Replace("\n","<br>").Replace(" ","&nbsp;&nbsp;").Replace("　","&nbsp;&nbsp;");
					bsPc.Controls.Add(new LiteralControl("<tr bgcolor='"+bgcolor+"' height='25px'>"));
					bsPc.Controls.Add(new LiteralControl("<td align='center' class='Table_special03'>"+dt.Rows[i]["SubProgressID"]+"</td>"));
					bsPc.Controls.Add(new LiteralControl("<td align='center'>"+dt.Rows[i]["StartDate"]+"</td>"));
					bsPc.Controls.Add(new LiteralControl("<td align='center'>"+dt.Rows[i]["UserName"]+"</td>"));
					bsPc.Controls.Add(new LiteralControl("<td align='center'>"+dt.Rows[i]["DealDate"]+"</td>"));
                    bsPc.Controls.Add(new LiteralControl("<td align='center'>" + dt.Rows[i]["StepName"] + "</td>"));
                    bsPc.Controls.Add(new LiteralControl("<td align='center'>" + dt.Rows[i]["StatusName"] + "</td>"));
					bsPc.Controls.Add(new LiteralControl("</tr>"));
					bsPc.Controls.Add(new LiteralControl("<tr bgcolor='"+bgcolor+"' height='25px'>"));
					bsPc.Controls.Add(new LiteralControl("<td align='center' class='Table_special33'><font color='#ff0000'>处理意见</font></td>"));
					// An empty advice gets an &nbsp; cell so the cell is never empty.
					if(note!="")
					{
						bsPc.Controls.Add(new LiteralControl("<td align='left' colspan='5' class='Table_special04'>"+note+"</td>"));
					}
					else
					{
						bsPc.Controls.Add(new LiteralControl("<td align='left' colspan='5' class='Table_special04'>&nbsp;</td>"));
					}
					bsPc.Controls.Add(new LiteralControl("</tr>"));
				}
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
