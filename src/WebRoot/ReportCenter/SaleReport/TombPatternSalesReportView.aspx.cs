/*
 * On the first request this page reads the date range, precinct, yuan name and IsArt from the
 * request and builds one of two SQL queries in GetData. It fills rvcTombSalesDetail with the
 * resulting sales, paid and unpaid totals, and passes Company, BeginDate and EndDate as report
 * parameters. A missing BeginDate gives a popup message instead of a query. Zero rows give the
 * no-data message.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Security;
using System.Data;

namespace WebRoot.ReportCenter.SaleReport
{
    public partial class TombPatternSalesReportView : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // BeginDate is the only required value. GetData parses it, so it must be a valid
                // date string.
                if (string.IsNullOrEmpty(Request["BeginDate"]))
                {
                    COSystemLib.Base.PublicFuction.PopMsg("请选择统计时间范围!");
                }
                else
                {
                    string beginDate = Request["BeginDate"];
                    this.rvcTombSalesDetail.Visible = true;
                    // IsArt is read here and selects which of the two queries runs.
                    DataTable dt = GetData(Convert.ToInt64(Request["PrecinctID"]), beginDate, Request["EndDate"], Convert.ToInt64(Session["UserID"]), Request["YuanName"].ToString(),Request["IsArt"].ToString());
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        this.rvcTombSalesDetail.SetReportData(dt);
                        //传值的地方
                        Microsoft.Reporting.WebForms.ReportParameter reportParameterProjectName = new Microsoft.Reporting.WebForms.ReportParameter("Company", Session["companyName"].ToString());
                        Microsoft.Reporting.WebForms.ReportParameter reportParameterOperator = new Microsoft.Reporting.WebForms.ReportParameter("BeginDate", beginDate);
                        // This passes the raw EndDate. When it is empty, the header shows it blank
                        // even though the query ran up to now.
                        Microsoft.Reporting.WebForms.ReportParameter reportParameterState = new Microsoft.Reporting.WebForms.ReportParameter("EndDate", Request["EndDate"]);

                        this.rvcTombSalesDetail.Report.SetParameters(new Microsoft.Reporting.WebForms.ReportParameter[] { reportParameterProjectName, reportParameterOperator, reportParameterState });
                    }
                    else
                    {
                        this.rvcTombSalesDetail.SetNoDataMessage();
                    }
                }

            }
        }
        private DataTable GetData(long precinctID, string beginDate,string endDate, long userID, string yuanName,string isArt)
        {
             // An empty end date becomes the current time as text. Further down it is parsed back
             // and moved forward one day.
             endDate = string.IsNullOrEmpty(endDate)?DateTime.Now.ToString():endDate;
            string sql = string.Empty;
            // Only "0" selects the per-pattern query. Every other value, including 1 or 2, runs
            // the per-block query that labels every row with the fixed art-tomb label.
            if (isArt.Equals("0"))
            {
                // For each purchase, the highest RoomPatternID chosen for its house and
                // negotiation is used. Only purchases with IsSubmitCheck 2 that are not canceled
                // or reserved, with contract date strictly between the bounds, are kept. Paid is
                // the earnest when no charge is paid yet but earnest exists; otherwise it is the
                // paid charge. For example, actual 50000, paid charge 0 and earnest 5000 give paid
                // 5000 and unpaid 45000. Precinct 0 means every precinct listed for the user in
                // CRM_OperatorHouse.
                sql = @"select HouseOrder, ResName,OrderStr,PrecinctID,BelongHouseName,RoomPatternName,
case tt.IsArt when 0 then '规格墓' when 1 then '艺术墓' when 2 then '生态墓' else '' end as IsArt,
Sum(SalesSum) as SalesSum,sum(PatternCount) as PatternCount,sum(PaidSum) as PaidSum,sum(UnPaidSum)as UnPaidSum
from(select i.OrderStr as HouseOrder,  h.ResName,h.OrderStr, p.PrecinctID,p.BelongHouseName,p.RoomPatternName,buy.IsArt,isnull(SUM(buy.ActualChargeSum),0.00) as SalesSum, 
sum(case when buy.ActualChargeSum>0 then 1 else 0 end) as PatternCount,
isnull(Sum(case when buy.PaidChargeSum = 0 and buy.PaidEarnestSum >0 then buy.PaidEarnestSum else buy.PaidChargeSum end ),0.00) as PaidSum, 
isnull(SUM(case when buy.PaidChargeSum = 0 and buy.PaidEarnestSum >0 then buy.ActualChargeSum-buy.PaidEarnestSum else buy.ActualChargeSum-buy.PaidChargeSum end),0.00) as UnPaidSum  
from CRM_RoomPattern p 
inner join (
select  t.IsArt, t.PrecinctID,b.RoomPatternID,t.ActualChargeSum,t.PaidChargeSum,t.PaidEarnestSum  from Lmgl_Charge_TombBuy t,
(select MAX(RoomPatternID)as RoomPatternID,c.HouseID,c.NegotiationID 
from Lmgl_Charge_Choose c group by c.HouseID,c.NegotiationID) b
where t.NegotiationID = b.NegotiationID and t.HouseID = b.HouseID and t.IsSubmitCheck = 2 
and t.ContractDate>@BeginDate and t.ContractDate<@EndDate and t.IsCanceled<>1 and t.IsObligate=0
) buy on p.PrecinctID = buy.PrecinctID and p.ID = buy.RoomPatternID
left Join CRM_HouseInfo h on p.PrecinctID = h.ID
left join Crm_houseInfo i on p.HouseId = i.Id
where (p.PrecinctID = @PrecinctID or (@PrecinctID=0 and p.PrecinctID in(select HouseID from CRM_OperatorHouse where OperatorCode=@UserID)))
";
                // The text of the "all" entry skips the filter. Any other name is matched as a
                // substring through the @YuanName parameter.
                if (yuanName != "全部苑")
                {
                    // The trailing newline keeps the GROUP BY appended next on its own line.
                    sql += "AND p.BelongHouseName like '%' + @YuanName + '%'\n";
                }
                // The inner query groups by pattern id. The outer query regroups by names, so
                // patterns with the same name in the same building and type add up into one row,
                // ordered by the precinct's then the building's OrderStr.
                sql += @"group by p.BelongHouseName,p.PrecinctID,p.RoomPatternName,h.ResName,p.ID,h.OrderStr,buy.IsArt,i.OrderStr  
)tt group by BelongHouseName,RoomPatternName,ResName,OrderStr,PrecinctID,IsArt,HouseOrder order by OrderStr,HouseOrder";
            }
            else
            {
                // This query counts houses and sums the latest non-canceled purchase per house
                // (highest ID) for each non-canceled block. Because t.IsCanceled must be 0, blocks
                // with no purchase drop out. Of the parameters it uses only @YuanName.
                sql = @"SELECT
a.HouseID,
d.HouseName AS BelongHouseName,
'艺术墓' as IsArt,
'' AS RoomPatternName,
count(c.ID) AS PatternCount,
isnull(sum(t.ActualChargeSum),0) AS SalesSum,
isnull(sum(case
when t.PaidChargeSum = 0 and t.PaidEarnestSum >0
then t.PaidEarnestSum
else t.PaidChargeSum
END),0) AS PaidSum,
isnull(sum(case
when t.PaidChargeSum = 0 and t.PaidEarnestSum >0
then t.ActualChargeSum-t.PaidEarnestSum
else t.ActualChargeSum-t.PaidChargeSum
END),0) AS UnPaidSum
FROM CRM_BlockInfo a
LEFT JOIN CRM_BlockSaleInfo b ON b.BlockID = a.ID
LEFT JOIN CRM_HouseInfo c ON c.ID = b.HouseID
LEFT JOIN CRM_HouseInfo d ON d.ID = a.HouseID
left JOIN (
select HouseID,max(ID) as ID from Lmgl_Charge_TombBuy WHERE IsCanceled = 0 group by houseID
) aa on aa.HouseID = c.ID
left join Lmgl_Charge_TombBuy t on t.ID = aa.ID
WHERE a.IsCanceled = 0 AND t.IsCanceled = 0
";
                if (yuanName != "全部苑")
                {
                    sql += "AND d.HouseName like '%' + @YuanName + '%'\n";
                }
                // Rows are grouped per block owner house and its name.
                sql += "GROUP BY a.HouseID,d.HouseName\r\n";
            }
            COSystemLib.Base.ParameterList pl = new COSystemLib.Base.ParameterList();
            // The begin date is moved back 1 ms so the strict ">" includes midnight of the first
            // day. ToString drops the milliseconds, so day D is sent as 23:59:59 of day D-1.
            pl.addParameter("@BeginDate", SqlDbType.DateTime, 0, DateTime.Parse(beginDate).AddMilliseconds(-1).ToString());
            pl.addParameter("@PrecinctID", SqlDbType.BigInt, 0, precinctID);
            // The end date is moved to the last instant of its day. After ToString drops the
            // milliseconds, day E is sent as 23:59:59 of E. A current-time default of 14:30
            // becomes 14:29:59 of the next day.
            pl.addParameter("@EndDate", SqlDbType.DateTime, 0, DateTime.Parse(endDate).AddDays(1).AddMilliseconds(-1).ToString());
            pl.addParameter("@UserID", SqlDbType.VarChar, 20, userID);
            pl.addParameter("@YuanName", SqlDbType.VarChar, 50, yuanName);
            DataTable dt = new DataTable();
            // The SQL text is fixed apart from the optional LIKE clause. All values go in as
            // parameters.
            COSystemLib.DataSource.Query(sql, pl, dt);
            return dt;
        }
    }
}
