public partial class Reports_Default
{
    protected global::Controls_PageHeader PageHeader;
}
