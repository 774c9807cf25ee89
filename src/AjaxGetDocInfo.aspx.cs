/*
 * Handles an AJAX request that either produces a relative path for a new .doc file under
 * NTKOOffice.ServerPath or deletes a named file there, depending on the "act" parameter. For
 * "create", CreateDoc's result is the whole response. For "del", DelDoc removes the file only
 * after IsInsideFolder confirms the resolved path lies under the server folder, and nothing is
 * written back.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ObteLixBPM;

public partial class AjaxGetDocInfo : WebRoot.BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string err = string.Empty;
        string title = System.Web.HttpContext.Current.Request["title"];
        string file = System.Web.HttpContext.Current.Request["file"];
        string act = System.Web.HttpContext.Current.Request["act"];
        // Any other or missing "act" value falls through and does nothing.
        if (act == "create")
        {
            err = CreateDoc(title, file);
            Response.Clear();
            Response.Write(err);
            Response.End();
        }
        else if (act == "del")
        {
            DelDoc(title, file);
        }
    }

    public string CreateDoc(string title, string file)
    {
        string RetStr = "";
        if (!String.IsNullOrEmpty(file))
        {
            // A caller-supplied path is returned unchanged and no directory is created.
            RetStr = file;
        }
        else
        {
            //根据服务器设置的相对目录与文件夹名称 根据年月日动态生成目录结构，并生成对应的文件名称与路径
            string FilePath = NTKOOffice.ServerPath;
            // Builds a two-level folder such as yyyy/yyyyMM, so documents are grouped by year and
            // then by month.
            string DirectoryPath = DateTime.Now.ToString("yyyy") + "/" + DateTime.Now.ToString("yyyyMM");
            if (!System.IO.Directory.Exists(FilePath + "/" + DirectoryPath))
            {
                System.IO.Directory.CreateDirectory(FilePath + "/" + DirectoryPath);
            }
            string fileName4 = DateTime.Now.ToString("yyyyMMddHHmmss");
            // The seed is the current millisecond and Next(100) yields 0 to 99, so the suffix is
            // one or two digits appended to a seconds-resolution stamp.
            Random rnd = new Random(DateTime.Now.Millisecond);
            int v = rnd.Next(100);
            fileName4 = fileName4 + v.ToString();
            // A null or empty title leaves just the timestamp and suffix before ".doc".
            RetStr = DirectoryPath + "/" + title + fileName4 + ".doc";
        }
        return RetStr;
    }

    #region// 删文档
    public void DelDoc(string title, string file)
    {
        string targetPath = NTKOOffice.ServerPath + "\\" + file;
        // The path check runs before any disk access, so a name containing ".." that resolves
        // outside the folder is ignored silently.
        if (String.IsNullOrEmpty(file) || !IsInsideFolder(NTKOOffice.ServerPath, targetPath))
        {
            return;
        }
        if (System.IO.File.Exists(targetPath))
        {
            System.IO.File.Delete(targetPath);
        }
    }

    private static bool IsInsideFolder(string folder, string path)
    {
        // The trailing separator stops a sibling folder that shares the base folder's name prefix
        // from matching, and the length test rejects the folder itself.
        string baseFull = System.IO.Path.GetFullPath(folder + "\\");
        string targetFull = System.IO.Path.GetFullPath(path);
        return targetFull.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase)
            && targetFull.Length > baseFull.Length;
    }
    #endregion
}
