/*
 * Reads call-center call records from CRM_Record through the BusinessBase wrapper. Query appends
 * condition verbatim after "Where 1=1", so it must start with " And " and refer to the record as
 * A. Results come newest first, with ties broken by the higher ID.
 */
using System.Data;
using COSystemLib.Base;

namespace ServiceLib.CallCenter
{
    /// <summary>
    /// 呼叫中心的来电记录(CRM_Record)
    /// </summary>
    public class Record : BusinessBase
    {
        public Record()
            : base("CRM_Record", "ID", "ID")
        {
        }

        /// <summary>
        /// 来电记录(A 为记录，条件以 " And ..." 开头)，新的在前
        /// </summary>
        public DataTable Query(string condition)
        {
            return GetTable("Select A.* From CRM_Record A Where 1=1 " + condition + " Order By A.CreateDate Desc,A.ID Desc", null);
        }
    }
}
