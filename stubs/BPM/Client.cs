// Stand-in for the workflow (BPM) engine's client library: processes, requests (tasks), their steps,
// attachments and drafts, each call doing its work on the engine stand-in's tables (see Engine.cs).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Xml;
using BPM.Data;

namespace BPM.Client
{
    public class LinkCollection : List<string> { }

    public class SystemLinkCollection : List<string> { }

    public class BPMProcessCollection : List<BPMProcess> { }

    public class BPMTaskCollection : List<BPMTask> { }

    public class BPMStepCollection : List<BPMProcStep> { }

    public class ProcessNode
    {
        public string Name;
    }

    public class NodeCollection : List<ProcessNode> { }

    public class BPMProcess
    {
        public string Name;

        private static string Form(string column, string where, object key)
        {
            return Convert.ToString(Db.Scalar("select p." + column + " from BPM_Process p " + where, "@K", key));
        }

        public static void GetPostInfo(BPMConnection cn, string processName, string owner, out string formPath, out bool forceEnterData,
            out LinkCollection readLinks, out SystemLinkCollection systemLinks, out NodePermision permision)
        {
            formPath = Form("PostForm", "where p.ProcessName=@K", processName ?? "");
            forceEnterData = false;
            readLinks = new LinkCollection();
            systemLinks = new SystemLinkCollection();
            permision = NodePermision.View;
        }

        public static void GetProcessInfo(BPMConnection cn, int stepID, out string formPath, out bool forceEnterData, out bool fileEditable,
            out LinkCollection readLinks, out SystemLinkCollection systemLinks, out NodePermision permision)
        {
            formPath = Form("ProcessForm", "join BPM_Task t on t.ProcessName=p.ProcessName join BPM_TaskStep s on s.TaskID=t.TaskID where s.StepID=@K", stepID);
            forceEnterData = false;
            fileEditable = true;
            readLinks = new LinkCollection();
            systemLinks = new SystemLinkCollection();
            permision = NodePermision.Approve;
        }

        public static string GetDefaultReadForm(BPMConnection cn, int taskID)
        {
            return Form("ReadForm", "join BPM_Task t on t.ProcessName=p.ProcessName where t.TaskID=@K", taskID);
        }

        /// <summary>The form data of the request a step belongs to.</summary>
        public static FlowDataSet GetFormData(BPMConnection cn, int stepID)
        {
            return GetFormDataForRead(cn, Convert.ToInt32(Engine.Step(stepID)["TaskID"]));
        }

        /// <summary>A new request's form starts empty.</summary>
        public static FlowDataSet GetFormData(BPMConnection cn, string processName, string owner)
        {
            return new FlowDataSet();
        }

        public static FlowDataSet GetFormDataForRead(BPMConnection cn, int taskID)
        {
            return Engine.ToDataSet(Convert.ToString(Db.Scalar("select FormData from BPM_Task where TaskID=@T", "@T", taskID)));
        }

        private static string Header(XmlDocument doc, string name)
        {
            XmlNode node = doc.SelectSingleNode("XForm/Header/" + name);
            return node == null ? "" : node.InnerText.Trim();
        }

