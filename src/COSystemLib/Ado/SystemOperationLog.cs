/*
 * Writes and reads System_OperationLog entries. Two add overloads log a given user and IP; the
 * third takes the user from SystemUsers.UserID and the IP from the current request, and also
 * records the menu and the key of the record acted on. UserUnlogin removes the online row and logs
 * the logout in one batch. Query and HRQuery join user names for display, and HRQuery keeps only
 * entries whose KeyName is 'UserID'.
 */
using System;
using System.Data;
using System.Web;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 操作日志(System_OperationLog)
    /// </summary>
    public partial class SystemOperationLog : BusinessBase
    {
        public SystemOperationLog()
            : base("System_OperationLog", "ID", "ID")
        {
        }

        /// <summary>
        /// 记录用户的操作
        /// </summary>
        public void add(string userId, string summary, string ip, string typeId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            p.addParameter("@Summary", SqlDbType.NVarChar, 0, summary);
            // A null or empty typeId is stored as type 0.
            p.addParameter("@TypeID", SqlDbType.Int, 0, string.IsNullOrEmpty(typeId) ? "0" : typeId);
            p.addParameter("@IP", SqlDbType.VarChar, 50, ip);
            Exec("Insert Into System_OperationLog(UserID,Summary,TypeID,OperatorDate,IP) Values (@UserID,@Summary,@TypeID,GetDate(),@IP)", p);
        }

        public void add(string userId, string summary, string ip)
        {
            // Delegates with type 0, the same value the four-argument add stores for an empty
            // type.
            add(userId, summary, ip, "0");
        }

        /// <summary>
        /// 记录当前用户对某菜单下某记录(keyName=keyValue)的操作
        /// </summary>
        public void add(string summary, string menuId, string keyName, long keyValue)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, SystemUsers.UserID);
            p.addParameter("@Summary", SqlDbType.NVarChar, 0, summary);
            // ClientIP yields null when there is no request in progress, so IP may be stored as
            // null.
            p.addParameter("@IP", SqlDbType.VarChar, 50, ClientIP());
            p.addParameter("@MenuID", SqlDbType.VarChar, 50, menuId);
            p.addParameter("@KeyName", SqlDbType.VarChar, 50, keyName);
            p.addParameter("@KeyValue", SqlDbType.BigInt, 0, keyValue);
            Exec(@"Insert Into System_OperationLog(UserID,Summary,TypeID,OperatorDate,IP,MenuID,KeyName,KeyValue)
Values (@UserID,@Summary,0,GetDate(),@IP,@MenuID,@KeyName,@KeyValue)", p);
        }

        /// <summary>
        /// 用户退出：删除在线记录并记日志
        /// </summary>
        public void UserUnlogin(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            p.addParameter("@IP", SqlDbType.VarChar, 50, ClientIP());
            // Both statements go in one batch, so the online row is removed and the logout logged
            // in a single call; the summary text is fixed.
            Exec(@"Delete From System_Online Where UserID=@UserID
Insert Into System_OperationLog(UserID,Summary,TypeID,OperatorDate,IP) Values (@UserID,'用户退出',0,GetDate(),@IP)", p);
        }

        /// <summary>
        /// 客户端 IP(没有请求时为空)
        /// </summary>
        private static string ClientIP()
        {
            try
            {
                // HttpContext.Current is null off a request, and reading Request where it is not
                // available throws HttpException; both cases give null.
                HttpContext context = HttpContext.Current;
                return context != null ? context.Request.UserHostAddress : null;
            }
            catch (HttpException)
            {
                return null;
            }
        }

        /// <summary>
        /// 查询日志，where 以 " And ..." 开头，A 为日志表
        /// </summary>
        public DataTable Query(string where)
        {
            // where is appended after 1=1 and must use A for the log and B for the acting user.
            return GetTable(@"Select A.ID,A.UserID,B.UserName,A.Summary,A.TypeID,A.OperatorDate,A.IP,A.MenuID
From System_OperationLog A Left Join System_Users B On A.UserID=B.UserID
Where 1=1 " + where + " Order By A.OperatorDate Desc,A.ID Desc", null);
        }

        /// <summary>
        /// 人事记录日志(KeyName 为 UserID)，BusinessUserName 为被操作的员工
        /// </summary>
        public DataTable HRQuery(string where)
        {
            // C joins the user whose ID is in KeyValue, the employee acted on; where must start
            // with And and may use A, B or C.
            return GetTable(@"Select A.ID,A.UserID,B.UserName,C.UserName As BusinessUserName,A.KeyValue As BusinessUserID,A.Summary,A.MenuID,A.OperatorDate,A.IP
From System_OperationLog A Left Join System_Users B On A.UserID=B.UserID
Left Join System_Users C On A.KeyValue=C.UserID
Where A.KeyName='UserID' " + where + " Order By A.OperatorDate Desc,A.ID Desc", null);
        }
    }
}
