// Stand-in for the workflow (BPM) engine's server: the requests, their steps, drafts and attachments are
// kept in the application's database (db/03_bpm.sql). A process is a row of BPM_Process with its nodes
// (BPM_ProcessNode) in order; the first node is the initiator's, each later one goes to the account the
// node names. Approving a step moves the request to the next node; after the last one it is approved;
// rejecting ends it.
using System;
using System.Data;
using System.Xml;
using COSystemLib;
using COSystemLib.Base;

namespace BPM.Client
{
    internal static class Db
    {
        public static DataTable Table(string sql, params object[] nameValues)
        {
            DataTable dt = new DataTable();
            ReturnCode rc = DataSource.Query(sql, Params(nameValues), dt);
            if (rc.Code < 0)
                throw new BPMException(rc.Summary);
            return dt;
        }

        public static void Exec(string sql, params object[] nameValues)
        {
            ReturnCode rc = DataSource.Execute(sql, Params(nameValues));
            if (rc.Code < 0)
                throw new BPMException(rc.Summary);
        }

        public static object Scalar(string sql, params object[] nameValues)
        {
            DataTable dt = Table(sql, nameValues);
            return dt.Rows.Count == 0 ? null : dt.Rows[0][0];
        }

        private static ParameterList Params(object[] nameValues)
        {
            ParameterList p = new ParameterList();
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
            {
                object v = nameValues[i + 1];
                SqlDbType type = v is int ? SqlDbType.Int : v is DateTime ? SqlDbType.DateTime : SqlDbType.NVarChar;
                p.addParameter((string)nameValues[i], type, 0, v == null ? DBNull.Value : v);
            }
            return p;
        }
    }

    internal static partial class Engine
    {
        public const string StepColumns = "s.StepID,s.TaskID,s.NodeName,s.OwnerAccount,s.RecipientAccount,s.AgentAccount,s.HandlerAccount,s.SelAction,s.Comments,s.Finished,s.Share,s.ReceiveAt,s.FinishAt,t.ProcessName,"
            + "(select UserName from System_Users where Account=s.OwnerAccount) as OwnerFullName,(select UserName from System_Users where Account=s.RecipientAccount) as RecipientFullName,"
            + "(select UserName from System_Users where Account=s.HandlerAccount) as HandlerFullName,(select UserName from System_Users where Account=s.AgentAccount) as AgentFullName,"
            + "(select d.DepartmentName from System_Users u join System_Department d on d.DepartmentID=u.DepartmentID where u.Account=s.OwnerAccount) as OwnerPosition";

        public const string TaskColumns = "t.TaskID,t.SerialNum,t.ProcessName,t.Description,t.OwnerAccount,t.AgentAccount,t.State,t.CreateAt,t.FinishAt,t.StepID,t.StepName,t.Share,"
            + "(select UserName from System_Users where Account=t.OwnerAccount) as OwnerDisplayName,(select UserName from System_Users where Account=t.AgentAccount) as AgentDisplayName";

        public static DataRow Step(int stepID)
        {
            DataTable dt = Db.Table("select " + StepColumns + " from BPM_TaskStep s join BPM_Task t on t.TaskID=s.TaskID where s.StepID=@StepID", "@StepID", stepID);
            if (dt.Rows.Count == 0)
                throw new BPMException(BPMExceptionType.FormDataInvalid, "步骤" + stepID + "不存在");
            return dt.Rows[0];
        }

        public static DataRow Task(int taskID)
        {
            DataTable dt = Db.Table("select " + TaskColumns + " from BPM_Task t where t.TaskID=@TaskID", "@TaskID", taskID);
            if (dt.Rows.Count == 0)
                throw new BPMException(BPMExceptionType.FormDataInvalid, "任务" + taskID + "不存在");
            return dt.Rows[0];
        }

        public static DataTable Nodes(string processName)
        {
            return Db.Table("select NodeName,Participant,X,Y from BPM_ProcessNode where ProcessName=@P order by OrderID,ID", "@P", processName);
        }

        /// <summary>The unfinished step of the task waiting at the account (-1 when none).</summary>
        public static int PendingStep(int taskID, string account)
        {
            object id = Db.Scalar("select top 1 StepID from BPM_TaskStep where TaskID=@TaskID and Finished=0 and RecipientAccount=@A order by StepID", "@TaskID", taskID, "@A", account);
            return id == null || id is DBNull ? -1 : Convert.ToInt32(id);
        }

        /// <summary>Only the account the step waits at may process it, and only while it waits.</summary>
        public static DataRow CheckProcessable(int stepID, string account)
        {
            DataRow step = Step(stepID);
            if (Convert.ToInt32(step["Finished"]) != 0)
                throw new BPMException(BPMExceptionType.NoPermision, "步骤" + stepID + "已经处理");
            if (!NameCompare.EquName(step["RecipientAccount"].ToString(), account))
                throw new BPMException(BPMExceptionType.NoPermision, "用户" + account + "无权处理步骤" + stepID);
            return step;
        }

        public static void FinishStep(int stepID, string account, string action, string comments)
        {
            Db.Exec("update BPM_TaskStep set Finished=1,HandlerAccount=@A,SelAction=@Act,Comments=@C,FinishAt=getdate() where StepID=@StepID",
                "@A", account, "@Act", action, "@C", comments ?? "", "@StepID", stepID);
        }

