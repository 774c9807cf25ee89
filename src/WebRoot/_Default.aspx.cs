/*
 * Prepares the login page. It may first redirect to another configured path; otherwise it reads
 * login options from system_paramvalue, the application name and logo from configuration, and the
 * last login choice from cookies. These go into protected fields and input controls for the page.
 * A UserID in the query string first removes that user's online record and signs them out.
 * Page_Load runs these steps in order, and SetNewWindowsLogo runs last, so its title replaces
 * AppName.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Configuration;
using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Ado;

namespace WebRoot
{
	/// <summary>
	/// _Default 的摘要说明。
	/// </summary>
    public class _Default : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.Panel Panel1;
        protected System.Web.UI.WebControls.PlaceHolder jsHolder;

        /// <summary>
        /// These protected fields are read by the page, and their initial values stand when no
        /// setting, cookie or query value overrides them.
        /// </summary>
        protected string AppName = "";
        protected string Logo = "/images/newwindows.gif";
        protected string IPATH = string.Empty;
        protected string UserID = string.Empty;
        protected System.Web.UI.HtmlControls.HtmlInputText sAccount;
        protected System.Web.UI.HtmlControls.HtmlInputPassword sLogPwd;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton radioFlag2;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton radioFlag3;
        /// <summary>
        /// Defaults to "3"; GetCookie replaces it from the pflag cookie.
        /// </summary>
        protected string cFlag = "3";
        protected string cUserName = "";
        protected string outFlag = "";

        protected string FineReportUrl = "";
        protected string IsFineReportLogin = "0";
        protected void Page_Load(object sender, System.EventArgs e)
        {
            ///检查填报系统是否已经安装
            string FillPath = new SystemParamValue().getParamValue("901001", "1");
            // A non-empty 901001 value that is not found in the request path (compared in lower
            // case) redirects there with the same query. For example, "/Fill/Login.aspx" with a=1
            // gives "/Fill/Login.aspx?a=1". A request already on that path loads normally.
            if (!string.IsNullOrEmpty(FillPath) && Request.Path.ToLower().IndexOf(FillPath.ToLower()) < 0)
            {
                Response.Redirect(FillPath + "?" + Request.QueryString.ToString());
            }
            else
            {
                //首先判断是否启用附加验证码
                DataTable dt = new DataTable();
                // With no row, Session checkImgFlag is "0"; otherwise it holds the stored
                // paramvalue.
                COSystemLib.DataSource.Query("select paramvalue from system_paramvalue where paramtypeid='90100520'", null, dt);
                string strParValue = "0";
                if(dt!=null && dt.Rows!=null && dt.Rows.Count > 0)
                {
                    strParValue = dt.Rows[0]["paramvalue"].ToString();
                }
                Session["checkImgFlag"] = strParValue;

                // One DataTable serves all three queries. Clear empties its rows so each read
                // starts at row 0 of the new result.
                dt.Clear();

                // Missing rows leave IsFineReportLogin at "0" and FineReportUrl empty.
                COSystemLib.DataSource.Query("select paramvalue from system_paramvalue where paramtypeid='10000000' and paramValueID = '100'", null, dt);
                if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
                {
                     IsFineReportLogin = dt.Rows[0]["paramvalue"].ToString();
                }
                dt.Clear();
                COSystemLib.DataSource.Query("select paramvalue from system_paramvalue where paramtypeid='10000000' and paramValueID = '101'", null, dt);
                if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
                {
                    FineReportUrl = dt.Rows[0]["paramvalue"].ToString();
                }


                string vApplcationName = GetApplicationName();
                IPATH = Request.ApplicationPath;
                if (vApplcationName.Length > 0)
                    AppName = vApplcationName;

                vApplcationName = GetClientLogoPath();
                // The logo path is prefixed with the application path, so "/app" and
                // "/img/logo.gif" give "/app/img/logo.gif". Without the setting, Logo keeps its
                // default.
                if (vApplcationName.Length > 0)
                    Logo =IPATH + vApplcationName;
                UserID = PublicFuction.CNullToStr(Request.QueryString["UserID"]);
                if (UserID.Length > 0)
                {
                    // Quotes in the UserID are doubled before it goes into the SQL text, and then
                    // Login signs that user out.
                    DataSource.Execute("delete from System_Online where UserID = '" + UserID.Replace("'", "''") + "'", null);
                    new Login().UserUnLogin(UserID);
                }
                GetCookie();
                // SetNewWindowsLogo always reassigns AppName, so the configured Application Name
                // does not survive Page_Load.
                SetNewWindowsLogo();
            }           
        }

        /// <summary>
        /// Adds a script only when Register reports IsReg as false. On page load the script opens
        /// Register.aspx in a modal dialog. Unless the dialog returns "IsFlag", it opens it again
        /// after 20*1000 ms, which is 20 seconds.
        /// </summary>
        private void Register()
        {
            Register reg = new Register();
            if( !reg.IsReg )
            {
                string reg_js = @"var System_IsRegister=false;function doRegister(){
var retval = window.showModalDialog(""Register.aspx"", """", ""dialogWidth:400px; dialogHeight:260px; status:no; directories:no;scrollbars:no;Resizable=no;"");
if(retval!=""IsFlag"")
{
}else{System_IsRegister=true;};
if(!System_IsRegister){window.setTimeout(""doRegister()"",20*1000);}
}
window.attachEvent(""onload"",doRegister);
";
                jsHolder.Controls.Add(new LiteralControl(reg_js));
            }
        }

        /// <summary>
        /// 读取cookie中保存的上次登录状态
        /// </summary>
        private void GetCookie()
        {
            HttpCookie hc = Request.Cookies.Get("pflag");
            if (hc != null)
            {
                cFlag = hc.Value;
            }

            hc = Request.Cookies.Get("pusername");
            if (hc != null)
            {
                cUserName = Server.UrlDecode(hc.Value);
            } 
            if (Request.QueryString["outflag"] != null)
            {
                outFlag = Request.QueryString["outflag"];
            }
            // A flag of "2" checks radioFlag2 and refills the account box with the remembered
            // name. Any other value, including the default "3", checks radioFlag3 and leaves the
            // box empty.
            switch (cFlag)
            {
                case "2"://宿舍楼
                    radioFlag2.Checked = true;
                    radioFlag3.Checked = false;
                    sAccount.Value = cUserName;
                    break;
                default:
                    radioFlag3.Checked = true;
                    radioFlag2.Checked = false;
                    break;
            }
        }
        /// <summary>
        /// 读取定制数据
        /// </summary>
        private string GetApplicationName()
        {
            // Returns an empty string when the setting is missing, which Page_Load reads as "not
            // set" by testing Length.
            string value = string.Empty;
            object vconfigurationAppSettings = ConfigurationSettings.AppSettings["Application Name"];
            if (vconfigurationAppSettings != null)
            {
                value = vconfigurationAppSettings.ToString();
            }
            return value;
        }

        /// <summary>
        /// 读取定制数据
        /// </summary>
        private string GetClientLogoPath()
        {
            // Like GetApplicationName, this returns an empty string for a missing setting, so Logo
            // keeps its default.
            string value = string.Empty;
            object vconfigurationAppSettings = ConfigurationSettings.AppSettings["Client Logo Path"];
            if (vconfigurationAppSettings != null)
            {
                value = vconfigurationAppSettings.ToString();
            }
            return value;
        }

        /// <summary>
        /// 设置新窗体标题及登录logo图片
        /// </summary>
        private void SetNewWindowsLogo()
        {
            SystemCompany SC =new SystemCompany();
            SC.findAll();
            // An empty Title falls back to a fixed default title.
            AppName = SC.fieldByName("Title").ToString().Equals("")?"蓝海新一代物业管理系统":SC.fieldByName("Title").ToString();     
        }


		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// InitializeComponent attaches no handlers here.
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
