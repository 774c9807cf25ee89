/*
 * Jumps task tid to the target nodes given in the query and reports the outcome through the
 * Template_SubmitCfm master page. On success it shows the success texts; on any exception it shows
 * the failure texts and puts the exception message in _labDetail.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using BPM.Client;

public class TaskList_JumpToSub : WebRoot.BasePage
{
    protected Label _labDetail;

    protected void Page_Load(object sender, EventArgs e)
    {
        Page.ClientScript.RegisterClientScriptInclude("MyScript", ResolveClientUrl("../Scripts/Main.js"));

        Title = Resources.BPMResource.JumpCfm_Caption;
        // This is parsed before the try, so a missing or non-numeric tid throws here instead of
        // being reported through the failure message.
        int tid = int.Parse(Request.QueryString["tid"]);
        int[] fids = AspxHelper.StringToIntArray(Request.QueryString["fids"]);
        string tns = Request.QueryString["tsns"];

        BPMConnection cn = new BPMConnection();
        try
        {
            cn.WebOpen(this);
            BPM.Client.BPMTask.Jump(cn, tid, fids, tns);
            // The page must run under Template_SubmitCfm; with any other master the as-cast yields
            // null and setting the captions throws.
            Template_SubmitCfm master = Master as Template_SubmitCfm;
            master.MsgCaption = Resources.BPMResource.JumpCfm_Success_Caption;
            master.MsgText = Resources.BPMResource.JumpCfm_Success_Msg;
        }
        catch (Exception ex)
        {
            Template_SubmitCfm master = Master as Template_SubmitCfm;
            master.MsgCaption = Resources.BPMResource.JumpCfm_Fail_Caption;
            master.MsgText = Resources.BPMResource.JumpCfm_Fail_Msg1;
            _labDetail.Text = Resources.BPMResource.JumpCfm_Fail_Msg2 + ex.Message;
        }
        finally
        {
            cn.Close();
        }
    }
}
