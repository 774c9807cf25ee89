/*
 * Queries training records by joining study rows with their class or lesson and the user name.
 * Both methods append condition verbatim after "Where 1=1", so it must begin with " And " and use
 * the aliases A, B, C and U. Inner joins drop study rows whose class or lesson is missing, while
 * left joins keep rows with no matching user or training class.
 */
using System.Data;
using COSystemLib.Base;

namespace TrainingManagerLib
{
    /// <summary>
    /// 员工在学习班级的学习(A Train_StudyClassStudy，B 班级 Train_StudyClass，U 员工)
    /// </summary>
    public class StudyClassStudy
    {
        public DataTable Query(string condition)
        {
            return BusinessBase.GetTable(@"Select A.*,B.StudyClassName,B.PeriodScore,B.CreditScore,B.BeginDate,U.UserName
From Train_StudyClassStudy A Inner Join Train_StudyClass B On B.ID=A.ClassID Left Join System_Users U On U.UserID=A.UserID
Where 1=1 " + condition + " Order By A.AppTime Desc,A.ID Desc", null);
        }
    }

    /// <summary>
    /// 员工的课程学习(A Train_LessonStudy，B 课程 Train_Lesson，U 员工)
    /// </summary>
    public class CaseStudy
    {
        public DataTable LessonQuery(string condition)
        {
            return BusinessBase.GetTable(@"Select A.*,B.LessonName,B.AttendScore,C.ClassName,U.UserName
From Train_LessonStudy A Inner Join Train_Lesson B On B.ID=A.LessonID Left Join HR_TrainingClass C On C.ClassID=B.ClassID
Left Join System_Users U On U.UserID=A.UserID Where 1=1 " + condition + " Order By A.FinishDate Desc,A.ID Desc", null);
        }
    }
}
