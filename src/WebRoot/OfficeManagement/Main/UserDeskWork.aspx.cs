/*
 * Renders the desk's shortcut menu. Each row returned by SystemUserDeskWork.query becomes a div
 * holding a link whose click calls top.ActionPerform with the row's MenuID, MenuName and URL, and
 * whose text is MenuName. All markup is appended to the jsPc placeholder.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using COSystemLib.Ado;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
namespace WebRoot.OfficeManagement.Main
{
    public partial class UserDeskWork : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // There is no IsPostBack check, so the links are rebuilt on every request, postbacks
            // included.
            BandDate();
        }

        /// <summary>
        /// 绑定日期
        /// </summary>
        private void BandDate()
        {
            DataTable dt = new SystemUserDeskWork().query();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                jsPc.Controls.Add(new LiteralControl("<div class=AC>\r\n<Li>"));
                jsPc.Controls.Add(new LiteralControl("<a href='javascript:void(0);' onclick=\"top.ActionPerform('" + dt.Rows[i]["MenuID"].ToString() + "','" + dt.Rows[i]["MenuName"].ToString() + "','" + dt.Rows[i]["URL"].ToString() + "')\" class=Class>"));
                jsPc.Controls.Add(new LiteralControl(dt.Rows[i]["MenuName"].ToString()));
                jsPc.Controls.Add(new LiteralControl("</a>"));
                jsPc.Controls.Add(new LiteralControl("</div>\r\n"));
            }
        }
    }
}
