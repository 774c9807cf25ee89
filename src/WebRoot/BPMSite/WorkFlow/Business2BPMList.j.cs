// Build shim for branch sales-j only: the workflow list page comes into the build with the HR work of issue
// 10; drop this file when it does.
namespace WebRoot.BPMSite.WorkFlow
{
    public partial class Business2BPMList : BasePage { }
}
