/*
 * Handles the login form post, or a query-string login, and answers by emitting JavaScript calls
 * into jsHolder instead of redirecting. Page_Load checks the verification code, reads the
 * credentials, and compares the password in one of three modes chosen by LoginFlag. It also checks
 * the account's status and validity date. On success it writes cookies, fills the session through
 * UserLoginSet, and then emits ChangePassword or ExecuteSuccess depending on the password's age. A
 * static synchronized Hashtable keeps a process-wide map from user ID to client IP, which
 * Global.Session_End and other pages read through UserUnLogin, IsUserOnline and OnLineCount.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace WebRoot
{
    /// <summary>
    /// Login 的摘要说明。
    /// </summary>
    public class Login : System.Web.UI.Page
    {
        /// <summary>
        /// Receives the script fragments built in Page_Load; the page markup is expected to place
        /// them inside a script block.
        /// </summary>
        protected System.Web.UI.WebControls.PlaceHolder jsHolder;
        private SystemOperationLog sol = new SystemOperationLog();
        /// <summary>
        /// Replaced on every request by sFlag from the form or query string, so the default is
        /// never written to the pflag cookie; a missing value gives whatever CNullToStr returns for
        /// null.
        /// </summary>
        private string Flag = "3";
        /// <summary>
        /// Static, so it is shared by every request and session in the application domain and lost
        /// on restart. Hashtable.Synchronized makes single calls thread-safe, but the
        /// check-then-act sequences below are not atomic.
        /// </summary>
        public static Hashtable UserOnline = Hashtable.Synchronized(new Hashtable());

        protected void Page_Load(object sender, System.EventArgs e)
        {
            bool IsLoginMingMa = false, IsLoginSSO = false;
            try
            {
                string LogPwd = "";
                string Account = "";
                string strCheck = "";

                // When verification images are enabled, the posted sImgTxt must equal the text
                // stored in session exactly, case-sensitively; a missing session value also fails.
                if (MakeCheckImage.ChkImg)
                {
                    if (Request.Form["sImgTxt"] != null)
                    {
                        strCheck = PublicFuction.CNullToStr(Request.Form["sImgTxt"]).Trim();
                    }
                    if (System.Web.HttpContext.Current.Session["checkImageText"] == null ||
                        !strCheck.Equals(System.Web.HttpContext.Current.Session["checkImageText"].ToString()))
                    {
                        // The number and dash before the message are kept when the catch block
                        // passes it to the client-side ExecuteError.
                        throw new Exception("3-输入校验码错误，请重新输入！");
                    }
                }


                // A posted account takes precedence. The LoginFlag modes are read only from a
                // query-string login, so a form post always uses the normal password check.
                if (Request.Form["sAccount"] != null)
                {
                    Account = PublicFuction.CNullToStr(Request.Form["sAccount"]).Trim();
                }
                else
                {
                    Account = PublicFuction.CNullToStr(Request.QueryString["sAccount"]).Trim();
                    // LoginFlag 1 sets only IsLoginMingMa; LoginFlag 2 sets both IsLoginMingMa and
                    // IsLoginSSO; any other value leaves both false.
                    IsLoginMingMa = (Request.QueryString["LoginFlag"] != null && (PublicFuction.CNullToInt(Request.QueryString["LoginFlag"]) == 1 || PublicFuction.CNullToInt(Request.QueryString["LoginFlag"]) == 2)) ? true : false;
                    IsLoginSSO =( Request.QueryString["LoginFlag"] != null && PublicFuction.CNullToInt(Request.QueryString["LoginFlag"])==2)?true:false;
                }
                if (Request.Form["sLogPwd"] != null)
                {
                    LogPwd = PublicFuction.CNullToStr(Request.Form["sLogPwd"]).Trim();
                }
                else
                {
                    LogPwd = PublicFuction.CNullToStr(Request.QueryString["sLogPwd"]).Trim();
                }
                if (Request.Form["sFlag"] != null)
                {
                    Flag = PublicFuction.CNullToStr(Request.Form["sFlag"]);
                }
                else
                {
                    Flag = PublicFuction.CNullToStr(Request.QueryString["sFlag"]);
                }
               
                // An empty account or password after trimming fails with the same generic message
                // as a wrong password.
                if (Account.Length > 0 && LogPwd.Length > 0)
                {
                    DataTable dt = new SystemUsers().Login(Account);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        string UserID = PublicFuction.CNullToStr(dt.Rows[0]["UserID"]);
                        string UserName = PublicFuction.CNullToStr(dt.Rows[0]["UserName"]);
                        string UserPwd = PublicFuction.CNullToStr(dt.Rows[0]["Password"]);
                        string DepartmentID = PublicFuction.CNullToStr(dt.Rows[0]["DepartmentID"]);
                        string CertificateName = PublicFuction.CNullToStr(dt.Rows[0]["CertificateName"]);
                        string UserStatus = PublicFuction.CNullToStr(dt.Rows[0]["UserStatus"]);
                        string PasswordChargeDate = PublicFuction.CNullToStr(dt.Rows[0]["ChargePwdDate"]);
                        string Password = UserPwd;
                        // An empty ChargePwdDate becomes DateTime.MinValue, which later forces a
                        // password change; an empty ValidityDate becomes DateTime.MaxValue, so the
                        // account never expires.
                        DateTime ValDate = (PasswordChargeDate == null || PasswordChargeDate.Equals("")) ? DateTime.MinValue : PublicFuction.CNullToDate(PasswordChargeDate);
                        DateTime DvDate = (dt.Rows[0]["ValidityDate"] == null || dt.Rows[0]["ValidityDate"].ToString().Equals("")) ? DateTime.MaxValue : PublicFuction.CNullToDate(dt.Rows[0]["ValidityDate"]);

                        // Normal mode encodes the typed password with Util.Encode and compares it
                        // with the stored value as-is. MingMa mode decodes the stored value and
                        // takes its 32-character MD5, so the caller must send that hash.
                        if (!IsLoginMingMa && !IsLoginSSO)
                        {
                            LogPwd = (LogPwd == null || LogPwd.Trim().Equals("")) ? "" : Util.Encode(LogPwd);
                        }
                        else
                        {
                            UserPwd = Util.Decode(UserPwd);
                            UserPwd = Util.MD5_32(UserPwd);
                        }
                        // SSO mode also ran the MingMa branch above, but this overwrites its
                        // result with the plain decoded stored password, so an SSO caller sends
                        // the password itself, not a hash.
                        if (IsLoginSSO)
                        {
                            UserPwd = Util.Decode(Password);
                        }

                        // The wrong-password, disabled-account and expired-account checks all
                        // throw the same message, so the client cannot tell them apart.
                        if (!UserPwd.Equals(LogPwd))
                        {
                            throw new Exception("1-请输入合法的用户名和密码！");
                        }
                        // Only a UserStatus of exactly "1" may log in.
                        if (!UserStatus.Equals("1"))
                        {
                            throw new Exception("1-请输入合法的用户名和密码！");
                        }
                        if (DvDate < DateTime.Now)
                        {
                            throw new Exception("1-请输入合法的用户名和密码！");
                        }

                        // The cookie MM is set from IsLoginSSO, so a LoginFlag 1 login writes "0"
                        // and only LoginFlag 2 writes "1".
                        SettingCooikes(dt.Rows[0], Flag, IsLoginSSO);
                        UserLoginSet(dt);
                        // Cookies and session state are written before the password-age check, so
                        // a user sent to ChangePassword is already logged in for this session.
                        System.Web.HttpContext.Current.Response.Cookies.Add(new System.Web.HttpCookie("SID", System.Web.HttpContext.Current.Session.SessionID));//增加登录记录信息库Cookie
                        DataTable dtCheckPsw = new DataTable();
                        int Minutes = 0;
                        DataSource.Query("select * from System_ParamValue where ParamTypeID='90100510'", null, dtCheckPsw);
                        if (dtCheckPsw.Rows != null && dtCheckPsw.Rows.Count > 0)
                        {
                            // The value taken from the first row is named Minutes but is added
                            // below as a number of months; zero or a missing row turns the age
                            // check off.
                            Minutes = PublicFuction.CNullToInt(dtCheckPsw.Rows[0]["ParamValue"]);
                        }
                        // Example: with a value of 3 and a password changed four months ago,
                        // ValDate plus three months is in the past, so ChangePassword(false) is
                        // emitted; a never-changed password always gets ChangePassword(true).
                        if (ValDate.Equals(DateTime.MinValue))
                        {
                            jsHolder.Controls.Add(new LiteralControl("ChangePassword(true);\r\n"));
                        }
                        else if (Minutes > 0 && ValDate.AddMonths(Minutes).CompareTo(DateTime.Now) < 0)
                        {
                            jsHolder.Controls.Add(new LiteralControl("ChangePassword(false)\r\n"));
                        }
                        else
                        {
 
                            // LoginType and WindowType come from rows 2 and 7 of parameter group
                            // 901001 and default to "0" when a row is missing; both are sent to
                            // ExecuteSuccess together with the MingMa and skin flags.
                            DataTable BrowserUtils = new SystemParamValue().queryParam(901001);
                            DataRow[] dr = BrowserUtils.Select("ParamValueID=2");
                            string LoginType = dr.Length > 0 ? dr[0]["ParamValue"].ToString() : "0";
                             dr = BrowserUtils.Select("ParamValueID=7");
                             string WindowType = dr.Length > 0 ? dr[0]["ParamValue"].ToString(): "0";
                            jsHolder.Controls.Add(new LiteralControl("var d={LoginFlag:\"" + (IsLoginMingMa ? "1" : "0") +
                                                        "\",SkinRun:" + (BasePage.SkinRun ? "1" : "0") +
                                                        ",LoginType:\"" +  LoginType +
                                                        "\",WindowType:\"" +  WindowType +
                                                        "\"}; \r\nExecuteSuccess(d); \r\n"));
                        }
                    }
                    else
                    {
                        throw new Exception("1-请输入合法的用户名和密码！");
                    }
                }
                else
                {
                    throw new Exception("1-请输入合法的用户名和密码！");
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the deliberate throws above, ends here. Quotes, commas
                // and backslashes are removed and CR/LF are escaped so the text fits inside the
                // single-quoted JavaScript argument, and the bool is written as "True" or "False".
                string s = ex.Message.Replace("\"", "").Replace("'", "").Replace(",", "").Replace("\\", "").Replace("\r", "\\r").Replace("\n", "\\n");
                jsHolder.Controls.Add(new LiteralControl("ExecuteError('"
                    + PublicFunction.Str2Html(s) + "','"
                    + IsLoginMingMa + "'); \r\n"));
            }
        }

         #region 换肤功能
        /// <summary>
        /// Does nothing unless skinning is on. The skin comes from the user's DB column first, then
        /// the URL-decoded "skin" cookie, then "newwindows". A cookie skin is saved to the database
        /// only when the DB column is empty.
        /// </summary>
        public void LoadSkin(DataRow dr)
        {
            if (BasePage.SkinRun)//运行换肤
            {
                string Skin = !dr["Skin"].ToString().Equals(string.Empty) ? dr["Skin"].ToString().Trim() : System.Web.HttpContext.Current.Request.Cookies.Get("skin") != null ? Server.UrlDecode(System.Web.HttpContext.Current.Request.Cookies.Get("skin").Value) : "newwindows";
                if (System.Web.HttpContext.Current.Request.Cookies.Get("skin") != null)//Cookie中保存有皮肤信息
                {
                    if (dr["Skin"].ToString().Equals(string.Empty))//在数据中没有保存皮肤信息，系统将Cookie中的皮肤保存到数据库中
                    {
                        new SystemUserPermission().SetSkin(Skin, PublicFuction.CNullToInt64(dr["UserID"]));
                    }
                }
                System.Web.HttpCookie ckSkin = new System.Web.HttpCookie("skin", Skin);
                // DateTime.MaxValue makes the skin cookie effectively permanent, while the login
                // cookies in SettingCooikes last 30 days.
                ckSkin.Expires = DateTime.MaxValue;
                System.Web.HttpContext.Current.Response.AppendCookie(ckSkin);
            }
        }
        #endregion
        /// <summary>
        /// Writes pflag, the URL-encoded account as pusername, and UserID, each expiring 30 days
        /// from now; MM has no expiry, so it lasts only for the browser session.
        /// </summary>
        public void SettingCooikes(DataRow dr, string Flag,bool IsMingMa)
        {

            string UserID = PublicFuction.CNullToStr(dr["UserID"]);
            string Account = PublicFuction.CNullToStr(dr["Account"]);

            string UserName = PublicFuction.CNullToStr(dr["UserName"]);

            System.Web.HttpCookie ckLoginFlag = new System.Web.HttpCookie("pflag",
                Flag);
            ckLoginFlag.Expires = System.DateTime.Now.AddDays(30);

            System.Web.HttpContext.Current.Response.Cookies.Add(ckLoginFlag);

            ckLoginFlag = new System.Web.HttpCookie("pusername",
            Server.UrlEncode(Account));
            ckLoginFlag.Expires = System.DateTime.Now.AddDays(30);


            System.Web.HttpContext.Current.Response.Cookies.Add(ckLoginFlag);
            ckLoginFlag = new System.Web.HttpCookie("UserID",
                UserID);
            ckLoginFlag.Expires = System.DateTime.Now.AddDays(30);
            System.Web.HttpContext.Current.Response.Cookies.Add(ckLoginFlag);
            System.Web.HttpContext.Current.Response.Cookies.Add(new System.Web.HttpCookie("MM", IsMingMa ? "1" : "0"));

        }

        /// <summary>
        /// Copies the user row into the session keys that the rest of the site reads, then
        /// refreshes the in-memory and database online records, and finally signs the account into
        /// BPM.
        /// </summary>
        public void UserLoginSet(DataTable dt)
        {
            DataRow dr = dt.Rows[0];

            string UserID = PublicFuction.CNullToStr(dr["UserID"]);

            string Account = PublicFuction.CNullToStr(dr["Account"]);

            string UserName = PublicFuction.CNullToStr(dr["UserName"]);

            string UserPwd = PublicFuction.CNullToStr(dr["Password"]);

            string DepartmentID = PublicFuction.CNullToStr(dr["DepartmentID"]);

            string CertificateName = PublicFuction.CNullToStr(dr["CertificateName"]);

            string UserStatus = PublicFuction.CNullToStr(dr["UserStatus"]);

            string PasswordChargeDate = PublicFuction.CNullToStr(dr["ChargePwdDate"]);
            // AgentID is stored only when the request carries an MM cookie equal to "1".
            if (System.Web.HttpContext.Current.Request.Cookies.Get("MM") != null && System.Web.HttpContext.Current.Request.Cookies.Get("MM").Value.Equals("1"))
            {
                System.Web.HttpContext.Current.Session["AgentID"] = dr["AgentID"].ToString();
                
            }
            System.Web.HttpContext.Current.Session["UserID"] = UserID;
            System.Web.HttpContext.Current.Session["userid"] = UserID;         //下拉树调用要用到这个ID
            System.Web.HttpContext.Current.Session["UserName"] = UserName;
            System.Web.HttpContext.Current.Session["DepartmentID"] = DepartmentID;
            System.Web.HttpContext.Current.Session["EmailUserID"] = Account;
            // Holds the decoded stored password in session under EmailPassWord.
            System.Web.HttpContext.Current.Session["EmailPassWord"] = Util.Decode(UserPwd);

			#region 物业管理
            System.Web.HttpContext.Current.Session["Wygl_UserID"] = UserID;
            System.Web.HttpContext.Current.Session["Wygl_PrecinctID"] = PublicFuction.CNullToStr("");
            System.Web.HttpContext.Current.Session["Wygl_EmployeeID"] = UserID;
            #endregion

			#region 管理权限
            //ManageDepartmentsID  //管理范围
            //Underlings  //下属


            System.Web.HttpContext.Current.Session["ManageDepartmentsID"] = PublicFuction.FormatIN(PublicFuction.CNullToStr(dr["ManageDepartmentsID"]).Replace("'", ""));
            // Appends the user to their own underlings list, so "5,9" for user 12 becomes
            // "5,9,12"; an empty list gives just "12".
            System.Web.HttpContext.Current.Session["Underlings"] = PublicFuction.CNullToStr(dr["Underlings"]) == "" ? UserID : PublicFuction.CNullToStr(dt.Rows[0]["Underlings"]) + "," + UserID;

			#endregion

            #region 特殊管理权限
            System.Web.HttpContext.Current.Session["SpecialFunction"] = PublicFuction.CNullToStr(dr["SpecialFunction"]);//特殊权限说明
            // int.Parse throws on a non-numeric UserID; the exception reaches Page_Load's catch
            // and is reported as a login error.
            int SpecialPermission = new LmglClass.House.HouseInfo().GetSpecialPermission(int.Parse(UserID == null ? "0" : UserID));
            System.Web.HttpContext.Current.Session["SpecialRole"] = SpecialPermission;
            #endregion

            LoadSkin(dr);//设置应用皮肤


            WebRoot.MainUI.MainUIUtil.Session_Start(System.Web.HttpContext.Current.Session.SessionID);
            #region 客服热线特殊处理
            string ServiceType = new SystemParamValue().getParamValue("60200001", "1");
            // An empty ServiceType parameter is stored as "0"; BillWrapLength keeps its configured
            // value only when it parses above zero, otherwise it becomes "20".
            System.Web.HttpContext.Current.Session["ServiceType"] = ServiceType.Equals(string.Empty) ? "0" : ServiceType;

            #endregion;
            #region  开单标题
            string BillWrapLength = new SystemParamValue().getParamValue("303534010", "1");
            System.Web.HttpContext.Current.Session["BillWrapLength"] = PublicFuction.CNullToInt(BillWrapLength) > 0 ? BillWrapLength : "20";
            #endregion

            System.Web.HttpContext.Current.Session["companyName"] = new SystemCompany().CompanyName.ToString();

            #region 将已经登录的信息保存到Application中Application.Lock();
            // The application lock covers the online-table update and the unread-message flag, so
            // other code that takes the same lock sees both change together.
            System.Web.HttpContext.Current.Application.Lock();
			UserLogin(UserID);//记录用户的IP和时间
            //增加用户是否存在短消息未读标志
            new SystemMessage().SetMessage(UserID);
            Application["UserMessageSendUser_" + UserID] = new WebRoot.SystemManagement.Message.Receive().UserReadMessage(UserID);
			System.Web.HttpContext.Current.Application.UnLock();

            #endregion;
            new SystemUserPermission().SetUserRight(PublicFuction.CNullToInt64(UserID));
            //新增系统登录信息库记录
            string Sql = @"Delete From System_Online Where UserID = @UserID 
 Insert into System_Online (UserID, LoginDate, IP, Status) values (@UserID,@LoginDate,@IP,'1')
Insert Into System_OperationLog(UserID,Summary,TypeID,OperatorDate,IP)
Select @UserID,'用户登录成功',0,GetDate(),@IP";
            ParameterList param = new ParameterList();
            param.addParameter(@"@UserID", SqlDbType.VarChar, 0, UserID);
            param.addParameter(@"@LoginDate", SqlDbType.DateTime, 0, DateTime.Now);
            param.addParameter(@"@IP", SqlDbType.VarChar, 0, System.Web.HttpContext.Current.Request.UserHostAddress);
           COSystemLib.DataSource.Execute(Sql, param);


            // The BPM sign-in is given an empty password.
            new LoginBMP().Login(Account, string.Empty);
        }

        /// <summary>
        /// Reading the count also records or refreshes the current session user's IP, so a user who
        /// is already logged in but missing from the table is added again.
        /// </summary>
        public static int OnLineCount
        {
            get
            {
                if (System.Web.HttpContext.Current.Session["UserID"] != null)
                {
                    UserOnline[System.Web.HttpContext.Current.Session["UserID"].ToString()] = UserInfo;
                }
                return UserOnline.Count;
            }
        }

        private static string UserInfo
        {
            get
            {
                return System.Web.HttpContext.Current.Request.UserHostAddress;
            }
        }

        public void UserLogin(string UserID)
        {
            // Adds a new entry or overwrites the IP of an existing one, so one user ID never has
            // more than one entry.
            if (UserOnline[UserID] != null)
                UserOnline[UserID] = UserInfo;
            else
                UserOnline.Add(UserID, UserInfo);
        }

        public static bool IsUserOnline(string UserID)
        {
            return UserOnline[UserID] != null;
        }

        /// <summary>
        /// Removing an absent ID is a no-op, which lets Session_End call this for users that were
        /// never recorded.
        /// </summary>
        public void UserUnLogin(string UserID)
        {
            if (UserOnline[UserID] != null)
                UserOnline.Remove(UserID);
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
        }
        #endregion
    }
}