        /// <summary>
        /// Takes a posted form (XForm/Header: Method, PID, ProcessName, DraftGuid, UploadFileGuid, Comment; XForm/FormData):
        /// saves a draft, starts a request, or saves, approves or rejects the step PID; uploaded files go with it.
        /// </summary>
        public static PostResult Post(BPMConnection cn, Stream stream)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            if (stream.CanSeek)
                stream.Position = 0;
            doc.Load(stream);
            string method = Header(doc, "Method"), pid = Header(doc, "PID"), draft = Header(doc, "DraftGuid"), upload = Header(doc, "UploadFileGuid");
            string comment = Header(doc, "Comment");
            XmlNode formNode = doc.SelectSingleNode("XForm/FormData");
            string formData = formNode == null ? "<FormData/>" : formNode.OuterXml;
            string description = "";
            if (formNode != null)
                foreach (XmlNode n in formNode.SelectNodes("*/Title|*/Description"))
                    if (description.Length == 0)
                        description = n.InnerText;
            PostResult result;
            if (method == "SaveAsDraft" || method == "SaveDraft")
            {
                if (draft.Length == 0)
                {
                    draft = Guid.NewGuid().ToString();
                    Db.Exec("insert into BPM_Draft(DraftID,Account,ProcessName) values(@D,@A,@P)", "@D", draft, "@A", cn.Account, "@P", Header(doc, "ProcessName"));
                }
                Db.Exec("update BPM_Draft set Description=@Desc,FormData=@F,CreateAt=getdate() where DraftID=@D and Account=@A", "@Desc", description, "@F", formData, "@D", draft, "@A", cn.Account);
                if (upload.Length > 0)
                    Db.Exec("update BPM_SysFiles set DraftID=@D where UploadGuid=@G", "@D", draft, "@G", upload);
                return new PostResult { PostResultType = PostResultType.Saved, Key = draft };
            }
            int stepID;
            if (!int.TryParse(pid, out stepID) || stepID <= 0)
            {
                result = Engine.Start(Header(doc, "ProcessName"), cn.Account, description, formData, comment);
                if (draft.Length > 0)
                {
                    Db.Exec("update BPM_SysFiles set TaskID=@T where DraftID=@D", "@T", result.TaskID, "@D", draft);
                    Db.Exec("delete from BPM_Draft where DraftID=@D and Account=@A", "@D", draft, "@A", cn.Account);
                }
            }
            else
            {
                int taskID = Convert.ToInt32(Engine.CheckProcessable(stepID, cn.Account)["TaskID"]);
                Db.Exec("update BPM_Task set FormData=@F where TaskID=@T", "@F", formData, "@T", taskID);
                if (method == "Reject")
                {
                    Engine.Reject(taskID, cn.Account, comment);
                    result = new PostResult { TaskID = taskID, PostResultType = PostResultType.TaskFinishedRejected };
                }
                else if (method == "Save")
                    result = new PostResult { TaskID = taskID, PostResultType = PostResultType.Saved };
                else
                    result = Engine.Approve(stepID, cn.Account, comment);
                result.SN = Engine.Task(taskID)["SerialNum"].ToString();
            }
            if (upload.Length > 0)
                Db.Exec("update BPM_SysFiles set TaskID=@T where UploadGuid=@G", "@T", result.TaskID, "@G", upload);
            return result;
        }

        /// <summary>The process's human steps after the initiator's.</summary>
        public static BPMObjectNameCollection GetRuntimeActivityStepNames(BPMConnection cn, string processName, NodePermision permision)
        {
            BPMObjectNameCollection names = new BPMObjectNameCollection();
            DataTable nodes = Engine.Nodes(processName);
            for (int i = 1; i < nodes.Rows.Count; i++)
                names.Add(nodes.Rows[i]["NodeName"].ToString());
            return names;
        }

        /// <summary>The nodes of the request's process in a row, each linked to the next.</summary>
        public static void GetTaskTraceInfo(BPMConnection cn, int taskID, out TaskTrace.NodeItemCollection nodes, out TaskTrace.LinkItemCollection links)
        {
            nodes = new TaskTrace.NodeItemCollection();
            links = new TaskTrace.LinkItemCollection();
            GetTaskTraceInfo(cn, Engine.Task(taskID)["ProcessName"].ToString(), ref nodes, ref links);
        }

