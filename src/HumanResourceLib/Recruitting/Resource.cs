/*
 * Serves items published through the information center: the admin list, the home page, searches,
 * scrolling notices and single reads. It also adds, edits and deletes items, saving each item's
 * reading scope through RelateUser. Reader queries combine Published, the fixed
 * release-and-validity filter, with Readable, which limits rows to what the current user may see.
 * Reading scope and read logs are keyed by ResourceID, while edits and single reads use the ID
 * record number.
 */
using System.Collections;
using System.Data;
using AdministrationLib.Document;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace HumanResourceLib.Recruitting
{
    /// <summary>
    /// 信息中心发布的信息(WEB_Resource)：ID 为记录号，ResourceID 为信息编号(阅读范围与阅读记录按它)，TypeID 1 信息、2 会议、3 公文
    /// (后两者 FromBy 为其编号)，State 为发布范围(1 暂不发布，2 内部发布，3 外部发布)，自 StartDate 起 LimitDay 天内有效(0 为不限)。
    /// 阅读的查询只含当前用户在阅读范围内(或由其发布)的信息
    /// </summary>
    public class Resource : BusinessBase
    {
        /// <summary>
        /// 已发布且在有效期内
        /// </summary>
        private const string Published = " And A.State In (2,3) And DateDiff(dd,A.StartDate,GetDate())>=0 And (IsNull(A.LimitDay,0)<=0 Or DateDiff(dd,A.StartDate,GetDate())<A.LimitDay)";

        public Resource()
            : base("WEB_Resource", "ID", "ResourceID")
        {
        }

        /// <summary>
        /// 当前用户可读
        /// </summary>
        private static string Readable(ParameterList p)
        {
            // The returned fragment needs this @UserID, so the list must be the one the query runs
            // with. Each caller makes its own list, so the name is added only once.
            p.addParameter("@UserID", SqlDbType.BigInt, 0, SystemUsers.UserID);
            return " And (A.CreateBy=@UserID Or " + RelateUser.Audience("'WEB_Resource'", "A.ResourceID", "@UserID") + ")";
        }

        /// <summary>
        /// 发布管理的列表(A 为信息，B 为栏目，条件以 " And ..." 开头)：TypeName 栏目名，fStartData 生效日期，Status 发布范围
        /// </summary>
        public ReturnCode find(string condition)
        {
            // Any State other than 2 or 3, NULL included, shows as 暂不发布. Pinned items come first,
            // then newer publish dates, then higher IDs.
            return Fill(@"Select A.ID,A.ResourceID,A.TypeID,A.KindID,B.KindName As TypeName,A.Title,A.FromBy,A.CreateBy,A.TopPoint,A.StartDate As fStartData,
Case A.State When 2 Then '内部发布' When 3 Then '外部发布' Else '暂不发布' End As Status
From WEB_Resource A Left Join WEB_ResourceKind B On B.KindID=A.KindID Where 1=1 " + condition + " Order By A.TopPoint Desc,A.PublicDate Desc,A.ID Desc", null);
        }

        /// <summary>
        /// 启用的栏目，按编号(同一一级栏目的相邻)
        /// </summary>
        public DataTable queryKind()
        {
            return GetTable("Select KindID,KindName From WEB_ResourceKind Where Status=1 Order By KindID", null);
        }

        /// <summary>
        /// 首页：各栏目已发布的最新 8 条(置顶的在前)
        /// </summary>
        public DataTable queryIndex()
        {
            ParameterList p = new ParameterList();
            // Published keeps items whose StartDate is today or earlier. When LimitDay is
            // positive, the item must also be fewer than LimitDay days old, so LimitDay 3 shows an
            // item on its start day and the next two. Row numbers restart for each KindID and
            // count only published, readable rows, so each kind gives at most 8 visible items.
            return GetTable(@"Select * From (Select A.ID,A.ResourceID,A.KindID,A.TypeID As TypeId,A.Title,A.FromBy,A.PublicDate,A.TopPoint,
ROW_NUMBER() Over(Partition By A.KindID Order By A.TopPoint Desc,A.PublicDate Desc,A.ID Desc) As RowNo
From WEB_Resource A Where 1=1" + Published + Readable(p) + ") T Where RowNo<=8 Order By KindID,TopPoint Desc,PublicDate Desc,ID Desc", p);
        }

        /// <summary>
        /// 信息查询(A 为信息，条件以 " And ..." 开头)
        /// </summary>
        public DataTable query(string where)
        {
            ParameterList p = new ParameterList();
            return GetTable(@"Select A.ID,A.ResourceID,A.TypeID,A.KindID,B.KindName,A.Title,A.FromBy,A.PublicDate,A.StartDate,A.TopPoint,A.IsBoldRed
From WEB_Resource A Left Join WEB_ResourceKind B On B.KindID=A.KindID Where 1=1" + Readable(p) + where + " Order By A.TopPoint Desc,A.PublicDate Desc,A.ID Desc", p);
        }

        /// <summary>
        /// 一条信息(按记录号)及发布人 CreateUserName
        /// </summary>
        public DataTable getResource(long id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            // An item outside the user's scope and not created by them gives an empty table, just
            // as a missing ID does.
            return GetTable("Select A.*,U.UserName As CreateUserName From WEB_Resource A Left Join System_Users U On U.UserID=A.CreateBy Where A.ID=@ID" + Readable(p), p);
        }

        /// <summary>
        /// 滚动公告：已发布的滚动信息，ShowNewImage 为 1 时在“新”的天数内
        /// </summary>
        public DataTable GetScroll()
        {
            ParameterList p = new ParameterList();
            // A NULL NewLastDays counts as 0, so the image never shows. With NewLastDays 3, an
            // item published 2 days ago gives 2 < 3 and shows it.
            return GetTable(@"Select A.ID As id,A.Title As title,A.PublicDate As publicDate,
Case When A.IsNew=1 And DateDiff(dd,A.PublicDate,GetDate())<IsNull(A.NewLastDays,0) Then 1 Else 0 End As ShowNewImage
From WEB_Resource A Where A.IsScroll=1" + Published + Readable(p) + " Order By A.TopPoint Desc,A.PublicDate Desc,A.ID Desc", p);
        }

        /// <summary>
        /// 新的链接序号：数字序号的最大值加一
        /// </summary>
        public string getMaxShedule()
        {
            // With numeric LinkURL values 3 and 7 and a value 'abc', the result is "8". When no
            // value is numeric, the result is "1".
            DataTable dt = GetTable("Select IsNull(Max(Convert(int,LinkURL)),0)+1 From WEB_Resource Where IsNumeric(LinkURL)=1", null);
            return dt.Rows[0][0].ToString();
        }

        /// <summary>
        /// 发布信息：res 的键为字段名；power 的 PowerType(0 全部，1 人员，2 部门，3 角色，51 培训班)与 PowerUser(编号，逗号分隔)为阅读范围
        /// </summary>
        public ReturnCode Add(Hashtable res, Hashtable power, out long resourceId)
        {
            // ResourceID goes into res before FieldSql builds the columns, so the insert stores
            // the same number the reading scope uses.
            resourceId = getMaxBusinessId() + 1;
            res["ResourceID"] = resourceId;
            ParameterList p = new ParameterList();
            ReturnCode rc = Exec("Insert Into WEB_Resource" + FieldSql(res, p, true), p);
            new RelateUser().Save("WEB_Resource", resourceId, new string[] { PublicFuction.CNullToStr(power["PowerType"]) }, new string[] { PublicFuction.CNullToStr(power["PowerUser"]) });
            return rc;
        }

        /// <summary>
        /// 修改信息(按记录号)及其阅读范围
        /// </summary>
        public ReturnCode Edit(Hashtable res, Hashtable power, long id)
        {
            ParameterList p = new ParameterList();
            string set = FieldSql(res, p, false);
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            ReturnCode rc = Exec("Update WEB_Resource Set " + set + " Where ID=@ID", p);
            // res need not carry ResourceID, so the saved row is reloaded by ID to get the key for
            // the reading scope.
            findById(id.ToString());
            new RelateUser().Save("WEB_Resource", PublicFuction.CNullToInt64(fieldByName("ResourceID")), new string[] { PublicFuction.CNullToStr(power["PowerType"]) }, new string[] { PublicFuction.CNullToStr(power["PowerUser"]) });
            return rc;
        }

        /// <summary>
        /// 删除信息(ids 为逗号分隔的信息编号)及其阅读范围与阅读记录；成功返回 100
        /// </summary>
        public int del(string ids)
        {
            string list = IdString(ids);
            if (list.Length == 0)
                return -1;
            // One batch removes scope rows, read logs and items, all matched on ResourceID. An ids
            // string that yields no usable number returns -1 before anything runs.
            ReturnCode rc = COSystemLib.DataSource.Execute(@"Delete From System_RelateUser Where TableName='WEB_Resource' And RecordID In (" + list + @")
Delete From System_ReadLog Where TableName='WEB_Resource' And CID In (" + list + @")
Delete From WEB_Resource Where ResourceID In (" + list + ")", null);
            return rc.Code < 0 ? -1 : 100;
        }
    }
}
