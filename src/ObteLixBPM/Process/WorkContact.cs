/*
 * Keeps the System_TimeMessage reminders in step with a task after each form submit. It closes
 * reminders for users that no unfinished step still waits on, and adds one for each waiting
 * recipient who has no open reminder. When the task finishes, it tells the task owner.
 */
using System.Data;
using System.Xml;
using COSystemLib;
using COSystemLib.Base;

namespace ObteLixBPM.Process
{
    /// <summary>
    /// 工作联系：表单提交后提醒相关人员(System_TimeMessage，WorkID 为任务号)：等待处理的步骤提醒其处理人，
    /// 已不在等待该人处理的提醒标为完成，流程结束时提醒发起人
    /// </summary>
    public class WorkContact
    {
        private readonly int taskID;

        public WorkContact(int taskID)
        {
            this.taskID = taskID;
        }

        public void DoWorkContactSign(string taskID, string stepID, string method, string isFinished, XmlDocument doc, string isSaved)
        {
            // A save without a submit changes no reminders.
            if (isSaved == "1")
                return;
            ParameterList p = new ParameterList();
            p.addParameter("@TaskID", SqlDbType.Int, 0, this.taskID);
            // Closing runs before inserting. A user who is still waiting keeps the open reminder
            // and gets no duplicate; a user whose steps are all done has the open reminder closed.
            // A new reminder links to the step's Process.aspx page and carries the step's receive
            // time as its business time.
            DataSource.Execute(@"Update System_TimeMessage Set IsFinish=1 Where WorkID=@TaskID And IsFinish=0
 And Not Exists (Select 1 From BPM_TaskStep s, System_Users u Where s.TaskID=@TaskID And s.Finished=0 And u.Account=s.RecipientAccount And u.UserID=System_TimeMessage.ToUserID)
Insert Into System_TimeMessage(SendUserName,ToUserID,TypeID,Title,Content,Location,WakeDateTime,BusinessDateTime,WorkID)
Select '工作流',u.UserID,10105001,t.ProcessName,IsNull(t.SerialNum,'')+' '+IsNull(t.Description,'')+' 待您处理('+s.NodeName+')',
 'BPMSite/Forms/Process.aspx?tid='+Convert(varchar(10),t.TaskID)+'&pid='+Convert(varchar(10),s.StepID),GetDate(),s.ReceiveAt,t.TaskID
From BPM_TaskStep s Join BPM_Task t On t.TaskID=s.TaskID Join System_Users u On u.Account=s.RecipientAccount
Where s.TaskID=@TaskID And s.Finished=0 And Not Exists (Select 1 From System_TimeMessage m Where m.WorkID=@TaskID And m.ToUserID=u.UserID And m.IsFinish=0)", p);
            // The owner's reminder links to Read.aspx and carries the task's finish time. One is
            // added on every run with isFinished "1".
            if (isFinished == "1")
                DataSource.Execute(@"Insert Into System_TimeMessage(SendUserName,ToUserID,TypeID,Title,Content,Location,WakeDateTime,BusinessDateTime,WorkID)
Select '工作流',u.UserID,10105001,t.ProcessName,IsNull(t.SerialNum,'')+' '+IsNull(t.Description,'')+' 已审批通过',
 'BPMSite/Forms/Read.aspx?tid='+Convert(varchar(10),t.TaskID),GetDate(),t.FinishAt,t.TaskID
From BPM_Task t Join System_Users u On u.Account=t.OwnerAccount Where t.TaskID=@TaskID", p);
        }
    }
}
