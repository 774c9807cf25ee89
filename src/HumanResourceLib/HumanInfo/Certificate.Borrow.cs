/*
 * Lists qualification certificates and tracks lending them out. A certificate's isBorrowed flag is
 * set by Borrow and cleared by GiveBack. Each loan is a row in HR_CertificateBorrow that points to
 * a certificate by owner UserID and CertificateNo, not by certificate ID. ListSql is shared by
 * both certificate lists, and QueryBorrowHistory joins loans back to certificates through the same
 * owner-and-number pair.
 */
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 资格证书的查询、借用与归还；借用记录(HR_CertificateBorrow)按证书所属员工与证书编号对应
    /// </summary>
    public partial class Certificate
    {
        /// <summary>
        /// BorrowID is the newest loan on this certificate that hasn't been returned, or null when
        /// the certificate is in stock. isDifficultyName spells out the employee state codes -1, 1,
        /// 2 and 3.
        /// </summary>
        private const string ListSql = @"Select A.*,B.UserName,B.IsDifficulty,D.DepartmentName,D.AncestorName,
SX.ParamValueName As sexName,BU.ParamValueName As BusinessName,CT.ParamValueName As CertificateTypeName,
CN.ParamValueName As CertificateNameName,CL.ParamValueName As CertificateLevelName,
Case B.IsDifficulty When -1 Then '新员工' When 1 Then '试用' When 2 Then '正式' When 3 Then '离职' Else '' End As isDifficultyName,
IsNull(Convert(varchar(10),A.ValidDateStart,120),'')+'至'+IsNull(Convert(varchar(10),A.ValidDate,120),'') As validDateFromTo,
IsNull(Convert(varchar(10),A.serviceTimeStart,120),'')+'至'+IsNull(Convert(varchar(10),A.serviceTimeEnd,120),'') As serviceTimeFromTo,
Convert(varchar(20),A.FileID) As FileDown,F1.FileName,Convert(varchar(20),A.FileIDByContract) As FileByCDown,F2.FileName As FileNameByContract,
Case When IsNull(A.isBorrowed,0)=1 Then '借出' Else '在库' End As isBorrowedName,
(Select Max(W.BorrowID) From HR_CertificateBorrow W Where W.OwnUserID=A.UserID And W.CertificateNo=A.CertificateNo And IsNull(W.IsGiveBack,0)=0) As BorrowID
From HR_Certificate A
Inner Join System_Users B On B.UserID=A.UserID
Left Join System_Department D On D.DepartmentID=B.DepartmentID
Left Join System_ParamValue SX On SX.ParamTypeID=6 And SX.ParamValue=Convert(varchar(20),B.Sex)
Left Join System_ParamValue BU On BU.ParamTypeID=10400501 And BU.ParamValue=Convert(varchar(20),B.Business)
Left Join System_ParamValue CT On CT.ParamTypeID=10405010 And CT.ParamValue=Convert(varchar(20),A.CertificateType)
Left Join System_ParamValue CN On CN.ParamTypeID=10400537 And CN.ParamValue=Convert(varchar(20),A.CertificateName)
Left Join System_ParamValue CL On CL.ParamTypeID=10400538 And CL.ParamValue=Convert(varchar(20),A.CertificateLevel)
Left Join System_File F1 On F1.ID=A.FileID
Left Join System_File F2 On F2.ID=A.FileIDByContract
Where 1=1 ";

        /// <summary>
        /// 全部员工的证书(条件以 And 开头，A 证书，B 员工)
        /// </summary>
        public DataTable QueryForList(string condition)
        {
            // Rows group by department ancestry, then by employee, then by entry order.
            return BusinessBase.GetTable(ListSql + condition + " Order By D.AncestorID,B.UserID,A.ID", null);
        }

        /// <summary>
        /// 证书查询(条件不带 And，为空时全部)；userId 为查询人
        /// </summary>
        public DataTable findCertificate(string condition, string userId)
        {
            // Unlike QueryForList, the condition is given without its leading And, which is added
            // here. Results list the earliest ValidDate first.
            return BusinessBase.GetTable(ListSql + (string.IsNullOrEmpty(condition) ? "" : " And " + condition) + " Order By A.ValidDate,A.ID", null);
        }

        /// <summary>
        /// 借用记录：客户端条件(A 借用记录，C 证书，O 证书所属员工，U 借用人)
        /// </summary>
        public DataTable QueryBorrowHistory(string condition)
        {
            // The certificate join uses owner and number, so a loan still lists after its
            // certificate is gone, just with an empty name.
            return BusinessBase.GetTable(@"Select A.*,O.UserName As OwnUserName,U.UserName As BorrowUserName,D.DepartmentName,D.AncestorName,CN.ParamValueName As CertificateNameName,
Case When IsNull(A.IsGiveBack,0)=1 Then '已归还' Else '未归还' End As IsGiveBackName
From HR_CertificateBorrow A
Left Join HR_Certificate C On C.UserID=A.OwnUserID And C.CertificateNo=A.CertificateNo
Left Join System_ParamValue CN On CN.ParamTypeID=10400537 And CN.ParamValue=Convert(varchar(20),C.CertificateName)
Left Join System_Users O On O.UserID=A.OwnUserID
Left Join System_Users U On U.UserID=A.BorrowUser
Left Join System_Department D On D.DepartmentID=U.DepartmentID
Where 1=1 " + PublicFrame.FormatCondition(condition) + " Order By A.BorrowID Desc", null);
        }

        /// <summary>
        /// 借出证书 id：证书须在库
        /// </summary>
        public ReturnCode Borrow(string id, string borrowUser, string borrowDate, string expectDate, string remark, long operatorId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            p.addParameter("@BorrowUser", SqlDbType.BigInt, 0, borrowUser);
            p.addParameter("@BorrowDate", SqlDbType.DateTime, 0, borrowDate);
            p.addParameter("@ExpectDate", SqlDbType.DateTime, 0, expectDate);
            p.addParameter("@Remark", SqlDbType.VarChar, 500, remark);
            p.addParameter("@OperatorID", SqlDbType.BigInt, 0, operatorId);
            // The certificate is checked before the inputs, so a missing or lent certificate is
            // reported first.
            DataTable dt = BusinessBase.GetTable("Select UserID,CertificateNo,IsNull(isBorrowed,0) As isBorrowed From HR_Certificate Where ID=@ID", p);
            if (dt.Rows.Count == 0)
                return new ReturnCode(-1, "证书不存在");
            if (PublicFuction.CNullToInt(dt.Rows[0]["isBorrowed"]) == 1)
                return new ReturnCode(-1, "证书已借出");
            // A borrower that doesn't convert to a positive ID, or a borrow date before 1900, is
            // refused.
            if (PublicFuction.CNullToInt64(borrowUser) <= 0 || PublicFuction.CNullToDate(borrowDate).Year < 1900)
                return new ReturnCode(-1, "请填写借用人和借用日期");
            // Owner and number are copied from the certificate row, which ties the loan to it. The
            // flag is set in the same batch.
            BusinessBase.Exec(@"Insert Into HR_CertificateBorrow(OwnUserID,CertificateNo,BorrowUser,BorrowDate,ExpectGiveBackDate,IsGiveBack,Remark,OperatorID,OperateTime)
Select UserID,CertificateNo,@BorrowUser,@BorrowDate,@ExpectDate,0,@Remark,@OperatorID,GetDate() From HR_Certificate Where ID=@ID;
Update HR_Certificate Set isBorrowed=1 Where ID=@ID", p);
            return new ReturnCode(1, "借出成功");
        }

        /// <summary>
        /// 归还借用记录 borrowId 的证书
        /// </summary>
        public ReturnCode GiveBack(string borrowId, string backDate)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@BorrowID", SqlDbType.BigInt, 0, borrowId);
            p.addParameter("@BackDate", SqlDbType.DateTime, 0, backDate);
            // Only a loan that is still open qualifies, so returning the same loan twice is
            // refused.
            DataTable dt = BusinessBase.GetTable("Select BorrowID,BorrowDate From HR_CertificateBorrow Where BorrowID=@BorrowID And IsNull(IsGiveBack,0)=0", p);
            if (dt.Rows.Count == 0)
                return new ReturnCode(-1, "没有未归还的借用记录");
            // The return date must not be earlier than the borrow date.
            if (PublicFuction.CNullToDate(backDate) < PublicFuction.CNullToDate(dt.Rows[0]["BorrowDate"]))
                return new ReturnCode(-1, "归还日期不能早于借用日期");
            // The certificate is found through the loan's owner and number. Every certificate row
            // with that pair is marked in stock before the loan is closed.
            BusinessBase.Exec(@"Update HR_Certificate Set isBorrowed=0 Where Exists(Select 1 From HR_CertificateBorrow W Where W.BorrowID=@BorrowID And W.OwnUserID=HR_Certificate.UserID And W.CertificateNo=HR_Certificate.CertificateNo);
Update HR_CertificateBorrow Set IsGiveBack=1,TrueGiveBackDate=@BackDate Where BorrowID=@BorrowID", p);
            return new ReturnCode(1, "归还成功");
        }
    }
}
