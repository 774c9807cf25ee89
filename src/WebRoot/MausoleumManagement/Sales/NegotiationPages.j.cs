// Build shim for branch sales-j only: the negotiation page comes into the build with the negotiation work of
// the same issue; drop this file when it does.
namespace WebRoot.MausoleumManagement.Sales
{
    public partial class NegotiationDetail : BasePage { }
}
