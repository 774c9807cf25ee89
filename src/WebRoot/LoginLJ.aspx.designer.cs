namespace WebRoot
{
    public partial class LoginLJ
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm fmlogin;
        protected global::System.Web.UI.HtmlControls.HtmlInputText UserName;
        protected global::System.Web.UI.HtmlControls.HtmlInputPassword PassWord;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl chkimg;
        protected global::System.Web.UI.HtmlControls.HtmlInputText ImgCode;
        protected global::System.Web.UI.HtmlControls.HtmlInputCheckBox SaveFlag;
    }
}
