/*
 * Sets the public fields for the document editing page. docFile comes from the file query value
 * and is kept only when IsInsideServerPath accepts it. Title and template come from the query,
 * ServerRelativePath is a URL path one level up, and IsEdit is yes when the document already
 * exists under NTKOOffice.ServerPath.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ObteLixBPM;

public partial class GenDoc : System.Web.UI.Page
{
    protected System.Web.UI.HtmlControls.HtmlForm Form1;

    public string docFile = "";
    public string SubjectTitle = "";
    public string ServerRelativePath = "";
    public string Template = "";
    public string IsEdit = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        docFile = Request.QueryString["file"];
        if (!string.IsNullOrEmpty(docFile) && !IsInsideServerPath(docFile))
        {
            docFile = "";
        }

        //进入相对路径！！
        string serverRelativePath = NTKOOffice.ServerRelativePath;
        // Backslashes become forward slashes and ../ is prefixed, so a setting of Office\Docs
        // yields ../Office/Docs.
        serverRelativePath = serverRelativePath.Replace("\\", "/");
        ServerRelativePath = "../" + serverRelativePath;

        SubjectTitle = Request.QueryString["title"];
        Template = Request.QueryString["temp"];

        // With an empty docFile this tests ServerPath plus a backslash; File.Exists is false for a
        // directory, so IsEdit stays empty.
        if (System.IO.File.Exists(NTKOOffice.ServerPath + "\\" + docFile))
        {
            IsEdit = "yes";
        }
    }

    private static bool IsInsideServerPath(string name)
    {
        try
        {
            // Rooted names are rejected outright. A relative name is resolved against ServerPath
            // with exactly one trailing separator, and any exception during resolution also yields
            // false.
            if (System.IO.Path.IsPathRooted(name)) return false;
            string root = System.IO.Path.GetFullPath(NTKOOffice.ServerPath).TrimEnd('\\', '/') + System.IO.Path.DirectorySeparatorChar;
            string full = System.IO.Path.GetFullPath(root + name);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }
        catch (Exception)
        {
            return false;
        }
    }
}
