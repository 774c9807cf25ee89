/*
 * Takes a posted file, stores it with FileUoload under an upload folder, and reports the outcome
 * to the hosting frame as a script. It replies with parent.UploadSaved on success and
 * parent.UploadError on failure. Both branches clear the response, write the script and end it, so
 * only the script reaches the browser. Requests without files fall through and render the page
 * normally.
 */
namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    using COSystemLib;
    using COSystemLib.Ado;
    using COSystemLib.Base;
    using COSystemLib.Tools;
    using System.Data;
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;

    public class UploadFile : BasePage
    {
        protected HtmlForm FileForm;
        protected HtmlInputFile d_file;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (base.Request.Files != null && base.Request.Files.Count > 0)
            {
                // A missing, zero or negative FileID asks SystemFile for a new id. Any positive
                // value is used as it is.
                long lngfileid = ((base.Request.QueryString["FileID"] == null) || (PublicFuction.CNullToInt64(base.Request.QueryString["FileID"]) <= 0L)) ? new SystemFile().getFileId() : PublicFuction.CNullToInt64(base.Request.QueryString["FileID"]);
                string savePath = @"upload\office\";
                // SavePath "docs" gives upload\docs\. An absent or empty value keeps
                // upload\office\.
                savePath = ((base.Request.QueryString["SavePath"] != null) && !base.Request.QueryString["SavePath"].ToString().Equals(string.Empty)) ? @"upload\" + base.Request.QueryString["SavePath"].ToString() + @"\" : savePath;
                FileUoload fu = new FileUoload(savePath);
                fu.EncryptFlag = false;
                long Attach_Record_ID = fu.Uoload(lngfileid);
                DataTable TFile = new SystemFile().QueryFile(lngfileid);
                // Success needs a positive record id from Uoload and at least one SystemFile row
                // for lngfileid. If either is missing, fu.Error is shown.
                if ((Attach_Record_ID > 0L) && (TFile.Rows.Count > 0))
                {
                    base.Response.Clear();
                    HttpResponse response = base.Response;
                    // Sends "id#name#url#fileid" to the parent frame. Backslashes in URL become
                    // forward slashes so the path can be used as a web path.
                    object[] objArray1 = new object[] { "<script>parent.UploadSaved(\"", TFile.Rows[0]["ID"].ToString(), "#", TFile.Rows[0]["FileName"].ToString(), "#", TFile.Rows[0]["URL"].ToString().Replace(@"\", "/"), "#", lngfileid, "\");</script>" };
                    response.Write(string.Concat(objArray1));
                    base.Response.End();
                }
                else
                {
                    base.Response.Clear();
                    // The \\n in the C# literal becomes \n inside the script string, which puts
                    // fu.Error on its own line.
                    base.Response.Write("<script>parent.UploadError(\"提示：\\n" + fu.Error + "\");</script>");
                    base.Response.End();
                }
            }
        }
    }
}
