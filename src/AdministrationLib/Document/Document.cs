/*
 * Creates, edits, delivers and lists official documents, and adds read and comment statistics to
 * every listing. Send and Edit both write the document row and then call Deliver. Deliver saves
 * the main and copy objects through RelateUser and, for Status 1, rebuilds the per-user rows in
 * Office_Document_Receive. Those rows drive the paged receive list and recipient deletion in
 * UserDelete. Every query that uses the shared Columns fragment must bind @UserID, which is why
 * each one passes UserParam.
 */
using System.Collections;
using System.Data;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace AdministrationLib.Document
{
    /// <summary>
    /// 公文(Office_Document)：主送、抄送对象在 System_RelateUser(Office_Document_C/_M，人员 1、部门 2)，发送(Status 1)时
    /// 送达的人员记入 Office_Document_Receive(收件人删除时 IsDel 为 1)；ClassID 为公文类别(系统参数 10052001 的值)
    /// </summary>
    public class Document : BusinessBase
    {
        /// <summary>
        /// 公文的类别名、发件人与阅读、评论的统计(需参数 @UserID)
        /// </summary>
        private const string Columns = @"A.*,B.ParamValueName As ClassName,U.UserName As SendUserName,
(Select Count(*) From System_ReadLog L Where L.TableName='Office_Document' And L.CID=A.ID) As ReadNum,
(Select Count(*) From System_ReadLog L Where L.TableName='Office_Document' And L.CID=A.ID And L.UserID=@UserID) As MyReadNum,
(Select Count(*) From System_Comment C Where C.TableName='Office_Document' And C.CID=A.ID) As CommentNum,
(Select Count(*) From System_Comment C Where C.TableName='Office_Document' And C.CID=A.ID And C.CreateUserID<>@UserID
  And C.CreateDate>IsNull((Select ReadDate From System_ReadLog L Where L.TableName='Office_Document' And L.CID=A.ID And L.UserID=@UserID),'1900-01-01')) As NotCommentReadNum";

        /// <summary>
        /// The category name is matched by converting ClassID to varchar(20), because ParamValue
        /// holds text. A document with no matching category or creator still appears, with a null
        /// ClassName or SendUserName.
        /// </summary>
        private const string Joins = @" Left Join System_ParamValue B On B.ParamTypeID=10052001 And B.ParamValue=Convert(varchar(20),A.ClassID)
Left Join System_Users U On U.UserID=A.CreateUserID";

        public Document()
            : base("Office_Document", "ID", "ID")
        {
        }

        /// <summary>
        /// 当前用户发出(含暂存)的公文(A 为公文，条件以 " And ..." 开头)
        /// </summary>
        public DataTable query(string condition)
        {
            // The creator and IsDel=0 filters mean a sender's deletion hides the document from
            // this list only. In Columns, NotCommentReadNum counts other users' comments that are
            // newer than this user's ReadDate. When the user has no read log, the 1900-01-01
            // fallback makes every such comment count.
            return GetTable("Select " + Columns + " From Office_Document A" + Joins + " Where A.CreateUserID=@UserID And A.IsDel=0 " + condition
                + " Order By A.CreateDate Desc,A.ID Desc", UserParam());
        }

        /// <summary>
        /// 当前用户可阅读的公文(收到的或自己发出的；A 为公文，条件以 " And ..." 开头)
        /// </summary>
        public DataTable queryMyReceive(string condition)
        {
            // A document the user created matches whatever its Status or IsDel. A received
            // document matches only while this user's receive row has IsDel 0. No order is
            // applied.
            return GetTable("Select " + Columns + " From Office_Document A" + Joins + @" Where (A.CreateUserID=@UserID
Or A.ID In (Select DocumentID From Office_Document_Receive Where UserID=@UserID And IsDel=0)) " + condition, UserParam());
        }

        /// <summary>
        /// 当前用户的收文列表，按页：键 @ClassID、@Title、@BeginDate、@EndDate(发送日期)，@Page(从 0 起)、@PageSize(默认 20)；
        /// NewSee_Count 为总数
        /// </summary>
        public DataTable queryMyReceive(Hashtable ht)
        {
            // Every optional filter adds a typed parameter and a matching " And ..." clause, so an
            // absent or empty key adds nothing.
            ParameterList p = UserParam();
            string where = "";
            if (PublicFuction.CNullToInt(ht["@ClassID"]) > 0)
            {
                p.addParameter("@ClassID", SqlDbType.Int, 0, PublicFuction.CNullToInt(ht["@ClassID"]));
                where += " And A.ClassID=@ClassID";
            }
            if (PublicFuction.CNullToStr(ht["@Title"]).Length > 0)
            {
                p.addParameter("@Title", SqlDbType.NVarChar, 200, PublicFuction.CNullToStr(ht["@Title"]));
                where += " And A.Title Like '%'+@Title+'%'";
            }
            foreach (string key in new string[] { "@BeginDate", "@EndDate" })
                if (PublicFuction.CNullToDate(ht[key]) != System.DateTime.MinValue)
                {
                    p.addParameter(key, SqlDbType.DateTime, 0, PublicFuction.CNullToDate(ht[key]));
                    where += " And DateDiff(dd," + key + ",A.SendDate)" + (key == "@BeginDate" ? ">=0" : "<=0");
                }
            // A missing, zero or negative @PageSize falls back to 20. A negative @Page is raised
            // to 0.
            int pageSize = PublicFuction.CNullToInt(ht["@PageSize"]) > 0 ? PublicFuction.CNullToInt(ht["@PageSize"]) : 20;
            int page = System.Math.Max(0, PublicFuction.CNullToInt(ht["@Page"]));
            // RowNo starts at 1. With @Page 2 and the default size, @Start is 40 and @End is 60,
            // so rows 41 to 60 are returned.
            p.addParameter("@Start", SqlDbType.Int, 0, page * pageSize);
            p.addParameter("@End", SqlDbType.Int, 0, (page + 1) * pageSize);
            // The inner join on this user's undeleted receive row, together with Status=1, limits
            // the list to delivered documents. Count(*) Over() is computed before the RowNo
            // filter, so NewSee_Count is the total number of matches, not the page size.
            return GetTable("Select * From (Select " + Columns + @",ROW_NUMBER() Over(Order By A.SendDate Desc,A.ID Desc) As RowNo,Count(*) Over() As NewSee_Count
From Office_Document A Inner Join Office_Document_Receive R On R.DocumentID=A.ID And R.UserID=@UserID And R.IsDel=0" + Joins + @"
Where A.Status=1" + where + ") T Where RowNo>@Start And RowNo<=@End Order By RowNo", p);
        }

        /// <summary>
        /// 新建公文(ht 的键为字段名)，主送/抄送的人员与部门为逗号分隔的编号；发送时送达各收件人。id 为新公文的编号
        /// </summary>
        public ReturnCode Send(Hashtable ht, string chiefUsers, string chiefDepartments, string minorUsers, string minorDepartments, out long id)
        {
            // The creator and creation time go into ht so that FieldSql writes them along with the
            // caller's fields.
            ht["CreateUserID"] = SystemUsers.UserID;
            ht["CreateDate"] = System.DateTime.Now;
            ParameterList p = new ParameterList();
            // The insert and SCOPE_IDENTITY run in one batch, so the first cell holds the new
            // row's identity.
            DataTable dt = GetTable("Insert Into Office_Document" + FieldSql(ht, p, true) + "\nSelect SCOPE_IDENTITY()", p);
            id = PublicFuction.CNullToInt64(dt.Rows[0][0]);
            return Deliver(ht, chiefUsers, chiefDepartments, minorUsers, minorDepartments, id);
        }

        /// <summary>
        /// 修改公文(暂存的可再发送)
        /// </summary>
        public ReturnCode Edit(Hashtable ht, string chiefUsers, string chiefDepartments, string minorUsers, string minorDepartments, long id)
        {
            ParameterList p = new ParameterList();
            string set = FieldSql(ht, p, false);
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            // The document row is updated before Deliver runs, so the Status that Deliver reads
            // from ht matches what was just saved.
            Exec("Update Office_Document Set " + set + " Where ID=@ID", p);
            return Deliver(ht, chiefUsers, chiefDepartments, minorUsers, minorDepartments, id);
        }

        /// <summary>
        /// 保存主送、抄送对象与附件数；发送时按对象重新确定收件人，要求定时提醒的给每个收件人一条提醒
        /// </summary>
        private ReturnCode Deliver(Hashtable ht, string chiefUsers, string chiefDepartments, string minorUsers, string minorDepartments, long id)
        {
            RelateUser relate = new RelateUser();
            // Save deletes the old objects before inserting the new ones, so empty strings leave
            // the document with no main or copy objects. Type 1 is people and type 2 is
            // departments.
            relate.Save("Office_Document_C", id, new string[] { "1", "2" }, new string[] { chiefUsers, chiefDepartments });
            relate.Save("Office_Document_M", id, new string[] { "1", "2" }, new string[] { minorUsers, minorDepartments });
            ParameterList p = UserParam();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            // ChiefRelateUser and MinorRelateUser hold the document's own ID when objects exist
            // and 0 otherwise. FileNum is 0 when FileID is not positive.
            string sql = @"Update Office_Document Set
ChiefRelateUser=Case When Exists(Select 1 From System_RelateUser Where TableName='Office_Document_C' And RecordID=@ID) Then @ID Else 0 End,
MinorRelateUser=Case When Exists(Select 1 From System_RelateUser Where TableName='Office_Document_M' And RecordID=@ID) Then @ID Else 0 End,
FileNum=(Select Count(*) From System_File F Where F.FileID=Office_Document.FileID And F.FileID>0) Where ID=@ID";
            // Only sending touches the receive rows, so saving with any other Status leaves
            // earlier deliveries as they were.
            if (PublicFuction.CNullToInt(ht["Status"]) == 1)
            {
                // The delete-then-insert sets IsDel back to 0 for everyone, so re-sending shows
                // the document again to recipients who had deleted it. A user listed directly and
                // also through a department gets one row, because the Exists test yields each
                // active user at most once.
                sql += @"
Delete From Office_Document_Receive Where DocumentID=@ID
Insert Into Office_Document_Receive(DocumentID,UserID,IsDel) Select @ID,U.UserID,0 From System_Users U Where U.UserStatus=1 And Exists(Select 1 From System_RelateUser R
Where R.TableName In ('Office_Document_C','Office_Document_M') And R.RecordID=@ID And ((R.TypeID=1 And R.CID=U.UserID) Or (R.TypeID=2 And R.CID=U.DepartmentID)))";
                // A TimeMsg of 1 creates one reminder per receive row just inserted. The reminder
                // links to the view page for this document ID, wakes at the current time and
                // carries SendDate as its business date.
                if (PublicFuction.CNullToInt(ht["TimeMsg"]) == 1)
                    sql += @"
Insert Into System_TimeMessage(SendUserName,ToUserID,TypeID,Title,Content,Location,WakeDateTime,BusinessDateTime,IsWake,IsRead,IsFinish)
Select (Select UserName From System_Users Where UserID=@UserID),R.UserID,0,'公文：'+D.Title,'公文：'+D.Title,
'javascript:top.ActionPerform(''10100025'',''收文'',''../OfficeManagement/RoutinelyManager/Document/DocumentView.aspx?ID='+Convert(varchar(20),D.ID)+''')',GetDate(),D.SendDate,0,0,0
From Office_Document_Receive R Inner Join Office_Document D On D.ID=R.DocumentID Where R.DocumentID=@ID";
            }
            // This runs after both Save calls have finished, because the Exists tests and the
            // recipient insert read the System_RelateUser rows those calls wrote.
            return Exec(sql, p);
        }

        /// <summary>
        /// 阅读次数加一
        /// </summary>
        public void Hits(long id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            Exec("Update Office_Document Set Hits=Hits+1 Where ID=@ID", p);
        }

        /// <summary>
        /// 附件组 fileId 的公文重新统计附件数
        /// </summary>
        public void SetFileNum(long fileId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@FileID", SqlDbType.BigInt, 0, fileId);
            // Every document whose FileID equals fileId gets the count of files in that group.
            Exec("Update Office_Document Set FileNum=(Select Count(*) From System_File F Where F.FileID=@FileID) Where FileID=@FileID", p);
        }
    }
}
