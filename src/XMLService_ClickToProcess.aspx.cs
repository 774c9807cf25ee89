/*
 * Processes a task item identified by the ItemGuid query value over a connection opened with
 * WebOpenAnonymous, then writes localised text describing the outcome. The PostResultType selects
 * the resource format. Each format receives the serial number, some also receive the recipient
 * accounts joined by semicolons, and the custom message comes last. On error, only the exception
 * message is written.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;

public class XMLService_ClickToProcess : System.Web.UI.Page
{
    protected HtmlForm form1;

    protected void Page_Load(object sender, EventArgs e)
    {
        // A missing or malformed ItemGuid throws here, before the try, so it is not written out as
        // a plain message.
        Guid itemGuid = new Guid(Request.QueryString["ItemGuid"]);
        BPM.Client.BPMConnection cn = new BPM.Client.BPMConnection();
        try
        {
            cn.WebOpenAnonymous(this.Page);

            BPM.PostResult resultInfo = BPM.Client.BPMTask.ClickToProcess(cn, itemGuid);
            string strResult;

            string customMsg = resultInfo.CustomMessage;            
            // A non-empty custom message goes on its own line in brackets, so "ok" becomes
            // "\n[ok]". An empty or null message adds nothing to the formatted text.
            if(!string.IsNullOrEmpty(customMsg)) customMsg = "\n[" + customMsg + "]";
            switch (resultInfo.PostResultType)
            {
                case BPM.PostResultType.GenerateStep:
                    // Recipient accounts are joined with ';', so two recipients appear as "a;b".
                    strResult = string.Format(Resources.BPMResource.PostResult_HasSentToOtherUsers, resultInfo.SN, resultInfo.Accounts.ToStringList(';'), customMsg);
                    break;
                case BPM.PostResultType.WaitingForOtherStep:
                    strResult = string.Format(Resources.BPMResource.PostResult_InWaitingOtherUsers, resultInfo.SN, resultInfo.Accounts.ToStringList(';'), customMsg);
                    break;
                case BPM.PostResultType.ParallelstepNotMoveOn:
                    strResult = string.Format(Resources.BPMResource.PostResult_TaskInWaiting, resultInfo.SN, customMsg);
                    break;
                case BPM.PostResultType.TaskFinishedApproved:
                    strResult = string.Format(Resources.BPMResource.PostResult_TaskFinishedApproved, resultInfo.SN, customMsg);
                    break;
                case BPM.PostResultType.TaskFinishedRejected:
                    strResult = string.Format(Resources.BPMResource.PostResult_TaskFinishedRejected, resultInfo.SN, customMsg);
                    break;
                case BPM.PostResultType.RecedeRestart:
                    strResult = string.Format(Resources.BPMResource.PostResult_RecedeRestarted, resultInfo.SN, resultInfo.Accounts.ToStringList(';'), customMsg);
                    break;
                default:
                    // Any other result type writes an empty response.
                    strResult = string.Empty;
                    break;
            }
            Response.Write(strResult);
        }
        catch (Exception exp)
        {
            Response.Write(exp.Message);
        }
        finally
        {
            cn.Close();
        }
    }
}
