/*
 * Login helpers for the portal: forms-authentication sign-out, a non-persistent auth cookie, and
 * setting the LoginBMP logout flag that ClearFromLogoutFlag resets.
 */
using System.Web.Security;
using WebRoot;

/// <summary>
/// 工作流门户的登录辅助
/// </summary>
public partial class AspxHelper
{
    public static void SignOut()
    {
        FormsAuthentication.SignOut();
    }

    public static void SetFromLogoutFlag()
    {
        LoginBMP.SetFromLogoutFlag();
    }

    public static void SetAuthCookie(string account)
    {
        FormsAuthentication.SetAuthCookie(account, false);
    }
}
