/*
 * Prepares the print page for a tomb construction task. It fills hdnAll from ReadDataInfo and
 * builds a delimited string of charge lines in hdnSubject. While reading those lines it also
 * collects the front and back picture names. It then writes absolute download URLs for the front
 * files (storepath 1) and the back files (storepath 2).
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
using System.Text;
using COSystemLib;

namespace webroot.BPMSite.Print
{
    public class PrintTombConstruction : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected HtmlInputHidden hdnAll;
        protected HtmlInputHidden hdnSubject;
        protected HtmlInputHidden hdFPic;
        protected HtmlInputHidden hdBPic;
        protected HtmlInputHidden hdFPath;
        protected HtmlInputHidden hdBPath;

        public int TaskId = 0;
        public string Template = "";
        protected void Page_Load(object sender, EventArgs e)
        {

            Template = Request.Form["hdnTemplate"];
            try
            {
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
            // These start empty and are filled only through the ref parameters of GetSubjectInfo,
            // so they must be copied to the hidden fields after that call.
            string fPic = string.Empty;
            string bPic = string.Empty;

            hdnAll.Value = fp.ReadDataInfo(printbookmark, commentbookmark, TaskId, this);

            hdnSubject.Value = GetSubjectInfo(TaskId,ref fPic,ref bPic);

            hdFPic.Value = fPic;
            hdFPath.Value = string.Format("http://{1}{2}/FileUpload/DownloadFile.aspx?md=task&tid={0}&did=&storepath=1", TaskId, Request.Url.Host, Request.ApplicationPath);

            hdBPic.Value = bPic;
            hdBPath.Value = string.Format("http://{1}{2}/FileUpload/DownloadFile.aspx?md=task&tid={0}&did=&storepath=2", TaskId, Request.Url.Host, Request.ApplicationPath);

        }


        /// <summary>
        /// The left join returns at least one row when the main record exists, even if it has no
        /// details. Front and back pictures repeat on every row, so they are read from row 0. Each
        /// row then adds its fields, each followed by "∝", and ends with "§". A row (Stone, 2, 100,
        /// 200, note) gives "Stone∝2∝100∝200∝note∝§".
        /// </summary>
        private string GetSubjectInfo(int taskId, ref string fPic, ref string bPic)
        {
            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select a.FrontPic,a.BackPic,b.* from Lmgl_BPM_TombConstruction a ");
            strSql.AppendFormat(" left join Lmgl_BPM_TombConstructionDetail b on a.TaskID = b.TaskID where a.TaskID = {0} ", taskId);
            DataTable dt = new DataTable();
            string strInfo = string.Empty;
            DataSource.Query(strSql.ToString(), null, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                fPic = dt.Rows[0].IsNull("FrontPic") ? "" : dt.Rows[0]["FrontPic"].ToString();
                bPic = dt.Rows[0].IsNull("BackPic") ? "" : dt.Rows[0]["BackPic"].ToString();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // A main record with no details has DBNull in these columns, and ToString
                    // turns each into an empty string, so that row gives "∝∝∝∝§".
                    strInfo += dt.Rows[i]["ChargeItem"].ToString() + "∝";
                    strInfo += dt.Rows[i]["Number"].ToString() + "∝";
                    strInfo += dt.Rows[i]["Price"].ToString() + "∝";
                    strInfo += dt.Rows[i]["Amount"].ToString() + "∝";
                    // A null Remark omits both the remark and its "∝", so such a row has one
                    // separator fewer before "§".
                    strInfo += dt.Rows[i].IsNull("Remark") ? "" : dt.Rows[i]["Remark"].ToString() + "∝";
                    strInfo += "§";
                }
            }
            return strInfo;
        }
    }
}
