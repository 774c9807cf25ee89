/*
 * Transfers one or more tasks named in the query string, with an optional comment, and reports the
 * outcome through the master page. Task IDs come from the ids parameter and the comment from pm;
 * each ID is transferred in turn over one connection.
 */
using System;

public partial class TaskList_SendToSub : WebRoot.BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        this.Page.ClientScript.RegisterClientScriptInclude("MyScript", this.ResolveClientUrl("../Scripts/Main.js"));
        Title = Resources.BPMResource.SendToSub_Caption;

        #region 解析参数
        string taskIDS = Request.QueryString["ids"];
        string comment = Request.QueryString["pm"];

        int[] taskIDList = AspxHelper.StringToIntArray(taskIDS);
        #endregion

        BPM.Client.BPMConnection connection = new BPM.Client.BPMConnection();
        string strResult = null;
        try
        {
            try
            {
                connection.WebOpen(this);

                // Returned strings are appended to strResult, which starts null; C# concatenation
                // treats null as empty, so the first result is kept as is.
                foreach (int taskID in taskIDList)
                    strResult += BPM.Client.BPMProcStep.Transfer(connection, taskID, comment);

                Template_SubmitCfm master = Master as Template_SubmitCfm;
                master.MsgCaption = Resources.BPMResource.SendToSub_SuccessTitle;
                master.MsgText = Resources.BPMResource.SendToSub_SuccessMsg + strResult;
            }
            catch (Exception ex)
            {
                Template_SubmitCfm master = Master as Template_SubmitCfm;
                master.MsgCaption = Resources.BPMResource.SendToSub_FailTitle;
                master.MsgText = Resources.BPMResource.SendToSub_FailMsg1;
                _labDetail.Text = Resources.BPMResource.SendToSub_FailMsg2 + ex.Message;
            }
        }
        finally
        {
            connection.Close();
        }
    }
}
