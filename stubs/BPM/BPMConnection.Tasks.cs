// Stand-in for the workflow (BPM) engine's client connection: task lists, folders, processes, history,
// drafts and file upload of the open account, over the engine stand-in's tables (db/03_bpm.sql).
using System;
using System.Data;
using System.IO;
using System.Web;

namespace BPM.Client
{
    public partial class BPMConnection
    {
        internal string Account
        {
            get { return _account; }
        }

        /// <summary>
        /// In this stub, opening only sets the open flag and takes the account from the current
        /// request's signed-in user, or an empty string when there is no HTTP context or user. No
        /// engine server is contacted, whereas the engine's own client connection works against its
        /// server.
        /// </summary>
        public void WebOpen()
        {
            _open = true;
            HttpContext context = HttpContext.Current;
            _account = context != null && context.User != null ? context.User.Identity.Name : "";
        }

        public BPMTaskListCollection GetMyTaskList()
        {
            return GetMyTaskList(null);
        }

        /// <summary>Tasks open for anyone to pick up (shared), of a folder.</summary>
        public BPMTaskListCollection GetShareTaskList(string path)
        {
            return TaskList("t.Share=1 and t.Finished=0", path);
        }

        public int GetMyTaskCount(string path)
        {
            return GetMyTaskList(path).Count;
        }

        public int GetShareTaskCount(string path)
        {
            return GetShareTaskList(path).Count;
        }

        private BPMTaskListCollection TaskList(string where, string path)
        {
            string folder = Folder(path);
            DataTable dt = Db.Table("select " + Engine.TaskColumns + " from BPM_Task t left join BPM_Process p on p.ProcessName=t.ProcessName where " + where
                + (folder.Length > 0 ? " and p.FolderName=@Folder" : "") + " order by t.CreateDate,t.TaskID", "@Account", _account, "@Folder", folder);
            BPMTaskListCollection list = new BPMTaskListCollection();
            foreach (DataRow dr in dt.Rows)
                list.Add(new BPMTaskListItem
                {
                    TaskID = Convert.ToInt32(dr["TaskID"]),
                    StepID = Convert.ToInt32(dr["StepID"]),
                    ProcessName = dr["ProcessName"].ToString(),
                    StepName = dr["StepName"].ToString(),
                    Description = dr["Description"].ToString(),
                    SerialNum = dr["SerialNum"].ToString(),
                    OwnerDisplayName = dr["OwnerDisplayName"].ToString(),
                    AgentDisplayName = dr["AgentDisplayName"].ToString(),
                    Share = dr["Share"].ToString() == "1",
                    TaskState = BPMTask.State(dr["State"]),
                    CreateAt = dr["CreateAt"] is DBNull ? DateTime.MinValue : (DateTime)dr["CreateAt"]
                });
            return list;
        }

        /// <summary>The folder a path names ("\\办公", "办公/...", null for all).</summary>
        internal static string Folder(string path)
        {
            string p = (path ?? "").Replace('/', '\\').Trim('\\');
            int i = p.IndexOf('\\');
            return i < 0 ? p : p.Substring(0, i);
        }

        /// <summary>Process folders; a folder has no sub-folders.</summary>
        public BPMObjectNameCollection GetFolders(StoreZoneType zone, string path)
        {
            BPMObjectNameCollection names = new BPMObjectNameCollection();
            if (Folder(path).Length > 0)
                return names;
            foreach (DataRow dr in Db.Table("select FolderName from BPM_Process group by FolderName order by min(OrderID)").Rows)
                names.Add(dr[0].ToString());
            return names;
        }

        public BPMObjectNameCollection GetFolders(StoreZoneType zone, string path, BPMPermision permision)
        {
            return GetFolders(zone, path);
        }

        /// <summary>The processes of a folder; every account may start and read them.</summary>
        public BPMProcessCollection GetProcessList(string path, BPMPermision permision)
        {
            BPMProcessCollection list = new BPMProcessCollection();
            foreach (DataRow dr in Db.Table("select ProcessName from BPM_Process where FolderName=@F order by OrderID,ProcessName", "@F", Folder(path)).Rows)
                list.Add(new BPMProcess { Name = dr[0].ToString() });
            return list;
        }

        public string GetDBProviderName()
        {
            return "SQL Server";
        }

        /// <summary>
        /// Requests by page (1 = first), filtered by a condition on the task (filter1) and one on its steps (filter2);
        /// myOnly keeps those the account posted or took part in.
        /// </summary>
        public BPMTaskCollection GetHistoryTasks(bool myOnly, string filter1, string filter2, string orderBy, int page, int pageSize, out int count)
        {
            string where = " where t.State is not null";
            if (myOnly)
                where += " and (t.OwnerAccount=@Account or t.AgentAccount=@Account or t.TaskID in (select TaskID from BPM_TaskStep where HandlerAccount=@Account or RecipientAccount=@Account))";
            if (!string.IsNullOrEmpty(filter1))
                where += " and (" + filter1 + ")";
            if (!string.IsNullOrEmpty(filter2))
                where += " and t.TaskID in (select TaskID from BPM_TaskStep where " + filter2 + ")";
            count = Convert.ToInt32(Db.Scalar("select count(*) from BPM_Task t" + where, "@Account", _account));
            DataTable dt = Db.Table("select " + Engine.TaskColumns + " from BPM_Task t" + where + " order by t." + orderBy, "@Account", _account);
            BPMTaskCollection tasks = new BPMTaskCollection();
            for (int i = Math.Max(0, (page - 1) * pageSize); i < dt.Rows.Count && tasks.Count < pageSize; i++)
            {
                BPMTask task = new BPMTask();
                task.Load(dt.Rows[i]);
                tasks.Add(task);
            }
            return tasks;
        }

        public BPM.Data.FlowDataSet GetSnapshotData(int taskID, int version, int stepID)
        {
            return BPMProcess.GetFormDataForRead(this, taskID);
        }

        public BPM.Data.FlowDataSet GetDraftData(Guid draftID)
        {
            return Engine.ToDataSet(Convert.ToString(Db.Scalar("select FormData from BPM_Draft where DraftID=@D and Account=@A", "@D", draftID.ToString(), "@A", _account)));
        }

        /// <summary>Receives a block of an attachment of an upload batch (guid); block 0 begins the file.</summary>
        public void UploadFile(Guid guid, string storePath, string fileName, int blockIndex, Stream stream)
        {
            string name = Path.GetFileName((fileName ?? "").Replace('\\', '/'));
            if (name.Length == 0)
                throw new BPMException(BPMExceptionType.FormDataInvalid, "文件名为空");
            object id = Db.Scalar("select ID from BPM_SysFiles where UploadGuid=@G and StorePath=@S and FileName=@F", "@G", guid.ToString(), "@S", storePath ?? "", "@F", name);
            if (id == null)
                id = Db.Scalar("insert into BPM_SysFiles(UploadGuid,StorePath,FileName,UserName) values(@G,@S,@F,@U) select SCOPE_IDENTITY()",
                    "@G", guid.ToString(), "@S", storePath ?? "", "@F", name, "@U", _account);
            Directory.CreateDirectory(Engine.UploadFolder);
            using (FileStream file = new FileStream(Path.Combine(Engine.UploadFolder, id.ToString()), blockIndex == 0 ? FileMode.Create : FileMode.Append))
                stream.CopyTo(file);
        }
    }
}
