/*
 * Shows the salon setup screen only to super operators. Page_Load asks MemberTools, built over the
 * session, whether the current user is a super operator. If not, it writes a script that sends the
 * browser to NoPopedom.htm. Otherwise it writes a two-column frameset with SalonTree.aspx on the
 * left and SalonResult.aspx on the right.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;
using WebRoot.MemberCS;

namespace WebRoot.CrmManagement.MemberManagement.SystemSet
{
	/// <summary>
	/// MemberSalonSet 的摘要说明。
	/// </summary>
	public class MemberSalonSet : BasePage
	{
		protected System.Web.UI.WebControls.PlaceHolder resultHolder;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			MemberTools mTools = new MemberTools(Session);
			string departmentId = PublicFuction.CNullToStr(Session["departmentId"]);
			
			// The check runs on every request, and the frameset is written only when it passes.
			if(!mTools.IsSuperOperator())
			{
				resultHolder.Controls.Add(new LiteralControl("<script language=\"javascript\">\r\n"));
				resultHolder.Controls.Add(new LiteralControl("self.location = \"../NoPopedom.htm\";\r\n"));		//跳转到无权限页面
				resultHolder.Controls.Add(new LiteralControl("</script>\r\n"));			
			}
			else
			{
				// The frames get 23% and 77% of the width, and scrolling is turned off in both.
				resultHolder.Controls.Add(new LiteralControl("<frameset cols=\"23%,77%\" frameborder=1 framespacing=2 bordercolor=#f5f3ee>\r\n"));
				resultHolder.Controls.Add(new LiteralControl("<frame id=tree_fr    name=tree_fr    src=SalonTree.aspx    marginheight=0 scrolling=no>\r\n"));
				resultHolder.Controls.Add(new LiteralControl("<frame id=result_fr  name=result_fr  src=SalonResult.aspx  marginheight=0 scrolling=no>\r\n"));
				resultHolder.Controls.Add(new LiteralControl("</frameset>\r\n"));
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
