// Stand-in for the workflow portal's texts (App_GlobalResources) used by the account, out-of-office, task rule,
// active user and menu pages.
namespace Resources
{
    public partial class BPMResource
    {
        /// <summary>
        /// These are fixed texts held as constants in this stub, unlike a class generated from
        /// App_GlobalResources, whose static properties look each text up for the current UI
        /// culture.
        /// </summary>
        public const string ActMgr_ActMgr = "帐户管理", ActMgr_EMail = "电子邮件", ActMgr_Tel = "办公电话", ActMsg_Menu_ChgPWD = "修改密码",
            ActMsg_Menu_SetupMails = "通知方式", ActMsg_Menu_TaskRule = "任务规则", ActMsg_Menu_UserInfo = "个人信息", ActiveUser_LastActive = "最后活动时间",
            Admin_CtrlAU_Caption1 = "共有{0}个活动用户，列出{1}个", Admin_MenuCS_ActiveUsers = "活动用户", Admin_MenuCS_Caption = "系统状态",
            Admin_MenuLog_AppLog = "应用日志", Admin_MenuLog_Caption = "日志", Com_Account = "帐号", Com_Female = "女", Com_FullName = "姓名", Com_Male = "男",
            GetBack_Msg1 = "您现在处于外出状态，您的新任务将交给{0}处理。回到办公室请点击“{1}”。", GetBack_Msg2 = "您现在处于外出状态。回到办公室请点击“{0}”。",
            GetBack_Submit = "销假", GetBack_Title = "外出", LeaveSub_ConfirmRule = "查看任务规则", LeaveSub_OKMessage = "外出期间您的新任务按任务规则交给委托人处理。",
            Leave_ChkPeriod = "只在下面的时间段外出", Leave_FromDate = "从", Leave_Period = "时间段", Leave_ToDate = "到",
            MSG_ChgPwd_NewPwdErr = "两次输入的新密码不一致", MSG_ChgUserInfo_Success = "保存成功",
            TaskRuleEditor_Btn_Add = "添加", TaskRuleEditor_Btn_Delete = "删除", TaskRuleEditor_Btn_Save = "保存", TaskRuleEditor_Delegator = "委托给",
            TaskRuleEditor_Delegator_DisplayString = "人员", TaskRuleEditor_Enabled = "启用", TaskRuleEditor_ProcessDefine = "流程范围",
            TaskRuleEditor_ProcessDefine_All = "全部流程", TaskRuleEditor_ProcessDefine_Exclude = "除下列流程外", TaskRuleEditor_ProcessDefine_Include = "下列流程",
            TaskRuleEditor_ProcessList_Condition = "条件", TaskRuleEditor_ProcessList_ProcessName = "流程", TaskRuleEditor_RuleType = "规则类型",
            TaskRuleEditor_Status = "状态", TaskRuleList_Memo = "委托给", TaskRuleList_RuleName = "规则", TaskRuleList_Status = "状态",
            TaskRule_Caption = "共{0}条任务规则", TaskRule_Disabled = "停用", TaskRule_Enabled = "启用";
    }
}
