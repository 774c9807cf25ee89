/*
 * Sets up the web application at startup and handles its application-wide and session-wide events.
 * Application_Start patches web.config, configures log4net, sets connection strings, clears the
 * online table, publishes logged-in users into Application state, restores the ActionContainer
 * from disk and starts a five-minute timer. Each timer tick runs reminder checks, and once per
 * calendar day it also runs the daily procedures, using RunDateTime as the shared marker.
 * Application_Error picks the exception to report and either redirects or writes an HTML error
 * page through WriteException and WriteStack. Session_End marks a timed-out user as logged out.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using COSystemLib.Base;
using COSystemLib.Business.Workflow;
using System.Data;
using COSystemLib.Ado;
using System.Configuration;
using COSystemLib;
using System.Text;
using System.Timers;
using System.IO;

namespace WebRoot
{
    /// <summary>
    /// Global 的摘要说明。
    /// </summary>
    public class Global : System.Web.HttpApplication
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Starts one day in the past, so the day of month differs on the first timer tick and the
        /// daily work in OnTimedEvent runs on that first tick.
        /// </summary>
        private DateTime RunDateTime = DateTime.Now.AddDays(-1);

        public Global()
        {
            InitializeComponent();
        }	
		
		protected void Application_Start(Object sender, EventArgs e)
		{
            Application["LastError"] = null;
            Application["BPMServerName"] = System.Web.Configuration.WebConfigurationManager.AppSettings["BPMServerName"];
            // Runs before anything else reads configuration, so that web.config already holds the
            // required entries.
            UpdateConfig();

            //添加log4net日志配置
            log4net.Config.XmlConfigurator.Configure(new FileInfo(Path.Combine(HttpRuntime.AppDomainAppPath, "log4net.config")));

            // Must be set before Runtime.start and DataSource calls below, which need the
            // decrypted connection string; a missing ConnectionString key throws here, while the
            // OA and BPM keys fall back to an empty string.
            COSystemLib.Base.SysConfig.ConnectionString = COSystemLib.Base.PublicFuction.Decrypt(System.Configuration.ConfigurationSettings.AppSettings["ConnectionString"].ToString());
            Newsee.DataAccess.Oracle.OracleHelper.ConnectionString = ConfigurationSettings.AppSettings["ConnectionString_OA"] != null ? COSystemLib.Base.PublicFuction.Decrypt(ConfigurationSettings.AppSettings["ConnectionString_OA"].ToString()) : string.Empty;
            Newsee.Interface.HandleMinoFenOA.BPMConnectionString = ConfigurationSettings.AppSettings["ConnectionString_BPM"] != null ? COSystemLib.Base.PublicFuction.Decrypt(ConfigurationSettings.AppSettings["ConnectionString_BPM"].ToString()) : string.Empty;
            COSystemLib.Business.Runtime.start();
            // Empties the online table on every start, since no session survives a restart.
            DataSource.Execute("delete from System_Online", null);
			#region  启动时，将登录状态为true（表示已经登录）的用户名和登录IP地址保存到Application中
			SystemUsers su = new SystemUsers();
			DataTable dt = su.findLoginUserAll();	
			StringBuilder sbUserID   = new StringBuilder();
            StringBuilder sbUserName = new StringBuilder();
			StringBuilder sbUserIP   = new StringBuilder();
			// Builds three parallel strings with one entry per logged-in user, joined by the
			// separator character; for rows A and B the results are "A<sep>B", the two names, and
			// "0<sep>0". An empty table leaves all three strings empty.
			for(int i= 0; i < dt.Rows.Count; i++)
			{
				if(i == 0)
				{
					sbUserID.Append(dt.Rows[i]["UserID"]);
					sbUserName.Append(dt.Rows[i]["UserName"]);
                    sbUserIP.Append("0");
				}
				else
				{
					sbUserID.Append(@"ゅ" + dt.Rows[i]["UserID"]);
					sbUserName.Append(@"ゅ" + dt.Rows[i]["UserName"]);
				    sbUserIP.Append("ゅ0");
				}
			}
			// The lock keeps the three user strings and the ActionContainer instance from being
			// seen half-updated by other requests.
			Application.Lock();
            Application[@"UserID"] = sbUserID.ToString();
            Application[@"UserName"] = sbUserName.ToString();
            Application[@"UserOnline"] = sbUserIP.ToString();
            ActionContainer.FilePath = Context.Server.MapPath(Context.Request.ApplicationPath) + "/MyFile.bin";
            // Reuses the state saved in MyFile.bin when that file exists; otherwise getInstance
            // supplies the container.
            ActionContainer ac = GetInstanceFromPersistent(ActionContainer.FilePath);
            if (ac != null)
            {
                ActionContainer.setInstance(ac);
            }
            else
            {
                ac = ActionContainer.getInstance();
            }
	        Application.UnLock();
			#endregion

            System.Timers.Timer t = new System.Timers.Timer();
            t.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedEvent);
            // 5 * 60 * 1000 = 300,000 ms, so the handler runs every five minutes on a timer thread
            // and has no request context.
            t.Interval = 5*60*1000;
            t.Enabled = true;
		}

        /// <summary>
        /// The two reminders run on every tick. The remaining steps run only when today's day of
        /// month differs from RunDateTime's, which is updated first so the next ticks that day skip
        /// them.
        /// </summary>
        protected void OnTimedEvent(object source, System.Timers.ElapsedEventArgs e)
        {           
			WyglClass.Tenement.OwnerInfo.IBMS_FixInfoToReminder();//设备日常巡检提醒
            WyglClass.Tenement.OwnerInfo.IBMS_BAToReminder();//能耗抄表提醒
            if (DateTime.Now.Day != RunDateTime.Day)
            {
                RunDateTime = DateTime.Now;
                ExecMonthaAalysis();
                DataSource.RunProc("System_RunTime", null);
                DataSource.RunProc("System_RunTime_ForBPM", null);
                Newsee.Interface.HandleMinoFenOA.AutoComplaintUpgrade();
            }
        }

        public void ExecMonthaAalysis()
        {
            ParameterList param = new ParameterList();
            param.addParameter(@"@InitMonth", SqlDbType.VarChar, 0, "");
            DataTable dt = new DataTable();
            DataSource.RunProc("Report_TombMonthaAalysisSearch", param, dt);
        }
		
 		protected void Session_Start(Object sender, EventArgs e)
		{
		}

        protected void Application_BeginRequest(Object sender, EventArgs e)
        {
        }

        protected void Application_EndRequest(Object sender, EventArgs e)
        {
        }

        protected void Application_AuthenticateRequest(Object sender, EventArgs e)
        {
        }
		
		/// <summary>
		/// Walks the inner-exception chain and stops at the first BPMException, or else at the
		/// innermost exception. For example, an HttpUnhandledException wrapping a BPMException is
		/// reported as the BPMException.
		/// </summary>
		protected void Application_Error(Object sender, EventArgs e)
		{
            Exception err = Server.GetLastError();
            for (; err != null; err = err.InnerException)
            {

                if (err is BPM.BPMException)
                {
                    break;
                }
                else if (err.InnerException == null)
                {
                    break;
                }
            }
            if (err is BPM.BPMException)
            {
                BPM.BPMException be = err as BPM.BPMException;
                if (be != null)
                {
                    // Looks for an appSettings key matching "Error_" plus the exception type; if
                    // that key has a non-empty value, the user is redirected to that page instead
                    // of seeing the error text.
                    string strKey = "Error_" + be.ExpetionType.ToString();

                    string errPath = null;
                    foreach (string key in System.Web.Configuration.WebConfigurationManager.AppSettings)
                    {
                        if (BPM.NameCompare.EquName(key, strKey))
                        {
                            errPath = System.Web.Configuration.WebConfigurationManager.AppSettings[key];
                            break;
                        }
                    }
                    if (!String.IsNullOrEmpty(errPath))
                    {
                        Server.ClearError();
                        Response.Redirect(errPath);
                    }
                    else
                    {
                        Response.Clear();
                        this.WriteException(be.Message);
                        this.WriteStack(be.StackTrace);
                    }
                }
            }
            else if (err is System.PlatformNotSupportedException)
            {
                Response.Clear();
                this.WriteException("请按“刷新”按钮，重新登录。");
            }
            else if (err != null)
            {
                Response.Clear();
                WriteException(err.Message + "<br/>" + err.Source);
                WriteStack(err.StackTrace);
            }
            else
            {
                Response.Clear();
                this.WriteException("发生了未知的异常。");
            }
            // Clearing the error and ending the response stop ASP.NET from also rendering its own
            // error page.
            Server.ClearError();
            Response.End();         
        }
		
		protected void Session_End(Object sender, EventArgs e)
		{
            
            // Errors are swallowed so that a failure in the logout steps cannot break session
            // teardown.
            try{
                #region 销毁Session时，将Session中保存的信息修改为未登录
                object obj = Session["UserID"] != null ? Session["UserID"] : null;
                if (obj != null)
                {
                    string uid = obj.ToString();
                    // Marks the user as logged out, removes the online entry and writes a "超时退出"
                    // log entry, in that order.
                    new Login().UserUnLogin(uid);
                    new MainUI.MainUIUtil().DeleteOnLineInfo(uid);//删除在线
                    new SystemOperationLog().add(uid, "超时退出", string.Empty, "0");
                }
                #endregion
		    }catch {}
        }
		
		protected void Application_End(Object sender, EventArgs e)
		{}

        /// <summary>
        /// 从硬盘中读取状态.
        /// </summary>
        /// <returns>如果成功就返回实例, 否则就返回null</returns>
        public ActionContainer GetInstanceFromPersistent(string FilePath)
        {
            // Returns null when the file is missing, and Application_Start then falls back to
            // ActionContainer.getInstance.
            if (System.IO.File.Exists(FilePath))
            {
                System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                System.IO.Stream stream = new System.IO.FileStream(FilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                ActionContainer instance = (ActionContainer)formatter.Deserialize(stream);
                stream.Close();
                return instance;
            }
            else
                return null;

        }

        /// <summary>
        /// Adds the four DX appSettings with value "False" and the ASPxHttpHandlerModule entry
        /// under system.web/httpModules when they are absent, creating httpModules if needed. The
        /// file is saved only if something was added. Saving web.config makes ASP.NET restart the
        /// application, and on the next start every entry exists, so nothing is written again. Any
        /// error is ignored.
        /// </summary>
        private void UpdateConfig()
        {
            try
            {
                System.Xml.XmlDocument xd = new System.Xml.XmlDocument();
                string WebConfigPath = Context.Server.MapPath(Context.Request.ApplicationPath) + "/web.config";
                xd.Load(WebConfigPath);
                System.Xml.XmlNode xn = xd.SelectSingleNode("//appSettings");
                string[] keys = new string[] { "DXEnableResourceMerging", "DXEnableCallbackCompression", "DXEnableResourceCompression", "DXEnableHtmlCompression" };

                bool canupdate = false;
                if (xn != null)
                {
                    foreach (string key in keys)
                    {
                        System.Xml.XmlNode xchild = xd.SelectSingleNode("//add[@key='" + key + "']");
                        if (xchild == null)
                        {
                            System.Xml.XmlElement xe = xd.CreateElement("add");
                            xe.SetAttribute("key", key);
                            xe.SetAttribute("value", "False");
                            xn.AppendChild(xe);
                            canupdate = true;
                        }
                    }
                }
                System.Xml.XmlNode httpmodules = xd.SelectSingleNode("//system.web/httpModules/add[@name='ASPxHttpHandlerModule']");
                if (httpmodules == null)
                {
                    System.Xml.XmlNode xnc = xd.SelectSingleNode("//system.web/httpModules");
                    if (xnc == null)
                    {
                        xnc = xd.SelectSingleNode("//system.web");
                        System.Xml.XmlNode xenc = xd.CreateNode(System.Xml.XmlNodeType.Element, "httpModules", "");
                        xnc.AppendChild(xenc);
                    }
                    // Selected again because the node created in the branch above is not assigned
                    // to xnc.
                    xnc = xd.SelectSingleNode("//system.web/httpModules");
                    System.Xml.XmlElement xep = xd.CreateElement("add");
                    xep.SetAttribute("name", "ASPxHttpHandlerModule");
                    xep.SetAttribute("type", "DevExpress.Web.ASPxClasses.ASPxHttpHandlerModule, DevExpress.Web.v9.1, Version=9.1.3.0, Culture=neutral, PublicKeyToken=e3b0a355edba5ec2");
                    xnc.AppendChild(xep);
                    canupdate = true;
                }

                if (canupdate)
                    xd.Save(WebConfigPath);
            }
            catch
            {
               
            }
        }

        /// <summary>
        /// The stack goes into a hidden div, so it appears only in the page source and not on the
        /// screen.
        /// </summary>
        private void WriteStack(string strstack)
        {
            Response.Write("\n<div style=\"visibility:hidden\">");
            Response.Write("\nStack:");
            Response.Write("\n" + Server.HtmlEncode(strstack));
            Response.Write("\n</div>");
        }

        private void WriteException(string errmsg)
        {
            // Encoding comes before the newline replacement, so the inserted <br> tags are not
            // escaped.
            errmsg = Server.HtmlEncode(errmsg);
           
            Response.Write("<body style=\"overflow-y:hidden\">");
            Response.Write("<table style=\"height:100%;width:100%;text-align:center;vertical-align:middle;\"><tr><td>");
            Response.Write("<table cellspacing=\"0px\" style=\"border:solid 1;vertical-align:middle;background-color:#f8f8ff;\">");
            Response.Write("<tr><td colspan=2 style=\"border-bottom:1px solid;background-color:#eee8aa;color:#9900ff;padding-left:6px;padding-top:2px;padding-bottom:2px;font-family:Tahoma;font-size:12px;letter-spacing:2px\">系统发生错误，请联系软件开发商</td></tr>");
            Response.Write("<tr>");
            // When the application runs at the site root, ApplicationPath is "/", so it is
            // replaced by an empty string to give "/Images/com_stop.gif" rather than a double
            // slash.
            Response.Write("<td style=\"padding:12px;\"><img src=\"" + (Request.ApplicationPath == "/" ? String.Empty : Request.ApplicationPath) + "/Images/com_stop.gif\" /></td>");
            Response.Write("<td style=\"padding-top:8px;padding-bottom:8px;padding-left:0px;padding-right:8px;color:#660000;font-family:Tahoma;font-size:12px;letter-spacing:2px\">" + errmsg.Replace("\n", "<br>") + "</td>");
            Response.Write("</tr>");
            Response.Write("</table>");
            Response.Write("</td></tr></table>");
            Response.Write("</body>");
        }

        public string BPMServerName
        {
            get
            {
                // Returns the value stored in Application_Start, or null if that setting was
                // absent.
                return Application[@"BPMServerName"] as string;
            }
        }

        public string XFormShellCodebase
        {
            get
            {
                return "~/ClientSupport/XFormShell.cab#Version=1,0,0,3";
            }
        }

		#region Web 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{    
            this.components = new System.ComponentModel.Container();
		}
		#endregion
    }
}
