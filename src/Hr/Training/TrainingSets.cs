/*
 * Three read-only lookups return whole tables for the training screens: plans with the newest year
 * and month first, the posts stored as system parameter 30, and teachers with internal ones listed
 * first.
 */
using System.Data;
using COSystemLib.Base;

namespace Hr.Training
{
    /// <summary>
    /// 培训计划(HR_TrainingLayout)
    /// </summary>
    public class TrainingLayoutSet
    {
        public DataTable findA()
        {
            return BusinessBase.GetTable("Select LayoutID,LayoutYear,LayoutMonth,LayoutName From HR_TrainingLayout Order By LayoutYear Desc,LayoutMonth Desc,LayoutID", null);
        }
    }

    /// <summary>
    /// 培训课程可选的岗位(系统参数 30)
    /// </summary>
    public class TrainingLessonSet
    {
        public DataTable PostChoiceAll()
        {
            // ParamValue and ParamValueName are renamed PostID and PostName. Rows follow the
            // parameter's OrderID, and ParamValueID breaks ties.
            return BusinessBase.GetTable("Select ParamValue As PostID,ParamValueName As PostName From System_ParamValue Where ParamTypeID=30 Order By OrderID,ParamValueID", null);
        }
    }

    /// <summary>
    /// 讲师(HR_TrainingTeacher，IsIn 1 内部讲师)
    /// </summary>
    public class TrainingTeacherSet
    {
        public DataTable findA()
        {
            // IsIn Desc lists internal teachers (IsIn 1) before the others, and TeacherID orders
            // within each group.
            return BusinessBase.GetTable("Select TeacherID,TeacherName,IsIn From HR_TrainingTeacher Order By IsIn Desc,TeacherID", null);
        }
    }
}
