/*
 * Prepares the print page for a burial task. It reads the posted task id and bookmark lists, puts
 * ReadDataInfo's output into hdnAll, and packs the task's bury-user names into hdnSubject.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NewSeeBPM;
using COSystemLib;

namespace webroot.BPMSite.Print
{
    public class PrintTombBury : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected HtmlInputHidden hdnAll;
        protected HtmlInputHidden hdnSubject;

        public int TaskId = 0;
        public string Template = "";
        protected void Page_Load(object sender, EventArgs e)
        {

            Template = Request.Form["hdnTemplate"];
            try
            {
                // Any failure to parse the posted id leaves TaskId at 0, which the following check
                // treats as an invalid entry.
                TaskId = int.Parse(Request.Form["taskid"]);
            }
            catch
            {
                TaskId = 0;
            }
            if (TaskId == 0)
            {
                COSystemLib.Base.PublicFuction.PopMsg("对不起，您没有通过正规途径来打印页面！");
                Response.Write("<script language='javascript'>window.close();</script>");
            }
            string printbookmark = Request.Form["hdnPrintBookmark"];
            string commentbookmark = Request.Form["hdnCommentBookmark"];

            FormProcess fp = new FormProcess();

            hdnAll.Value = fp.ReadDataInfo(printbookmark, commentbookmark, TaskId, this);

            hdnSubject.Value = GetBuryUsers(TaskId);

        }
        /// <summary>
        /// Each user row adds its UserName followed by "∝§". Two rows X and Y give "X∝§Y∝§", always
        /// with a trailing separator, and no rows give an empty string.
        /// </summary>
        private string GetBuryUsers(int taskId)
        {
            string strSql = string.Format("select * from Lmgl_BPM_BuryUsers where TaskID = {0}",taskId);
            DataTable dt = new DataTable();
            string strInfo = string.Empty;
            DataSource.Query(strSql, null, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // A DBNull UserName becomes an empty string through ToString, so that row adds
                    // only "∝§".
                    strInfo += dt.Rows[i]["UserName"].ToString() + "∝";
                    strInfo += "§";
                }
            }
            return strInfo;
        }
    }
}