        /// <summary>Creates the step of a node for the account and makes it the task's waiting step.</summary>
        public static int NewStep(int taskID, string nodeName, string account)
        {
            int stepID = Convert.ToInt32(Db.Scalar("insert into BPM_TaskStep(TaskID,NodeName,OwnerAccount,RecipientAccount) values(@TaskID,@N,@A,@A) select SCOPE_IDENTITY()",
                "@TaskID", taskID, "@N", nodeName, "@A", account));
            Db.Exec("update BPM_Task set StepID=@StepID,StepName=@N,Account=@A,Finished=0,State='Running',FinishAt=null where TaskID=@TaskID",
                "@StepID", stepID, "@N", nodeName, "@A", account, "@TaskID", taskID);
            Route(taskID, stepID, nodeName, account);
            return stepID;
        }

        public static void EndTask(int taskID, TaskState state)
        {
            Db.Exec("update BPM_TaskStep set Finished=1,FinishAt=getdate() where TaskID=@TaskID and Finished=0", "@TaskID", taskID);
            Db.Exec("update BPM_Task set State=@S,Finished=1,FinishAt=getdate() where TaskID=@TaskID", "@S", state.ToString(), "@TaskID", taskID);
        }

        /// <summary>Approves a waiting step: the next node gets its step, or after the last node the task is approved.</summary>
        public static PostResult Approve(int stepID, string account, string comments)
        {
            DataRow step = CheckProcessable(stepID, account);
            int taskID = Convert.ToInt32(step["TaskID"]);
            FinishStep(stepID, account, "同意", comments);
            return MoveOn(taskID, step["ProcessName"].ToString(), step["NodeName"].ToString());
        }

        public static PostResult MoveOn(int taskID, string processName, string fromNode)
        {
            PostResult result = new PostResult();
            result.TaskID = taskID;
            DataTable nodes = Nodes(processName);
            int i = 0;
            while (i < nodes.Rows.Count && !NameCompare.EquName(nodes.Rows[i]["NodeName"].ToString(), fromNode))
                i++;
            if (i + 1 < nodes.Rows.Count)
            {
                DataRow next = nodes.Rows[i + 1];
                string to = next["Participant"] is DBNull || next["Participant"].ToString() == "" ? Task(taskID)["OwnerAccount"].ToString() : next["Participant"].ToString();
                NewStep(taskID, next["NodeName"].ToString(), to);
                result.PostResultType = PostResultType.GenerateStep;
                result.Accounts.Add(to);
            }
            else
            {
                EndTask(taskID, TaskState.Approved);
                result.PostResultType = PostResultType.TaskFinishedApproved;
            }
            result.SN = Task(taskID)["SerialNum"].ToString();
            return result;
        }

        /// <summary>Rejects the task at the account's waiting step: the task ends rejected.</summary>
        public static void Reject(int taskID, string account, string comments)
        {
            int stepID = PendingStep(taskID, account);
            if (stepID == -1)
                throw new BPMException(BPMExceptionType.NoPermision, "用户" + account + "无权处理任务" + taskID);
            FinishStep(stepID, account, "拒绝", comments);
            EndTask(taskID, TaskState.Rejected);
        }

        /// <summary>Starts a request of the process for the account: the initiator's step is done and the next node gets its step.</summary>
        public static PostResult Start(string processName, string account, string description, string formData, string comments)
        {
            DataTable proc = Db.Table("select SNPrefix from BPM_Process where ProcessName=@P", "@P", processName);
            DataTable nodes = Nodes(processName);
            if (proc.Rows.Count == 0 || nodes.Rows.Count == 0)
                throw new BPMException(BPMExceptionType.FormDataInvalid, "流程" + processName + "不存在");
            string day = DateTime.Today.ToString("yyyyMMdd");
            string prefix = proc.Rows[0]["SNPrefix"].ToString() + day;
            int seq = Convert.ToInt32(Db.Scalar("select count(*) from BPM_Task where SerialNum like @S", "@S", prefix + "%")) + 1;
            int taskID = Convert.ToInt32(Db.Scalar("insert into BPM_Task(ProcessName,Description,OwnerAccount,Account,SerialNum,State,FormData,Finished) values(@P,@D,@A,@A,@SN,'Running',@F,0) select SCOPE_IDENTITY()",
                "@P", processName, "@D", description, "@A", account, "@SN", prefix + seq.ToString("0000"), "@F", formData));
            string first = nodes.Rows[0]["NodeName"].ToString();
            int stepID = NewStep(taskID, first, account);
            FinishStep(stepID, account, "提交", comments);
            return MoveOn(taskID, processName, first);
        }

        /// <summary>The form data of a task or draft as tables of one row each: &lt;FormData&gt;&lt;Table&gt;&lt;Column&gt;value...</summary>
        public static BPM.Data.FlowDataSet ToDataSet(string formData)
        {
            BPM.Data.FlowDataSet ds = new BPM.Data.FlowDataSet();
            if (string.IsNullOrEmpty(formData))
                return ds;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(formData);
            foreach (XmlNode tableNode in doc.DocumentElement.ChildNodes)
            {
                if (tableNode.NodeType != XmlNodeType.Element)
                    continue;
                BPM.Data.FlowDataTable table = new BPM.Data.FlowDataTable(tableNode.Name);
                BPM.Data.FlowDataRow row = new BPM.Data.FlowDataRow();
                foreach (XmlNode col in tableNode.ChildNodes)
                {
                    if (col.NodeType != XmlNodeType.Element)
                        continue;
                    table.Columns.Add(new BPM.Data.FlowDataColumn(col.Name));
                    row[col.Name] = col.InnerText;
                }
                table.Rows.Add(row);
                ds.Tables.Add(table);
            }
            return ds;
        }

        public static string UploadFolder
        {
            get { return System.IO.Path.Combine(System.Web.HttpRuntime.AppDomainAppPath, "upload", "BPM"); }
        }
    }
}
