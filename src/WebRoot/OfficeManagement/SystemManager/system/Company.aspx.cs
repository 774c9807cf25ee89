/*
 * Shows and edits the single company record and its login and appearance settings. On the first
 * request, Page_Load calls setData, which fills the text boxes and logo links from SystemCompany,
 * stores the record ID in ViewState, and then calls LoginSettting to set the radio buttons and
 * inputs from system parameters. A postback save goes through btnSave_Click: getData copies four
 * text boxes into pageData, and the update is keyed by the ViewState ID. The AjaxPro Save method
 * takes a separate path that passes a parsed string to SystemCompany.SystemConfig. Both save paths
 * first check the same Modify right.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using COSystemLib.Base;
using COSystemLib.Ado;
using AjaxPro;

namespace WebRoot.OfficeManagement.SystemManager.system
{
    /// <summary>
    /// Company 的摘要说明
    /// </summary>
    public class Company : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm RolesFrom;
        protected System.Web.UI.WebControls.Button btnSave;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox title;
        protected System.Web.UI.WebControls.RequiredFieldValidator titleasdasd;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary2;
        protected System.Web.UI.WebControls.Label installDateLab;
        protected System.Web.UI.WebControls.TextBox installDate;
        protected System.Web.UI.WebControls.Label upgradeDateLab;
        protected System.Web.UI.WebControls.TextBox upgradeDate;
        protected System.Web.UI.WebControls.Label verLab;
        protected System.Web.UI.WebControls.TextBox ver;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.TextBox companyID;
        protected System.Web.UI.WebControls.Label companyNameLab;
        protected System.Web.UI.WebControls.TextBox companyName;
        protected System.Web.UI.WebControls.RequiredFieldValidator vrftxtroleName;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected System.Web.UI.WebControls.Label addressLab;
        protected System.Web.UI.WebControls.TextBox address;
        protected System.Web.UI.WebControls.Label contactLab;
        protected System.Web.UI.WebControls.TextBox contact;
        protected System.Web.UI.HtmlControls.HtmlInputText LoginUrl;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton IsChk_0;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton IsChk_1;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton LoginType_0;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton LoginType_1;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton WindowType_0;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton WindowType_1;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton DefaultSkin_0;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton DefaultSkin_1;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton DefaultSkin_2;
        protected System.Web.UI.HtmlControls.HtmlInputText TextColor;
        protected System.Web.UI.HtmlControls.HtmlInputText BackgroundColor;
        protected System.Web.UI.HtmlControls.HtmlInputText BackgroundImage;
        protected System.Web.UI.WebControls.Label LogoImg;
        protected System.Web.UI.WebControls.Label SysLogo;
        protected System.Web.UI.WebControls.Label SysTitle;

        /// <summary>
        /// 页面Load
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Without the Modify right for this permission code, the page still shows the data
            // read-only because only the save button is hidden.
            Authorization auth = new Authorization("90104000");
            if (auth.Modify == false)
            {
                this.btnSave.Visible = false;
            }

            // Registration runs on every request, postbacks included, so client script can call
            // Save and LoadSettting through AjaxPro.
            Utility.RegisterTypeForAjax(typeof(Company));

            // Loading only on the first request keeps the user's edits on postback; reloading here
            // would overwrite the text boxes before btnSave_Click reads them.
            if (!IsPostBack)
            {
                setData();//加载初始化数据
            }
        }

        #region Ajax
        /// <summary>
        /// The right is checked again here because a client can call this method directly, even
        /// when the save button is hidden.
        /// </summary>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string Save(string SaveString)
        {
            Authorization auth = new Authorization("90104000");
            if (auth.Modify == false)
            {
                throw new UnauthorizedAccessException();
            }
            // The key/value layout of SaveString is whatever PublicFunction.Str2HashTable parses;
            // the resulting table goes unchanged to SystemConfig.
            Hashtable ht = PublicFunction.Str2HashTable(SaveString);
            String retStr = new SystemCompany().SystemConfig(ht);
            // The result is turned into JSON and then JScript-escaped, so the client has to
            // unescape it before parsing.
            return Microsoft.JScript.GlobalObject.escape(PublicFunction.Code2Json(retStr));
        }
        #endregion

        /// <summary>
        /// Reads through sc after findAll, so the values come from the record sc points at after
        /// that call.
        /// </summary>
        protected override void setData()
        {

            sc.findAll();

            // btnSave_Click needs this ID: sc is rebuilt on every request, so the ID must travel
            // in ViewState to the save postback.
            this.ViewState["ID"] = sc.fieldByName("id").ToString(); ;
            this.companyName.Text = sc.fieldByName("companyName").ToString();
            this.address.Text = sc.fieldByName("address").ToString();
            this.contact.Text = sc.fieldByName("contact").ToString();
            // The install date is shown to the day, while the upgrade date below also shows hours
            // and minutes.
            this.installDate.Text = PublicFuction.CNullToDate(sc.fieldByName("installDate").ToString(), "yyyy-MM-dd");
            this.upgradeDate.Text = PublicFuction.CNullToDate(sc.fieldByName("upgradeDate").ToString(), "yyyy-MM-dd HH:mm");
            this.ver.Text = sc.fieldByName("ver").ToString();
            this.title.Text = sc.fieldByName("title").ToString();
            this.companyID.Text = sc.fieldByName("CompanyID").ToString();

            // If Logo is empty, a set-up link is shown instead of an image; either way a click
            // opens UploadLogo.aspx, and the stored path is prefixed with "../../..".
            if (!PublicFuction.CNullToStr(sc.fieldByName("Logo")).Equals(""))
            {
                this.LogoImg.Text = "<a href=\"#\" class=Class onclick=\"return OpenWindow('UploadLogo.aspx')\" ><img src=\"../../.." + sc.fieldByName("Logo").ToString() + "\"></a>";
            }
            else
            {
                this.LogoImg.Text = "<a href=\"#\" class=Class onclick=\"return OpenWindow('UploadLogo.aspx')\" >进入设置</a>";

            }

            // Same pattern as Logo, but the upload page is opened with F=SysLogo.
            if (!PublicFuction.CNullToStr(sc.fieldByName("SysLogo")).Equals(""))
            {
                this.SysLogo.Text = "<a href=\"#\" class=Class onclick=\"return OpenWindow('UploadLogo.aspx?F=SysLogo')\" ><img src=\"../../.." + sc.fieldByName("SysLogo").ToString() + "\"></a>";
            }
            else
            {
                this.SysLogo.Text = "<a href=\"#\" class=Class onclick=\"return OpenWindow('UploadLogo.aspx?F=SysLogo')\" >进入设置</a>";

            }


            // SysTitle is shown as the link text itself instead of as an image, and opens
            // SetSysTitle.aspx.
            if (!PublicFuction.CNullToStr(sc.fieldByName("SysTitle")).Equals(""))
            {
                this.SysTitle.Text = "<a href=\"#\" class=Class onclick=\"return OpenWindow('SetSysTitle.aspx?F=SysTitle')\" >" + sc.fieldByName("SysTitle").ToString() + "</a>";
            }
            else
            {
                this.SysTitle.Text = "<a href=\"#\" class=Class onclick=\"return OpenWindow('SetSysTitle.aspx?F=SysTitle')\" >进入设置</a>";

            }
            LoginSettting();
        }
        /// <summary>
        /// Loads both parameter types with one call and then filters the rows in memory with
        /// DataTable.Select per ParamValueID. Each setting has its own default for when its row is
        /// missing.
        /// </summary>
        private void LoginSettting()
        {
            DataTable dt = SystemParamValue.GetParam("'901001','90100520'",string.Empty);
            DataRow[] dr = dt.Select("ParamTypeID=901001 And ParamValueID=1");
            if (dr.Length > 0)
            {
                LoginUrl.Value = dr[0]["ParamValue"].ToString();

            }
            // IsChk defaults to true; only a stored "1" keeps it true. For example, a ParamValue
            // of "0" checks IsChk_1.
            dr = dt.Select("ParamTypeID=90100520 And ParamValueID=1");//是否提示安全性验证
            bool IsChk = true;
            if (dr.Length > 0)
            {
                IsChk = dr[0]["ParamValue"].ToString().Equals("1");

            }
            IsChk_0.Checked = IsChk;
            IsChk_1.Checked = !IsChk;


            dr = dt.Select("ParamTypeID=901001 And ParamValueID=2");
            // The match here is inverted: a missing row or a stored "0" checks LoginType_0, and
            // any other value checks LoginType_1.
            bool LoginType = true;
            if (dr.Length > 0)
            {
                LoginType = dr[0]["ParamValue"].ToString().Equals("0");

            }
            LoginType_0.Checked = LoginType;
            LoginType_1.Checked = !LoginType;


            dr = dt.Select("ParamTypeID=901001 And ParamValueID=7");
            // A missing row counts as "1". A value other than "0" or "1" leaves both radios as
            // they are in the markup.
            string WindowType = dr.Length > 0 ? dr[0]["ParamValue"].ToString().Trim() : "1";
            switch (WindowType)
            {
                case "0":
                    WindowType_0.Checked = true; WindowType_1.Checked = false;
                    break;
                case "1":
                    WindowType_0.Checked = false; WindowType_1.Checked = true;
                    break;
                default:
                    break;

            }



            // The colour and image inputs are set only when their row exists; otherwise they keep
            // their markup value.
            dr = dt.Select("ParamTypeID=901001 And ParamValueID=3");
            if (dr.Length > 0)
            {
                this.BackgroundColor.Value = dr[0]["ParamValue"].ToString();
            }

            dr = dt.Select("ParamTypeID=901001 And ParamValueID=4");
            if (dr.Length > 0)
            {
                this.BackgroundImage.Value = dr[0]["ParamValue"].ToString();
            }
            dr = dt.Select("ParamTypeID=901001 And ParamValueID=6");
            if (dr.Length > 0)
            {
                this.TextColor.Value = dr[0]["ParamValue"].ToString();
            }



            dr = dt.Select("ParamTypeID=901001 And ParamValueID=5");
            string DefaultSkin = "newwindows";
            if (dr.Length > 0)
            {
                DefaultSkin = dr[0]["ParamValue"].ToString();
            }
            // The comparison is lower-case, so "Green" checks DefaultSkin_1; an unknown value
            // falls back to DefaultSkin_0, the same as a missing row.
            switch (DefaultSkin.ToLower())
            {
                case "newwindows":
                    DefaultSkin_0.Checked = true;
                    break;
                case "green":
                    DefaultSkin_1.Checked = true;
                    break;
                case "blue":
                    DefaultSkin_2.Checked = true;
                    break;
                default:
                    DefaultSkin_0.Checked = true;
                    break;
            }


        }
        /// <summary>
        /// Always returns the fixed literal with ID -1, whatever is stored.
        /// </summary>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string LoadSettting()
        {
            return "({ID:-1})";

        }
        #region 公共方法
        /// <summary>
        /// Only these four fields reach sc.update in btnSave_Click; the dates, version and company
        /// ID boxes are never written back.
        /// </summary>
        protected override void getData()
        {
            pageData.add("companyName", this.companyName.Text);
            pageData.add("address", this.address.Text);
            pageData.add("contact", this.contact.Text);
            pageData.add("title", this.title.Text);
        }
        #endregion 公共方法

		/// <summary>
		/// A new instance is created with each page object, so setData and btnSave_Click, which run
		/// on different requests, share no state through it.
		/// </summary>
		SystemCompany sc=new SystemCompany();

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
        /// <summary>
        /// Requires ViewState["ID"] to have been set by setData on the first load of this page.
        /// </summary>
        protected void btnSave_Click(object sender, System.EventArgs e)
        {
            getData();
            sc.update(pageData.getValue("companyName"),
            pageData.getValue("address"),
            pageData.getValue("contact"),
            pageData.getValue("title"),
            PublicFuction.CNullToInt64(this.ViewState["ID"].ToString()));

            // The script alerts and then navigates back to Company.aspx, so a fresh GET runs
            // setData and shows the saved values.
            PublicFunction.StrToScript("alert(\"保存成功\");window.location=\"Company.aspx\";");
        }
    }
}
