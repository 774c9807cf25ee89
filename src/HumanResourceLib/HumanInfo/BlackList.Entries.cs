/*
 * Manages a blacklist made of two sources: former employees flagged through
 * System_Users.IsBlackList, and outside people stored as rows of HR_BlackList. QueryForBlack
 * merges both into one list. SetBlack switches the employee flag, and Add, Edit and DelNew
 * maintain the outside rows. For Add and Edit, Fields narrows the page data to the three table
 * columns before FieldSql builds the SQL. Writes report 100 on success.
 */
using System;
using System.Collections;
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 黑名单：列入黑名单的离职员工(System_Users.IsBlackList)与外部人员(HR_BlackList)
    /// </summary>
    public partial class BlackList
    {

        /// <summary>
        /// 黑名单列表：离职员工(section)与外部人员(sectionNew)，两者再按 sectionIsInner 过滤；条件的别名为 A；员工在前
        /// </summary>
        public DataTable QueryForBlack(string section, string sectionNew, string sectionIsInner)
        {
            // Only employees with IsDifficulty=3 are listed. The dimission reason comes from the
            // employee's latest HR_ChangeDetail row of TypeID 4. sectionIsInner is appended to
            // both halves, so it must fit both column sets under alias A.
            return GetTable(@"Select * From (Select * From (
Select U.UserID As UserID, U.UserID As ID, U.UserName As UserName, U.PostTitle As PostTitle, U.IsDifficulty As IsDifficulty, 0 As isInnerUser, IsNull(U.IsBlackList,0) As IsblackList,
 D.DepartmentName As DepartmentName, D.AncestorName As AncestorName, U.WorkDate As WorkDate, B.ParamValueName As BusinessName, U.Children As Children, F.ParamValueName As fireTypeName,
 C.DimissionReason As DimissionReason, U.Remark As Remark
From System_Users U
 Left Join System_Department D On D.DepartmentID=U.DepartmentID
 Left Join System_ParamValue B On B.ParamTypeID=10400501 And B.ParamValue=Convert(varchar(20),U.Business)
 Left Join HR_ChangeDetail C On C.ID=(Select Max(X.ID) From HR_ChangeDetail X Where X.UserID=U.UserID And X.TypeID=4)
 Left Join System_ParamValue F On F.ParamTypeID=22 And F.ParamValue=Convert(varchar(20),C.isCancleWorkNo)
Where U.IsDifficulty=3) A Where 1=1 " + section + sectionIsInner + @"
Union All
Select * From (
Select Convert(bigint,0) As UserID, L.ID, L.userName As UserName, L.postTitle As PostTitle, 3 As IsDifficulty, 1 As isInnerUser, 1 As IsblackList,
 Convert(varchar(100),'') As DepartmentName, Convert(varchar(1000),'') As AncestorName, Convert(datetime,Null) As WorkDate, Convert(varchar(200),'') As BusinessName,
 Convert(datetime,Null) As Children, Convert(varchar(200),'') As fireTypeName, Convert(varchar(1000),'') As DimissionReason, L.remark As Remark
From HR_BlackList L) A Where 1=1 " + sectionNew + sectionIsInner + ") T Order By T.isInnerUser, T.ID", null);
        }

        /// <summary>
        /// 员工(编号逗号分隔)列入黑名单
        /// </summary>
        public ReturnCode AddBlackList(string userIds)
        {
            return SetBlack(userIds, 1);
        }

        /// <summary>
        /// 员工(编号逗号分隔)移出黑名单
        /// </summary>
        public ReturnCode DelBlackList(string userIds)
        {
            return SetBlack(userIds, 0);
        }

        private static ReturnCode SetBlack(string userIds, int flag)
        {
            // An empty result from IdString rejects the call before any update runs.
            string ids = IdString(userIds);
            if (ids.Length == 0)
                return new ReturnCode(-1, "未知的员工编号！");
            ParameterList p = new ParameterList();
            p.addParameter("@IsBlackList", SqlDbType.Int, 0, flag);
            ReturnCode rc = DataSource.Execute("Update System_Users Set IsBlackList=@IsBlackList Where UserID In (" + ids + ")", p);
            // Success is reported as 100, and a failure passes through the data layer's code and
            // message.
            return new ReturnCode(rc.Code >= 0 ? 100 : rc.Code, rc.Code >= 0 ? "操作成功！" : rc.Summary);
        }

        /// <summary>
        /// 删除外部人员黑名单记录
        /// </summary>
        public ReturnCode DelNew(long id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            ReturnCode rc = DataSource.Execute("Delete From HR_BlackList Where ID=@ID", p);
            return new ReturnCode(rc.Code >= 0 ? 100 : rc.Code, rc.Code >= 0 ? "删除成功！" : rc.Summary);
        }

        /// <summary>
        /// 新增外部人员(姓名、身份证号、备注)，返回新编号
        /// </summary>
        public ReturnCode Add(Hashtable ht, Hashtable histories)
        {
            ParameterList p = new ParameterList();
            // The insert and SCOPE_IDENTITY run in one batch, so the returned ID belongs to this
            // insert.
            DataTable dt = GetTable("Insert Into HR_BlackList" + FieldSql(Fields(ht), p, true) + " Select SCOPE_IDENTITY() As ID", p);
            long id = dt.Rows.Count > 0 ? PublicFuction.CNullToInt64(dt.Rows[0][0]) : 0;
            // The new ID is returned as the code, cast to int. A missing ID gives -100.
            return new ReturnCode(id > 0 ? (int)id : -100, id > 0 ? "保存成功！" : "保存失败！");
        }

        /// <summary>
        /// 修改外部人员 id
        /// </summary>
        public ReturnCode Edit(Hashtable ht, Hashtable histories, long id)
        {
            ParameterList p = new ParameterList();
            // With false, FieldSql builds a SET list, and @ID is added after it to the same
            // parameter list.
            string set = FieldSql(Fields(ht), p, false);
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            ReturnCode rc = DataSource.Execute("Update HR_BlackList Set " + set + " Where ID=@ID", p);
            return new ReturnCode(rc.Code >= 0 ? 100 : rc.Code, rc.Code >= 0 ? "保存成功！" : rc.Summary);
        }

        /// <summary>
        /// 页面数据中黑名单表的字段
        /// </summary>
        private static Hashtable Fields(Hashtable ht)
        {
            Hashtable h = new Hashtable();
            // Only userName, postTitle and remark are copied, and only when the page sent them.
            // Other keys never reach the SQL.
            foreach (string f in new string[] { "userName", "postTitle", "remark" })
                if (ht.ContainsKey(f))
                    h[f] = ht[f];
            return h;
        }
    }
}
