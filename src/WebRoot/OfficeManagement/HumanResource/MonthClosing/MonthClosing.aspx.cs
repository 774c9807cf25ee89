/*
 * Exposes two AjaxPro methods to client script on the month-closing page. GetCloseMonth returns
 * the first row of Closing.GetCloseMonth as escaped JSON, or ({CurCloseMonth:"0"}) when there is
 * none. Closing passes SaveString to Closing.Close and returns the resulting table as escaped
 * JSON.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using COSystemLib.Base;
using HumanResourceLib.Closing;
using AjaxPro;
namespace WebRoot.OfficeManagement.HumanResource.MonthClosing
{
	public class MonthClosing : COSystemLib.Base.BasePage
	{
		protected System.Web.UI.HtmlControls.HtmlForm myForm;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnClose;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnList;
        protected System.Web.UI.HtmlControls.HtmlInputButton Button1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden CurID;
	
		protected void Page_Load(object sender, System.EventArgs e)
		{
			// Registered on every load so AjaxPro emits the client proxy for these methods.
			AjaxPro.Utility.RegisterTypeForAjax(typeof(MonthClosing));
			if(!this.Page.IsPostBack)
			{
			}
		}
		/// <summary>
		/// Session access is read-only.
		/// </summary>
		[AjaxMethod(HttpSessionStateRequirement.Read)]
		public string GetCloseMonth()
		{
            StringBuilder strB = new StringBuilder();
			HumanResourceLib.Closing.Closing rPCloseMonth = new HumanResourceLib.Closing.Closing();
			DataTable dt=rPCloseMonth.GetCloseMonth();
			// Expects a non-null table and uses only its first row.
			if(dt.Rows.Count>0)
			{
				DataRow row=dt.Rows[0];
                return PublicFunction.escape(PublicFunction.Data2Json(row));
			}
			else
			{		
                strB.Append("({CurCloseMonth:\"0\"})");
				return PublicFunction.escape(strB.ToString());
			}
		}
		[AjaxMethod(HttpSessionStateRequirement.Read)]
		public string Closing(string SaveString)
		{
			HumanResourceLib.Closing.Closing pClosing=new HumanResourceLib.Closing.Closing();
			// SaveString is passed through unchanged, and the whole result table is serialized.
			DataTable dt=pClosing.Close(SaveString);
            return PublicFunction.escape(PublicFunction.Data2Json(dt));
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

		}
		#endregion
      
		
	}
}
