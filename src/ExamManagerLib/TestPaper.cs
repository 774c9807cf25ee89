/*
 * Reads per-paper settings from Exam_TestPaper through BusinessBase, here whether a paper assigns
 * its own examinees.
 */
using System.Data;
using COSystemLib.Base;

namespace ExamManagerLib
{
    /// <summary>
    /// 试卷(Exam_TestPaper)：IsTestee 为 1 的试卷指定考生，由考试管理安排考生
    /// </summary>
    public class TestPaper : BusinessBase
    {
        public TestPaper()
            : base("Exam_TestPaper", "ID", "ID")
        {
        }

        /// <summary>
        /// 试卷 id 是否指定考生
        /// </summary>
        public bool IsTestee(string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(id));
            DataTable dt = GetTable("Select IsTestee From Exam_TestPaper Where ID=@ID", p);
            // A missing paper counts as not assigned; only an IsTestee of exactly 1 returns true.
            return dt.Rows.Count > 0 && PublicFuction.CNullToInt(dt.Rows[0][0]) == 1;
        }
    }
}
