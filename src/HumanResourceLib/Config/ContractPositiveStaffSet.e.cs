using System.Data;
using COSystemLib.Base;

namespace HumanResourceLib.Config
{
    /// <summary>
    /// 合同转正设置(HR_ContractPositiveStaffSet)：按用工性质的合同期限(年)、合同类型与转正规则
    /// </summary>
    public partial class ContractPositiveStaffSet
    {
        /// <summary>
        /// 设置(条件以 " and " 开头)
        /// </summary>
        public DataTable queryAll(string where)
        {
            return BusinessBase.GetTable("Select A.* From HR_ContractPositiveStaffSet A Where 1=1 " + where + " Order By A.ID", null);
        }
    }
}
