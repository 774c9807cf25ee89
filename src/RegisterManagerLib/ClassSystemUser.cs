/*
 * Manages which training classes each user is in charge of. It can check whether any class exists,
 * read a user's classes as one row of joined IDs and names, and replace all of a user's rows in
 * one batch.
 */
using System.Data;
using System.Text;
using COSystemLib;
using COSystemLib.Base;

namespace RegisterManagerLib
{
    /// <summary>
    /// 用户负责的培训班(Register_ClassSystemUser)，班名在 Register_TrainingClass
    /// </summary>
    public class ClassSystemUser : BusinessBase
    {
        public ClassSystemUser()
            : base("Register_ClassSystemUser", "ID", "ID")
        {
        }

        /// <summary>
        /// 是否显示培训班设置：有培训班时显示
        /// </summary>
        public bool IsShowConfig()
        {
            // Counts every class, not only the user's. A count of zero hides the setting.
            return GetTable("Select Count(*) From Register_TrainingClass", null).Rows[0][0].ToString() != "0";
        }

        /// <summary>
        /// 满足条件(" and a.UserID=n"，a 为本表)的培训班，合为一行：ClassId、ClassName 以逗号分隔
        /// </summary>
        public DataTable GetClassIdsAndNames(string where)
        {
            // where is added after 1=1 exactly as written. Rows come ordered by class ID, so the
            // two lists line up.
            DataTable src = GetTable(@"Select a.ClassID,b.TrainingClassName From Register_ClassSystemUser a
Left Join Register_TrainingClass b On a.ClassID=b.ID Where 1=1 " + where + " Order By a.ClassID", null);
            StringBuilder ids = new StringBuilder(), names = new StringBuilder();
            foreach (DataRow dr in src.Rows)
            {
                // Example: classes 3 (A) and 5 (B) give ClassId "3,5" and ClassName "A,B". A class
                // with no name adds an empty item, so positions still match.
                ids.Append(ids.Length == 0 ? "" : ",").Append(dr["ClassID"]);
                names.Append(names.Length == 0 ? "" : ",").Append(dr["TrainingClassName"]);
            }
            DataTable dt = new DataTable();
            dt.Columns.Add("ClassId");
            dt.Columns.Add("ClassName");
            // One row is always returned; it holds empty strings when nothing matches.
            dt.Rows.Add(ids.ToString(), names.ToString());
            return dt;
        }

        /// <summary>
        /// 以逗号分隔的培训班编号替换用户负责的培训班
        /// </summary>
        public void Insert(string userId, string classIds)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            // The delete and the inserts run as one batch, so the old set is always cleared first.
            // Empty input just removes all of the user's classes.
            StringBuilder sql = new StringBuilder("Delete From Register_ClassSystemUser Where UserID=@UserID\n");
            int i = 0;
            foreach (string s in (classIds ?? string.Empty).Split(','))
            {
                long id;
                // Items that are not whole numbers are skipped.
                if (!long.TryParse(s.Trim(), out id))
                    continue;
                // The counter grows only for kept items, so the parameters are @ClassID0,
                // @ClassID1 and so on, with no gaps.
                p.addParameter("@ClassID" + i, SqlDbType.BigInt, 0, id);
                sql.Append("Insert Into Register_ClassSystemUser(ClassID,UserID) Values (@ClassID" + i + ",@UserID)\n");
                i++;
            }
            Exec(sql.ToString(), p);
        }
    }
}
