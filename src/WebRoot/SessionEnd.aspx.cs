/*
 * Ends a user session. When the session holds a UserID, it removes the user's online record, marks
 * the user logged out and writes logout log entries, then answers according to the Action query
 * value. Without a UserID it only sends the timeout redirect script. The session is abandoned in
 * both cases.
 */
using System;
using System.Web;
using System.Web.SessionState;
using COSystemLib.Ado;
using WebRoot.MainUI;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WebRoot
{
    /// <summary>
    /// 用户Session结束
    /// </summary>
    public partial class SessionEnd : System.Web.UI.Page
    {
        COSystemLib.Ado.SystemOperationLog sol = new SystemOperationLog();
        private void Page_Load(object sender, System.EventArgs e)
        {
            //获取操作人用户ID并从在线用户表中删除该用户信息
            string script = "<script>window.onload=function(e){window.location=\"ApplicationPath/timeout.aspx?IsCC=0\";}</script>";
            // The script carries an ApplicationPath placeholder that is replaced before writing,
            // and IsCC=1 on this request is passed on to timeout.aspx. Example: application "/erp"
            // gives window.location="/erp/timeout.aspx?IsCC=0".
            if (Request.QueryString["IsCC"] != null && Request.QueryString["IsCC"].ToString() == "1") script = script.Replace("?IsCC=0", "?IsCC=1");
            object userID = HttpContext.Current.Session["UserID"];
            if (userID != null)
            {
                string sopID = userID.ToString();
                new MainUIUtil().DeleteOnLineInfo(sopID);
               

                //更新用户的登录状态为not login
                Login login = new Login();
                login.UserUnLogin(sopID);

                //记录操作日志
                sol.UserUnlogin(sopID);

                // Without an Action value nothing is written to the browser, although the session
                // is still ended.
                if (Request.QueryString["Action"] != null)
                {
                    string action = Request.QueryString["Action"].ToString();
                    switch (action)
                    {
                        // UnLogin logs the logout and sends the browser to the timeout page.
                        case "UnLogin":
                            sol.add(sopID, "用户注销退出", Request.UserHostAddress, "0");
                            if (!Request.ApplicationPath.Equals("/"))
                                Response.Write(script.Replace("ApplicationPath", Request.ApplicationPath));
                            else
                                Response.Write(script.Replace("ApplicationPath", ""));
                            break;
                        // WinClose logs and closes the window instead of redirecting. Any other
                        // action is only logged.
                        case "WinClose":
                            sol.add(sopID, "用户关闭窗口退出", Request.UserHostAddress, "0");
                            Response.Write("<script>window.close();</script>");
                            break;
                        default:
                            sol.add(sopID, "其他退出", Request.UserHostAddress, "0");
                            break;
                    }
                }
            }
            else
            {
                if (!Request.ApplicationPath.Equals("/"))
                    Response.Write(script.Replace("ApplicationPath", Request.ApplicationPath));
                else
                    Response.Write(script.Replace("ApplicationPath", ""));
            }
            // Abandoned on every path, whether a user was logged in or not.
            Session.Abandon();
        }
        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            // 
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
