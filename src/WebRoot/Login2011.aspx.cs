/*
 * Code-behind for a login form. Each load registers the class with AjaxPro, shows or hides the
 * check-image block, restores a remembered user name from cookies and sets AppName from the
 * company title. Skin and GetSetting read system parameters only when they are called, and the
 * browser reaches GetSetting through the AjaxPro proxy.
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

namespace WebRoot
{
    public partial class Login2011 : System.Web.UI.Page
    {
        protected string AppName = "";
        protected string BackgroundImage = string.Empty;
        protected string Skins = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration exposes the AjaxMethod-marked GetSetting to client script.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Login2011));

            SetImg();
            GetCookie();
            SetNewWindowsLogo();
        }

        private void SetImg()
        {
            // The check-image block is shown only when MakeCheckImage.ChkImg finds parameter
            // 90100520/1 equal to "1".
            chkimg.Visible = MakeCheckImage.ChkImg;
        }

        /// <summary>
        /// 读取客户端的cookies，恢复用户名
        /// </summary>
        private void GetCookie()
        {
            //恢复用户状态
            string s = Request.Cookies.Get("pflag") != null ? Server.UrlDecode(Request.Cookies.Get("pflag").Value) : string.Empty;
            // Only a pflag of "1" or "2" ticks the remember box. A missing cookie reads as an
            // empty string and leaves the box unticked, and UserName then keeps its current value.
            SaveFlag.Checked = s.Equals("2") || s.Equals("1");

            if (SaveFlag.Checked)
            {
                UserName.Value = Request.Cookies.Get("pusername") != null ? Server.UrlDecode(Request.Cookies.Get("pusername").Value) : string.Empty;
            }
        }

        public string Skin
        {
            get
            {
                // A skin cookie wins. Otherwise parameter 901001/5 is used, and an empty value
                // there gives "newwindows".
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
            // An empty company Title falls back to a fixed default title.
            AppName = (comp.fieldByName("Title")).ToString().Equals("") ? "新视窗新一代物业管理系统" : (comp.fieldByName("Title")).ToString();
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetSetting()
        {
            // One call fetches ids 3, 4 and 6 of type 901001 and ids 100 and 101 of type 10000000.
            // Each Select below picks one row by type and id, and a missing row just leaves out
            // its key.
            System.Data.DataTable dt = SystemParamValue.GetParam("'901001','10000000'", "3,4,6,100,101");
            DataRow[] drs = null;
            System.Text.StringBuilder str = new System.Text.StringBuilder(); ;
            // Keys follow the order bgcolor, textcolor, bgimage, IsFineReportLogin, FineReportUrl.
            // Example: with only bgcolor "red" and bgimage "a.jpg", the text is
            // ({bgcolor:"red",bgimage:"a.jpg"}).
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

            // JScript escape percent-encodes the literal, so the client must unescape it before
            // evaluating it.
            return Microsoft.JScript.GlobalObject.escape(str.ToString());
        }
    }
}
