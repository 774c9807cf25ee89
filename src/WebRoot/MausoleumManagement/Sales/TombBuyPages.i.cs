// Build shim for branch sales-i only: the purchase pages (TombBuyDetail, ContractCheckList, ContractChangeDetail)
// come into the build with the contract work of the same issue; drop this file when they do.
namespace WebRoot.MausoleumManagement.Sales
{
    public class TombBuyDetail : BasePage { }
    public partial class ContractCheckList : BasePage { }
    public class ContractChangeDetail : BasePage { }
}
