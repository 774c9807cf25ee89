/*
 * Lists contracts matching a caller-supplied condition, with the start and end dates repeated
 * under extra column names.
 */
using System.Data;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    public partial class Contract
    {
        /// <summary>
        /// 合同(A)的起止日期与合同类型，用于推算转正日期；where 以 " And " 开头
        /// </summary>
        public DataTable findProbationDate(string where)
        {
            // The where text follows "Where 1=1" and must begin with " And ". The newest start
            // date comes first, so row 0 is the latest-starting contract.
            return BusinessBase.GetTable("Select A.*,A.BeginDate As BeginDateTime,A.EndDate As EndDateTime From HR_Contract A Where 1=1 " + where + " Order By A.BeginDate Desc", null);
        }
    }
}
