/*
 * Signs a local account into the BPM workflow server after the site's own login. Login first
 * clears any current BPM sign-in and sets a logout marker cookie, then opens an anonymous
 * connection to read the login settings. After that it authenticates the account against the
 * configured server. On success OnAuthenticated clears the marker, issues the auth cookie and
 * loads the user's info over a fresh connection. A failed check or an unknown user ends silently,
 * so the site login does not fail.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using BPM.Client;
using System.Data.SqlClient;
using BPM;
using Newsee.Interface;

namespace WebRoot
{
    public class LoginBMP : System.Web.UI.Page
    {
        public void Login(string Account, string LogPwd)
        {
            bool isAnonymous, isOpenForcBPMIdentity;

            // The anonymous connection is closed in finally even when the sign-out or the settings
            // call throws.
            BPMConnection bpmConn = new BPMConnection();

            try
            {
                AspxHelper.SignOut();
                AspxHelper.SetFromLogoutFlag();

                // 打开匿名模式
                bpmConn.WebOpenAnonymous(this.Page);
               
                // 获取BPM登录设置
                bpmConn.GetLoginSetting(out isAnonymous, out isOpenForcBPMIdentity);
            }
            finally
            {
                // 断开连接
                bpmConn.Close();
            }

            string accountID = null;
            try
            {
                //点击劳动模范看板、标杆共享看板时，验证登录的正确性
                if (BPMConnection.Authenticate(System.Web.Configuration.WebConfigurationManager.AppSettings["BPMServerName"], Account, LogPwd, out accountID))
                {
                    OnAuthenticated(accountID);
                }
                else
                {
                    return;
                }
            }
            catch (BPM.BPMException ex)
            {
                // 用户不存在， 验证失败。
                if (ex.ExpetionType == BPMExceptionType.UserNotExist)
                {
                    return;
                }
                else
                {
                    throw ex;
                }
            }
        }

        /// <summary>
        /// 设置BPM退出的特别标记
        /// </summary>
        public static void SetFromLogoutFlag()
        {
            System.Web.HttpCookie cookie = new System.Web.HttpCookie("bpmFromLogout", "yes");
            cookie.HttpOnly = true;
            System.Web.HttpContext context = System.Web.HttpContext.Current;
            context.Response.SetCookie(cookie);
        }


        /// <summary>
        /// 清除BPM退出的特别标记
        /// </summary>
        public static void ClearFromLogoutFlag()
        {
            System.Web.HttpCookie cookie = new System.Web.HttpCookie("bpmFromLogout", "");
            cookie.HttpOnly = true;
            // A past expiry tells the browser to delete the cookie; any bpmFromLogout cookie
            // already queued in this response is removed first, so only the expiring one is sent.
            cookie.Expires = new DateTime(1999, 10, 12);
            System.Web.HttpContext context = System.Web.HttpContext.Current;
            context.Response.Cookies.Remove("bpmFromLogout");
            context.Response.Cookies.Add(cookie);
        }


        private bool OnAuthenticated(string account)
        {

            // 设置Cookie为验证通过，最后关闭

            LoginBMP.ClearFromLogoutFlag();
            // The auth cookie is set before the user info lookup, so it stays issued even when the
            // lookup fails and false is returned.
            AspxHelper.SetAuthCookie(account);

            // 登录名已经验证了，这里通过登录名取得用户信息。

            BPMConnection connection = new BPMConnection();

            try
            {
                connection.WebOpen(this.Page);

                UserCommonInfo userCommonInfo = UserCommonInfo.FromAccount(connection, account);
                return true;
            }
            catch
            {
                return false;
            }
            finally
            {
                connection.Close();
            }
        }
    }
}