        public static void GetTaskTraceInfo(BPMConnection cn, string processName, ref TaskTrace.NodeItemCollection nodes, ref TaskTrace.LinkItemCollection links)
        {
            TaskTrace.NodeItem last = null;
            foreach (DataRow dr in Engine.Nodes(processName).Rows)
            {
                TaskTrace.NodeItem node = new TaskTrace.NodeItem(dr["NodeName"].ToString(), Convert.ToInt32(dr["X"]), Convert.ToInt32(dr["Y"]));
                node.TypeName = last == null ? "StartNode" : "ActivityNode";
                nodes.Add(node);
                if (last != null)
                    links.Add(new TaskTrace.LinkItem(last.CenterPoint, node.CenterPoint));
                last = node;
            }
        }
    }

    public class BPMTask
    {
        public int TaskID;
        public TaskState TaskState;
        public string SerialNum, OwnerAccount, OwnerDisplayName, AgentDisplayName, Description, ProcessName;
        public DateTime CreateAt;

        internal static TaskState State(object value)
        {
            TaskState state;
            return Enum.TryParse(Convert.ToString(value), out state) ? state : TaskState.Running;
        }

        internal void Load(DataRow dr)
        {
            TaskID = Convert.ToInt32(dr["TaskID"]);
            TaskState = State(dr["State"]);
            SerialNum = dr["SerialNum"].ToString();
            OwnerAccount = dr["OwnerAccount"].ToString();
            OwnerDisplayName = dr["OwnerDisplayName"].ToString();
            AgentDisplayName = dr["AgentDisplayName"].ToString();
            Description = dr["Description"].ToString();
            ProcessName = dr["ProcessName"].ToString();
            CreateAt = dr["CreateAt"] is DBNull ? DateTime.MinValue : (DateTime)dr["CreateAt"];
        }

        public void Open(BPMConnection cn, int taskID)
        {
            Load(Engine.Task(taskID));
        }

        private static BPMStepCollection Steps(int taskID, string where)
        {
            BPMStepCollection steps = new BPMStepCollection();
            foreach (DataRow dr in Db.Table("select " + Engine.StepColumns + " from BPM_TaskStep s join BPM_Task t on t.TaskID=s.TaskID where s.TaskID=@T" + where + " order by s.StepID", "@T", taskID).Rows)
                steps.Add(new BPMProcStep(dr));
            return steps;
        }

        public static BPMStepCollection GetInProcessSteps(BPMConnection cn, int taskID)
        {
            return Steps(taskID, " and s.Finished=0");
        }

        public static BPMStepCollection GetAllSteps(BPMConnection cn, int taskID)
        {
            return Steps(taskID, "");
        }

        /// <summary>The human nodes of the task's process, in order.</summary>
        public static NodeCollection GetAllHumanNodesInProcessDefine(BPMConnection cn, int taskID)
        {
            NodeCollection nodes = new NodeCollection();
            foreach (DataRow dr in Engine.Nodes(Engine.Task(taskID)["ProcessName"].ToString()).Rows)
                nodes.Add(new ProcessNode { Name = dr["NodeName"].ToString() });
            return nodes;
        }

        /// <summary>
        /// Who may do what: a step's work (approve, reject, transfer, ...) only the account it waits at; abort, delete,
        /// take back and resume only the initiator; anyone may view. A refusal is an exception.
        /// </summary>
        public static bool TaskOptPermCheck(BPMConnection cn, int taskID, int stepID, NodePermision permision, out string userName)
        {
            DataRow task = Engine.Task(taskID);
            userName = Convert.ToString(Db.Scalar("select UserName from System_Users where Account=@A", "@A", cn.Account));
            bool ok;
            if (permision == NodePermision.View)
                ok = true;
            else if (permision == NodePermision.Abort || permision == NodePermision.Delete || permision == NodePermision.PickBackRestart || permision == NodePermision.Continue)
                ok = NameCompare.EquName(task["OwnerAccount"].ToString(), cn.Account);
            else
                ok = stepID > 0 ? Db.Scalar("select StepID from BPM_TaskStep where StepID=@S and TaskID=@T and Finished=0 and RecipientAccount=@A", "@S", stepID, "@T", taskID, "@A", cn.Account) != null
                    : Engine.PendingStep(taskID, cn.Account) != -1;
            if (!ok)
                throw new BPMException(BPMExceptionType.NoPermision, "用户" + cn.Account + "无权对任务" + taskID + "进行此操作(" + permision + ")");
            return true;
        }

        private static void OwnerOnly(BPMConnection cn, int taskID)
        {
            string s;
            TaskOptPermCheck(cn, taskID, -1, NodePermision.Abort, out s);
        }

        /// <summary>Moves the task from the given waiting steps to the named nodes (comma separated).</summary>
        public static void Jump(BPMConnection cn, int taskID, int[] stepIDs, string taskStepNames)
        {
            DataRow task = Engine.Task(taskID);
            foreach (int stepID in stepIDs)
            {
                Engine.CheckProcessable(stepID, cn.Account);
                Engine.FinishStep(stepID, cn.Account, "跳转", "");
            }
            foreach (string name in (taskStepNames ?? "").Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                DataRow[] node = Engine.Nodes(task["ProcessName"].ToString()).Select("NodeName='" + name.Replace("'", "''") + "'");
                if (node.Length == 0)
                    throw new BPMException(BPMExceptionType.FormDataInvalid, "环节" + name + "不存在");
                Engine.NewStep(taskID, name, node[0]["Participant"].ToString().Length == 0 ? task["OwnerAccount"].ToString() : node[0]["Participant"].ToString());
            }
        }

        public static void Reject(BPMConnection cn, int taskID)
        {
            Engine.Reject(taskID, cn.Account, "");
        }

        /// <summary>Sends the task back to its initiator's first step.</summary>
        public static void RecedeRestart(BPMConnection cn, int taskID)
        {
            int stepID = Engine.PendingStep(taskID, cn.Account);
            if (stepID == -1)
                throw new BPMException(BPMExceptionType.NoPermision, "用户" + cn.Account + "无权处理任务" + taskID);
            Engine.FinishStep(stepID, cn.Account, "退回申请人", "");
            Restart(taskID);
        }

        private static void Restart(int taskID)
        {
            DataRow task = Engine.Task(taskID);
            Engine.NewStep(taskID, Engine.Nodes(task["ProcessName"].ToString()).Rows[0]["NodeName"].ToString(), task["OwnerAccount"].ToString());
        }

        public static void Abort(BPMConnection cn, int taskID)
        {
            OwnerOnly(cn, taskID);
            Engine.EndTask(taskID, TaskState.Cancelled);
        }

        public static void Delete(BPMConnection cn, int taskID)
        {
            OwnerOnly(cn, taskID);
            Engine.EndTask(taskID, TaskState.Deleted);
        }

        /// <summary>The initiator takes a running task back to the first step.</summary>
        public static void PickBackRestart(BPMConnection cn, int taskID)
        {
            OwnerOnly(cn, taskID);
            Db.Exec("update BPM_TaskStep set Finished=1,SelAction='收回',HandlerAccount=@A,FinishAt=getdate() where TaskID=@T and Finished=0", "@A", cn.Account, "@T", taskID);
            Restart(taskID);
        }

        /// <summary>Resumes a cancelled or deleted task at the node it stood at.</summary>
        public static void Continue(BPMConnection cn, int taskID)
        {
            OwnerOnly(cn, taskID);
            DataRow task = Engine.Task(taskID);
            Engine.NewStep(taskID, task["StepName"].ToString(), Convert.ToString(Db.Scalar("select RecipientAccount from BPM_TaskStep where StepID=@S", "@S", Convert.ToInt32(task["StepID"]))));
        }

        /// <summary>Approves, as the account it waits at, the waiting step whose link (ItemGuid) was clicked.</summary>
        public static PostResult ClickToProcess(BPMConnection cn, Guid itemGuid)
        {
            DataTable dt = Db.Table("select StepID,RecipientAccount from BPM_TaskStep where ItemGuid=@G and Finished=0", "@G", itemGuid.ToString());
            if (dt.Rows.Count == 0)
                throw new BPMException(BPMExceptionType.FormDataInvalid, "该步骤已经处理或不存在");
            return Engine.Approve(Convert.ToInt32(dt.Rows[0]["StepID"]), dt.Rows[0]["RecipientAccount"].ToString(), "");
        }

        /// <summary>Opens the task to be picked up by others (shared); answers the accounts.</summary>
        public static string Public(BPMConnection cn, int taskID, string to)
        {
            string s;
            TaskOptPermCheck(cn, taskID, -1, NodePermision.Public, out s);
            Db.Exec("update BPM_Task set Share=1 where TaskID=@T", "@T", taskID);
            return to;
        }
    }

    public class BPMProcStep
    {
        public int StepID, TaskID, BelongConsignID = -1;
        public string ProcessName, NodeName, SubNodeName, OwnerAccount, OwnerDisplayName, OwnerFullName, OwnerPosition, RecipientAccount, RecipientFullName,
            HandlerAccount, HandlerFullName, AgentAccount, AgentFullName, SelAction, Comments;
        public bool Finished, IsHumanStep = true, AutoProcess, Share;
        public DateTime FinishAt, ReceiveAt;

        public BPMProcStep()
        {
        }

        internal BPMProcStep(DataRow dr)
        {
            Load(dr);
        }

        private void Load(DataRow dr)
        {
            StepID = Convert.ToInt32(dr["StepID"]);
            TaskID = Convert.ToInt32(dr["TaskID"]);
            ProcessName = dr["ProcessName"].ToString();
            NodeName = dr["NodeName"].ToString();
            OwnerAccount = dr["OwnerAccount"].ToString();
            OwnerFullName = OwnerDisplayName = dr["OwnerFullName"].ToString();
            OwnerPosition = dr["OwnerPosition"].ToString();
            RecipientAccount = dr["RecipientAccount"].ToString();
            RecipientFullName = dr["RecipientFullName"].ToString();
            HandlerAccount = dr["HandlerAccount"].ToString();
            HandlerFullName = dr["HandlerFullName"].ToString();
            AgentAccount = dr["AgentAccount"].ToString();
            AgentFullName = dr["AgentFullName"].ToString();
            SelAction = dr["SelAction"].ToString();
            Comments = dr["Comments"].ToString();
            Finished = dr["Finished"].ToString() == "1";
            Share = dr["Share"].ToString() == "1";
            ReceiveAt = dr["ReceiveAt"] is DBNull ? DateTime.MinValue : (DateTime)dr["ReceiveAt"];
            FinishAt = dr["FinishAt"] is DBNull ? DateTime.MinValue : (DateTime)dr["FinishAt"];
        }

        public void Open(BPMConnection cn, int stepID)
        {
            Load(Engine.Step(stepID));
        }

        public static void Approve(BPMConnection cn, int stepID)
        {
            Engine.Approve(stepID, cn.Account, "");
        }

        /// <summary>Hands the waiting step to another account; answers that account.</summary>
        public static string Transfer(BPMConnection cn, int stepID, string toUser)
        {
            Engine.CheckProcessable(stepID, cn.Account);
            string to = UserCommonInfo.FromAccount(cn, toUser).Account;
            Db.Exec("update BPM_TaskStep set OwnerAccount=@A,RecipientAccount=@A where StepID=@S update BPM_Task set Account=@A where StepID=@S", "@A", to, "@S", stepID);
            return to;
        }

        public static string AssignOwner(BPMConnection cn, int stepID, string toUser)
        {
            return Transfer(cn, stepID, toUser);
        }

        /// <summary>Takes a shared step as one's own.</summary>
        public static void PickupShareStep(BPMConnection cn, int stepID)
        {
            Db.Exec("update BPM_TaskStep set RecipientAccount=@A,Share=0 where StepID=@S and Finished=0 update BPM_Task set Account=@A,Share=0 where StepID=@S", "@A", cn.Account, "@S", stepID);
        }

        public static void PutbackShareStep(BPMConnection cn, int stepID)
        {
            Engine.CheckProcessable(stepID, cn.Account);
            Db.Exec("update BPM_TaskStep set Share=1 where StepID=@S update BPM_Task set Share=1 where StepID=@S", "@S", stepID);
        }

        /// <summary>Finished steps of the request the waiting step may be sent back to.</summary>
        public static BPMStepCollection GetRecedableToSteps(BPMConnection cn, int stepID)
        {
            BPMStepCollection steps = new BPMStepCollection();
            foreach (BPMProcStep step in BPMTask.GetAllSteps(cn, Convert.ToInt32(Engine.Step(stepID)["TaskID"])))
                if (step.Finished && step.StepID < stepID && !string.IsNullOrEmpty(step.HandlerAccount))
                    steps.Add(step);
            return steps;
        }

        /// <summary>Sends the waiting step back to earlier steps: each gets a new step for its handler.</summary>
        public static BPMStepCollection RecedeBack(BPMConnection cn, int fromStepID, int[] toStepIDs)
        {
            DataRow from = Engine.CheckProcessable(fromStepID, cn.Account);
            Engine.FinishStep(fromStepID, cn.Account, "退回", "");
            BPMStepCollection steps = new BPMStepCollection();
            foreach (int id in toStepIDs)
            {
                DataRow to = Engine.Step(id);
                steps.Add(new BPMProcStep(Engine.Step(Engine.NewStep(Convert.ToInt32(from["TaskID"]), to["NodeName"].ToString(), to["HandlerAccount"].ToString()))));
            }
            return steps;
        }

        /// <summary>Sends a step that was sent back straight to the step that sent it back.</summary>
        public static BPMProcStep DirectSend(BPMConnection cn, int stepID)
        {
            DataRow step = Engine.CheckProcessable(stepID, cn.Account);
            int taskID = Convert.ToInt32(step["TaskID"]);
            object back = Db.Scalar("select top 1 StepID from BPM_TaskStep where TaskID=@T and SelAction='退回' order by StepID desc", "@T", taskID);
            if (back == null)
                throw new BPMException(BPMExceptionType.FormDataInvalid, "步骤" + stepID + "不是退回的步骤");
            DataRow to = Engine.Step(Convert.ToInt32(back));
            Engine.FinishStep(stepID, cn.Account, "直送", "");
            return new BPMProcStep(Engine.Step(Engine.NewStep(taskID, to["NodeName"].ToString(), to["HandlerAccount"].ToString())));
        }
    }

    public class AttachManager
    {
        private static BPMObjectNameCollection Names(string where, object key, string storePath)
        {
            BPMObjectNameCollection names = new BPMObjectNameCollection();
            foreach (DataRow dr in Db.Table("select FileName from BPM_SysFiles where " + where + " and StorePath=@S order by ID", "@K", key, "@S", storePath ?? "").Rows)
                names.Add(dr[0].ToString());
            return names;
        }

        public static BPMObjectNameCollection GetAttachments(BPMConnection cn, int taskID, string storePath)
        {
            return Names("TaskID=@K", taskID, storePath);
        }

        public static BPMObjectNameCollection GetAttachments(BPMConnection cn, Guid draftID, string storePath)
        {
            return Names("DraftID=@K and TaskID is null", draftID.ToString(), storePath);
        }
    }

    public class DraftManager
    {
        public static void DeleteDraft(BPMConnection cn, Guid draftID)
        {
            Db.Exec("delete from BPM_SysFiles where DraftID=@D and TaskID is null delete from BPM_Draft where DraftID=@D and Account=@A", "@D", draftID.ToString(), "@A", cn.Account);
        }

        /// <summary>The account's drafts, newest first: DraftID, ProcessName, Description, CreateAt.</summary>
        public static DataTable GetDrafts(BPMConnection cn)
        {
            return Db.Table("select DraftID,ProcessName,Description,CreateAt from BPM_Draft where Account=@A order by CreateAt desc", "@A", cn.Account);
        }
    }

    public class ProcessNameManager
    {
        public static BPMObjectNameCollection GetProcessNames(BPMConnection cn)
        {
            BPMObjectNameCollection names = new BPMObjectNameCollection();
            foreach (DataRow dr in Db.Table("select ProcessName from BPM_Process order by OrderID,ProcessName").Rows)
                names.Add(dr[0].ToString());
            return names;
        }
    }

    public partial class TaskRule
    {
        public static void Delete(BPMConnection cn, int ruleID)
        {
            Db.Exec("delete from BPM_TaskRule where RuleID=@R and Account=@A", "@R", ruleID, "@A", cn.Account);
        }
    }

    public class FormService
    {
        /// <summary>The stand-in has no form applications.</summary>
        public static FlowDataSet GetFormApplicationData(BPMConnection cn, string applicationName, string formState, string primaryKey)
        {
            throw new BPMException(BPMExceptionType.FormDataInvalid, "表单应用" + applicationName + "不存在");
        }
    }
}
