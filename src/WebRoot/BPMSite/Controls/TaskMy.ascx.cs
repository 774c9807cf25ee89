/*
 * Code-behind for a user control whose load handler does nothing.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;

namespace WebRoot.BPMSite.Controls
{
	/// <summary>
	///		TaskMy 的摘要说明。
	/// </summary>
	public partial class TaskMy : System.Web.UI.UserControl
	{

		/// <summary>
		/// The empty body means the control has no server-side behaviour of its own.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
