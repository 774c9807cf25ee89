/*
 * Hides documents from one user's own list without changing what other users see. A sender's
 * deletion sets Office_Document.IsDel, which Document.query filters on. A recipient's deletion
 * sets IsDel on that user's Office_Document_Receive row, which the paged receive list filters on.
 * DelDocumentAll reuses Document.queryMyReceive to collect the matching IDs and passes them to
 * DelDocument.
 */
using System.Collections;
using System.Data;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace AdministrationLib.Document
{
    /// <summary>
    /// 用户从自己的列表中删除：发件人删除发出的公文(Office_Document_Send)，收件人删除收到的公文；他人的列表不受影响
    /// </summary>
    public class UserDelete : BusinessBase
    {
        public UserDelete()
            : base("Office_Document_Receive", "ID", "ID")
        {
        }

        /// <summary>
        /// 从 table 的列表中删除 ids(逗号分隔的公文编号)；返回 100
        /// </summary>
        public object Del(string ids, string table)
        {
            return DelCondtion(" And A.ID In (" + IdString(ids) + ")", table);
        }

        /// <summary>
        /// 从 table 的列表中删除满足条件(A 为公文，以 " And ..." 开头)的公文；返回 100
        /// </summary>
        public object DelCondtion(string condition, string table)
        {
            // Only "Office_Document_Send" is handled. Any other table returns -1 and changes
            // nothing.
            if (table != "Office_Document_Send")
                return -1;
            // The CreateUserID=@UserID test inside the subquery limits the flag to the current
            // user's own documents, whatever the condition selects.
            Exec("Update Office_Document Set IsDel=1 Where ID In (Select A.ID From Office_Document A Where A.CreateUserID=@UserID " + condition + ")", UserParam());
            return 100;
        }

        /// <summary>
        /// 收件人删除收到的公文(ids 为逗号分隔的公文编号)；返回 100
        /// </summary>
        public int DelDocument(string ids)
        {
            string list = IdString(ids);
            // An empty ID list returns -1 without running any SQL.
            if (list.Length == 0)
                return -1;
            Exec("Update Office_Document_Receive Set IsDel=1 Where UserID=@UserID And DocumentID In (" + list + ")", UserParam());
            return 100;
        }

        /// <summary>
        /// 收件人删除收文列表中满足条件(键同 Document.queryMyReceive)的全部公文；返回 100
        /// </summary>
        public object DelDocumentAll(Hashtable ht)
        {
            // With @Page removed the page is 0, so @Start is 0 and @End is int.MaxValue / 2, and
            // one page covers every matching row.
            ht.Remove("@Page");
            ht["@PageSize"] = int.MaxValue / 2;
            DataTable dt = new Document().queryMyReceive(ht);
            System.Text.StringBuilder ids = new System.Text.StringBuilder();
            foreach (DataRow dr in dt.Rows)
                ids.Append(ids.Length == 0 ? "" : ",").Append(dr["ID"]);
            // When nothing matched, this returns 100 directly instead of calling DelDocument,
            // which would return -1 for an empty list.
            return ids.Length == 0 ? 100 : DelDocument(ids.ToString());
        }

    }
}
