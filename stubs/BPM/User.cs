// Stand-in for the workflow (BPM) engine's client library: the account's own data (profile, password,
// notification channels, out of office), its task rules (delegation, assistant), the active users, and the
// engine's routing of a new step by those rules. An account is the application's user (System_Users); what
// the application does not hold is kept in the engine stand-in's tables (db/03_bpm_user.sql).
using System;
using System.Collections.Generic;
using System.Data;
using BPM.Client;

namespace BPM
{
    /// <summary>Stored as System_Users.Sex (1 男, 2 女, empty otherwise).</summary>
    public enum Sex { Unspecified = 0, Male = 1, Female = 2, Unassigned = 3 }

    public enum UserProperty { DisplayName, Description, Sex, Birthday, HRID, DateHired, Office, CostCenter, OfficePhone, HomePhone, Mobile, EMail, WWWHomePage }

    /// <summary>In the office, out of office from now on (Yes, also named Normal), or for a period (Period, also named Scheduled).</summary>
    public enum OutOfOfficeState { InOffice = 0, Yes = 1, Period = 2, Normal = 1, Scheduled = 2 }

    public enum TaskRuleProcessDefineType { All, Include, Exclude }

    /// <summary>A delegator named by account (SParam1).</summary>
    public enum ParticipantType { SpecifiedUser }

    public static class BPMExpetionType
    {
        public const BPMExceptionType ErrUserOldPasswordIncorrect = (BPMExceptionType)101;
    }

    public static class ExceptionType
    {
        public const BPMExceptionType ERR_LOGIN_ChgPwd_OldPwdErr = BPMExpetionType.ErrUserOldPasswordIncorrect;
    }
}

namespace BPM.Client
{
    public class User
    {
        public string Account, DisplayName, Description, HRID, Office, CostCenter, OfficePhone, HomePhone, Mobile, EMail, WWWHomePage;
        public BPM.Sex Sex;
        public DateTime Birthday, DateHired;

        private const string Columns = "u.Account,u.UserName,u.Remark,u.Sex,u.Birthday,u.UserID,u.WorkDate,d.DepartmentName,u.OfficePhone,u.HomePhone,u.MobilePhone,u.Email,b.CostCenter,b.WWWHomePage";
        private const string From = " from System_Users u left join System_Department d on d.DepartmentID=u.DepartmentID left join BPM_User b on b.Account=u.Account";

        internal void Load(DataRow dr)
        {
            Account = dr["Account"].ToString();
            DisplayName = dr["UserName"].ToString();
            Description = dr["Remark"].ToString();
            Sex = dr["Sex"] is DBNull ? BPM.Sex.Unspecified : (BPM.Sex)Convert.ToInt32(dr["Sex"]);
            Birthday = dr["Birthday"] is DBNull ? DateTime.MinValue : (DateTime)dr["Birthday"];
            HRID = dr["UserID"].ToString();
            DateHired = dr["WorkDate"] is DBNull ? DateTime.MinValue : (DateTime)dr["WorkDate"];
            Office = dr["DepartmentName"].ToString();
            CostCenter = dr["CostCenter"].ToString();
            OfficePhone = dr["OfficePhone"].ToString();
            HomePhone = dr["HomePhone"].ToString();
            Mobile = dr["MobilePhone"].ToString();
            EMail = dr["Email"].ToString();
            WWWHomePage = dr["WWWHomePage"].ToString();
        }

        public static User FromAccount(BPMConnection cn, string account)
        {
            DataTable dt = Db.Table("select " + Columns + From + " where u.Account=@A and u.UserStatus='1'", "@A", account);
            if (dt.Rows.Count == 0)
                throw new BPMException(BPMExceptionType.UserNotExist, "用户" + account + "不存在");
            User user = new User();
            user.Load(dt.Rows[0]);
            return user;
        }

