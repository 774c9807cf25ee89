using System.Data;
using COSystemLib.Base;

namespace HumanResourceLib.Config
{
    /// <summary>
    /// 按职务类别、合同类型、合同期限(ContractLimit 0 不满 3 月、1 三月到一年、2 一到两年、3 两年以上)的转正规则
    /// (HR_ContractPositiveStaffSet)：TypeID 1 顺延日、2 顺延月...，PositiveValue 长度，IsIF/IFDay 入职日晚于该日时加一
    /// </summary>
    public class ContractPositiveStaffSet
    {
        /// <summary>
        /// 规则(A)；where 以 " And " 开头
        /// </summary>
        public DataTable queryAll(string where)
        {
            return BusinessBase.GetTable("Select A.* From HR_ContractPositiveStaffSet A Where 1=1 " + where + " Order By A.ID", null);
        }
    }
}
