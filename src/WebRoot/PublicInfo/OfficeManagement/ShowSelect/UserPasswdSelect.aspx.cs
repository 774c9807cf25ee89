/*
 * Runs a password-change dialog. On first load, Page_Load keeps the session user id in ViewState.
 * btnSave_Click checks the new password's length and character mix, then compares the typed old
 * password with the stored one after Util.Decode. If they match, it saves the Util.Encode'd
 * confirmation value and closes the parent window with returnValue true. btnClose_Click closes it
 * with returnValue false. InitializeComponent, called from OnInit, wires all the handlers.
 */
namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    using COSystemLib;
    using COSystemLib.Ado;
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class UserPasswdSelect : BasePage
    {
        /// <summary>
        /// A single SystemUsers instance is shared by btnSave_Click and setData. setData reads su,
        /// so a user must be loaded into it first.
        /// </summary>
        private SystemUsers su = new SystemUsers();
        protected Button btnClose;
        protected Button btnSave;
        protected Label msg;
        protected TextBox txtNewPwd;
        protected TextBox txtOKPwd;
        protected TextBox txtOldPwd;
        protected HtmlForm System_UserPassWord_Change;
        protected RequiredFieldValidator vrftxtNewPwd;
        protected RequiredFieldValidator vrftxtOKPwd;
        protected RequiredFieldValidator vrftxtOldPwd;
        protected CompareValidator vcvtxtOKPwd;
        protected ValidationSummary ValidationSummary1;

        private void btnClose_Click(object sender, EventArgs e)
        {
            base.Response.Write("<script language=javascript>parent.window.returnValue=false;parent.window.close();</script>");
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            string strTemp = this.txtNewPwd.Text;
            // Only txtNewPwd is checked here. The value actually saved comes from txtOKPwd through
            // getData, and vcvtxtOKPwd compares the two boxes.
            if (strTemp.Length < 6)
            {
                base.Response.Write("<script language=javascript>alert('密码长度不足6位!');</script>");
            }
            else
            {
                bool flgChar = false;
                bool flgNum = false;
                for (int i = 0; i < strTemp.Length; i++)
                {
                    // Only ASCII letters and digits are allowed. Any other character, even a
                    // space, alerts and returns; "abc12!" stops at '!'. "abcdef" passes this loop
                    // but fails the letter-and-digit test below.
                    if (((strTemp[i] >= 'A') && (strTemp[i] <= 'Z')) || ((strTemp[i] >= 'a') && (strTemp[i] <= 'z')))
                    {
                        flgChar = true;
                    }
                    else if ((strTemp[i] >= '0') && (strTemp[i] <= '9'))
                    {
                        flgNum = true;
                    }
                    else
                    {
                        base.Response.Write("<script language=javascript>alert('密码包含非法字符!');</script>");
                        return;
                    }
                }
                if (flgChar && flgNum)
                {
                    // findByUser loads the stored row so fieldByName can read PassWord. getData
                    // must run before update because it puts the encoded confirmation value into
                    // pageData.
                    this.su.findByUser(this.ViewState["userID"].ToString());
                    this.getData();
                    // A missing or blank stored password becomes "". A trimmed old-password entry
                    // of "" then matches it.
                    string strPasswd = ((this.su.fieldByName("PassWord") != null) && !this.su.fieldByName("PassWord").ToString().Trim().Equals("")) ? Util.Decode(this.su.fieldByName("PassWord").ToString()) : "";
                    if (this.txtOldPwd.Text.Trim() == strPasswd)
                    {
                        // Saves the encoded txtOKPwd value from pageData together with today's
                        // date as yyyy-MM-dd.
                        this.su.update(this.pageData.getValue("txtOKPwd"), this.ViewState["userID"].ToString(), DateTime.Now.ToString("yyyy-MM-dd"));
                        base.Response.Write("<script language=javascript>parent.window.returnValue=true;parent.window.close();</script>");
                        // The cookie takes the same pageData value that was just saved. It expires
                        // after 30 days and is hidden from script by HttpOnly.
                        HttpCookie cookPassword = new HttpCookie("ppassword", this.pageData.getValue("txtOKPwd"));
                        cookPassword.Expires = DateTime.Now.AddDays(30.0);
                        cookPassword.HttpOnly = true;
                        base.Response.Cookies.Add(cookPassword);
                    }
                    else
                    {
                        base.Response.Write("<script language=javascript>alert('旧密码有错误');</script>");
                    }
                }
                else
                {
                    base.Response.Write("<script language=javascript>alert('密码应是字母与数字的组合!');</script>");
                }
            }
        }

        private void InitializeComponent()
        {
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            base.Load += new EventHandler(this.Page_Load);
        }

        private void Page_Load(object sender, EventArgs e)
        {
            if (!base.IsPostBack)
            {
                // The id is captured only on the first request. Later postbacks read it from
                // ViewState rather than the session.
                this.ViewState["userID"] = base.getSession("userid").ToString();
                if ((base.Request.QueryString["msg"] != null) && !base.Request.QueryString["msg"].ToString().Equals(""))
                {
                    // The optional msg text is HTML-encoded before it is put into the label.
                    this.msg.Text = HttpUtility.HtmlEncode(base.Request.QueryString["msg"].ToString());
                }
            }
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        protected override void setData()
        {
            // Shows the decoded stored password in the old-password box. A missing or blank stored
            // value gives "".
            string strPasswd = ((this.su.fieldByName("PassWord") != null) && !this.su.fieldByName("PassWord").ToString().Trim().Equals("")) ? Util.Decode(this.su.fieldByName("PassWord").ToString()) : "";
            this.txtOldPwd.Text = strPasswd;
        }

        protected override void getData()
        {
            // A blank or whitespace-only confirmation is stored in pageData as "" and is not
            // encoded.
            string strNewPasswd = ((this.txtOKPwd.Text != null) && !this.txtOKPwd.Text.Trim().Equals("")) ? Util.Encode(this.txtOKPwd.Text) : "";
            this.pageData.add("txtOKPwd", strNewPasswd);
        }
    }
}
