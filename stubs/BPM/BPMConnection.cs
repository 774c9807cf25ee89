// Stand-in for the workflow (BPM) engine's client connection. The engine's server is not here: the
// stand-in keeps its accounts in the application's own database (System_Users), so that the portal
// sign-in that follows the application's login runs.
using System.Data;
using System.Web.UI;
using COSystemLib;
using COSystemLib.Base;

namespace BPM.Client
{
    public partial class BPMConnection
    {
        private bool _open;
        private string _account = "";

        public void WebOpenAnonymous(Page page)
        {
            _open = true;
        }

        public void WebOpen(Page page)
        {
            _open = true;
            _account = page.User != null ? page.User.Identity.Name : "";
        }

        /// <summary>The open account's unfinished tasks (BPM_Task), oldest first; a condition names a folder of processes.</summary>
        public BPMTaskListCollection GetMyTaskList(string condition)
        {
            return TaskList("t.Account=@Account and t.Finished=0", condition);
        }

        public void Close()
        {
            _open = false;
        }

        /// <summary>No anonymous access and no forced BPM identity.</summary>
        public void GetLoginSetting(out bool isAnonymous, out bool isOpenForcBPMIdentity)
        {
            isAnonymous = false;
            isOpenForcBPMIdentity = false;
        }

        /// <summary>
        /// The account is known when the application has an active user with it (employees without an account are no
        /// accounts); a password given must be the user's
        /// (an empty one is the application's own sign-in, which has checked it).
        /// </summary>
        public static bool Authenticate(string serverName, string account, string password, out string accountID)
        {
            DataTable dt = FindAccount(account);
            if (dt.Rows.Count == 0 || string.IsNullOrEmpty(account))
                throw new BPMException(BPMExceptionType.UserNotExist, "用户" + account + "不存在");
            accountID = null;
            if (!string.IsNullOrEmpty(password) && COSystemLib.Util.Encode(password) != dt.Rows[0]["Password"].ToString())
                return false;
            accountID = dt.Rows[0]["Account"].ToString();
            return true;
        }

        internal static DataTable FindAccount(string account)
        {
            ParameterList param = new ParameterList();
            param.addParameter("@Account", SqlDbType.VarChar, 0, account);
            DataTable dt = new DataTable();
            DataSource.Query("select Account,UserName,Password from System_Users where Account=@Account and UserStatus='1'", param, dt);
            return dt;
        }
    }

    public class BPMTaskListItem
    {
        public int TaskID;
        public int StepID;
        public string ProcessName;
        public string StepName;
        public string Description;
        public string SerialNum;
        public string OwnerDisplayName;
        public string AgentDisplayName;
        public bool Share;
        public BPM.TaskState TaskState;
        public System.DateTime CreateAt;
    }

    public class BPMTaskListCollection : System.Collections.Generic.List<BPMTaskListItem>
    {
    }

    public partial class UserCommonInfo
    {
        public string Account;
        public string DisplayName;

        public static UserCommonInfo FromAccount(BPMConnection cn, string account)
        {
            DataTable dt = BPMConnection.FindAccount(account);
            if (dt.Rows.Count == 0)
                throw new BPMException(BPMExceptionType.UserNotExist, "用户" + account + "不存在");
            UserCommonInfo info = new UserCommonInfo();
            info.Account = dt.Rows[0]["Account"].ToString();
            info.DisplayName = dt.Rows[0]["UserName"].ToString();
            return info;
        }
    }
}
