/*
 * Renders the certificate list as a report on first load. It takes the report ID from the query
 * string and the condition fragment that CertificateSearchList put in Context.Items, then reruns
 * findCertificate for the session user. The HTML from ReportView, with the page size set to 25, is
 * added as a literal control.
 */
using System;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
	/// <summary>
	///		CertificateSearchListPrint 的摘要说明。
	/// </summary>
	public class CertificateSearchListPrint : BasePage
	{
		protected System.Web.UI.WebControls.PlaceHolder ReportWrite;

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (!IsPostBack)
			{
				if(Request.QueryString["ReportID"]!=null)
				 {
					this.ViewState["ReportID"]=Request.QueryString["ReportID"].ToString();
				 }
				// The search page's printButton_Click fills this entry just before its
				// Server.Transfer here.
				if(Context.Items["sql"]!=null)
				{
					this.ViewState["sql"]=Context.Items["sql"].ToString();
				}
				HumanResourceLib.HumanInfo.Certificate certificate=new HumanResourceLib.HumanInfo.Certificate();
                System.Data.DataTable data = certificate.findCertificate(this.ViewState["sql"].ToString(), getSession("UserID").ToString());
				ReportManagerLib.Report report=new ReportManagerLib.Report();
				report.SetPageSize(25);
				ReportWrite.Controls.Add(new System.Web.UI.LiteralControl(
						report.ReportView(this.ViewState["ReportID"].ToString(),data)
						));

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
