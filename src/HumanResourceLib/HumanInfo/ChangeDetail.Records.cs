/*
 * Stores and reads staff change records in HR_ChangeDetail, such as resignations, resignation
 * requests, reinstatements, confirmations and transfers. The typed add and update methods both get
 * their parameters from DetailParams, which turns empty strings into NULL and turns an unchosen
 * "new" field into NULL. On insert, NULL is stored; on update, IsNull keeps the current column
 * value. The Hashtable overloads build their Set clause through FieldSql instead. Queries append
 * the caller's condition to DetailSql or to a Top 1 select ordered by ID Desc, so "last" always
 * means the highest ID.
 */
using System;
using System.Collections;
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 变动记录：离职、离职申请、复职、转正与调动的记录、查询与撤消
    /// </summary>
    public partial class ChangeDetail
    {
        /// <summary>
        /// 变动记录及员工、部门、岗位、职务、薪资级别、类型的名称(A 为变动记录，B 为员工)
        /// </summary>
        private const string DetailSql = @"Select A.*, Convert(varchar(10),A.ForceDate,120) As ForceDateTime, B.UserName, B.CertificateName As WorkNo,
 ND.DepartmentName As NowDepartmentName, WD.DepartmentName As NewDepartmentName,
 NP.ParamValueName As NowPostName, WP.ParamValueName As NewPostName,
 NB.ParamValueName As NowBusinessName, WB.ParamValueName As NewBusinessName,
 NS.ParamValueName As NowSalaryLevelName, WS.ParamValueName As NewSalaryLevelName,
 T.ParamValueName As TypeName, K.ParamValueName As ChangeKindName, O.UserName As OperatorUserName
From HR_ChangeDetail A Inner Join System_Users B On A.UserID=B.UserID
 Left Join System_Department ND On ND.DepartmentID=A.NowDep
 Left Join System_Department WD On WD.DepartmentID=A.NewDep
 Left Join System_ParamValue NP On NP.ParamTypeID=30 And NP.ParamValue=Convert(varchar(20),A.NowPost)
 Left Join System_ParamValue WP On WP.ParamTypeID=30 And WP.ParamValue=Convert(varchar(20),A.NewPost)
 Left Join System_ParamValue NB On NB.ParamTypeID=10400501 And NB.ParamValue=Convert(varchar(20),A.NowBusiness)
 Left Join System_ParamValue WB On WB.ParamTypeID=10400501 And WB.ParamValue=Convert(varchar(20),A.NewBusiness)
 Left Join System_ParamValue NS On NS.ParamTypeID=27 And NS.ParamValue=Convert(varchar(20),A.NowSalaryLevel)
 Left Join System_ParamValue WS On WS.ParamTypeID=27 And WS.ParamValue=Convert(varchar(20),A.NewSalaryLevel)
 Left Join System_ParamValue T On T.ParamTypeID=10400507 And T.ParamValue=Convert(varchar(20),A.TypeID)
 Left Join System_ParamValue K On K.ParamTypeID=10400514 And K.ParamValue=Convert(varchar(20),A.ChangeKindID)
 Left Join System_Users O On O.UserID=A.OperatorUser
Where 1=1 ";

        /// <summary>
        /// 新增变动记录(离职、离职申请、复职)，成功返回 100
        /// </summary>
        public int add(string typeId, string title, string userId, string nowDep, string nowPost, string nowBusiness, string nowSalaryLevel,
            string newDep, string newPost, string newBusiness, string newSalaryLevel, string summary, string userStatus, string isCancleWorkNo,
            string certificateName, string forceDate, string salaryEndDate, string otherInfo, string operatorUser, string dimissionReasonId, string dimissionReason)
        {
            // Empty optional values reach the insert as NULL, and a "0" in any of the four new-*
            // fields also becomes NULL, so an unchosen target department is stored as NULL rather
            // than 0.
            ParameterList p = DetailParams(typeId, title, userId, nowDep, nowPost, nowBusiness, nowSalaryLevel, newDep, newPost, newBusiness, newSalaryLevel,
                summary, userStatus, isCancleWorkNo, certificateName, forceDate, salaryEndDate, otherInfo, operatorUser, dimissionReasonId, dimissionReason);
            // @UserStatus fills both UserStatus and isDifficulty. IsRun is 1 only when the
            // effective date is already reached. A NULL @ForceDate makes the comparison unknown,
            // so IsRun is 0.
            ReturnCode rc = DataSource.Execute(@"Insert Into HR_ChangeDetail(TypeID,Title,UserID,NowDep,NowPost,NowBusiness,NowSalaryLevel,NewDep,NewPost,NewBusiness,NewSalaryLevel,
Summary,UserStatus,isDifficulty,isCancleWorkNo,certificateName,ForceDate,SalaryEndDate,OtherInfo,OperatorUser,OperatorDate,DimissionReasonID,DimissionReason,IsRun)
Values (@TypeID,@Title,@UserID,@NowDep,@NowPost,@NowBusiness,@NowSalaryLevel,@NewDep,@NewPost,@NewBusiness,@NewSalaryLevel,
@Summary,@UserStatus,@UserStatus,@isCancleWorkNo,@certificateName,@ForceDate,@SalaryEndDate,@OtherInfo,@OperatorUser,GetDate(),@DimissionReasonID,@DimissionReason,
Case When @ForceDate<=GetDate() Then 1 Else 0 End)", p);
            // Any Code above zero becomes 100. Zero or a negative Code is returned unchanged, so 0
            // from this insert is not reported as success.
            return rc.Code > 0 ? 100 : rc.Code;
        }

        /// <summary>
        /// 修改变动记录 id；为 null 的项不改，成功返回 100
        /// </summary>
        public int update(string typeId, string title, string userId, string nowDep, string nowPost, string nowBusiness, string nowSalaryLevel,
            string newDep, string newPost, string newBusiness, string newSalaryLevel, string summary, string userStatus, string isCancleWorkNo,
            string certificateName, string forceDate, string salaryEndDate, string otherInfo, string operatorUser, string id, string dimissionReasonId, string dimissionReason)
        {
            // Every argument passed as null, or as an empty string for the Value-mapped fields,
            // reaches the statement as NULL. IsNull then leaves that column untouched. Text fields
            // such as title and summary are not mapped, so "" overwrites the stored text.
            ParameterList p = DetailParams(typeId, title, userId, nowDep, nowPost, nowBusiness, nowSalaryLevel, newDep, newPost, newBusiness, newSalaryLevel,
                summary, userStatus, isCancleWorkNo, certificateName, forceDate, salaryEndDate, otherInfo, operatorUser, dimissionReasonId, dimissionReason);
            // @ID is added after the shared parameters because DetailParams knows nothing about
            // the row key.
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            // OperatorDate is always reset to now, even when no other column changes. IsRun is not
            // recalculated here, so a changed ForceDate leaves IsRun as it was.
            ReturnCode rc = DataSource.Execute(@"Update HR_ChangeDetail Set TypeID=IsNull(@TypeID,TypeID),Title=IsNull(@Title,Title),UserID=IsNull(@UserID,UserID),
NowDep=IsNull(@NowDep,NowDep),NowPost=IsNull(@NowPost,NowPost),NowBusiness=IsNull(@NowBusiness,NowBusiness),NowSalaryLevel=IsNull(@NowSalaryLevel,NowSalaryLevel),
NewDep=IsNull(@NewDep,NewDep),NewPost=IsNull(@NewPost,NewPost),NewBusiness=IsNull(@NewBusiness,NewBusiness),NewSalaryLevel=IsNull(@NewSalaryLevel,NewSalaryLevel),
Summary=IsNull(@Summary,Summary),UserStatus=IsNull(@UserStatus,UserStatus),isCancleWorkNo=IsNull(@isCancleWorkNo,isCancleWorkNo),
certificateName=IsNull(@certificateName,certificateName),ForceDate=IsNull(@ForceDate,ForceDate),SalaryEndDate=IsNull(@SalaryEndDate,SalaryEndDate),
OtherInfo=IsNull(@OtherInfo,OtherInfo),OperatorUser=IsNull(@OperatorUser,OperatorUser),OperatorDate=GetDate(),
DimissionReasonID=IsNull(@DimissionReasonID,DimissionReasonID),DimissionReason=IsNull(@DimissionReason,DimissionReason) Where ID=@ID", p);
            // Unlike add, a Code of 0 (for example, no row with that ID) still maps to 100.
            return rc.Code >= 0 ? 100 : rc.Code;
        }

        /// <summary>
        /// 修改转正记录 id(转正日期、备注、是否签合同)；为 null 的项不改，成功返回 100
        /// </summary>
        public int update(string typeId, string title, string userId, string newSalaryLevel, string salaryEndDate, string forceDate, string summary,
            string userStatus, string changeKindId, string isCancleWorkNo, string operatorUser, string id)
        {
            // The department, post, business, current salary level, certificate, other-info and
            // dimission fields are passed as null, so the full update keeps their stored values.
            // changeKindId is accepted but not forwarded.
            return update(typeId, title, userId, null, null, null, null, null, null, null, newSalaryLevel, summary, userStatus, isCancleWorkNo,
                null, forceDate, salaryEndDate, null, operatorUser, id, null, null);
        }

        /// <summary>
        /// Builds the parameter set shared by the insert and the full update. Ids, numbers and
        /// dates go through Value or NotChosen. Free-text fields are passed as given.
        /// </summary>
        private static ParameterList DetailParams(string typeId, string title, string userId, string nowDep, string nowPost, string nowBusiness, string nowSalaryLevel,
            string newDep, string newPost, string newBusiness, string newSalaryLevel, string summary, string userStatus, string isCancleWorkNo,
            string certificateName, string forceDate, string salaryEndDate, string otherInfo, string operatorUser, string dimissionReasonId, string dimissionReason)
        {
            // Sizes follow the column lengths used by the statements: 200 for Title, 1000 for
            // Summary, OtherInfo and DimissionReason, and 50 for certificateName.
            ParameterList p = new ParameterList();
            p.addParameter("@TypeID", SqlDbType.Int, 0, Value(typeId));
            p.addParameter("@Title", SqlDbType.NVarChar, 200, title);
            p.addParameter("@UserID", SqlDbType.BigInt, 0, Value(userId));
            p.addParameter("@NowDep", SqlDbType.BigInt, 0, Value(nowDep));
            p.addParameter("@NowPost", SqlDbType.BigInt, 0, Value(nowPost));
            p.addParameter("@NowBusiness", SqlDbType.BigInt, 0, Value(nowBusiness));
            p.addParameter("@NowSalaryLevel", SqlDbType.Int, 0, Value(nowSalaryLevel));
            // NotChosen is used only for the target values. A current-value argument of "0" is
            // kept as 0, while the same "0" for a new value becomes NULL.
            p.addParameter("@NewDep", SqlDbType.BigInt, 0, NotChosen(newDep));
            p.addParameter("@NewPost", SqlDbType.BigInt, 0, NotChosen(newPost));
            p.addParameter("@NewBusiness", SqlDbType.BigInt, 0, NotChosen(newBusiness));
            p.addParameter("@NewSalaryLevel", SqlDbType.Int, 0, NotChosen(newSalaryLevel));
            p.addParameter("@Summary", SqlDbType.NVarChar, 1000, summary);
            p.addParameter("@UserStatus", SqlDbType.Int, 0, Value(userStatus));
            p.addParameter("@isCancleWorkNo", SqlDbType.Int, 0, Value(isCancleWorkNo));
            p.addParameter("@certificateName", SqlDbType.NVarChar, 50, certificateName);
            p.addParameter("@ForceDate", SqlDbType.DateTime, 0, Value(forceDate));
            p.addParameter("@SalaryEndDate", SqlDbType.DateTime, 0, Value(salaryEndDate));
            p.addParameter("@OtherInfo", SqlDbType.NVarChar, 1000, otherInfo);
            p.addParameter("@OperatorUser", SqlDbType.BigInt, 0, Value(operatorUser));
            p.addParameter("@DimissionReasonID", SqlDbType.Int, 0, Value(dimissionReasonId));
            p.addParameter("@DimissionReason", SqlDbType.NVarChar, 1000, dimissionReason);
            return p;
        }

        /// <summary>
        /// 空串为 NULL
        /// </summary>
        private static string Value(string s)
        {
            // Both null and "" give null, so the parameter carries NULL instead of an empty string
            // that could not convert to a number or date.
            return string.IsNullOrEmpty(s) ? null : s;
        }

        /// <summary>
        /// 新部门、岗位、职务、薪资级别未选("0" 或空)时为 NULL
        /// </summary>
        private static string NotChosen(string s)
        {
            // Example: "0" gives null, "" gives null, and "15" gives "15". Any other text passes
            // through unchanged.
            return string.IsNullOrEmpty(s) || s == "0" ? null : s;
        }

        /// <summary>
        /// 按哈希表(字段=值)修改变动记录 id，成功返回 100
        /// </summary>
        public int Update(Hashtable ht, string id)
        {
            // FieldSql builds the "column=@param" list from the table entries and adds their
            // parameters to p. @ID is added afterwards for the Where clause.
            ParameterList p = new ParameterList();
            string set = FieldSql(ht, p, false);
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            ReturnCode rc = DataSource.Execute("Update HR_ChangeDetail Set " + set + " Where ID=@ID", p);
            // A Code of 0 also maps to 100, so a missing ID is not reported as failure.
            return rc.Code >= 0 ? 100 : rc.Code;
        }

        /// <summary>
        /// 按哈希表修改变动记录 id；id 为 0 时修改员工 userId 的最后一条变动记录
        /// </summary>
        public int Edit(Hashtable ht, long id, long userId)
        {
            // A zero or negative id means "the newest record of this user". The lookup has no type
            // filter, so any record type can be the one edited.
            if (id <= 0)
            {
                // Returns at most one row, the one with the highest ID for userId.
                DataTable dt = LastChargeDetail(userId.ToString());
                // With no record for the user, nothing is updated and -100 is returned.
                if (dt.Rows.Count == 0)
                    return -100;
                // The found ID replaces id, and the update then goes through the same path as an
                // explicit id.
                id = PublicFuction.CNullToInt64(dt.Rows[0]["ID"]);
            }
            return Update(ht, id.ToString());
        }

        /// <summary>
        /// 变动记录及名称，condition 以 " And ..." 开头
        /// </summary>
        public DataTable AdvQuery(string condition)
        {
            // The condition is pasted right after "Where 1=1", so it must start with " And". Rows
            // come back in ID order.
            return GetTable(DetailSql + condition + " Order By A.ID", null);
        }

        /// <summary>
        /// 员工 userId 的全部变动记录，先早后晚
        /// </summary>
        public DataTable find(string userId)
        {
            ParameterList p = new ParameterList();
            // Surrounding spaces and single quotes are stripped first, so "'123'" and " 123 " both
            // give 123. A null userId is treated as an empty string.
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64((userId ?? "").Trim().Trim('\'')));
            return GetTable(DetailSql + " And A.UserID=@UserID Order By A.ID", p);
        }

        /// <summary>
        /// 离职与离职申请记录，condition 为条件(b 为员工)
        /// </summary>
        public DataTable query(string condition)
        {
            // Only type 4 and 6 records are returned. The condition follows an " And " that is
            // already written, so it must not start with And itself.
            return GetTable(DetailSql + " And A.TypeID In (4,6) And " + condition + " Order By A.ID", null);
        }

        /// <summary>
        /// 员工最后一条变动记录(可限定类型)，只一行
        /// </summary>
        public DataTable LastChargeDetail(string userId)
        {
            // Without a type, the newest record of any type is returned.
            return LastChargeDetail(userId, null);
        }

        /// <summary>
        /// Returns a table with at most one row: the user's highest-ID record, limited to typeId
        /// when one is given. WorkNo is an alias of certificateName, matching the column name
        /// DetailSql exposes.
        /// </summary>
        public DataTable LastChargeDetail(string userId, string typeId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(userId));
            // @TypeID is added only when the filter text below also adds the matching "And
            // TypeID=@TypeID", so the parameter and the SQL stay in step.
            if (!string.IsNullOrEmpty(typeId))
                p.addParameter("@TypeID", SqlDbType.Int, 0, typeId);
            return GetTable("Select Top 1 *, certificateName As WorkNo From HR_ChangeDetail Where UserID=@UserID" + (string.IsNullOrEmpty(typeId) ? "" : " And TypeID=@TypeID") + " Order By ID Desc", p);
        }

        /// <summary>
        /// 满足条件的最后一条变动记录，condition 以 " And A...." 开头
        /// </summary>
        public DataTable QueryLastDetail(string condition)
        {
            // Only HR_ChangeDetail columns are returned, without the name joins of DetailSql. The
            // condition must start with " And " and use alias A.
            return GetTable("Select Top 1 A.* From HR_ChangeDetail A Where 1=1 " + condition + " Order By A.ID Desc", null);
        }

        /// <summary>
        /// 读取员工最后一条离职记录
        /// </summary>
        public ReturnCode findLastFire(string userId)
        {
            // Type 4 is the same value query selects together with 6.
            return FillLast(userId, 4);
        }

        /// <summary>
        /// 读取员工最后一条离职申请记录
        /// </summary>
        public ReturnCode findLastFireApp(string userId)
        {
            return FillLast(userId, 6);
        }

        /// <summary>
        /// Loads the user's highest-ID record of typeId through Fill, and returns whatever
        /// ReturnCode Fill reports.
        /// </summary>
        private ReturnCode FillLast(string userId, int typeId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(userId));
            p.addParameter("@TypeID", SqlDbType.Int, 0, typeId);
            return Fill("Select Top 1 * From HR_ChangeDetail Where UserID=@UserID And TypeID=@TypeID Order By ID Desc", p);
        }

        /// <summary>
        /// 删除变动记录
        /// </summary>
        public int delete(long id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            // Only the single row with this ID is removed. As in update, a Code of 0 still gives
            // 100.
            ReturnCode rc = DataSource.Execute("Delete From HR_ChangeDetail Where ID=@ID", p);
            return rc.Code >= 0 ? 100 : rc.Code;
        }
    }
}
