/*
 * Prepares a generic print page from a posted task id and posted bookmark lists. The print data
 * returned by FormProcess.ReadDataInfo is placed in the hidden hdnAll field for the page to use.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NewSeeBPM;

namespace WebRoot.BPMSite.Print
{
    public class PrintForm : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected HtmlInputHidden hdnAll;

        public int TaskId = 0;
        public string Template = "";
        protected void Page_Load(object sender, EventArgs e)
        {

            Template = Request.Form["hdnTemplate"];
            try
            {
                // int.Parse throws on a missing, non-numeric or out-of-range value, and the catch
                // turns every such case into 0.
                TaskId = int.Parse(Request.Form["taskid"]);
            }
            catch
            {
                TaskId = 0;
            }
            // A zero id pops up a message that the page was not reached the proper way, and writes
            // a script that closes the window.
            if (TaskId == 0)
            {
                COSystemLib.Base.PublicFuction.PopMsg("对不起，您没有通过正规途径来打印页面！");
                Response.Write("<script language='javascript'>window.close();</script>");
            }
            string printbookmark = Request.Form["hdnPrintBookmark"];
            string commentbookmark = Request.Form["hdnCommentBookmark"];

            FormProcess fp = new FormProcess();
            hdnAll.Value = fp.ReadDataInfo(printbookmark, commentbookmark, TaskId, this);

        }
    }
}