        /// <summary>Writes the properties the account may maintain itself (UserInfoSelfMantSetting); the others stay.</summary>
        public static void Update(BPMConnection cn, string account, User user)
        {
            account = UserCommonInfo.FromAccount(cn, account).Account;
            Db.Exec("update System_Users set UserName=@N,Remark=@D,Sex=nullif(@S,0),Birthday=nullif(@B,@Z),OfficePhone=@T,HomePhone=@H,MobilePhone=@M,Email=@E where Account=@A",
                "@N", user.DisplayName ?? "", "@D", user.Description ?? "", "@S", user.Sex == BPM.Sex.Male || user.Sex == BPM.Sex.Female ? (int)user.Sex : 0, "@B", user.Birthday, "@Z", DateTime.MinValue,
                "@T", user.OfficePhone ?? "", "@H", user.HomePhone ?? "", "@M", user.Mobile ?? "", "@E", user.EMail ?? "", "@A", account);
            Row(account);
            Db.Exec("update BPM_User set CostCenter=@C,WWWHomePage=@W where Account=@A", "@C", user.CostCenter ?? "", "@W", user.WWWHomePage ?? "", "@A", account);
        }

        /// <summary>The old password must be the account's; the new one is the application's sign-in password from now on.</summary>
        public static void ChangePassword(BPMConnection cn, string account, string oldPassword, string newPassword)
        {
            DataTable dt = BPMConnection.FindAccount(account);
            if (dt.Rows.Count == 0)
                throw new BPMException(BPMExceptionType.UserNotExist, "用户" + account + "不存在");
            if (COSystemLib.Util.Encode(oldPassword ?? "") != dt.Rows[0]["Password"].ToString())
                throw new BPMException(BPMExpetionType.ErrUserOldPasswordIncorrect, "原密码不正确");
            Db.Exec("update System_Users set Password=@P,ChargePwdDate=getdate() where Account=@A", "@P", COSystemLib.Util.Encode(newPassword ?? ""), "@A", dt.Rows[0]["Account"].ToString());
        }

        /// <summary>The notification channels the account turned off.</summary>
        public static void SaveNotifySetting(BPMConnection cn, string account, BPMObjectNameCollection rejectedNotifys)
        {
            account = Row(account);
            Db.Exec("update BPM_User set RejectedNotifys=@R where Account=@A", "@R", rejectedNotifys.ToStringList(','), "@A", account);
        }

        public static void SetOutOfOffice(BPMConnection cn, string account, OutOfOfficeState state, DateTime from, DateTime to)
        {
            account = Row(account);
            Db.Exec("update BPM_User set OutOfOfficeState=@S,OutOfOfficeFrom=nullif(@F,@Z),OutOfOfficeTo=nullif(@T,@Z) where Account=@A",
                "@S", (int)state, "@F", from, "@T", to, "@Z", DateTime.MinValue, "@A", account);
        }

        /// <summary>Back in the office: new tasks come to the account again.</summary>
        public static void GetBack(BPMConnection cn, string account)
        {
            SetOutOfOffice(cn, account, OutOfOfficeState.InOffice, DateTime.MinValue, DateTime.MinValue);
        }

        public static TaskRuleCollection GetTaskRules(BPMConnection cn, string account)
        {
            TaskRuleCollection rules = new TaskRuleCollection();
            foreach (DataRow dr in Db.Table("select RuleID from BPM_TaskRule where Account=@A order by RuleID", "@A", account).Rows)
                rules.Add(TaskRule.Load(Convert.ToInt32(dr[0])));
            return rules;
        }

        /// <summary>The account's row of BPM_User (made when missing); answers the account as stored.</summary>
        internal static string Row(string account)
        {
            DataTable dt = BPMConnection.FindAccount(account);
            if (dt.Rows.Count == 0)
                throw new BPMException(BPMExceptionType.UserNotExist, "用户" + account + "不存在");
            account = dt.Rows[0]["Account"].ToString();
            Db.Exec("insert into BPM_User(Account) select @A where not exists (select 1 from BPM_User where Account=@A)", "@A", account);
            return account;
        }
    }

