/*
 * Builds the pending-task list from the BPM service. The MyTask property calls GetMyTask, which
 * fetches the current user's task list and renders up to seven table rows. Each row opens that
 * task's process form in a popup, passing the task and step IDs.
 */
namespace WebRoot.OfficeManagement.Main
{
    using COSystemLib.Base;
    using System;
    using System.Text;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using BPM;
    using BPM.Client;

    public class BPMTask : BasePage
    {
        protected HtmlForm Form1;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        public string MyTask
        {
            get
            {
                return this.GetMyTask().ToString();
            }
        }

        public string GetMyTask()
        {
            StringBuilder myTask = new StringBuilder();
            BPMConnection c = new BPMConnection();
            BPMTaskListCollection myTaskList = null;
            // Any failure while opening the connection or fetching the list leaves myTaskList
            // null, which makes the method return an empty string below. The finally block closes
            // the connection in every case.
            try
            {
                string condition = string.Empty;
                c.WebOpen(this.Page);
                myTaskList = c.GetMyTaskList(condition);
            }
            catch (Exception)
            {
                Console.Beep();
            }
            finally
            {
                c.Close();
            }
            if (myTaskList == null)
            {
                return myTask.ToString();
            }
            long i = 0L;
            foreach (BPMTaskListItem item in myTaskList)
            {
                string des = PublicFuction.CNullToStr(item.Description);
                myTask.Append("<tr>");
                // The full description goes HTML-encoded into the title tooltip. The bracketed
                // text shows the first 16 characters plus "..." once the description exceeds 18
                // characters.
                myTask.Append("<td><div class=\"L\"><a href=\"javascript:ProcessLink_OpenPopupWnd('" + BasePage.IPATH + "/BPMSite/Forms/Process.aspx'," + item.TaskID + "," + item.StepID + ")\" class=class title=\"" + System.Web.HttpUtility.HtmlEncode(des) + "\">" + item.ProcessName + "[<span class=\"C\">" + System.Web.HttpUtility.HtmlEncode((des.Length > 18) ? (des.Substring(0, 0x10) + "...") : des) + "</span>]");
                myTask.Append("(" + item.StepName + ")</a></div></td>");
                myTask.Append("</tr>");
                // i is incremented before the check, so the loop stops after the seventh row.
                if (++i > 6L)
                {
                    break;
                }
            }
            return myTask.ToString();
        }
    }
}
