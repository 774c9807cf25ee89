/*
 * Data access for System_Users, covering login lookup, department-scoped user queries, a paged
 * operator list, saving an operator together with their roles, password changes, extra department
 * membership, the recent-choice list and full deletion. Each method builds a ParameterList, often
 * seeded by UserParam, and hands one SQL batch to GetTable, Fill, Exec or DataSource.Execute from
 * BusinessBase. Several methods take the current user from the session through UserID. Outside a
 * request that user is 0. findByUser loads rows into the object's own buffer, and emptyPWD then
 * reads that buffer through fieldByName.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 系统用户(System_Users)：ID 为记录号，UserID 为员工编号
    /// </summary>
    public partial class SystemUsers : BusinessBase
    {
        /// <summary>
        /// 用户及其部门、岗位、职务、薪资级别的名称与离职原因，A 为用户表，B 为部门表
        /// </summary>
        private const string UserSql = @"Select A.*,B.DepartmentName,B.AncestorName,P.ParamValueName As PostName,Z.ParamValueName As BusinessName,
S.ParamValueName As SalaryLevelName,(Select top 1 C.DimissionReason From HR_ChangeDetail C Where C.UserID=A.UserID And C.TypeID In (4,6) Order By C.ID Desc) As DimissionReason
From System_Users A
Left Join System_Department B On A.DepartmentID=B.DepartmentID
Left Join System_ParamValue P On P.ParamTypeID=30 And P.ParamValueID=A.Post
Left Join System_ParamValue Z On Z.ParamTypeID=10400501 And Z.ParamValueID=A.Business
Left Join System_ParamValue S On S.ParamTypeID=27 And S.ParamValueID=A.SalaryLevel Where 1=1 ";

        public SystemUsers()
            : base("System_Users", "ID", "UserID")
        {
        }

        /// <summary>
        /// 当前登录用户的 ID(未登录为 0)
        /// </summary>
        public static long UserID
        {
            get
            {
                // The session is read on every call. The result is 0 outside an HTTP request or
                // without session state, so session-based methods such as QueryChoiceHistory then
                // work for user 0.
                HttpContext context = HttpContext.Current;
                if (context == null || context.Session == null)
                    return 0;
                return PublicFuction.CNullToInt64(context.Session["UserID"]);
            }
        }

        /// <summary>
        /// 按帐号读取登录所需的用户信息(帐号不区分大小写)
        /// </summary>
        public DataTable Login(string account)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@Account", SqlDbType.VarChar, 50, account ?? string.Empty);
            // Lower on both sides makes the account match case-insensitive whatever the column
            // collation is. The Password column is returned as stored.
            return GetTable(@"Select A.UserID,A.Account,A.UserName,A.Password,A.DepartmentID,A.CertificateName,A.UserStatus,
A.ChargePwdDate,A.ValidityDate,A.AgentID,A.ManageDepartmentsID,A.Underlings,A.SpecialFunction,A.Skin
From System_Users A Where Lower(A.Account)=Lower(@Account)", p);
        }

        /// <summary>
        /// 可登录的用户(在职且有帐号)
        /// </summary>
        public DataTable findLoginUserAll()
        {
            // IsNull treats a NULL account like an empty one, so users with either are left out.
            return GetTable("Select A.UserID,A.UserName From System_Users A Where A.UserStatus=1 And IsNull(A.Account,'')<>'' Order By A.UserID", null);
        }

        /// <summary>
        /// 按条件查询用户(条件以 " And ..." 开头，A 为用户表，B 为部门表)
        /// </summary>
        public DataTable Query(string where)
        {
            // UserSql ends with Where 1=1, so where must be empty or start with And and is
            // appended verbatim. DimissionReason is taken from the newest HR_ChangeDetail row of
            // type 4 or 6, ordered by ID.
            return GetTable(UserSql + where + " Order By A.OrderID,A.UserID", null);
        }

        /// <summary>
        /// 在当前用户管理的部门范围内查询用户
        /// </summary>
        public DataTable findCondition(string where)
        {
            // The department list comes from the session entry ManageDepartmentsID. Without a
            // request it is null, ScopeCondition then adds nothing, and the query is unscoped.
            return findCondition(where + ScopeCondition(HttpContext.Current == null ? null : HttpContext.Current.Session["ManageDepartmentsID"]), null);
        }

        /// <summary>
        /// 不限部门范围查询用户
        /// </summary>
        public DataTable findCondition(string where, string order)
        {
            return Query(where);
        }

        /// <summary>
        /// 在当前用户可发文的部门范围内查询用户
        /// </summary>
        public DataTable findDocCondition(string where)
        {
            // Unlike findCondition, the scope here is read from the current user's
            // DocDepartmentsID column rather than the session. If no such user row exists the
            // scope is empty and no filter is added.
            DataTable dt = GetTable("Select DocDepartmentsID From System_Users Where UserID=@UserID", UserParam(UserID));
            return Query(where + ScopeCondition(dt.Rows.Count > 0 ? dt.Rows[0][0] : null));
        }

        /// <summary>
        /// 部门列表(逗号分隔)及其下级部门中的用户的条件；没有列表时不限
        /// </summary>
        private static string ScopeCondition(object departments)
        {
            // Quotes are stripped before FormatIN builds the list, because the ids are spliced
            // into the SQL text rather than passed as parameters. An empty result means no scope
            // is applied.
            string ids = PublicFuction.FormatIN(PublicFuction.CNullToStr(departments).Replace("'", ""));
            if (ids.Length == 0)
                return string.Empty;
            // A user qualifies when their department is one of the listed ones or has one of them
            // in its |-delimited AncestorID path. For example, listing 5 also includes a
            // department whose AncestorID contains |5|.
            return @" And A.DepartmentID IN(Select D.DepartmentID From System_Department D, System_Department M
Where M.DepartmentID IN(" + ids + ") And (D.DepartmentID=M.DepartmentID Or D.AncestorID Like '%|'+Convert(varchar(20),M.DepartmentID)+'|%')) ";
        }

        /// <summary>
        /// 读取员工(按员工编号)，返回记录数
        /// </summary>
        public int findByUser(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            // The Fill result code is ignored. The loaded row stays in the object for fieldByName,
            // and RowsCount is 0 when the employee does not exist.
            Fill(UserSql + " And A.UserID=@UserID", p);
            return RowsCount;
        }

        /// <summary>
        /// 读取部门的用户(UserID, UserName)，where 为附加条件
        /// </summary>
        public ReturnCode findByDepartment(string departmentId, string where)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, departmentId);
            // where is inserted before Order By exactly as given, so it must be empty or start
            // with And.
            return Fill("Select A.UserID,A.UserName,A.Account From System_Users A Where A.DepartmentID=@DepartmentID " + where + " Order By A.OrderID,A.UserID", p);
        }

        /// <summary>
        /// 满足条件的第一个用户的记录号(没有时为空串)
        /// </summary>
        public object getId(string where)
        {
            // where is the whole condition after Where. When nothing matches the method returns an
            // empty string, not null or DBNull.
            DataTable dt = GetTable("Select ID From System_Users Where " + where, null);
            return dt.Rows.Count > 0 ? dt.Rows[0][0] : string.Empty;
        }

        /// <summary>
        /// 修改本人密码并记下修改日期
        /// </summary>
        public void update(string password, string userId, string chargePwdDate)
        {
            ParameterList p = UserParam(userId);
            p.addParameter("@Password", SqlDbType.VarChar, 200, password);
            p.addParameter("@ChargePwdDate", SqlDbType.DateTime, 0, chargePwdDate);
            Exec("Update System_Users Set Password=@Password,ChargePwdDate=@ChargePwdDate Where UserID=@UserID", p);
        }

        /// <summary>
        /// 保存操作员(按员工编号)：基本信息、权限范围、特殊权限，以及所属角色。
        /// 帐号操作模式(@IsPowerArea)只改动操作人可管理的角色。成功时 Code 为 1。
        /// </summary>
        public ReturnCode Update(long userID, string userName, string account, string agentId, string password, string departmentID, string roleID,
            string userStatus, DateTime validityDate, long directSupervisor, string underLings, string departmentsID, string manageDepartmentsID,
            string docDepartmentsID, string classId, string specialFunction, string ip, long opUserId, Hashtable ht)
        {
            ParameterList p = UserParam(userID);
            p.addParameter("@UserName", SqlDbType.NVarChar, 50, userName);
            p.addParameter("@Account", SqlDbType.VarChar, 50, account);
            p.addParameter("@AgentID", SqlDbType.VarChar, 50, agentId);
            p.addParameter("@Password", SqlDbType.VarChar, 200, password);
            p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, departmentID);
            p.addParameter("@UserStatus", SqlDbType.SmallInt, 0, userStatus);
            // DateTime.MinValue and a supervisor of 0 mean no value and are written as NULL.
            p.addParameter("@ValidityDate", SqlDbType.DateTime, 0, validityDate == DateTime.MinValue ? null : (object)validityDate);
            p.addParameter("@DirectSupervisor", SqlDbType.BigInt, 0, directSupervisor == 0 ? null : (object)directSupervisor);
            p.addParameter("@Underlings", SqlDbType.VarChar, 4000, underLings);
            p.addParameter("@DepartmentsID", SqlDbType.VarChar, 4000, departmentsID);
            p.addParameter("@ManageDepartmentsID", SqlDbType.VarChar, 4000, manageDepartmentsID);
            p.addParameter("@DocDepartmentsID", SqlDbType.VarChar, 4000, docDepartmentsID);
            p.addParameter("@SpecialFunction", SqlDbType.VarChar, 500, specialFunction);
            p.addParameter("@OpUserID", SqlDbType.BigInt, 0, opUserId);
            // A single batch updates the user row, then clears the user's roles and inserts the
            // chosen ones again, all sent in one Execute call.
            StringBuilder sql = new StringBuilder(@"Update System_Users Set UserName=@UserName,Account=@Account,AgentID=@AgentID,Password=@Password,
DepartmentID=@DepartmentID,UserStatus=@UserStatus,ValidityDate=@ValidityDate,DirectSupervisor=@DirectSupervisor,Underlings=@Underlings,
DepartmentsID=@DepartmentsID,ManageDepartmentsID=@ManageDepartmentsID,DocDepartmentsID=@DocDepartmentsID,SpecialFunction=@SpecialFunction
Where UserID=@UserID
");
            // Any @IsPowerArea key in ht turns on the restricted mode, whatever its value.
            bool powerArea = ht != null && ht.ContainsKey("@IsPowerArea");
            sql.Append("Delete From System_RoleUser Where UserID=@UserID");
            if (powerArea)
                sql.Append(" And RoleID IN(Select RoleID From System_UserPowerRole Where UserID=@OpUserID)");
            sql.Append("\n");
            int i = 0;
            // Each role id gets its own numbered parameter. If IdList yields 3 and 7, the batch
            // gets @RoleID0=3 and @RoleID1=7, with one insert statement each.
            foreach (long roleId in IdList(roleID))
            {
                p.addParameter("@RoleID" + i, SqlDbType.BigInt, 0, roleId);
                // The Not Exists guard skips a role the user still holds. This happens when an id
                // repeats, or in restricted mode when the role was not deleted above.
                sql.Append("Insert Into System_RoleUser(RoleID,UserID) Select @RoleID" + i + ",@UserID Where Not Exists(Select 1 From System_RoleUser Where RoleID=@RoleID" + i + " And UserID=@UserID)");
                if (powerArea)
                    sql.Append(" And @RoleID" + i + " IN(Select RoleID From System_UserPowerRole Where UserID=@OpUserID)");
                sql.Append("\n");
                i++;
            }
            return DataSource.Execute(sql.ToString(), p);
        }

        /// <summary>
        /// 保存帐号、密码、姓名、身份证号、部门、状态、有效期、下属、第三方系统帐号(按记录号)，成功返回 100
        /// </summary>
        public int update(string account, string password, string userName, string postTitle, string departmentId, string userStatus,
            string validityDate, string underlings, string underlingName, string accountForThirdSystem, string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@Account", SqlDbType.VarChar, 50, account);
            p.addParameter("@Password", SqlDbType.VarChar, 200, password);
            p.addParameter("@UserName", SqlDbType.NVarChar, 50, userName);
            p.addParameter("@PostTitle", SqlDbType.VarChar, 50, postTitle);
            p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, departmentId);
            p.addParameter("@UserStatus", SqlDbType.SmallInt, 0, userStatus);
            p.addParameter("@ValidityDate", SqlDbType.DateTime, 0, validityDate);
            p.addParameter("@Underlings", SqlDbType.VarChar, 4000, underlings);
            p.addParameter("@UnderLingName", SqlDbType.NVarChar, 4000, underlingName);
            p.addParameter("@AccountForThirdSystem", SqlDbType.VarChar, 50, accountForThirdSystem);
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            ReturnCode rc = DataSource.Execute(@"Update System_Users Set Account=@Account,Password=@Password,UserName=@UserName,PostTitle=@PostTitle,
DepartmentID=@DepartmentID,UserStatus=@UserStatus,ValidityDate=@ValidityDate,Underlings=@Underlings,UnderLingName=@UnderLingName,
AccountForThirdSystem=@AccountForThirdSystem Where ID=@ID", p);
            // Any positive Code is mapped to 100; zero and negative codes are returned unchanged.
            return rc.Code > 0 ? 100 : rc.Code;
        }

        /// <summary>
        /// 彻底删除用户(按记录号)及其角色、部门范围、设置；失败时小于 0
        /// </summary>
        public int delete(long id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            // The UserID is looked up from the record ID first, because the dependent tables are
            // keyed by UserID, and the user row is deleted last. For an unknown ID, @UserID stays
            // NULL and the dependent deletes match nothing.
            return DataSource.Execute(@"Declare @UserID bigint
Select @UserID=UserID From System_Users Where ID=@ID
Delete From System_RoleUser Where UserID=@UserID
Delete From System_UserDepartment Where UserID=@UserID
Delete From System_UserSetting Where UserID=@UserID
Delete From System_UserBusinessRight Where UserID=@UserID
Delete From System_UserPostType Where UserID=@UserID
Delete From System_UserPowerRole Where UserID=@UserID
Delete From System_Users Where ID=@ID", p).Code;
        }

        /// <summary>
        /// 把用户加入部门的人员范围(不改变其所在部门)
        /// </summary>
        public ReturnCode AttendDepartment(string userIds, long departmentId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, departmentId);
            StringBuilder sql = new StringBuilder();
            int i = 0;
            foreach (long userId in IdList(userIds))
            {
                p.addParameter("@UserID" + i, SqlDbType.BigInt, 0, userId);
                // Selecting from System_Users means nothing is inserted for an unknown UserID, for
                // a user whose own DepartmentID is already this department, or when the membership
                // row exists, so repeated calls add no duplicates.
                sql.Append("Insert Into System_UserDepartment(UserID,DepartmentID) Select UserID,@DepartmentID From System_Users Where UserID=@UserID" + i
                    + " And DepartmentID<>@DepartmentID And Not Exists(Select 1 From System_UserDepartment Where UserID=@UserID" + i + " And DepartmentID=@DepartmentID)\n");
                i++;
            }
            // i counts the ids that were parsed. With none the batch would be empty, so -1 is
            // returned without calling the database.
            if (i == 0)
                return new ReturnCode(-1, "没有选择人员");
            return DataSource.Execute(sql.ToString(), p);
        }

        /// <summary>
        /// 把用户移出部门的人员范围
        /// </summary>
        public ReturnCode Move(long userId, long departmentId)
        {
            ParameterList p = UserParam(userId);
            p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, departmentId);
            // Only the extra membership row is removed; the user's own DepartmentID is not
            // touched.
            return DataSource.Execute("Delete From System_UserDepartment Where UserID=@UserID And DepartmentID=@DepartmentID", p);
        }

        /// <summary>
        /// 登录密码重置为 123456，下次登录时须修改；成功返回 100
        /// </summary>
        public int emptyPWD(long userId, long opUserId)
        {
            ParameterList p = UserParam(userId);
            // The new password is stored encoded through Util.Encode.
            p.addParameter("@Password", SqlDbType.VarChar, 200, Util.Encode("123456"));
            ReturnCode rc = DataSource.Execute("Update System_Users Set Password=@Password,ChargePwdDate=NULL Where UserID=@UserID", p);
            if (rc.Code < 0)
                return rc.Code;
            // findByUser reloads the user into this object so fieldByName can supply the name for
            // the operation log. The log is written only after the update succeeds, and without a
            // request the address is passed as null.
            findByUser(userId.ToString());
            new SystemOperationLog().add(opUserId.ToString(), "重置员工" + PublicFuction.CNullToStr(fieldByName("UserName")) + "(" + userId + ")的登录密码",
                HttpContext.Current == null ? null : HttpContext.Current.Request.UserHostAddress);
            return 100;
        }

        /// <summary>
        /// 修改员工的若干字段(键为字段名)，成功返回 100
        /// </summary>
        public int upInfo(Hashtable values, string userId)
        {
            ParameterList p = UserParam(userId);
            StringBuilder set = new StringBuilder();
            foreach (DictionaryEntry e in values)
            {
                string field = e.Key.ToString();
                // Column names cannot be sent as parameters, so each key goes through CheckField
                // before it is written into the SET clause.
                CheckField(field);
                set.Append(set.Length == 0 ? "" : ",").Append(field).Append("=@V_").Append(field);
                // Every value is sent as VarChar, and the database converts it to the column's
                // type. For example, {Married:"1", Post:"2"} produces Set
                // Married=@V_Married,Post=@V_Post in Hashtable order.
                p.addParameter("@V_" + field, SqlDbType.VarChar, 0, e.Value);
            }
            // An empty map counts as success and runs no query.
            if (set.Length == 0)
                return 100;
            // A Code above 0 becomes 100 and anything else becomes -1, so the database's own code
            // is not passed on.
            return DataSource.Execute("Update System_Users Set " + set + " Where UserID=@UserID", p).Code > 0 ? 100 : -1;
        }

        /// <summary>
        /// 操作员列表：键 @DepartmentID(含下级部门及加入该部门范围的人员)、@UserName、@Account、@UserStatus、@RoleID，
        /// 分页 @PageSize、@Page(从 0 起)。结果含 RowIndex、RoleName、StatusName、IsOtherDepartment、ObteLix_Count(总数)
        /// </summary>
        public DataTable QueryOperator(Hashtable ht)
        {
            ParameterList p = new ParameterList();
            StringBuilder where = new StringBuilder();
            string departmentId = Value(ht, "@DepartmentID");
            // -99 is handled like an empty department: the parameter is sent empty and no
            // department filter is added.
            p.addParameter("@DepartmentID", SqlDbType.BigInt, 0, departmentId == "-99" ? "" : departmentId);
            if (departmentId.Length > 0 && departmentId != "-99")
                where.Append(@" And (B.DepartmentID=@DepartmentID Or B.AncestorID Like '%|'+Convert(varchar(20),@DepartmentID)+'|%'
 Or A.UserID IN(Select UserID From System_UserDepartment Where DepartmentID=@DepartmentID))");
            if (Value(ht, "@UserName").Length > 0)
            {
                // This is a contains match on UserName or PYName. The % wildcards are added here,
                // so a % in the input also acts as a wildcard.
                p.addParameter("@UserName", SqlDbType.NVarChar, 0, "%" + Value(ht, "@UserName") + "%");
                where.Append(" And (A.UserName Like @UserName Or A.PYName Like @UserName)");
            }
            if (Value(ht, "@Account").Length > 0)
            {
                p.addParameter("@Account", SqlDbType.VarChar, 0, "%" + Value(ht, "@Account") + "%");
                where.Append(" And A.Account Like @Account");
            }
            if (Value(ht, "@UserStatus").Length > 0)
            {
                p.addParameter("@UserStatus", SqlDbType.SmallInt, 0, Value(ht, "@UserStatus"));
                where.Append(" And A.UserStatus=@UserStatus");
            }
            if (Value(ht, "@RoleID").Length > 0)
            {
                p.addParameter("@RoleID", SqlDbType.BigInt, 0, Value(ht, "@RoleID"));
                where.Append(" And A.UserID IN(Select UserID From System_RoleUser Where RoleID=@RoleID)");
            }
            // The whole filtered list is read and paged in memory below. When a department filter
            // is applied, IsOtherDepartment is 1 only for users outside the department tree, which
            // can match only through System_UserDepartment.
            DataTable all = GetTable(@"Select A.ID,A.UserID,A.UserName,A.Account,A.DepartmentID,B.AncestorName,A.UserStatus,A.IsDifficulty,S.ParamValueName As StatusName,
Case When @DepartmentID Is Not Null And IsNull(B.DepartmentID,0)<>@DepartmentID And IsNull(B.AncestorID,'') Not Like '%|'+Convert(varchar(20),@DepartmentID)+'|%' Then 1 Else 0 End As IsOtherDepartment
From System_Users A Left Join System_Department B On A.DepartmentID=B.DepartmentID
Left Join System_ParamValue S On S.ParamTypeID=12 And S.ParamValue=Convert(varchar(10),A.UserStatus)
Where 1=1 " + where + " Order By A.OrderID,A.UserID", p);

            // Page size is at least 1 and the page at least 0. Page 2 with size 20 covers rows 40
            // to 59, shown with RowIndex 41 to 60; a page past the end yields an empty table.
            int pageSize = Math.Max(1, PublicFuction.CNullToInt(ht["@PageSize"]));
            int page = Math.Max(0, PublicFuction.CNullToInt(ht["@Page"]));
            // Clone copies the columns but no rows, so the extra columns can be added before the
            // page's rows are copied in.
            DataTable dt = all.Clone();
            dt.Columns.Add("RowIndex", typeof(int));
            dt.Columns.Add("RoleName", typeof(string));
            dt.Columns.Add("ObteLix_Count", typeof(int));
            List<string> ids = new List<string>();
            for (int r = page * pageSize; r < all.Rows.Count && r < (page + 1) * pageSize; r++)
            {
                DataRow row = dt.Rows.Add(all.Rows[r].ItemArray);
                row["RowIndex"] = r + 1;
                // Every row carries the same total, counted before paging.
                row["ObteLix_Count"] = all.Rows.Count;
                ids.Add(row["UserID"].ToString());
            }
            if (ids.Count > 0)
            {
                // Role names are fetched only for the users on this page. The ids are UserID
                // values read from the database and are joined into the IN list as text.
                DataTable roles = GetTable(@"Select U.UserID,R.RoleName From System_RoleUser U Inner Join System_Roles R On U.RoleID=R.RoleID
Where U.UserID IN(" + string.Join(",", ids) + ") Order By R.OrderID,R.RoleID", null);
                foreach (DataRow row in dt.Rows)
                {
                    List<string> names = new List<string>();
                    // DataTable.Select filters the role rows in memory. Names keep the query's
                    // OrderID, RoleID order and are joined with commas; a user without roles gets
                    // an empty string.
                    foreach (DataRow role in roles.Select("UserID=" + row["UserID"]))
                        names.Add(role["RoleName"].ToString());
                    row["RoleName"] = string.Join(",", names.ToArray());
                }
            }
            return dt;
        }

        /// <summary>
        /// 当前用户最近选择过的人员(最近的在前)：UserID、Account、UserName、DepartmentID、DepartmentName、AncestorName
        /// </summary>
        public DataTable QueryChoiceHistory()
        {
            // The inner join drops history rows whose chosen user no longer exists; ID breaks ties
            // between entries with the same ChoiceDate.
            return GetTable(@"Select A.UserID,A.Account,A.UserName,A.DepartmentID,B.DepartmentName,B.AncestorName
From System_UserChoiceHistory H Inner Join System_Users A On H.ChoiceUserID=A.UserID
Left Join System_Department B On A.DepartmentID=B.DepartmentID
Where H.UserID=@UserID Order By H.ChoiceDate Desc,H.ID Desc", UserParam(UserID));
        }

        /// <summary>
        /// 记下当前用户这次选择的人员：@Accounts 为帐号的 IN 列表('a','b')
        /// </summary>
        public ReturnCode ChoiceHistory(Hashtable ht)
        {
            ParameterList p = UserParam(UserID);
            List<string> names = new List<string>();
            // The quoted IN list is unpacked into parameters: 'a','b''c' becomes @A0=a and
            // @A1=b'c.
            foreach (string s in Value(ht, "@Accounts").Split(','))
            {
                string v = s.Trim();
                // Outer quotes are removed only when both are present, and doubled quotes are then
                // undone. An unquoted entry is kept as it is, and empty entries are skipped.
                if (v.Length > 1 && v.StartsWith("'") && v.EndsWith("'"))
                    v = v.Substring(1, v.Length - 2).Replace("''", "'");
                if (v.Length == 0)
                    continue;
                names.Add("@A" + names.Count);
                p.addParameter(names[names.Count - 1], SqlDbType.VarChar, 50, v);
            }
            if (names.Count == 0)
                return new ReturnCode(-1, "没有选择人员");
            string users = "Select UserID From System_Users Where Account IN(" + string.Join(",", names.ToArray()) + ")";
            // Deleting the chosen users' old entries before inserting them with GetDate() moves
            // them to the top of QueryChoiceHistory instead of duplicating them. Accounts that
            // match no user add nothing.
            return DataSource.Execute("Delete From System_UserChoiceHistory Where UserID=@UserID And ChoiceUserID IN(" + users + @")
Insert Into System_UserChoiceHistory(UserID,ChoiceUserID,ChoiceDate) Select @UserID,UserID,GetDate() From (" + users + ") U", p);
        }

        private static string Value(Hashtable ht, string key)
        {
            // Values are trimmed, so in QueryOperator a key holding only spaces counts as absent.
            return PublicFuction.CNullToStr(ht[key]).Trim();
        }

        private static ParameterList UserParam(object userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            return p;
        }
    }
}
