/*
 * Receives a multipart upload and stores the part keyed "EDITFILE" in NTKOOffice.ServerPath. It
 * uses the posted file name, or a timestamp plus the client file name when none is given. The file
 * is saved only if its extension is one of the listed document types and its resolved path stays
 * inside the folder. It then echoes the HTML-encoded name and title and the size.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ObteLixBPM;

public partial class SaveDoc : WebRoot.BasePage
{
    /// <summary>
    /// Filled from the posted form in Page_Load before saveoffice reads fname and title; savetype
    /// and filetype are only read there or not at all.
    /// </summary>
    public string savetype, filetype, title, fother, fname;
    protected void Page_Load(object sender, EventArgs e)
    {
        fname = Request.Form["filename"];
        title = Request.Form["filetitle"];
        savetype = Request.Form["savetype"];
        filetype = Request.Form["filetype"];
        // Both branches call saveoffice, so the value of savetype does not change behaviour.
        switch (savetype)
        {
            case "1":
                saveoffice();
                break;
            default:
                saveoffice();
                break;
        }
    }

    #region Save Method

    public void saveoffice()
    {
        string FilePath = NTKOOffice.ServerPath;
        System.Web.HttpFileCollection files = Request.Files;
        if (files.Count == 0)
        {
            Response.Write("没有文件上传!");
            return;
        }

        try
        {
            var k = 0;
            System.Web.HttpPostedFile PostedFile;
            for (k = 0; k < files.Count; k++)
            {
                PostedFile = files[k];
                // Keys are compared upper-cased, so "editfile" matches too; parts with any other
                // key are skipped.
                if (files.GetKey(k).ToUpper() == "EDITFILE")
                {
                    // DateTime.Now.ToString() follows the server culture; slashes and backslashes
                    // become dots so they cannot act as path separators.
                    var TimeStamp = System.DateTime.Now.ToString().Replace("/", ".").Replace("\\", ".");
                    //上传的文件名
                    if (fname == "" || fname == null)
                    {
                        // Keeps only the text after the last backslash of the client-side name,
                        // which drops any directory part a browser sends.
                        fname = TimeStamp + "." + PostedFile.FileName.Substring(
                            PostedFile.FileName.LastIndexOf('\\') + 1);
                    }
                    // Colons are replaced because the default time format contains them, for
                    // example 10:15:30 becomes 10.15.30.
                    fname = fname.Replace(":", ".");
                    //只存 Office 控件编辑的文档
                    if (Array.IndexOf(new string[] { ".doc", ".docx", ".xls", ".xlsx", ".ppt", ".pptx", ".wps", ".pdf" }, System.IO.Path.GetExtension(fname).ToLower()) < 0)
                    {
                        Response.Write("文件类型无效!");
                        return;
                    }
                    //把文件放在指定的位置 
                    string targetPath = FilePath + "\\" + fname;
                    // A name such as ..\x.doc passes the extension check but resolves outside the
                    // folder, so it is rejected here.
                    if (!IsInsideFolder(FilePath, targetPath))
                    {
                        Response.Write("文件名无效!");
                        return;
                    }
                    PostedFile.SaveAs(targetPath);
                    // Values are HTML-encoded so the echoed name and title appear as text rather
                    // than markup.
                    Response.Write("Files:" + HttpUtility.HtmlEncode(fname) + "<br/>");
                    Response.Write("Title:" + HttpUtility.HtmlEncode(title) + "<br/>");
                    Response.Write("Size:" + PostedFile.ContentLength.ToString() + "\tbytes<br/>");

                }


            }

        }
        finally
        {
        }


    }

    /// <summary>
    /// Same check as in AjaxGetDocInfo: the trailing separator blocks prefix-named sibling folders,
    /// and the length test rejects the base folder itself.
    /// </summary>
    private static bool IsInsideFolder(string folder, string path)
    {
        string baseFull = System.IO.Path.GetFullPath(folder + "\\");
        string targetFull = System.IO.Path.GetFullPath(path);
        return targetFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase)
            && targetFull.Length > baseFull.Length;
    }
    #endregion

}
