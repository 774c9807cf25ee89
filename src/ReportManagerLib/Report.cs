namespace ReportManagerLib
{
    public partial class Report
    {
    }
}
