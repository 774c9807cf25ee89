/*
 * Logs the user in, asks the BPM server which form handles a new post, and transfers the request
 * to that form with the same query string. A non-empty session parameter is decoded with OADes and
 * logged in through Forms_Read.WebLogin; without one, an unauthenticated user is sent to the forms
 * login page. The BPM connection is closed in finally even when GetPostInfo throws.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using Newsee.Interface;

using BPM;
using BPM.Client;

public class Forms_Post : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string session = string.Empty;
        string sessionKey = string.Empty;
        if (Request["session"] != null && !string.IsNullOrEmpty(Request["session"]))
        {
            session = Request["session"].ToString();

            OADes oaDes = new OADes();
            sessionKey = oaDes.DecryStrHex(session);
            Forms_Read forms_Read = new Forms_Read();
            if (!forms_Read.WebLogin(sessionKey, string.Empty))
            {
                COSystemLib.Base.PublicFuction.PopMsg("不合法的登录账号，请重新登录！");
                return;
            }

        }
        else
        {
            if (!AspxHelper.IsAuthenticated)
            {
                FormsAuthentication.RedirectToLoginPage();
                return;
            }
        }

        string pn = Request.QueryString["pn"];
        string owner = Request.QueryString["owner"];

        string formPath;
        bool forceEnterData;
        LinkCollection readLinks;
        SystemLinkCollection systemLinks;
        NodePermision nodepermission;

        BPMConnection conn = new BPMConnection();
        try
        {
            conn.WebOpen(this.Page);
            BPMProcess.GetPostInfo(conn, pn, owner,
                out formPath, out forceEnterData,
                out readLinks, out systemLinks, out nodepermission);
        }
        finally
        {
            conn.Close();
        }
        if (string.IsNullOrEmpty(formPath))
        {
            throw new Exception(Resources.BPMResource.Post_MissForm);
        }

        // If the form path already holds a query, the original query string is joined with &
        // instead of ?, e.g. A.aspx?x=1 becomes A.aspx?x=1&pn=….
        if (formPath.IndexOf('?') == -1)
            Server.Transfer(this.ResolveClientUrl("../Forms/") + formPath + "?" + Request.QueryString.ToString(), false);
        else
            Server.Transfer(this.ResolveClientUrl("../Forms/") + formPath + "&" + Request.QueryString.ToString(), false);
        Response.End();
    }
}
