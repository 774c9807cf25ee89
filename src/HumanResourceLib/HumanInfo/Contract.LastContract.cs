/*
 * Returns the single highest-ID contract row of a user from HR_Contract, without any joined names.
 */
using System.Collections;
using System.Data;
using System.Text;
using COSystemLib;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 劳动合同(HR_Contract)：ContractID 为业务编号，Status 1 有效、2 终止、3 解除
    /// </summary>
    public partial class Contract : BusinessBase
    {


        /// <summary>
        /// 员工的最后一份合同
        /// </summary>
        public DataTable findLastContract(string userId)
        {
            ParameterList p = new ParameterList();
            // The user id string is converted with CNullToInt64 before it is bound as a BigInt.
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(userId));
            return GetTable("Select top 1 A.* From HR_Contract A Where A.UserID=@UserID Order By A.ID Desc", p);
        }

    }
}
