/*
 * Sends the signed-in user to the form for the first task in their BPM task list. If the list is
 * empty or the lookup throws, it renders a JumpTo script call instead. strURL holds either a
 * redirect URL or a JavaScript statement, and bRedirect decides which one is used. The redirect
 * happens after the finally block, so the connection is closed before Response.Redirect ends the
 * request.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WebRoot.BPMSite.WorkFlow
{
    public class GotoNextTask : BasePage
    {
        protected PlaceHolder jsHolder;
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Unauthenticated callers are sent to the login page, and the response is ended so
            // nothing below runs.
            if (!AspxHelper.IsAuthenticated) { FormsAuthentication.RedirectToLoginPage(); Response.End(); }

            var cn = new BPM.Client.BPMConnection();
            BPM.Client.BPMTaskListCollection cols = null;
            string strURL = string.Empty;
            bool bRedirect = false;
            try
            {
                cn.WebOpen(this.Page);

                cols = cn.GetMyTaskList();
                if (cols != null && cols.Count>0)
                {
                    // Only the first task is used; for example, TaskID 120 and StepID 7 give
                    // ../Forms/Process.aspx?tid=120&pid=7.
                    strURL = "../Forms/Process.aspx?tid=" + cols[0].TaskID + "&pid=" + cols[0].StepID;
                    if (!string.IsNullOrEmpty(Request["reurl"]))
                    {
                        // The return URL is encoded so that its own query string stays inside one
                        // parameter.
                        strURL += "&reurl=" + HttpUtility.UrlEncode(Request["reurl"]);
                    }
                    bRedirect = true;
                }
                else
                {
                    strURL = "JumpTo('所有待办流程都已处理,暂时没有需要您处理的工作流程!');";
                }
            }
            catch (Exception ex)
            {
                strURL = "JumpTo('获取下一个代办流程失败!原因:" + ex.Message + "');";
                System.Console.Beep();
            }
            finally
            {
                cn.Close();
            }
            if (bRedirect)
            {
                this.Response.Redirect(strURL);
            }
            else
            {
                // Text that is not a redirect is added raw to jsHolder, so it must be a complete
                // JavaScript statement.
                this.jsHolder.Controls.Add(new LiteralControl(strURL));
            }
        }
    }  
}
