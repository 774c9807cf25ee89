/*
 * Static helpers for the workflow portal pages. They read login state from the current HttpContext
 * user, build display strings for dates, names and task states, and join query condition text.
 */
using System;
using System.Collections.Generic;
using System.Web;
using BPM;
using BPM.Client;
using WebRoot;

/// <summary>
/// 工作流门户的页面辅助：登录状态、日期与状态的显示、查询条件的拼接
/// </summary>
public partial class AspxHelper
{
    public static bool IsAuthenticated
    {
        // The User is checked for null before its identity, so requests without a principal give
        // false.
        get { return HttpContext.Current.User != null && HttpContext.Current.User.Identity.IsAuthenticated; }
    }

    public static string LoginUserAccount
    {
        get { return IsAuthenticated ? HttpContext.Current.User.Identity.Name : string.Empty; }
    }

    public static void ClearFromLogoutFlag()
    {
        LoginBMP.ClearFromLogoutFlag();
    }

    public static string DateToString(DateTime date)
    {
        return date.ToString("yyyy-MM-dd");
    }

    public static string DateToStringL(DateTime date)
    {
        // DateTime.MinValue is treated as unset and shows as empty.
        return date == DateTime.MinValue ? string.Empty : date.ToString("yyyy-MM-dd HH:mm:ss");
    }

    public static string GetUserFriendlyName(string account, string fullName)
    {
        // ("acct", "") gives "acct"; ("acct", "Full Name") gives "Full Name(acct)".
        return string.IsNullOrEmpty(fullName) ? account : fullName + "(" + account + ")";
    }

    public static string GetSelActionDisplayString(BPMProcStep step)
    {
        return string.IsNullOrEmpty(step.SelAction) ? string.Empty : step.SelAction;
    }

    public static string GetTaskStatusHTML(TaskState state)
    {
        switch (state)
        {
            case TaskState.Running: return "<span style='color:blue'>处理中</span>";
            case TaskState.Approved: return "<span style='color:green'>已通过</span>";
            case TaskState.Rejected: return "<span style='color:red'>已拒绝</span>";
            case TaskState.Cancelled: return "<span style='color:gray'>已撤销</span>";
            case TaskState.Deleted: return "<span style='color:gray'>已删除</span>";
            // Other states fall back to their enum name, without colour.
            default: return state.ToString();
        }
    }

    /// <summary>"1,2,3" 转为整数数组(空项略过)</summary>
    public static int[] StringToIntArray(string value)
    {
        List<int> list = new List<int>();
        // Commas and semicolons both separate items, so "1,,2; 3" gives {1,2,3}; int.Parse throws
        // on a non-numeric item.
        foreach (string item in (value ?? string.Empty).Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            list.Add(int.Parse(item.Trim()));
        return list.ToArray();
    }

    /// <summary>两个条件以 AND 相连(空条件略过)</summary>
    public static string AddAndCond(string cond1, string cond2)
    {
        if (string.IsNullOrEmpty(cond1)) return cond2;
        if (string.IsNullOrEmpty(cond2)) return cond1;
        // Each side is parenthesised so an OR inside one condition cannot bind across the AND.
        return "(" + cond1 + ") AND (" + cond2 + ")";
    }

    public static string CombinCond(string cond1, string cond2)
    {
        return AddAndCond(cond1, cond2);
    }

    public static bool IsNumber(string value)
    {
        int i;
        // Only whole numbers in Int32 range count; null, decimals and overflowing values give
        // false.
        return int.TryParse(value, out i);
    }
}
