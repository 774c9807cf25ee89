/*
 * Records and reverses payments against tomb contracts, keeping the totals on Lmgl_Charge_TombBuy
 * in step. Each receipt reads the contract through Contract, checks the amount against what is
 * still due with CheckAmount, writes one payment row with Insert, and then updates the contract's
 * sums and flags. A settling refund also closes the quit record and frees the tomb. Reversals go
 * through Open, which returns only rows not yet day-closed, checked or closed. Cancel then marks
 * the row and hands its parameters to the matching undo update. The insert and each follow-up
 * update run as separate statements.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;
using LmglClass.Sales;

namespace LmglClass.Finance
{
    /// <summary>
    /// 墓园财务收款(Lmgl_Finance_Payment)：定金收款、合同收款、退款结算与冲销
    /// 收款串为 "键∝值§"：TombBuyID、ChargePaid、BillNo、IsReceipt、SquareTypeID、Remark、IsTombVoucher
    /// </summary>
    public class Payment
    {
        /// <summary>
        /// PayType codes stored on every payment row: 1 deposit, 2 contract payment, 3 refund. The
        /// queries and the subject CASE in PaidSearch rely on these values.
        /// </summary>
        public const int EarnestType = 1, SalesType = 2, QuitType = 3;

        private const string PaidFrom = @" From Lmgl_Finance_Payment Y
Inner Join Lmgl_Charge_TombBuy A On A.ID=Y.TombBuyID
Left Join Lmgl_Charge_Negotiation N On N.ID=A.NegotiationID
Left Join Lmgl_Tenement_CustomerInfo C On C.ID=A.CustomerID
Left Join Crm_HouseInfo H On H.ID=A.HouseID
Left Join CRM_RoomInfo R On R.HouseID=A.HouseID
Left Join Lmgl_Charge_QuitTomb Q On Q.ID=Y.QuitTombID
Left Join System_ParamValue S On S.ParamTypeID=20150520 And S.ParamValue=cast(N.Status as varchar(10))
Left Join System_ParamValue P On P.ParamTypeID=20150525 And P.ParamValue=cast(A.PaidStatus as varchar(10))
Left Join System_ParamValue T On T.ParamTypeID=20201005 And T.ParamValue=Y.SquareTypeID
Left Join System_Users DU On DU.UserID=Y.DealUserID
Where Y.IsCanceled=0 And Y.PayType=@PayType";

        /// <summary>
        /// 某类收款的列表；export 为 1 时给导出用的中文列
        /// </summary>
        private static DataTable PaidSearch(int payType, string condition, int export)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@PayType", SqlDbType.Int, 0, payType);
            // The expanded condition may refer to any alias joined in PaidFrom, such as Y, A, C or
            // H.
            string where = TombBuy.FormatCondition(condition) + " Order By Y.ID Desc";
            if (export == 1)
                return BusinessBase.GetTable(@"Select A.ContractID As 合同编号,A.ContractDate As 合同日期,C.CustomerName As 购买人,dbo.Lmgl_CustomerUserNameList(A.NegotiationID) As 使用人,
H.HouseName As 墓位,R.RoomStatus As 墓位状态,A.ActualChargeSum As 合同金额,Y.ChargePaid As 金额,Y.BillNo As 票据编号,Y.RealDoDate As 收款日期,
T.ParamValueName As 支付方式,DU.UserName As 经办人,Y.Remark As 备注" + PaidFrom + where, p);
            // Some columns are returned under more than one alias. The Q columns stay null unless
            // the payment is tied to a quit record.
            return BusinessBase.GetTable(@"Select Y.ID,Y.TombBuyID,A.ContractID,A.ContractDate,A.NegotiationID,N.BusinessID,N.Status,S.ParamValueName As StatusName,
A.PaidStatus,P.ParamValueName As PaidStatusName,A.IsPaid,C.CustomerName,C.CustomerName As CustomerUserName,dbo.Lmgl_CustomerUserNameList(A.NegotiationID) As CustomerUserNameList,
H.HouseName,R.RoomStatus,A.ActualChargeSum,A.EarnestSum,A.PaidChargeSum,A.PaidEarnestSum,Y.ChargePaid,Y.ChargePaid As PaidQuitSum,Y.BillNo,
convert(varchar(10),Y.RealDoDate,120) As RealDoDate,DU.UserName As DealUserName,T.ParamValueName As SquareTypeName,
case Y.PayType when 1 then '定金' when 2 then '墓款' else '退款' end As SubjectName,Y.Remark,Y.Remark As PaymentRemark,Y.Remark As QuitPaidRemark,
Y.IsTombVoucher,Y.IsDayClosing,Y.IsCheck,Y.IsClosing,Q.ChargeSum,Q.BusinessDate As QuitDate,Q.TaskID" + PaidFrom + where, p);
        }

        public DataTable EarnestPaidSearch(string condition)
        {
            // Deposits have no export shape, so this always passes 0.
            return PaidSearch(EarnestType, condition, 0);
        }

        public DataTable SalesPaidSearch(string condition, int export)
        {
            return PaidSearch(SalesType, condition, export);
        }

        public DataTable QuitPaidSearch(string condition, int export)
        {
            return PaidSearch(QuitType, condition, export);
        }

        private static DataTable Contract(long id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            // Joins only the contract's quit record that isn't cancelled and has PaidStatus 2, and
            // sums the refunds already paid against it into QuitPaidSum. A cancelled contract
            // returns no row.
            return BusinessBase.GetTable(@"Select Q.ID As QuitTombID,A.*,Q.ChargeSum As QuitChargeSum,
(Select isnull(sum(ChargePaid),0) From Lmgl_Finance_Payment Where QuitTombID=Q.ID And PayType=" + QuitType + @" And IsCanceled=0) As QuitPaidSum
From Lmgl_Charge_TombBuy A Left Join Lmgl_Charge_QuitTomb Q On Q.TombBuyID=A.ID And Q.IsCanceled=0 And Q.PaidStatus=2
Where A.ID=@ID And A.IsCanceled=0", p);
        }

        private static decimal Dec(object v)
        {
            // Converts any value, DBNull included, to decimal by going through its string form.
            return PublicFuction.CStrToDec(PublicFuction.CNullToStr(v));
        }

        private static void Insert(Hashtable ht, long tombBuyId, object quitTombId, int payType, decimal amount)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@TombBuyID", SqlDbType.BigInt, 0, tombBuyId);
            // quitTombId is an object so that deposits and sales can pass DBNull.Value and refunds
            // can pass the quit record's ID.
            p.addParameter("@QuitTombID", SqlDbType.BigInt, 0, quitTombId);
            p.addParameter("@PayType", SqlDbType.Int, 0, payType);
            p.addParameter("@ChargePaid", SqlDbType.Decimal, 0, amount);
            p.addParameter("@BillNo", SqlDbType.VarChar, 50, PublicFuction.CNullToStr(ht["BillNo"]).Trim());
            p.addParameter("@IsReceipt", SqlDbType.Int, 0, PublicFuction.CNullToInt(ht["IsReceipt"]));
            p.addParameter("@SquareTypeID", SqlDbType.VarChar, 20, PublicFuction.CNullToStr(ht["SquareTypeID"]));
            p.addParameter("@Remark", SqlDbType.VarChar, 500, PublicFuction.CNullToStr(ht["Remark"]));
            p.addParameter("@IsTombVoucher", SqlDbType.Int, 0, PublicFuction.CNullToInt(ht["IsTombVoucher"]));
            // The handling user is the current session user, and RealDoDate takes the database
            // server's time.
            p.addParameter("@DealUserID", SqlDbType.BigInt, 0, SystemUsers.UserID);
            BusinessBase.Exec(@"Insert Into Lmgl_Finance_Payment(TombBuyID,QuitTombID,PayType,ChargePaid,BillNo,IsReceipt,SquareTypeID,Remark,IsTombVoucher,DealUserID,RealDoDate)
Values(@TombBuyID,@QuitTombID,@PayType,@ChargePaid,@BillNo,@IsReceipt,@SquareTypeID,@Remark,@IsTombVoucher,@DealUserID,getdate())", p);
        }

        /// <summary>
        /// 收款金额：大于 0 且不超过 remain
        /// </summary>
        public static string CheckAmount(decimal amount, decimal remain)
        {
            // For example, with remain 500, amounts from 0.01 to 500 pass; 0 or a negative amount
            // is refused, and 500.01 is refused with 500.00 in the message.
            if (amount <= 0)
                return "收款金额应大于 0！";
            if (amount > remain)
                return "金额超过应收(退)金额 " + remain.ToString("0.00") + "！";
            // An empty string tells the caller the amount passed both checks.
            return "";
        }

        /// <summary>
        /// 定金收款：收清定金后定金状态为已收(2)，预定业务为已收款(3)
        /// </summary>
        public ReturnCode DoEarnestPayment(string insert_string)
        {
            Hashtable ht = PublicFunction.Str2HashTable(insert_string);
            long id = PublicFuction.CNullToInt64(ht["TombBuyID"]);
            DataTable dt = Contract(id);
            if (dt.Rows.Count == 0)
                return new ReturnCode(1, "业务不存在！");
            DataRow r = dt.Rows[0];
            // remain is the deposit still due; for example, EarnestSum 1000 with 600 paid leaves
            // 400, so at most 400 is accepted.
            decimal amount = Dec(ht["ChargePaid"]), remain = Dec(r["EarnestSum"]) - Dec(r["PaidEarnestSum"]);
            string msg = CheckAmount(amount, remain);
            if (msg.Length > 0)
                return new ReturnCode(1, msg);
            Insert(ht, id, DBNull.Value, EarnestType, amount);
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            p.addParameter("@Amount", SqlDbType.Decimal, 0, amount);
            // Full is set only when this payment exactly clears the remainder; paying 400 of 400
            // sets IsEarnestPaid to 2, while paying 100 sets it to 1.
            p.addParameter("@Full", SqlDbType.Int, 0, amount == remain ? 1 : 0);
            // PaidStatus moves to 3 only for a fully paid contract with IsObligate 1; otherwise it
            // keeps its value.
            BusinessBase.Exec(@"Update Lmgl_Charge_TombBuy Set PaidEarnestSum=PaidEarnestSum+@Amount,IsEarnestPaid=case when @Full=1 then 2 else 1 end,
PaidStatus=case when @Full=1 And IsObligate=1 then 3 else PaidStatus end Where ID=@ID", p);
            return new ReturnCode(0, "收款成功！");
        }

        /// <summary>
        /// 合同收款；合同有待结算的退墓时为退款结算
        /// </summary>
        public ReturnCode DoSalesPayment(string insert_string)
        {
            Hashtable ht = PublicFunction.Str2HashTable(insert_string);
            long id = PublicFuction.CNullToInt64(ht["TombBuyID"]);
            DataTable dt = Contract(id);
            if (dt.Rows.Count == 0)
                return new ReturnCode(1, "合同不存在！");
            DataRow r = dt.Rows[0];
            // paid adds contract payments and deposits together, because both count against
            // ActualChargeSum below.
            decimal amount = Dec(ht["ChargePaid"]), paid = Dec(r["PaidChargeSum"]) + Dec(r["PaidEarnestSum"]);
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            p.addParameter("@Amount", SqlDbType.Decimal, 0, amount);
            string msg;
            // A non-empty QuitTombID means Contract found a pending quit record, so this payment
            // is a refund rather than a receipt.
            if (PublicFuction.CNullToStr(r["QuitTombID"]) != "")
            {
                // A refund can't exceed what the customer has paid. For example, quit charge 3000,
                // paid 2000 and 500 already refunded give min(3000, 2000) - 500 = 1500.
                decimal remain = Math.Min(Dec(r["QuitChargeSum"]), paid) - Dec(r["QuitPaidSum"]);
                msg = CheckAmount(amount, remain);
                if (msg.Length > 0)
                    return new ReturnCode(1, msg);
                Insert(ht, id, r["QuitTombID"], QuitType, amount);
                p.addParameter("@QuitTombID", SqlDbType.BigInt, 0, r["QuitTombID"]);
                // Only an exact settlement ends the contract; a partial refund just adds the
                // payment row and leaves every status as it was.
                if (amount == remain)
                {
                    // 结清退款：退墓已结算，合同终止(无效、不再待收款)，墓位回到可售
                    p.addParameter("@ForSale", SqlDbType.VarChar, 10, TombBuy.ForSaleStatus);
                    BusinessBase.Exec(@"Update Lmgl_Charge_QuitTomb Set PaidStatus=3 Where ID=@QuitTombID
Update Lmgl_Charge_TombBuy Set IsCanceled=1,PaidStatus=3 Where ID=@ID
Update CRM_RoomInfo Set RoomStatus=@ForSale Where HouseID=(Select HouseID From Lmgl_Charge_TombBuy Where ID=@ID)", p);
                }
                return new ReturnCode(0, "退款成功！");
            }
            // Receipts are taken only while PaidStatus is 2.
            if (PublicFuction.CNullToInt(r["PaidStatus"]) != 2)
                return new ReturnCode(1, "合同不是待收款状态！");
            // For example, ActualChargeSum 10000 with a 2000 deposit and 5000 paid allows up to
            // 3000.
            msg = CheckAmount(amount, Dec(r["ActualChargeSum"]) - paid);
            if (msg.Length > 0)
                return new ReturnCode(1, msg);
            Insert(ht, id, DBNull.Value, SalesType, amount);
            p.addParameter("@Full", SqlDbType.Int, 0, amount == Dec(r["ActualChargeSum"]) - paid ? 1 : 0);
            // A full payment moves PaidStatus to 3 and IsPaid to 2; a partial one keeps PaidStatus
            // at 2 and sets IsPaid to 1.
            BusinessBase.Exec(@"Update Lmgl_Charge_TombBuy Set PaidChargeSum=PaidChargeSum+@Amount,IsPaid=case when @Full=1 then 2 else 1 end,
PaidStatus=case when @Full=1 then 3 else 2 end Where ID=@ID", p);
            return new ReturnCode(0, "收款成功！");
        }

        /// <summary>
        /// 取一笔未冲销、未日结/审核/结账的收款
        /// </summary>
        private static DataRow Open(string id, int payType)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(id));
            p.addParameter("@PayType", SqlDbType.Int, 0, payType);
            // Joining the contract adds IsPaid, which EarnestCancel checks. Any day-closing, check
            // or closing flag makes the row unavailable, and Open then returns null.
            DataTable dt = BusinessBase.GetTable(@"Select Y.*,A.IsPaid From Lmgl_Finance_Payment Y Inner Join Lmgl_Charge_TombBuy A On A.ID=Y.TombBuyID
Where Y.ID=@ID And Y.PayType=@PayType And Y.IsCanceled=0 And Y.IsDayClosing=0 And Y.IsCheck=0 And Y.IsClosing=0", p);
            return dt.Rows.Count > 0 ? dt.Rows[0] : null;
        }

        private static ParameterList Cancel(DataRow y)
        {
            // Marks the payment cancelled and returns its parameters, so the caller's undo update
            // can use @TombBuyID, @QuitTombID and @Amount. The payment row is cancelled before
            // that update runs.
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, y["ID"]);
            p.addParameter("@TombBuyID", SqlDbType.BigInt, 0, y["TombBuyID"]);
            p.addParameter("@QuitTombID", SqlDbType.BigInt, 0, y["QuitTombID"]);
            p.addParameter("@Amount", SqlDbType.Decimal, 0, y["ChargePaid"]);
            BusinessBase.Exec("Update Lmgl_Finance_Payment Set IsCanceled=1 Where ID=@ID", p);
            return p;
        }

        /// <summary>
        /// 冲销定金：合同已付清时不能冲销
        /// </summary>
        public ReturnCode EarnestCancel(string ID)
        {
            DataRow y = Open(ID, EarnestType);
            if (y == null || PublicFuction.CNullToInt(y["IsPaid"]) == 2)
                return new ReturnCode(1, "该收款不能冲销！");
            // A deposit reversal always sets IsEarnestPaid back to 1, and moves a contract with
            // IsObligate 1 from PaidStatus 3 back to 2.
            BusinessBase.Exec(@"Update Lmgl_Charge_TombBuy Set PaidEarnestSum=PaidEarnestSum-@Amount,IsEarnestPaid=1,
PaidStatus=case when IsObligate=1 And PaidStatus=3 then 2 else PaidStatus end Where ID=@TombBuyID", Cancel(y));
            return new ReturnCode(0, "冲销成功！");
        }

        /// <summary>
        /// 冲销合同收款：合同回到待收款
        /// </summary>
        public ReturnCode SalesCancel(string ID)
        {
            DataRow y = Open(ID, SalesType);
            if (y == null)
                return new ReturnCode(1, "该收款不能冲销！");
            // IsPaid is worked out from the total after the subtraction; for example, 5000 paid
            // minus a 5000 reversal gives IsPaid 0.
            BusinessBase.Exec(@"Update Lmgl_Charge_TombBuy Set PaidChargeSum=PaidChargeSum-@Amount,
IsPaid=case when PaidChargeSum-@Amount>0 then 1 else 0 end,PaidStatus=2 Where ID=@TombBuyID", Cancel(y));
            return new ReturnCode(0, "冲销成功！");
        }

        /// <summary>
        /// 冲销退款：退墓回到待结算；结清时终止的合同恢复有效、墓位回到已售，墓位已另售时不能冲销
        /// </summary>
        public ReturnCode QuitCancel(string ID)
        {
            DataRow y = Open(ID, QuitType);
            if (y == null)
                return new ReturnCode(1, "该退款不能冲销！");
            ParameterList p = new ParameterList();
            p.addParameter("@TombBuyID", SqlDbType.BigInt, 0, y["TombBuyID"]);
            p.addParameter("@Sold", SqlDbType.VarChar, 10, TombBuy.SoldStatus);
            // A row here means the refund had ended the contract (IsCanceled 1). The room's status
            // then shows whether the tomb is still in the for-sale state.
            DataTable ended = BusinessBase.GetTable("Select R.RoomStatus From Lmgl_Charge_TombBuy A Left Join CRM_RoomInfo R On R.HouseID=A.HouseID Where A.ID=@TombBuyID And A.IsCanceled=1", p);
            if (ended.Rows.Count > 0 && PublicFuction.CNullToStr(ended.Rows[0][0]) != TombBuy.ForSaleStatus)
                return new ReturnCode(1, "墓位已另售，该退款不能冲销！");
            // The quit record goes back to PaidStatus 2 whether or not this refund was the
            // settling one.
            BusinessBase.Exec("Update Lmgl_Charge_QuitTomb Set PaidStatus=2 Where ID=@QuitTombID", Cancel(y));
            if (ended.Rows.Count > 0)
                BusinessBase.Exec(@"Update Lmgl_Charge_TombBuy Set IsCanceled=0,PaidStatus=case when PaidChargeSum+PaidEarnestSum<ActualChargeSum then 2 else 3 end Where ID=@TombBuyID
Update CRM_RoomInfo Set RoomStatus=@Sold Where HouseID=(Select HouseID From Lmgl_Charge_TombBuy Where ID=@TombBuyID)", p);
            return new ReturnCode(0, "冲销成功！");
        }

        /// <summary>
        /// 票据编号："0" 可用，"-3" 已用(另取其金额)，"-1" 未填
        /// </summary>
        public string CheckBillNum(string BillNum, string IsReceipt)
        {
            // A blank number returns -1 without querying the database.
            if ((BillNum ?? "").Trim().Length == 0)
                return "-1";
            // Any amount above 0 already recorded under that bill number and receipt flag marks
            // the bill as used.
            return Dec(GetBillFund(BillNum, IsReceipt)) > 0 ? "-3" : "0";
        }

        /// <summary>
        /// 票据上已收的金额
        /// </summary>
        public string GetBillFund(string BillNum, string IsReceipt)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@BillNo", SqlDbType.VarChar, 50, (BillNum ?? "").Trim());
            p.addParameter("@IsReceipt", SqlDbType.Int, 0, PublicFuction.CNullToInt(IsReceipt));
            // Only non-cancelled payments count, and isnull turns an empty sum into 0, so row 0
            // always exists.
            DataTable dt = BusinessBase.GetTable("Select isnull(sum(ChargePaid),0) From Lmgl_Finance_Payment Where BillNo=@BillNo And IsReceipt=@IsReceipt And IsCanceled=0", p);
            return Dec(dt.Rows[0][0]).ToString("0.00");
        }

        /// <summary>
        /// 已交定金：PaidEarnestSum 为金额，EarnestBillNo 为各单据号
        /// </summary>
        public Hashtable GetEarnestPaidInfo(string TombBuyID)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(TombBuyID));
            // Rows come in payment ID order, so bill numbers are joined in that order; for
            // example, A1 and A2 give "A1 A2". A payment with no bill number adds an extra space
            // between its neighbours.
            DataTable dt = BusinessBase.GetTable("Select ChargePaid,BillNo From Lmgl_Finance_Payment Where TombBuyID=@ID And PayType=" + EarnestType + " And IsCanceled=0 Order By ID", p);
            decimal sum = 0;
            StringBuilder bills = new StringBuilder();
            foreach (DataRow r in dt.Rows)
            {
                sum += Dec(r["ChargePaid"]);
                bills.Append(PublicFuction.CNullToStr(r["BillNo"]) + " ");
            }
            Hashtable ht = new Hashtable();
            // With no deposit payments, the sum is 0.00 and the bill list is empty.
            ht["PaidEarnestSum"] = sum.ToString("0.00");
            ht["EarnestBillNo"] = bills.ToString().Trim();
            return ht;
        }
    }
}
