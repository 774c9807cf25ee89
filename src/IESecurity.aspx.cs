/*
 * Fills the page title and labels with localized BPMResource text: a warning, three setup steps
 * and a help section. Nothing is read from or written to the server.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using BPM.Client;

public partial class Common_IESecurity : WebRoot.BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        this.Page.Title = Resources.BPMResource.IEEXCEL_Caption;
        _labWarnTitle.Text = Resources.BPMResource.IEEXCEL_WarnTitle;
        _labWarn1.Text = Resources.BPMResource.IEEXCEL_Warn1;
        _labStepTitle.Text = Resources.BPMResource.IEEXCEL_StepTitle;
        _labStep1.Text = Resources.BPMResource.IEEXCEL_Step1;
        _labStep2.Text = Resources.BPMResource.IEEXCEL_Step2;
        _labStep3.Text = Resources.BPMResource.IEEXCEL_Step3;
        // The help title and text reuse the MINST_ resource keys instead of IEEXCEL_ ones.
        _labHelpTitle.Text = Resources.BPMResource.MINST_HelpTitle;
        _labHelp1.Text = Resources.BPMResource.MINST_Help1;
    }
}
