/*
 * Holds the hooks that would sync workflow submissions and attachments with an outside OA system.
 * Every hook here is empty, JudgeSendToThird always returns false and leaves sendToThird
 * unchanged, and the connection test always fails.
 */
using System.Configuration;

namespace Obtelix.Interface
{
    /// <summary>
    /// 工作流表单提交与集团 OA 的同步：web.config IsConnectToOA 为 "1" 时同步；本系统不接集团 OA(未配置即 "0")，
    /// 这些同步不做任何事
    /// </summary>
    public class HandleMinoFenOA
    {
        public static string IsConnectToOA()
        {
            // A missing IsConnectToOA setting reads as "0"; any other value is returned exactly as
            // configured.
            return ConfigurationManager.AppSettings["IsConnectToOA"] ?? "0";
        }

        public void DoUpDateFile(string uploadGuid, string taskID, string stepID, string draftGuid, string sn) { }

        public void DoDeleteFile(string deleteList, string taskID, string stepID) { }

        public void DoOtherSave(string stepID) { }

        public bool JudgeSendToThird(string stepID, string taskID, ref int sendToThird)
        {
            return false;
        }

        public void DoStartProcess(string taskID, string stepID, string title, int level, int recordID, int sendToThird) { }

        public void DoMiddleProcess(string taskID, string stepID, int sendToThird) { }

        public void DoEndProcess(string taskID, string stepID, int recordID, int sendToThird) { }
    }

    /// <summary>
    /// 集团 OA 的连接：本系统没有 OA 服务器，连接测试不通过
    /// </summary>
    public class SolvoZaOAProcess
    {
        public bool TestConnection()
        {
            return false;
        }
    }
}
