/*
 * Sets the public fields for the document view page. docFile and SubjectTitle are taken straight
 * from the query string. ServerRelativePath is ../ plus NTKOOffice.ServerRelativePath with forward
 * slashes. IsEdit is yes only when ServerPath plus a backslash plus docFile names an existing
 * file.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using ObteLixBPM;

public partial class ViewDoc : System.Web.UI.Page
{
    protected System.Web.UI.HtmlControls.HtmlForm Form1;

    public string docFile = "";
    public string SubjectTitle = "";
    public string ServerRelativePath = "";
    public string IsEdit = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        docFile = Request.QueryString["file"];

        //进入相对路径！！
        string serverRelativePath = NTKOOffice.ServerRelativePath;
        serverRelativePath = serverRelativePath.Replace("\\", "/");
        ServerRelativePath = "../" + serverRelativePath;

        SubjectTitle = Request.QueryString["title"];
        if (System.IO.File.Exists(NTKOOffice.ServerPath + "\\" + docFile))
        {
            IsEdit = "yes";
        }
    }
}
