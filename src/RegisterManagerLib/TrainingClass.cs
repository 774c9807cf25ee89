/*
 * Lists training classes from Register_TrainingClass, filtered by a condition the caller builds.
 */
using System.Data;
using COSystemLib.Base;

namespace RegisterManagerLib
{
    /// <summary>
    /// 培训班(Register_TrainingClass)
    /// </summary>
    public class TrainingClass : BusinessBase
    {
        public TrainingClass()
            : base("Register_TrainingClass", "ID", "ID")
        {
        }

        /// <summary>
        /// 满足条件的培训班(ID、TrainingClassName)，按编号
        /// </summary>
        public DataTable Query(string where)
        {
            // where is added after 1=1 exactly as written, so it must be empty or begin with And.
            return GetTable("Select ID,TrainingClassName From Register_TrainingClass Where 1=1 " + where + " Order By ID", null);
        }
    }
}
