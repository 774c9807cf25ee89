/*
 * Each public workflow action (attachment upload, jump, reject, return, delete, pick back) passes
 * an operation label and a key to Sync. Sync's body is empty, so these calls have no effect and
 * their other arguments are not used.
 */
namespace Newsee.Interface
{
    /// <summary>
    /// 工作流操作同步到集团 OA：本系统不接集团 OA(Obtelix.Interface.HandleMinoFenOA.IsConnectToOA 为 "0")，这些同步不做任何事
    /// </summary>
    public partial class HandleMinoFenOA
    {
        private static void Sync(string operation, string key)
        {
        }

        public void DoUpLoadFile(string guid, string storePath, string fileName, string userID, string userName)
        {
            Sync("附件", fileName);
        }

        public void Jump(int[] stepIDs)
        {
            // The step IDs are joined as text, so {3,7} becomes "3,7"; a null array makes
            // ConvertAll throw before Sync is reached.
            Sync("跳转", string.Join(",", System.Array.ConvertAll(stepIDs, i => i.ToString())));
        }

        public void Reject(string taskID)
        {
            Sync("拒绝", taskID);
        }

        public void RecedeRestart(string taskID)
        {
            Sync("退回申请人", taskID);
        }

        public void TaskDelete(string taskID)
        {
            Sync("删除", taskID);
        }

        public void PickBackRestart(string taskID)
        {
            Sync("收回", taskID);
        }

        public void RecedeBack(string stepID)
        {
            Sync("退回", stepID);
        }
    }
}
