/*
 * Finds the default read form for a task and transfers to it; it also supplies the WebLogin
 * routine that the post and process pages reuse. Login first binds the account to the site session
 * through LoginWy. Unless the forms ticket already belongs to that account, it then authenticates
 * the account on the BPM server with an empty password and issues the auth cookie. The session
 * keys UserID, EmailUserID, ManageDepartmentsID, UserName and companyName are shared state set
 * here and read on later calls.
 */
using System;
using System.Data;

using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;

using BPM;
using BPM.Client;
using Newsee.Interface;

public class Forms_Read : System.Web.UI.Page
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
          
            if (!WebLogin(sessionKey, string.Empty))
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

        // tid must be present and an integer, or int.Parse throws.
        int tid = int.Parse(Request["tid"]);

        string formPath;
        BPMConnection conn = new BPMConnection();
        try
        {
            conn.WebOpen(this.Page);
            formPath = BPMProcess.GetDefaultReadForm(conn, tid);
        }
        finally
        {
            conn.Close();
        }
        if (string.IsNullOrEmpty(formPath))
        {
            throw new Exception(Resources.BPMResource.Read_MissForm);
        }

        if (formPath.IndexOf('?') == -1)
            Server.Transfer(this.ResolveClientUrl("../Forms/") + formPath + "?" + Request.QueryString.ToString(), false);
        else
            Server.Transfer(this.ResolveClientUrl("../Forms/") + formPath + "&" + Request.QueryString.ToString(), false);
        Response.End();

    }
    public bool WebLogin(string Account, string pwd)
    {
        bool result = true;

        // EmailUserID is read before LoginWy can overwrite it, so the test below uses the previous
        // login's account; on a fresh session it is empty, and BPM authentication runs for any
        // non-empty account.
        string EmailUserID = Session["EmailUserID"] != null ? Session["EmailUserID"].ToString() : "";
        if (!LoginWy(Account, pwd)) return false;
        //从OA登录的为系统自动登录，没有密码。
        if (!AspxHelper.IsAuthenticated || Account != EmailUserID)
        {
           
                string name = null;

                try
                {
                    // The server name comes from the BPMServerName app setting; both a false
                    // result and a BPMException make WebLogin return false without setting the
                    // cookie.
                    if (BPMConnection.Authenticate(System.Web.Configuration.WebConfigurationManager.AppSettings["BPMServerName"],
                        Account, pwd, out name))
                    {
                        //系统登入成功时的响应，无需密码来验证身份
                       OnAuthenticated(name);
                    }
                    else
                    {
                        result = false;
                    }
                }
                catch (BPMException)
                {
                    result = false;
                }
            
        }
        return result;
    }
    private void OnAuthenticated(string account)
    {
        // The logout flag is cleared before the cookie is set; the user's common info is then
        // loaded over a connection that is closed in finally.
        AspxHelper.ClearFromLogoutFlag();
        AspxHelper.SetAuthCookie(account);

        BPMConnection conn = new BPMConnection();
        try
        {
            conn.WebOpen(this.Page);
            UserCommonInfo uci = UserCommonInfo.FromAccount(conn, account);
        }
        finally
        {
            conn.Close();
        }
    }
    public bool LoginWy(string Account, string LogPwd)
    {

        // The lookup is skipped only when the session already has a UserID for this same account;
        // a different account always forces a fresh query.
        if (Session["UserID"] == null || (Session["EmailUserID"] != null ? Session["EmailUserID"].ToString() : "") != Account)
        {
            string sql = " select a.UserID,a.UserName, b.ManageDepartmentsID from System_Users a Left Join System_UserPermission B ON A.UserID=B.UserID "
                      + " where a.Account='" + (Account ?? string.Empty).Replace("'", "''") + "'";
            DataTable dt = new DataTable();
            COSystemLib.DataSource.Query(sql, null, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
               

                // Only the first matching row is used; ManageDepartmentsID comes from the left
                // join and becomes an empty string when no permission row matches.
                Session["UserID"] = dt.Rows[0]["UserID"].ToString();
                Session["EmailUserID"] = Account;
                Session["ManageDepartmentsID"] = dt.Rows[0]["ManageDepartmentsID"].ToString();
                Session["UserName"] = dt.Rows[0]["UserName"].ToString();
                COSystemLib.Ado.SystemCompany sysCompany = new COSystemLib.Ado.SystemCompany();
                Session["companyName"] = sysCompany.CompanyName.ToString();
                WebRoot.MainUI.SkinSetting sk = new WebRoot.MainUI.SkinSetting();
                sk.SetSkin("green");
            }
            else
            {
                return false;
            }
        }
        return true;
    }
        
}
