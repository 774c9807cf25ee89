// Stand-in for the workflow (BPM) engine's client library: the shared kinds, name lists and post result.
using System;
using System.Collections.Generic;

namespace BPM
{
    /// <summary>State of a request; stored by name in BPM_Task.State.</summary>
    public enum TaskState { Unknown, Running, Approved, Rejected, Cancelled, Deleted, Hidden }

    public enum PostResultType { GenerateStep, WaitingForOtherStep, ParallelstepNotMoveOn, TaskFinishedApproved, TaskFinishedRejected, RecedeRestart, Saved }

    /// <summary>What a user may do on a step (checked by BPMTask.TaskOptPermCheck).</summary>
    public enum NodePermision { View, Approve, Reject, RecedeRestart, RecedeBack, Transfer, AssignOwner, Jump, Public, Abort, Delete, PickBackRestart, Continue }

    public enum StoreZoneType { Personal, Business, Private }

    public enum BPMPermision { Read, View, ViewList, Post }

    public class BPMObjectNameCollection : List<string>
    {
        public string ToStringList(char separator)
        {
            return string.Join(separator.ToString(), ToArray());
        }
    }

    public class BPMList<T> : List<T>
    {
        protected virtual string GetKey(T item)
        {
            return item.ToString();
        }

        public T TryGetItem(string key)
        {
            foreach (T item in this)
                if (NameCompare.EquName(GetKey(item), key))
                    return item;
            return default(T);
        }
    }

    public class PostResult
    {
        public int TaskID;
        public string SN = "";
        public string Key = "";
        public string CustomMessage = "";
        public BPMObjectNameCollection Accounts = new BPMObjectNameCollection();
        public PostResultType PostResultType;
    }
}