    /// <summary>The employee number, hire date and department come from the personnel records: the account can't change them.</summary>
    public class UserInfoSelfMantSetting
    {
        public void Load(BPMConnection cn)
        {
        }

        public bool CanWrite(UserProperty property)
        {
            return property != UserProperty.HRID && property != UserProperty.DateHired && property != UserProperty.Office;
        }
    }

    public partial class UserCommonInfo
    {
        private DataRow _setting;

        private DataRow Setting
        {
            get
            {
                if (_setting == null)
                {
                    DataTable dt = Db.Table("select OutOfOfficeState,OutOfOfficeFrom,OutOfOfficeTo,RejectedNotifys from BPM_User where Account=@A", "@A", Account);
                    if (dt.Rows.Count == 0)
                        dt.Rows.Add(dt.NewRow());
                    _setting = dt.Rows[0];
                }
                return _setting;
            }
        }

        public BPMObjectNameCollection RejectedNotifys
        {
            get
            {
                BPMObjectNameCollection names = new BPMObjectNameCollection();
                names.AddRange(Setting["RejectedNotifys"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
                return names;
            }
        }

        public OutOfOfficeState OutOfOfficeState
        {
            get { return Setting["OutOfOfficeState"] is DBNull ? OutOfOfficeState.InOffice : (OutOfOfficeState)Convert.ToInt32(Setting["OutOfOfficeState"]); }
        }

        public DateTime OutOfOfficeFrom
        {
            get { return Setting["OutOfOfficeFrom"] is DBNull ? DateTime.MinValue : (DateTime)Setting["OutOfOfficeFrom"]; }
        }

        public DateTime OutOfOfficeTo
        {
            get { return Setting["OutOfOfficeTo"] is DBNull ? DateTime.MinValue : (DateTime)Setting["OutOfOfficeTo"]; }
        }

        /// <summary>Out of office from now on, or now within the period.</summary>
        public bool IsOutOfOffice
        {
            get
            {
                if (OutOfOfficeState == OutOfOfficeState.Yes)
                    return true;
                return OutOfOfficeState == OutOfOfficeState.Period && OutOfOfficeFrom <= DateTime.Now
                    && (OutOfOfficeTo == DateTime.MinValue || DateTime.Now <= OutOfOfficeTo);
            }
        }

        /// <summary>The delegates of the account's first enabled delegation rule.</summary>
        public string Agent
        {
            get
            {
                foreach (TaskRule rule in User.GetTaskRules(null, Account))
                    if (rule.Enabled && rule is DelegationRule && rule.Delegators.Count > 0)
                        return rule.Delegators.ToString();
                return string.Empty;
            }
        }

        public bool UseAgent
        {
            get { return Agent.Length > 0; }
        }
    }

    public class ActiveUser : User
    {
        public DateTime LastActiveDate;
    }

    public class ActiveUserCollection : List<ActiveUser> { }

    /// <summary>The active users are those signed in to the application (System_Online), last signed in first.</summary>
    public class LoginManager
    {
        public static ActiveUserCollection GetActiveUsers(BPMConnection cn, int count)
        {
            ActiveUserCollection users = new ActiveUserCollection();
            foreach (DataRow dr in Db.Table("select u.Account,max(o.LoginDate) as LoginDate from System_Online o join System_Users u on u.UserID=o.UserID where o.Status=1 and u.Account<>'' group by u.Account order by max(o.LoginDate) desc").Rows)
            {
                if (users.Count == count)
                    break;
                ActiveUser user = new ActiveUser();
                User found = User.FromAccount(cn, dr["Account"].ToString());
                user.Account = found.Account;
                user.DisplayName = found.DisplayName;
                user.OfficePhone = found.OfficePhone;
                user.EMail = found.EMail;
                user.LastActiveDate = (DateTime)dr["LoginDate"];
                users.Add(user);
            }
            return users;
        }

        /// <summary>All the active users, however many are listed.</summary>
        public static int GetActiveUserCount(BPMConnection cn, int count)
        {
            return Convert.ToInt32(Db.Scalar("select count(distinct u.Account) from System_Online o join System_Users u on u.UserID=o.UserID where o.Status=1 and u.Account<>''"));
        }
    }

    public class TaskRuleProcessItem
    {
        public string ProcessName, Condition;
    }

    public class TaskRuleProcessItemCollection : List<TaskRuleProcessItem> { }

    public class TaskRuleProcessDefine
    {
        public TaskRuleProcessDefineType ProcessDefineType;
        public TaskRuleProcessItemCollection ProcessItems = new TaskRuleProcessItemCollection();

        /// <summary>Whether the rule covers the process (a condition is kept but not evaluated).</summary>
        public bool Covers(string processName)
        {
            bool listed = false;
            foreach (TaskRuleProcessItem item in ProcessItems)
                listed |= NameCompare.EquName(item.ProcessName, processName);
            return ProcessDefineType == TaskRuleProcessDefineType.All || (ProcessDefineType == TaskRuleProcessDefineType.Include) == listed;
        }
    }

    public class Participant
    {
        public BPM.ParticipantType ParticipantType;
        public string SParam1, SParam2, SParam3, SParam4, SParam5, Express;
        public int LParam1, LParam2, LParam3;

        public string DisplayString
        {
            get
            {
                object name = Db.Scalar("select UserName from System_Users where Account=@A", "@A", SParam1 ?? "");
                return name == null ? SParam1 : name + "(" + SParam1 + ")";
            }
        }
    }

    public class ParticipantCollection : List<Participant>
    {
        public override string ToString()
        {
            return string.Join(",", ConvertAll(p => p.DisplayString).ToArray());
        }
    }

    public interface ITaskRuleProcess
    {
        TaskRuleProcessDefine ProcessDefine { get; }
    }

    public interface ITaskRuleDelegators
    {
        ParticipantCollection Delegators { get; }
    }

    /// <summary>A rule of an account: its new tasks of the processes it covers go to its delegators.</summary>
    public abstract partial class TaskRule : ITaskRuleProcess, ITaskRuleDelegators
    {
        public int RuleID = -1;
        public string Account;
        public bool Enabled = true;
        private TaskRuleProcessDefine _processDefine = new TaskRuleProcessDefine();
        private ParticipantCollection _delegators = new ParticipantCollection();

        public abstract string RuleTypeName { get; }

        public abstract string RuleTypeDesc { get; }

        public TaskRuleProcessDefine ProcessDefine
        {
            get { return _processDefine; }
        }

        public ParticipantCollection Delegators
        {
            get { return _delegators; }
        }

        public string ToStringTitle()
        {
            List<string> names = ProcessDefine.ProcessItems.ConvertAll(p => p.ProcessName);
            if (ProcessDefine.ProcessDefineType == TaskRuleProcessDefineType.All)
                return RuleTypeDesc + "：全部流程";
            return RuleTypeDesc + "：" + (ProcessDefine.ProcessDefineType == TaskRuleProcessDefineType.Include ? "" : "除") + string.Join(",", names.ToArray())
                + (ProcessDefine.ProcessDefineType == TaskRuleProcessDefineType.Include ? "" : "外的流程");
        }

        /// <summary>Saves the rule as the open account's (a new one when RuleID is not the account's).</summary>
        public void Save(BPMConnection cn)
        {
            string account = User.Row(string.IsNullOrEmpty(Account) ? cn.Account : Account);
            if (Db.Scalar("select RuleID from BPM_TaskRule where RuleID=@R and Account=@A", "@R", RuleID, "@A", account) == null)
                RuleID = Convert.ToInt32(Db.Scalar("insert into BPM_TaskRule(Account) values(@A) select SCOPE_IDENTITY()", "@A", account));
            Db.Exec("update BPM_TaskRule set RuleType=@T,Enabled=@E,ProcessDefineType=@P where RuleID=@R delete from BPM_TaskRuleProcess where RuleID=@R delete from BPM_TaskRuleDelegator where RuleID=@R",
                "@T", RuleTypeName, "@E", Enabled ? 1 : 0, "@P", ProcessDefine.ProcessDefineType.ToString(), "@R", RuleID);
            foreach (TaskRuleProcessItem item in ProcessDefine.ProcessItems)
                Db.Exec("insert into BPM_TaskRuleProcess(RuleID,ProcessName,Condition) values(@R,@P,@C)", "@R", RuleID, "@P", item.ProcessName ?? "", "@C", item.Condition ?? "");
            foreach (Participant p in Delegators)
                Db.Exec("insert into BPM_TaskRuleDelegator(RuleID,ParticipantType,SParam1,SParam2,SParam3,SParam4,SParam5,LParam1,LParam2,LParam3,Express) values(@R,@T,@S1,@S2,@S3,@S4,@S5,@L1,@L2,@L3,@X)",
                    "@R", RuleID, "@T", p.ParticipantType.ToString(), "@S1", p.SParam1 ?? "", "@S2", p.SParam2 ?? "", "@S3", p.SParam3 ?? "", "@S4", p.SParam4 ?? "", "@S5", p.SParam5 ?? "",
                    "@L1", p.LParam1, "@L2", p.LParam2, "@L3", p.LParam3, "@X", p.Express ?? "");
        }

        /// <summary>A rule of the open account.</summary>
        public static TaskRule Open(BPMConnection cn, int ruleID)
        {
            if (Db.Scalar("select RuleID from BPM_TaskRule where RuleID=@R and Account=@A", "@R", ruleID, "@A", cn.Account) == null)
                throw new BPMException(BPMExceptionType.NoPermision, "规则" + ruleID + "不存在");
            return Load(ruleID);
        }

        internal static TaskRule Load(int ruleID)
        {
            DataRow dr = Db.Table("select RuleID,Account,RuleType,Enabled,ProcessDefineType from BPM_TaskRule where RuleID=@R", "@R", ruleID).Rows[0];
            TaskRule rule = TaskRuleCollection.GetNewTaskRuleItem(dr["RuleType"].ToString());
            rule.RuleID = ruleID;
            rule.Account = dr["Account"].ToString();
            rule.Enabled = dr["Enabled"].ToString() == "1";
            TaskRuleProcessDefineType type;
            Enum.TryParse(dr["ProcessDefineType"].ToString(), out type);
            rule.ProcessDefine.ProcessDefineType = type;
            foreach (DataRow p in Db.Table("select ProcessName,Condition from BPM_TaskRuleProcess where RuleID=@R order by ID", "@R", ruleID).Rows)
                rule.ProcessDefine.ProcessItems.Add(new TaskRuleProcessItem { ProcessName = p["ProcessName"].ToString(), Condition = p["Condition"].ToString() });
            foreach (DataRow p in Db.Table("select * from BPM_TaskRuleDelegator where RuleID=@R order by ID", "@R", ruleID).Rows)
            {
                ParticipantType pt;
                Enum.TryParse(p["ParticipantType"].ToString(), out pt);
                rule.Delegators.Add(new Participant
                {
                    ParticipantType = pt, SParam1 = p["SParam1"].ToString(), SParam2 = p["SParam2"].ToString(), SParam3 = p["SParam3"].ToString(),
                    SParam4 = p["SParam4"].ToString(), SParam5 = p["SParam5"].ToString(), LParam1 = Convert.ToInt32(p["LParam1"]),
                    LParam2 = Convert.ToInt32(p["LParam2"]), LParam3 = Convert.ToInt32(p["LParam3"]), Express = p["Express"].ToString()
                });
            }
            return rule;
        }

        /// <summary>Whether a new task of the process for the account goes by this rule now.</summary>
        internal virtual bool Applies(UserCommonInfo owner, string processName)
        {
            return Enabled && Delegators.Count > 0 && ProcessDefine.Covers(processName);
        }
    }

    /// <summary>Delegation: while the account is out of office its new tasks go to the delegate.</summary>
    public class DelegationRule : TaskRule
    {
        public override string RuleTypeName
        {
            get { return "DelegationRule"; }
        }

        public override string RuleTypeDesc
        {
            get { return "委托"; }
        }

        internal override bool Applies(UserCommonInfo owner, string processName)
        {
            return owner.IsOutOfOffice && base.Applies(owner, processName);
        }
    }

    /// <summary>Assistant: the account's new tasks always go to the assistant, who handles them in its name.</summary>
    public class AssistantRule : TaskRule
    {
        public override string RuleTypeName
        {
            get { return "AssistantRule"; }
        }

        public override string RuleTypeDesc
        {
            get { return "助理"; }
        }
    }

    public class TaskRuleCollection : List<TaskRule>
    {
        public static TaskRule GetNewTaskRuleItem(string ruleTypeName)
        {
            if (ruleTypeName == "AssistantRule")
                return new AssistantRule();
            return new DelegationRule();
        }
    }

    internal static partial class Engine
    {
        /// <summary>
        /// A new step (not the initiator's first) whose account has a rule that applies goes to the rule's first delegate
        /// who is an active account; the step stays the account's (OwnerAccount), the delegate is its agent.
        /// </summary>
        public static void Route(int taskID, int stepID, string nodeName, string account)
        {
            string processName = Task(taskID)["ProcessName"].ToString();
            DataTable nodes = Nodes(processName);
            if (nodes.Rows.Count == 0 || NameCompare.EquName(nodes.Rows[0]["NodeName"].ToString(), nodeName) || BPMConnection.FindAccount(account).Rows.Count == 0)
                return;
            UserCommonInfo owner = UserCommonInfo.FromAccount(null, account);
            foreach (TaskRule rule in User.GetTaskRules(null, owner.Account))
            {
                if (!rule.Applies(owner, processName))
                    continue;
                foreach (Participant p in rule.Delegators)
                {
                    DataTable to = BPMConnection.FindAccount(p.SParam1 ?? "");
                    if (to.Rows.Count == 0 || NameCompare.EquName(to.Rows[0]["Account"].ToString(), owner.Account))
                        continue;
                    string agent = to.Rows[0]["Account"].ToString();
                    Db.Exec("update BPM_TaskStep set RecipientAccount=@D,AgentAccount=@D where StepID=@S update BPM_Task set Account=@D where TaskID=@T and StepID=@S",
                        "@D", agent, "@S", stepID, "@T", taskID);
                    return;
                }
            }
        }
    }
}

namespace BPM.Client.Notify
{
    public class NotifyProviderInfo
    {
        public string Name;
    }

    public class NotifyProviderInfoCollection : List<NotifyProviderInfo> { }

    /// <summary>The engine's notification channels (BPM_NotifyProvider).</summary>
    public class NotifyManager
    {
        public static NotifyProviderInfoCollection GetProviders(BPMConnection cn)
        {
            NotifyProviderInfoCollection providers = new NotifyProviderInfoCollection();
            foreach (DataRow dr in Db.Table("select Name from BPM_NotifyProvider order by OrderID,Name").Rows)
                providers.Add(new NotifyProviderInfo { Name = dr[0].ToString() });
            return providers;
        }
    }
}

namespace BPM.WebControls
{
    /// <summary>The portal's list base (global ListBase) under the name the rule editor uses.</summary>
    public class ListBase : global::ListBase
    {
    }
}
