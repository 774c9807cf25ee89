/*
 * A second login form code-behind with the same cookie, skin, title and settings logic as
 * Login2011. It differs in the type it registers with AjaxPro and in clearing the user name when
 * nothing is remembered.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using COSystemLib;
using COSystemLib.Ado;
using WebRoot;
using WebRoot.MemberCS;

namespace WebRoot
{
    public partial class LoginLJ : System.Web.UI.Page
    {
        protected string AppName = "";
        protected string BackgroundImage = string.Empty;
        protected string Skins = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // The type registered is Login2011, so the proxy emitted for this page targets
            // Login2011's AjaxMethod members.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Login2011));
            SetImg();
            GetCookie();
            SetNewWindowsLogo();
        }

        private void SetImg()
        {
            // Shown only when MakeCheckImage.ChkImg reports parameter 90100520/1 as "1".
            chkimg.Visible = MakeCheckImage.ChkImg;
        }

        /// <summary>
        /// 读取客户端的cookies，恢复用户名
        /// </summary>
        private void GetCookie()
        {
            //恢复用户状态
            string s = Request.Cookies.Get("pflag") != null ? Server.UrlDecode(Request.Cookies.Get("pflag").Value) : string.Empty;
            // A pflag of "1" or "2" ticks the remember box. Any other value, or no cookie at all,
            // leaves it unticked.
            SaveFlag.Checked = s.Equals("2") || s.Equals("1");

            if (SaveFlag.Checked)
            {
                UserName.Value = Request.Cookies.Get("pusername") != null ? Server.UrlDecode(Request.Cookies.Get("pusername").Value) : string.Empty;
            }
            else
            {
                // Unlike Login2011, an unticked box blanks the field, so no earlier value stays in
                // it.
                UserName.Value = "";
            }

        }

        public string Skin
        {
            get
            {
                // The cookie comes first, then parameter 901001/5, then "newwindows" when that
                // parameter is empty.
                if (HttpContext.Current.Request.Cookies.Get("skin") != null)
                {
                    return Server.UrlDecode(HttpContext.Current.Request.Cookies.Get("skin").Value);
                }
                else
                {
                    string currentSkin = new SystemParamValue().getParamValue("901001", "5");
                    if (currentSkin.Equals(string.Empty)) { return "newwindows"; }
                    else return currentSkin;
                }
            }
        }

        /// <summary>
        /// 设置NewWindows皮肤的LOGO标题
        /// </summary>
        private void SetNewWindowsLogo()
        {
            SystemCompany comp = new SystemCompany();
            comp.findAll();
            // An empty company Title gives the fixed default title.
            AppName = (comp.fieldByName("Title")).ToString().Equals("") ? "新视窗新一代物业管理系统" : (comp.fieldByName("Title")).ToString();
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetSetting()
        {
            // Fetches the five settings in one call. Each Select then takes the first matching
            // row, and a missing row leaves its key out.
            System.Data.DataTable dt = SystemParamValue.GetParam("'901001','10000000'", "3,4,6,100,101");
            DataRow[] drs = null;
            System.Text.StringBuilder str = new System.Text.StringBuilder(); ;
            // The output is a parenthesised object literal. Example: bgcolor "#fff", textcolor
            // "#000" and bgimage "b.jpg" give ({bgcolor:"#fff",textcolor:"#000",bgimage:"b.jpg"}).
            str.Append("({");
            drs = dt.Select("ParamTypeID=901001 And ParamValueID=3");
            if (drs.Length > 0)
            {
                str.Append("bgcolor:\"" + drs[0]["ParamValue"].ToString() + "\",");
            }
            drs = dt.Select("ParamTypeID=901001 And ParamValueID=6");
            if (drs.Length > 0)
            {
                str.Append("textcolor:\"" + drs[0]["ParamValue"].ToString() + "\",");
            }
            drs = dt.Select("ParamTypeID=901001 And ParamValueID=4");
            if (drs.Length > 0)
            {
                str.Append("bgimage:\"" + drs[0]["ParamValue"].ToString() + "\"");
            }
            drs = dt.Select("ParamTypeID=10000000 And ParamValueID=100");
            if (drs.Length > 0)
            {
                str.Append(",IsFineReportLogin:\"" + drs[0]["ParamValue"].ToString() + "\"");
            }
            drs = dt.Select("ParamTypeID=10000000 And ParamValueID=101");
            if (drs.Length > 0)
            {
                str.Append(",FineReportUrl:\"" + drs[0]["ParamValue"].ToString() + "\"");
            }
            str.Append("})");

            // Escaped with JScript escape, so callers must unescape it before use.
            return Microsoft.JScript.GlobalObject.escape(str.ToString());
        }
    }
}
