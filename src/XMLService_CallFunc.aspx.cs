/*
 * Carries out a workflow operation chosen by the posted funcname field and replies with plain text
 * starting "success:", "failure:" or "exception:". One BPM connection is opened per request. Each
 * branch reads its own form fields, such as tid, sid, pid or to, and calls the BPM client. Many
 * task operations then notify a custom handler from CustomBPMHandlerFactory and a separate object
 * created inline. Any exception clears the buffered output and replies "exception:" followed by
 * its message, and the connection is closed in finally.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Newsee.Interface;

public class XMLService_CallFunc : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string funcName = this.Page.Request.Form["funcname"];
        // Matching ignores case and surrounding spaces. A missing funcname throws here, outside
        // the try, so it gets no "exception:" reply.
        funcName = funcName.ToLower().Trim();

        BPM.Client.BPMConnection cn = new BPM.Client.BPMConnection();
        try
        {
            // Opened before dispatch, so "authenticate" and unknown names also open a connection
            // first.
            cn.WebOpen(this.Page);
       
            if (funcName == "taskopt_permcheck")
            {
                /* 任务操作权限检查 */
                int taskID = int.Parse(this.Page.Request.Form["tid"]);
                // perm must be a NodePermision member name or a numeric value; Enum.Parse throws
                // otherwise, and the outer catch handles it.
                BPM.NodePermision neededPerm = (BPM.NodePermision)Enum.Parse(typeof(BPM.NodePermision), this.Page.Request.Form["perm"]);
                // pid is optional; without it, -1 is passed as the step id.
                int stepID = -1;

                string stepIDStr = this.Page.Request.Form["pid"];
                if (!string.IsNullOrEmpty(stepIDStr)) stepID = int.Parse(stepIDStr);

                string userName;
                // userName is appended to the reply whether the check passes or fails.
                bool result = BPM.Client.BPMTask.TaskOptPermCheck(cn, taskID, stepID, neededPerm, out userName);
                if (result)
                    Response.Write("success:" + userName);
                else
                    Response.Write("failure:" + userName);
            }
            else if (funcName == "taskopt_jump")
            {
                int taskID = int.Parse(this.Page.Request.Form["tid"]);
                // fids is parsed by StringToIntArray, while tsns is passed on as plain text.
                int[] stepIDs = AspxHelper.StringToIntArray(this.Page.Request.Form["fids"]);
                string taskStepNames = this.Page.Request.Form["tsns"];
                // The BPM jump runs first; the handler and the inline object are notified only if
                // it returns without throwing.
                BPM.Client.BPMTask.Jump(cn, taskID, stepIDs, taskStepNames);
                var taskHander = NewSeeBPM.CustomBPMHandlerFactory.Create(taskID);
                if (taskHander != null)
                {
                    taskHander.Jump(false, stepIDs, taskStepNames);
                }
                Response.Write("success:");                
                new HandleMinoFenOA().Jump(stepIDs);
                Response.Write("success:");
            }
            else if (funcName == "taskopt_approve")
            {
                /* 审批任务 */
                int stepID = int.Parse(this.Page.Request.Form["sid"]);
                // Approval works on a step id (sid), not on a task id.
                BPM.Client.BPMProcStep.Approve(cn, stepID);
                Response.Write("success:");
            }
            else if (funcName == "taskopt_reject")
            {
                /* 驳回任务 */
                int taskID = int.Parse(this.Page.Request.Form["tid"]);
                // The BPM reject runs first. If a later notification throws, the outer catch
                // clears the reply and writes "exception:" even though the reject has already
                // happened.
                BPM.Client.BPMTask.Reject(cn, taskID);
                new HandleMinoFenOA().Reject(taskID.ToString());
                var handler = NewSeeBPM.CustomBPMHandlerFactory.Create(taskID);
                if (handler != null)
                {
                    handler.Reject(false);
                }
                Response.Write("success:");
            }
            else if (funcName == "taskopt_recederestart")
            {
                /* 退回申请者 */
                int taskID = int.Parse(this.Page.Request.Form["tid"]);
                BPM.Client.BPMTask.RecedeRestart(cn, taskID);
                new HandleMinoFenOA().RecedeRestart(taskID.ToString());
                var handler = NewSeeBPM.CustomBPMHandlerFactory.Create(taskID);
                if (handler != null)
                {
                    handler.RecedeRestart(false);
                }
                Response.Write("success:");
            }
            else if (funcName == "taskopt_transfer")
            {
                /* 移交任务 */
                int stepID = int.Parse(this.Page.Request.Form["sid"]);
                string toUser = this.Page.Request.Form["to"];
                // Transfer returns an account, which is sent back after "success:".
                string account = BPM.Client.BPMProcStep.Transfer(cn, stepID, toUser);
                Response.Write("success:" + account);
            }
            else if (funcName == "taskopt_abort")
            {
                int taskID = int.Parse(this.Page.Request.Form["tid"]);
                // Abort notifies only the custom handler, not the inline object.
                BPM.Client.BPMTask.Abort(cn, taskID);
                var handler = NewSeeBPM.CustomBPMHandlerFactory.Create(taskID);
                if (handler != null)
                {
                    handler.Abort(false);
                }
                Response.Write("success:");
            }
            else if (funcName == "taskopt_delete")
            {
                int taskID = int.Parse(this.Page.Request.Form["tid"]);
                // With a handler, BeforeDelete acts as a veto: if it returns false, nothing is
                // deleted and no reply text is written. Otherwise cleanup runs in this order: BPM
                // task, inline object, wake entries, business link, then handler.TaskDelete.
                var handler = NewSeeBPM.CustomBPMHandlerFactory.Create(taskID);
                if (handler != null)
                {
                    try
                    {
                        if (handler.BeforeDelete(false))
                        {
                            BPM.Client.BPMTask.Delete(cn, taskID);
                            new HandleMinoFenOA().TaskDelete(taskID.ToString());
                            // The condition text is built from the id; for example, task 120 gives
                            // " And WorkID=120".
                            new COSystemLib.Ado.SystemTimeMessage().DelWake(" And WorkID=" + taskID);
                            new NewSeeBPM.BPMGlobal.Business2BPM().DelBusiness(taskID);
                            if (handler != null)
                            {
                                handler.TaskDelete(false);
                            }
                            Response.Write("success:");
                        }
                    }
                    catch (COSystemLib.BPMWorkFlow.NSBPMException nex)
                    {
                        // Only NSBPMException becomes "failure:"; other exceptions go to the outer
                        // catch.
                        Response.Write("failure:该业务流程不能删除!原因:" + nex.Message);
                    }
                }
                else
                {
                    // Without a handler, the same cleanup runs with no veto.
                    BPM.Client.BPMTask.Delete(cn, taskID);
                    new HandleMinoFenOA().TaskDelete(taskID.ToString());
                    new COSystemLib.Ado.SystemTimeMessage().DelWake(" And WorkID=" + taskID);
                    new NewSeeBPM.BPMGlobal.Business2BPM().DelBusiness(taskID);
                    Response.Write("success:");
                }
            }
            else if (funcName == "taskopt_pickbackrestart")
            {
                /* 收回任务 */
                int taskID = int.Parse(this.Page.Request.Form["tid"]);
                BPM.Client.BPMTask.PickBackRestart(cn, taskID);
                new HandleMinoFenOA().PickBackRestart(taskID.ToString());
                var handler = NewSeeBPM.CustomBPMHandlerFactory.Create(taskID);
                if (handler != null)
                {
                    handler.PickBackRestart(false);
                }
                Response.Write("success:");
            }
            else if (funcName == "taskopt_continue")
            {
                int taskID = int.Parse(this.Page.Request.Form["tid"]);
                var task = new BPM.Client.BPMTask();
                task.Open(cn, taskID);
                // Only cancelled or deleted tasks can be continued. This throw sits outside the
                // inner try, so it reaches the outer catch and replies "exception:" rather than
                // "failure:".
                if (task.TaskState != BPM.TaskState.Cancelled && task.TaskState != BPM.TaskState.Deleted)
                {
                    throw new COSystemLib.BPMWorkFlow.NSBPMException("不能恢复任务(流水号:" + task.SerialNum + ")!原因:\n恢复功能只能用于恢复已撤销或已删除的任务");
                }
                var handler = NewSeeBPM.CustomBPMHandlerFactory.Create(taskID);
                try
                {
                    // If a handler exists and BeforeContinue returns false, neither branch runs
                    // and the reply is empty.
                    if (handler != null && handler.BeforeContinue(false))
                    {
                        BPM.Client.BPMTask.Continue(cn, taskID);
                        handler.Continue(false);
                        Response.Write("success:");
                    }
                    else if (handler == null)
                    {
                        BPM.Client.BPMTask.Continue(cn, taskID);
                        Response.Write("success:");
                    }
                }
                catch (COSystemLib.BPMWorkFlow.NSBPMException nex)
                {
                    Response.Write("failure:该业务流程不能恢复!原因:\n" + nex.Message);
                }
            }
            else if (funcName == "taskopt_assignowner")
            {
                /* 任务分配 */
                int stepID = int.Parse(this.Page.Request.Form["sid"]);
                string toUser = this.Page.Request.Form["to"];
                // AssignOwner returns an account, which is echoed after "success:".
                string account = BPM.Client.BPMProcStep.AssignOwner(cn, stepID, toUser);
                Response.Write("success:" + account);
            }
            else if (funcName == "taskopt_public")
            {
                /* 任务公开 */
                int taskID = int.Parse(this.Page.Request.Form["tid"]);
                string pubTo = this.Page.Request.Form["to"];
                // Public returns the accounts as one string, which is echoed unchanged.
                string accounts = BPM.Client.BPMTask.Public(cn, taskID, pubTo);
                Response.Write("success:" + accounts);
            }
            else if (funcName == "taskopt_pickupsharetask")
            {
                /* 共享任务领取 */
                int stepID = int.Parse(this.Page.Request.Form["sid"]);
                // Picking up a shared step and putting it back (the next branch) take only sid and
                // reply a bare "success:".
                BPM.Client.BPMProcStep.PickupShareStep(cn, stepID);
                Response.Write("success:");
            }
            else if (funcName == "taskopt_putbacksharetask")
            {
                /* 共享任务退回 */
                int stepID = int.Parse(this.Page.Request.Form["sid"]);
                BPM.Client.BPMProcStep.PutbackShareStep(cn, stepID);
                Response.Write("success:");
            }
            else if (funcName == "authenticate")
            {
                //身份验证
                string account = this.Page.Request.Form["uid"];
                string pwd = this.Page.Request.Form["pwd"];
                // Checks the credentials against the server named by the BPMServerName app
                // setting. Both outcomes reply "success:", with 1 or 0, so only an exception gives
                // a different prefix.
                if (BPM.Client.BPMConnection.Authenticate(System.Web.Configuration.WebConfigurationManager.AppSettings["BPMServerName"], account, pwd, out account))
                    Response.Write("success:1");
                else
                    Response.Write("success:0");
            }
            else if (funcName == "taskopt_recedeback")
            {
                /* 退回步骤 */
                int taskID = 0;
                int fPID = int.Parse(this.Page.Request.Form["fpid"]);
                int[] tPIDs = AspxHelper.StringToIntArray(this.Page.Request.Form["tpid"]);
                BPM.Client.BPMStepCollection cols = BPM.Client.BPMProcStep.RecedeBack(cn, fPID, tPIDs);
                String strRet = string.Empty;
                foreach (var item in cols)
                {
                    if (!string.IsNullOrEmpty(strRet)) strRet += "\r\n";
                    // Each step adds "NodeName:RecipientAccount" and lines are joined with CRLF,
                    // for example "NodeA:acct1\r\nNodeB:acct2".
                    strRet += item.NodeName + ":" + item.RecipientAccount;
                    if (taskID == 0)
                    {
                        taskID = item.TaskID;
                    }
                }
                new HandleMinoFenOA().RecedeBack(fPID.ToString());
                var handler = NewSeeBPM.CustomBPMHandlerFactory.Create(taskID);
                if (handler != null)
                {
                    handler.RecedeBack(false, fPID, tPIDs);
                }
                Response.Write("success:" + strRet);
            }
            else if (funcName == "taskopt_directsend")
            {
                /* 任务直送 */
                int PID = int.Parse(this.Page.Request.Form["pid"]);
                // DirectSend returns the new step, and its recipient account becomes the reply.
                BPM.Client.BPMProcStep step = BPM.Client.BPMProcStep.DirectSend(cn, PID);
                Response.Write("success:" + step.RecipientAccount);
            }
            else if (funcName == "draftopt_delete")
            {
                /* 删除草稿 */
                Guid ItemGuid = new Guid(this.Page.Request.Form["did"]);
                BPM.Client.DraftManager.DeleteDraft(cn, ItemGuid);
                Response.Write("success:");
            }
            else if (funcName == "taskrule_delete")
            {
                /* 删除任务规则 */
                int ruleID = int.Parse(this.Page.Request.Form["ruleid"]);
                BPM.Client.TaskRule.Delete(cn, ruleID);
                Response.Write("success:");
            }
            else
            {
                // Unknown names get an "exception:" reply without throwing.
                Response.Write("exception:unknow function : " + funcName);
            }
        }
        catch (Exception exp)
        {
            // Clear discards anything a branch already wrote, so the error reply is not preceded
            // by a partial "success:".
            Response.Clear();
            Response.Write("exception:");
            Response.Write(exp.Message);
        }
        finally
        {
            cn.Close();
        }
    }
}
