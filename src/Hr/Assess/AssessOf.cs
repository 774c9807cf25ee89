/*
 * Query helpers for staff assessments: one class lists the records where a user was assessed, one
 * lists a form's items joined to one assessment's scores, and one lists the available forms. All
 * go through BusinessBase with bound parameters.
 */
using System.Data;
using COSystemLib.Base;

namespace Hr.Assess
{
    /// <summary>
    /// 考核记录(HR_AssessOf)：AssessID 考核表，UserID 考核人，AssessUserID 被考核人
    /// </summary>
    public class AssessOf : BusinessBase
    {
        public AssessOf()
            : base("HR_AssessOf", "ID", "ID")
        {
        }

        /// <summary>
        /// 员工被考核的记录
        /// </summary>
        public DataTable findByUserId(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            // Left joins keep records whose form or users are missing, with null names;
            // System_Users is joined twice, for the assessor's UserName and as AssessUserName for
            // the person assessed.
            return GetTable(@"Select A.*,L.AssessListName,U.UserName,E.UserName As AssessUserName From HR_AssessOf A
Left Join HR_AssessList L On L.AssessListID=A.AssessID Left Join System_Users U On U.UserID=A.UserID Left Join System_Users E On E.UserID=A.AssessUserID
Where A.AssessUserID=@UserID Order By A.AssessDate Desc,A.ID Desc", p);
        }

        public ReturnCode findAssessOf(string id)
        {
            return findById(id);
        }
    }

    /// <summary>
    /// 考核表的项目及一次考核的得分
    /// </summary>
    public class AssessOfListSet
    {
        public DataTable selectAssessEdit(string assessId, string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@AssessID", SqlDbType.BigInt, 0, assessId);
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            // Starting from the items keeps every item of the form even when this assessment
            // scored none of them, so Score and Remark are null for unscored items and an unsaved
            // assessment gives an empty score sheet.
            return BusinessBase.GetTable(@"Select I.ItemID,I.ItemName,I.MaxScore,S.Score,S.Remark From HR_AssessListItem I
Left Join HR_AssessOfScore S On S.ItemID=I.ItemID And S.AssessOfID=@ID Where I.AssessListID=@AssessID Order By I.OrderID,I.ItemID", p);
        }
    }

    /// <summary>
    /// 考核表
    /// </summary>
    public class AssessOfSet
    {
        public DataTable findA()
        {
            return BusinessBase.GetTable("Select AssessListID,AssessListName From HR_AssessList Order By AssessListID", null);
        }
    }
}
