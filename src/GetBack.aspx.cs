/*
 * Shows the signed-in user's out-of-office message and lets them end the absence. Page_Load reads
 * UserCommonInfo for the login account. A scheduled absence prefixes the message with its from/to
 * range, and the text differs by whether an agent is set. The button handler calls User.GetBack
 * for the same account and then redirects to Leave.aspx.
 */
using System;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using BPM;
using BPM.Client;

public partial class Common_GetBack : WebRoot.BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!AspxHelper.IsAuthenticated) FormsAuthentication.RedirectToLoginPage();
        _labCaption.Text = Resources.BPMResource.GetBack_Title;
        _btnGetBack.Text = Resources.BPMResource.GetBack_Submit;    

        //获得用户信息
        BPMConnection conn = new BPMConnection();

        try
        {
            conn.WebOpen((System.Web.UI.Page)this);
            UserCommonInfo userInfo = UserCommonInfo.FromAccount(conn, AspxHelper.LoginUserAccount);
            string add = string.Empty;
            if (userInfo.OutOfOfficeState == OutOfOfficeState.Scheduled)
            {
                // Both ends use 24-hour format, and the trailing <br/> puts the range on its own
                // line above the message.
                add = userInfo.OutOfOfficeFrom.ToString("yyyy-MM-dd HH:mm") + " -> " + userInfo.OutOfOfficeTo.ToString("yyyy-MM-dd HH:mm") + "<br/>";
            }

            // GetBack_Msg1 takes the agent and the button caption as its format items;
            // GetBack_Msg2 takes only the caption.
            if (userInfo.UseAgent)
                _labMsg.Text = string.Format(add + Resources.BPMResource.GetBack_Msg1, userInfo.Agent, Resources.BPMResource.GetBack_Submit);
            else
                _labMsg.Text = string.Format(add + Resources.BPMResource.GetBack_Msg2, Resources.BPMResource.GetBack_Submit);
        }
        finally
        {
            conn.Close();
        }
    }

    protected override void OnPreRender(EventArgs e)
    {
        base.OnPreRender(e);
    }
    protected void _btnGetBack_Click(object sender, EventArgs e)
    {
        BPMConnection conn = new BPMConnection();

        try
        {
            conn.WebOpen((System.Web.UI.Page)this);
            // The connection is closed before the redirect; if GetBack throws, the redirect is
            // never reached.
            BPM.Client.User.GetBack(conn, AspxHelper.LoginUserAccount);  //销假
        }
        finally
        {
            conn.Close();
        }
        Response.Redirect("../WorkFlow/Leave.aspx");
    }
}
