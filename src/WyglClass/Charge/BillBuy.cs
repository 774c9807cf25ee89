/*
 * Searches purchased bill number segments by joining each segment (d) to its purchase record (b).
 * Every non-empty filter adds one parameterised clause, and an empty filter adds nothing.
 */
using System;
using System.Data;
using COSystemLib.Base;

namespace WyglClass.Charge
{
    /// <summary>
    /// 票据购入(Wygl_Charge_BillBuy：票据类型 BillType 为参数 30350005 的值)及其各段号码(Wygl_Charge_BillBuyDetail)
    /// </summary>
    public class BillBuy
    {
        /// <summary>
        /// 票据号段；空的条件不限：购入记录、类型、号码与号段相交、购入日期、号段名称范围、购入编号(包含)
        /// </summary>
        public DataTable GetBillInfoDetail(string billId, string billType, string beginBillNum, string endBillNum, string beginDate, string endDate,
            string beginBillDetailName, string endBillDetailName, string billCode)
        {
            ParameterList p = new ParameterList();
            // Filters are appended to "Where 1=1", so each can start with " And".
            string where = "";
            if (!string.IsNullOrEmpty(billId))
            {
                where += " And d.BillID=@BillID";
                p.addParameter("@BillID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(billId));
            }
            if (!string.IsNullOrEmpty(billType))
            {
                where += " And b.BillType=@BillType";
                p.addParameter("@BillType", SqlDbType.VarChar, 50, billType);
            }
            // The two number bounds test for overlap, not containment. Searching 100–200 matches a
            // segment numbered 150–300, because ToNum 300 >= 100 and FromNum 150 <= 200.
            if (!string.IsNullOrEmpty(beginBillNum))
            {
                where += " And d.ToNum>=@BeginNum";
                p.addParameter("@BeginNum", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(beginBillNum));
            }
            if (!string.IsNullOrEmpty(endBillNum))
            {
                where += " And d.FromNum<=@EndNum";
                p.addParameter("@EndNum", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(endBillNum));
            }
            DateTime date;
            // Unparseable dates are ignored instead of raising an error.
            if (DateTime.TryParse(beginDate, out date))
            {
                where += " And b.BuyDate>=@BeginDate";
                p.addParameter("@BeginDate", SqlDbType.DateTime, 0, date.Date);
            }
            if (DateTime.TryParse(endDate, out date))
            {
                where += " And b.BuyDate<@EndDate";
                // The end date is made exclusive of the following day, so "2020-01-05" keeps
                // purchases at any time on the 5th.
                p.addParameter("@EndDate", SqlDbType.DateTime, 0, date.Date.AddDays(1));
            }
            // The name bounds are string comparisons, so with database collation "10" sorts before
            // "9".
            if (!string.IsNullOrEmpty(beginBillDetailName))
            {
                where += " And d.BillDetailName>=@BeginName";
                p.addParameter("@BeginName", SqlDbType.VarChar, 100, beginBillDetailName);
            }
            if (!string.IsNullOrEmpty(endBillDetailName))
            {
                where += " And d.BillDetailName<=@EndName";
                p.addParameter("@EndName", SqlDbType.VarChar, 100, endBillDetailName);
            }
            if (!string.IsNullOrEmpty(billCode))
            {
                where += " And b.BillCode Like '%'+@BillCode+'%'";
                p.addParameter("@BillCode", SqlDbType.VarChar, 50, billCode);
            }
            return BusinessBase.GetTable(@"Select d.ID,d.BillID,b.BillCode,b.BillType,b.BuyDate,d.BillDetailName,d.CNPrefix,d.FromNum,d.ToNum
From Wygl_Charge_BillBuyDetail d Join Wygl_Charge_BillBuy b On b.ID=d.BillID
Where 1=1" + where + " Order By d.BillDetailName,d.FromNum", p);
        }
    }
}
