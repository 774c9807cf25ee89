/*
 * Manages grave purchase contracts from entry to approval. Add and modify parse a "key∝value§"
 * string and validate it with Check. They then write the contract row with the parameters from
 * Params, and SaveDetail rewrites the charge lines and the grave and negotiation status. The
 * contract amount is always recomputed by ContractSum and never taken from the input. Approval
 * steps go through Move, which changes IsSubmitCheck and PaidStatus only while both still hold the
 * expected values.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace LmglClass.Sales
{
    /// <summary>
    /// 墓位购买合同(Lmgl_Charge_TombBuy)：登记、修改、删除、提交审核、审核与退回
    /// 记录以 "键∝值§" 串交换；收费明细 Charges 为 "收费标准ID,数量,单价,折扣;..."
    /// </summary>
    public partial class TombBuy
    {
        /// <summary>
        /// 已售、可售、预定的墓位状态码；删除合同后墓位回到可售
        /// </summary>
        public const string SoldStatus = "2000000000", ForSaleStatus = "1000000000", ObligateStatus = "1100000000";

        /// <summary>
        /// 查询条件：PublicFrame 的 "别名_字段_类型_运算符_值§" 项，另有 "IN_别名_字段_值,值§" 项(字段 RoomStatusName 为墓位状态名)与 "MenuType=1"(只看本人经办)
        /// </summary>
        public static string FormatCondition(string condition)
        {
            // sb collects the clauses built here; rest gathers all other items for
            // PublicFrame.FormatCondition.
            StringBuilder sb = new StringBuilder();
            StringBuilder rest = new StringBuilder();
            foreach (string item in (condition ?? "").Split('§'))
            {
                // Splitting into at most four parts keeps commas and underscores in the value list
                // intact. For example, "IN_A_PaidStatus_1,2" gives alias A, field PaidStatus and
                // values "1,2".
                if (item.StartsWith("IN_"))
                {
                    string[] s = item.Split(new char[] { '_' }, 4);
                    // An IN item is used only when it has four parts, FormatIN yields a non-empty
                    // list, and alias and field pass IsName; otherwise it is dropped. Fields other
                    // than RoomStatusName are cast to varchar(20) before comparison.
                    if (s.Length == 4 && PublicFuction.FormatIN(s[3]).Length > 0 && IsName(s[1]) && IsName(s[2]))
                        sb.Append(" And " + (s[2] == "RoomStatusName" ? "dbo.Get_RoomStatusName(" + s[1] + ".RoomStatus)" : "cast(" + s[1] + "." + s[2] + " as varchar(20))")
                            + " in (" + PublicFuction.FormatIN(s[3]) + ")");
                }
                else if (item == "MenuType=1")
                    sb.Append(" And A.OpUserID = " + SystemUsers.UserID);
                else
                    rest.Append(item + "§");
            }
            // The PublicFrame part comes first, followed by the IN and MenuType clauses. Each
            // clause starts with " And ", so the result must follow a Where that already has a
            // condition, like SearchFrom's "Where 1=1".
            return PublicFrame.FormatCondition(rest.ToString()) + sb.ToString();
        }

        private static bool IsName(string s)
        {
            // Only ASCII letters and digits, starting with a letter, are accepted, because these
            // names go into the SQL text itself rather than into parameters.
            return System.Text.RegularExpressions.Regex.IsMatch(s, "^[A-Za-z][A-Za-z0-9]*$");
        }

        /// <summary>
        /// S and P turn the negotiation Status and the contract's PaidStatus into display names
        /// through System_ParamValue. The final "Where 1=1" lets every appended clause begin with
        /// And.
        /// </summary>
        private const string SearchFrom = @" From Lmgl_Charge_TombBuy A
Left Join Lmgl_Charge_Negotiation N On N.ID=A.NegotiationID
Left Join Lmgl_Tenement_CustomerInfo C On C.ID=A.CustomerID
Left Join Crm_HouseInfo H On H.ID=A.HouseID
Left Join CRM_RoomInfo R On R.HouseID=A.HouseID
Left Join System_ParamValue S On S.ParamTypeID=20150520 And S.ParamValue=cast(N.Status as varchar(10))
Left Join System_ParamValue P On P.ParamTypeID=20150525 And P.ParamValue=cast(A.PaidStatus as varchar(10))
Left Join System_Users CU On CU.UserID=A.ContractUserID
Left Join System_Users OU On OU.UserID=A.OpUserID
Left Join System_Users KU On KU.UserID=A.CheckedUserID
Left Join Lmgl_Charge_QuitTomb Q On Q.TombBuyID=A.ID And Q.IsCanceled=0
Where 1=1";

        /// <summary>
        /// 合同列表；export 为 1 时给导出用的中文列
        /// </summary>
        public DataTable TombBuySearch(string condition, int export)
        {
            // Both queries share the same joins and conditions and list the newest ID first.
            string where = FormatCondition(condition) + " Order By A.ID Desc";
            // Any export value other than 1 gives the full list with internal column names.
            if (export == 1)
                return BusinessBase.GetTable(@"Select A.ContractID As 合同编号,A.ContractDate As 合同日期,C.CustomerName As 购买人,dbo.Lmgl_CustomerUserNameList(A.NegotiationID) As 使用人,
H.HouseName As 墓位,R.RoomStatus As 墓位状态,A.IsPaid As 是否缴清,A.TombPrice As 墓位价格,A.DiscountRate As 折扣率,A.ActualChargeSum As 合同金额,
A.EarnestSum As 定金,A.PaidChargeSum As 已收金额,CU.UserName As 业务员,OU.UserName As 经办人" + SearchFrom + where, null);
            return BusinessBase.GetTable(@"Select A.ID,A.ContractID,A.ContractDate,A.NegotiationID,N.BusinessID,N.BusinessDate,C.CustomerName,
dbo.Lmgl_CustomerUserNameList(A.NegotiationID) As CustomerUserNameList,H.HouseName,H.ParentID,R.RoomStatus,S.ParamValueName As StatusName,N.Status,
A.PaidStatus,P.ParamValueName As PaidStatusName,A.IsPaid,A.IsEarnestPaid,A.IsSubmitCheck,A.IsCanceled,A.IsObligate,A.ShouldChargeDate,
A.TombPrice,A.DiscountRate,A.ActualChargeSum,A.EarnestSum,A.PaidChargeSum,A.PaidEarnestSum,CU.UserName As ContractUserName,OU.UserName As OpUserName,
KU.UserName As CheckedUserName,A.OpDate,A.SaleMode,Q.TaskID,A.IsHurry" + SearchFrom + where, null);
        }

        /// <summary>
        /// 默认折扣率(参数 20150540 的值，未设为 100)
        /// </summary>
        public float GetDefaultDisRate()
        {
            DataTable dt = BusinessBase.GetTable("Select ParamValue From System_ParamValue Where ParamTypeID=20150540 And Status=1 Order By OrderID", null);
            float rate;
            // Only the first active value by OrderID counts. With no row or unparsable text the
            // rate is 100, which Discounted treats as full price.
            return dt.Rows.Count > 0 && float.TryParse(PublicFuction.CNullToStr(dt.Rows[0][0]), out rate) ? rate : 100;
        }

        /// <summary>
        /// 折扣审批人(参数 20150535 的值为用户名，ParamFlag 1 为主审批人)
        /// </summary>
        public DataTable GetDiscountApproveUserInfo()
        {
            // Approvers are matched by user name, so a parameter value that names no user adds no
            // row.
            return BusinessBase.GetTable("Select UserID,UserName From System_Users Where UserName In (Select ParamValue From System_ParamValue Where ParamTypeID=20150535 And Status=1) Order By UserID", null);
        }

        /// <summary>
        /// main 为 true 时只取主审批人
        /// </summary>
        public DataTable GetDiscountApproveUserInfo(bool main)
        {
            if (!main)
                return GetDiscountApproveUserInfo();
            return BusinessBase.GetTable("Select UserID,UserName From System_Users Where UserName In (Select ParamValue From System_ParamValue Where ParamTypeID=20150535 And Status=1 And ParamFlag=1) Order By UserID", null);
        }

        /// <summary>
        /// Returns an empty table when no contract has that ID. TombBuyGetOne, TombBuyModify and
        /// TombBuyDelete all rely on this to detect a missing contract.
        /// </summary>
        private static DataTable GetRow(string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(id));
            return BusinessBase.GetTable(@"Select A.*,C.CustomerName,H.HouseName,N.BusinessID,N.Status As NegotiationStatus,R.RoomStatus,R.GraveNum
From Lmgl_Charge_TombBuy A Left Join Lmgl_Tenement_CustomerInfo C On C.ID=A.CustomerID Left Join Crm_HouseInfo H On H.ID=A.HouseID
Left Join Lmgl_Charge_Negotiation N On N.ID=A.NegotiationID Left Join CRM_RoomInfo R On R.HouseID=A.HouseID Where A.ID=@ID", p);
        }

        /// <summary>
        /// 一份合同的字段与收费明细(Charges)
        /// </summary>
        public Hashtable TombBuyGetOne(string id)
        {
            // An unknown ID gives an empty Hashtable, without even a Charges key.
            Hashtable ht = new Hashtable();
            DataTable dt = GetRow(id);
            if (dt.Rows.Count == 0)
                return ht;
            foreach (DataColumn c in dt.Columns)
            {
                object v = dt.Rows[0][c];
                // Dates become yyyy-MM-dd text and other values go through CNullToStr, so every
                // value handed back is a string.
                ht[c.ColumnName] = v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd") : PublicFuction.CNullToStr(v);
            }
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(id));
            // Only ChargeItemID 2 lines are read here; these are the lines SaveDetail writes from
            // the Charges string.
            DataTable charges = BusinessBase.GetTable(@"Select D.ChargeID,S.ChargeName,D.Amount,D.Price,D.Discount,D.ActualChargeSum From Lmgl_Charge_CustomerChargeDetail D
Left Join Lmgl_Charge_ChargeStandard S On S.ID=D.ChargeID Where D.TombBuyID=@ID And D.ChargeItemID=2 Order By D.ID", p);
            StringBuilder sb = new StringBuilder();
            // Each line becomes "ChargeID,Amount,Price,Discount,ChargeName,ActualChargeSum;".
            // ParseCharges reads only the first four fields, so the string can be sent back on
            // save.
            foreach (DataRow r in charges.Rows)
                sb.Append(r["ChargeID"] + "," + r["Amount"] + "," + r["Price"] + "," + r["Discount"] + "," + r["ChargeName"] + "," + r["ActualChargeSum"] + ";");
            ht["Charges"] = sb.ToString();
            return ht;
        }

        /// <summary>
        /// 管理费：ChargeItemID 4 的收费明细
        /// </summary>
        public Hashtable GetMaintenanceInfo(string id)
        {
            Hashtable ht = new Hashtable();
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(id));
            // The left join yields a row for the contract even when it has no maintenance line,
            // with the detail columns empty. Only the first row is copied.
            DataTable dt = BusinessBase.GetTable(@"Select A.MaintenanceFee,A.MaintenanceYears,D.CalcStartDate,D.CalcEndDate,D.PaidChargeSum,D.IsPaid From Lmgl_Charge_TombBuy A
Left Join Lmgl_Charge_CustomerChargeDetail D On D.TombBuyID=A.ID And D.ChargeItemID=4 Where A.ID=@ID", p);
            if (dt.Rows.Count > 0)
                foreach (DataColumn c in dt.Columns)
                {
                    object v = dt.Rows[0][c];
                    ht[c.ColumnName] = v is DateTime ? ((DateTime)v).ToString("yyyy-MM-dd") : PublicFuction.CNullToStr(v);
                }
            return ht;
        }

        /// <summary>
        /// 折后金额，保留两位小数
        /// </summary>
        public static decimal Discounted(decimal amount, decimal rate)
        {
            // rate is a percentage: 1234.565 at 90 gives 1111.1085, rounded to 1111.11.
            return Math.Round(amount * rate / 100, 2, MidpointRounding.AwayFromZero);
        }

        /// <summary>
        /// 合同金额 = 墓价按折扣率 + 各收费(数量×单价按折扣) + 管理费 - 优惠券面值
        /// </summary>
        public static decimal ContractSum(decimal tombPrice, decimal rate, string charges, decimal maintenanceFee, decimal couponsSum)
        {
            // Example: price 20000 at rate 90 gives 18000; add fee 500 and subtract coupons 1000;
            // one charge line of 2 × 300 at 100 adds 600, for a total of 18100.
            decimal sum = Discounted(tombPrice, rate) + maintenanceFee - couponsSum;
            foreach (string[] c in ParseCharges(charges))
                sum += Discounted(PublicFuction.CStrToDec(c[1]) * PublicFuction.CStrToDec(c[2]), PublicFuction.CStrToDec(c[3]));
            return sum;
        }

        private static System.Collections.Generic.List<string[]> ParseCharges(string charges)
        {
            System.Collections.Generic.List<string[]> list = new System.Collections.Generic.List<string[]>();
            // A null string gives no entries. Items with fewer than four fields or a ChargeID not
            // above zero are skipped, so empty items from a trailing ';' do no harm.
            foreach (string item in (charges ?? "").Split(';'))
            {
                string[] c = item.Split(',');
                if (c.Length >= 4 && PublicFuction.CStrToInt64(c[0]) > 0)
                    list.Add(c);
            }
            return list;
        }

        /// <summary>
        /// 检查合同字段；通过时返回空串
        /// </summary>
        private string Check(Hashtable ht, long id)
        {
            // Checks run in this order and the message of the first one that fails is returned.
            if (PublicFuction.CNullToInt64(ht["HouseID"]) <= 0)
                return "请选择墓位！";
            if (PublicFuction.CNullToInt64(ht["CustomerID"]) <= 0)
                return "请选择购买人！";
            if (PublicFuction.CNullToStr(ht["ContractID"]).Trim().Length == 0)
                return "请填写合同编号！";
            decimal rate = PublicFuction.CStrToDec(PublicFuction.CNullToStr(ht["DiscountRate"]));
            // The rate must lie in (0, 100]; 100 means no discount.
            if (rate <= 0 || rate > 100)
                return "折扣率应在 0 到 100 之间！";
            // A rate below the default, such as 85 against 90, needs an approver. The default is
            // read from the database on every check.
            if (rate < (decimal)GetDefaultDisRate() && PublicFuction.CNullToInt64(ht["DiscountApproveUserID"]) <= 0)
                return "折扣率低于默认折扣率，须选择折扣审批人！";
            ParameterList p = new ParameterList();
            p.addParameter("@ContractID", SqlDbType.VarChar, 50, PublicFuction.CNullToStr(ht["ContractID"]).Trim());
            p.addParameter("@HouseID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(ht["HouseID"]));
            // id is 0 for a new contract, so ID<>@ID excludes nothing; on modify it excludes the
            // contract itself.
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            // Only non-cancelled contracts count, so a deleted contract frees its number and its
            // grave.
            if (BusinessBase.GetTable("Select ID From Lmgl_Charge_TombBuy Where ContractID=@ContractID And IsCanceled=0 And ID<>@ID", p).Rows.Count > 0)
                return "合同编号已存在！";
            if (BusinessBase.GetTable("Select ID From Lmgl_Charge_TombBuy Where HouseID=@HouseID And IsCanceled=0 And ID<>@ID", p).Rows.Count > 0)
                return "该墓位已有购买合同！";
            return "";
        }

        /// <summary>
        /// One list supplies every parameter used by both the insert in TombBuyAdd and the Update
        /// statement. Missing keys become 0 or empty text.
        /// </summary>
        private static ParameterList Params(Hashtable ht, long id)
        {
            ParameterList p = new ParameterList();
            decimal tombPrice = PublicFuction.CStrToDec(PublicFuction.CNullToStr(ht["TombPrice"]));
            decimal rate = PublicFuction.CStrToDec(PublicFuction.CNullToStr(ht["DiscountRate"]));
            decimal fee = PublicFuction.CStrToDec(PublicFuction.CNullToStr(ht["MaintenanceFee"]));
            decimal coupons = PublicFuction.CStrToDec(PublicFuction.CNullToStr(ht["CouponsSum"]));
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            foreach (string k in new string[] { "NegotiationID", "CustomerID", "HouseID", "RoomPatternID", "ContractUserID", "DepartmentID", "DiscountApproveUserID" })
                p.addParameter("@" + k, SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(ht[k]));
            foreach (string k in new string[] { "Emptor", "EmptorPhone", "EmptorAddress", "ContractID", "CouponsNo", "Remark" })
                p.addParameter("@" + k, SqlDbType.VarChar, 1000, PublicFuction.CNullToStr(ht[k]).Trim());
            DateTime date;
            // A missing or unparsable contract date falls back to today; the other dates fall back
            // to database null.
            p.addParameter("@ContractDate", SqlDbType.DateTime, 0, DateTime.TryParse(PublicFuction.CNullToStr(ht["ContractDate"]), out date) ? date : DateTime.Today);
            p.addParameter("@ShouldChargeDate", SqlDbType.DateTime, 0, DateTime.TryParse(PublicFuction.CNullToStr(ht["ShouldChargeDate"]), out date) ? (object)date : DBNull.Value);
            p.addParameter("@TombPrice", SqlDbType.Decimal, 0, tombPrice);
            p.addParameter("@DiscountRate", SqlDbType.Decimal, 0, rate);
            p.addParameter("@EarnestSum", SqlDbType.Decimal, 0, PublicFuction.CStrToDec(PublicFuction.CNullToStr(ht["EarnestSum"])));
            p.addParameter("@MaintenanceFee", SqlDbType.Decimal, 0, fee);
            p.addParameter("@MaintenanceYears", SqlDbType.Int, 0, PublicFuction.CNullToInt(ht["MaintenanceYears"]));
            p.addParameter("@CouponsSum", SqlDbType.Decimal, 0, coupons);
            // The amount is recomputed from the same fields rather than read from the input.
            p.addParameter("@ActualChargeSum", SqlDbType.Decimal, 0, ContractSum(tombPrice, rate, PublicFuction.CNullToStr(ht["Charges"]), fee, coupons));
            p.addParameter("@SaleMode", SqlDbType.Int, 0, PublicFuction.CNullToInt(ht["SaleMode"]));
            p.addParameter("@IsArt", SqlDbType.Int, 0, PublicFuction.CNullToInt(ht["IsArt"]));
            // The operator is always the signed-in user.
            p.addParameter("@OpUserID", SqlDbType.BigInt, 0, SystemUsers.UserID);
            p.addParameter("@IsObligate", SqlDbType.Int, 0, PublicFuction.CNullToInt(ht["IsObligate"]));
            p.addParameter("@ObligateStartDate", SqlDbType.DateTime, 0, DateTime.TryParse(PublicFuction.CNullToStr(ht["ObligateStartDate"]), out date) ? (object)date : DBNull.Value);
            p.addParameter("@ObligateEndDate", SqlDbType.DateTime, 0, DateTime.TryParse(PublicFuction.CNullToStr(ht["ObligateEndDate"]), out date) ? (object)date : DBNull.Value);
            return p;
        }

        /// <summary>
        /// 保存收费明细，并把墓位置为已售、洽谈置为已购买(5)；预定(IsObligate 1)时墓位置为预定、洽谈置为已预定(4)
        /// </summary>
        private static void SaveDetail(Hashtable ht, long id)
        {
            // Only IsObligate 1 selects the reserved grave status and negotiation status 4; any
            // other value selects sold and 5.
            bool obligate = PublicFuction.CNullToInt(ht["IsObligate"]) == 1;
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            p.addParameter("@Status", SqlDbType.VarChar, 10, obligate ? ObligateStatus : SoldStatus);
            p.addParameter("@NStatus", SqlDbType.Int, 0, obligate ? 4 : 5);
            // Old charge and maintenance lines (items 2 and 4) are deleted first so a repeated
            // save does not duplicate them. The grave and negotiation are found through the
            // contract row, so that row must already hold its new HouseID and NegotiationID.
            BusinessBase.Exec(@"Delete From Lmgl_Charge_CustomerChargeDetail Where TombBuyID=@ID And ChargeItemID In (2,4)
Update CRM_RoomInfo Set RoomStatus=@Status Where HouseID=(Select HouseID From Lmgl_Charge_TombBuy Where ID=@ID)
Update Lmgl_Charge_Negotiation Set Status=@NStatus Where ID=(Select NegotiationID From Lmgl_Charge_TombBuy Where ID=@ID)", p);
            foreach (string[] c in ParseCharges(PublicFuction.CNullToStr(ht["Charges"])))
            {
                decimal amount = PublicFuction.CStrToDec(c[1]), price = PublicFuction.CStrToDec(c[2]), discount = PublicFuction.CStrToDec(c[3]);
                ParameterList d = new ParameterList();
                d.addParameter("@ID", SqlDbType.BigInt, 0, id);
                d.addParameter("@ChargeID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(c[0]));
                d.addParameter("@Amount", SqlDbType.Decimal, 0, amount);
                d.addParameter("@Price", SqlDbType.Decimal, 0, price);
                d.addParameter("@Discount", SqlDbType.Decimal, 0, discount);
                // Each line's amount is computed by the same rule that ContractSum applies to that
                // line.
                d.addParameter("@ActualChargeSum", SqlDbType.Decimal, 0, Discounted(amount * price, discount));
                // Insert…Select copies NegotiationID from the contract row; when that row does not
                // exist nothing is inserted.
                BusinessBase.Exec(@"Insert Into Lmgl_Charge_CustomerChargeDetail(NegotiationID,TombBuyID,ChargeID,ChargeItemID,Amount,Price,Discount,ActualChargeSum)
Select NegotiationID,ID,@ChargeID,2,@Amount,@Price,@Discount,@ActualChargeSum From Lmgl_Charge_TombBuy Where ID=@ID", d);
            }
            // A maintenance line is written only for a fee above zero. It runs from ContractDate
            // for MaintenanceYears years, both read from the saved row, and uses only @ID from p.
            if (PublicFuction.CStrToDec(PublicFuction.CNullToStr(ht["MaintenanceFee"])) > 0)
                BusinessBase.Exec(@"Insert Into Lmgl_Charge_CustomerChargeDetail(NegotiationID,TombBuyID,ChargeItemID,Amount,Price,ActualChargeSum,CalcStartDate,CalcEndDate)
Select NegotiationID,ID,4,1,MaintenanceFee,MaintenanceFee,ContractDate,dateadd(yy,MaintenanceYears,ContractDate) From Lmgl_Charge_TombBuy Where ID=@ID", p);
        }

        /// <summary>
        /// 登记合同：成功返回新合同 ID，否则 "-1|原因"
        /// </summary>
        public string TombBuyAdd(string insertString)
        {
            Hashtable ht = PublicFunction.Str2HashTable(insertString);
            string msg = Check(ht, 0);
            if (msg.Length > 0)
                return "-1|" + msg;
            // New contracts start with IsSubmitCheck 0, PaidStatus 1, unpaid and not cancelled.
            // IsEarnestPaid is 1 only when a deposit is given, and PrecinctID is copied from the
            // grave's HouseInfo row. SCOPE_IDENTITY returns the new ID in the same batch.
            DataTable dt = BusinessBase.GetTable(@"Insert Into Lmgl_Charge_TombBuy(NegotiationID,CustomerID,HouseID,RoomPatternID,ContractUserID,DepartmentID,DiscountApproveUserID,
Emptor,EmptorPhone,EmptorAddress,ContractID,CouponsNo,Remark,ContractDate,ShouldChargeDate,TombPrice,DiscountRate,EarnestSum,MaintenanceFee,MaintenanceYears,CouponsSum,
ActualChargeSum,SaleMode,IsArt,OpUserID,OpDate,IsObligate,ObligateStartDate,ObligateEndDate,IsEarnestPaid,IsSubmitCheck,PaidStatus,IsPaid,IsCanceled,PrecinctID)
Values(@NegotiationID,@CustomerID,@HouseID,@RoomPatternID,@ContractUserID,@DepartmentID,@DiscountApproveUserID,@Emptor,@EmptorPhone,@EmptorAddress,@ContractID,
@CouponsNo,@Remark,@ContractDate,@ShouldChargeDate,@TombPrice,@DiscountRate,@EarnestSum,@MaintenanceFee,@MaintenanceYears,@CouponsSum,@ActualChargeSum,@SaleMode,@IsArt,
@OpUserID,getdate(),@IsObligate,@ObligateStartDate,@ObligateEndDate,case when @EarnestSum>0 then 1 else 0 end,0,1,0,0,(Select PrecinctID From Crm_HouseInfo Where ID=@HouseID))
Select SCOPE_IDENTITY() As ID", Params(ht, 0));
            // SaveDetail needs this ID to find the row and read back its HouseID and
            // NegotiationID.
            long id = PublicFuction.CNullToInt64(dt.Rows[0][0]);
            SaveDetail(ht, id);
            return id.ToString();
        }

        /// <summary>
        /// IsEarnestPaid is kept when the deposit is unchanged; otherwise it becomes 1 for a
        /// positive deposit or 0. ObligateEndDate changes only on contracts already marked
        /// IsObligate 1. IsObligate, ObligateStartDate, OpUserID and the status flags are left as
        /// they are.
        /// </summary>
        private const string Update = @"Update Lmgl_Charge_TombBuy Set NegotiationID=@NegotiationID,CustomerID=@CustomerID,HouseID=@HouseID,RoomPatternID=@RoomPatternID,
ContractUserID=@ContractUserID,DepartmentID=@DepartmentID,DiscountApproveUserID=@DiscountApproveUserID,Emptor=@Emptor,EmptorPhone=@EmptorPhone,EmptorAddress=@EmptorAddress,
ContractID=@ContractID,CouponsNo=@CouponsNo,Remark=@Remark,ContractDate=@ContractDate,ShouldChargeDate=@ShouldChargeDate,TombPrice=@TombPrice,DiscountRate=@DiscountRate,
EarnestSum=@EarnestSum,IsEarnestPaid=case when EarnestSum=@EarnestSum then IsEarnestPaid when @EarnestSum>0 then 1 else 0 end,ObligateEndDate=case when IsObligate=1 then @ObligateEndDate else ObligateEndDate end,MaintenanceFee=@MaintenanceFee,MaintenanceYears=@MaintenanceYears,CouponsSum=@CouponsSum,ActualChargeSum=@ActualChargeSum,SaleMode=@SaleMode,IsArt=@IsArt,
PrecinctID=(Select PrecinctID From Crm_HouseInfo Where ID=@HouseID)
Where ID=@ID";

        /// <summary>
        /// 修改合同(未提交审核时)；换了墓位时原墓位回到可售
        /// </summary>
        public ReturnCode TombBuyModify(string modifyString)
        {
            Hashtable ht = PublicFunction.Str2HashTable(modifyString);
            // A missing or unreadable ID finds no row below and gets the same refusal as a
            // submitted contract.
            long id = PublicFuction.CNullToInt64(ht["ID"]);
            DataTable old = GetRow(id.ToString());
            // Only contracts at IsSubmitCheck 0 may be edited; TombBuyUnSubmitCheck brings a
            // contract back to that state.
            if (old.Rows.Count == 0 || PublicFuction.CNullToInt(old.Rows[0]["IsSubmitCheck"]) != 0)
                return new ReturnCode(1, "合同已提交审核，不能修改！");
            return Save(ht, id, old);
        }

        /// <summary>
        /// 保存合同字段与明细
        /// </summary>
        internal ReturnCode Save(Hashtable ht, long id, DataTable old)
        {
            string msg = Check(ht, id);
            if (msg.Length > 0)
                return new ReturnCode(1, msg);
            BusinessBase.Exec(Update, Params(ht, id));
            // When the grave changed, the old grave goes back to for-sale; the current grave gets
            // its status in SaveDetail.
            if (PublicFuction.CNullToInt64(old.Rows[0]["HouseID"]) != PublicFuction.CNullToInt64(ht["HouseID"]))
                SetRoomStatus(PublicFuction.CNullToInt64(old.Rows[0]["HouseID"]), ForSaleStatus);
            SaveDetail(ht, id);
            return new ReturnCode(0, "保存成功！");
        }

        private static void SetRoomStatus(long houseId, string status)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@HouseID", SqlDbType.BigInt, 0, houseId);
            p.addParameter("@Status", SqlDbType.VarChar, 10, status);
            BusinessBase.Exec("Update CRM_RoomInfo Set RoomStatus=@Status Where HouseID=@HouseID", p);
        }

        /// <summary>
        /// 按状态改合同：from 为要求的 IsSubmitCheck 与 PaidStatus
        /// </summary>
        private ReturnCode Move(string id, int fromCheck, int fromPaid, int toCheck, int toPaid, bool checkedBy, string fail, string ok)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(id));
            p.addParameter("@FromCheck", SqlDbType.Int, 0, fromCheck);
            p.addParameter("@FromPaid", SqlDbType.Int, 0, fromPaid);
            p.addParameter("@ToCheck", SqlDbType.Int, 0, toCheck);
            p.addParameter("@ToPaid", SqlDbType.Int, 0, toPaid);
            // When checkedBy is false, CheckedUserID and CheckDate are set to null, so uncheck and
            // return erase the earlier approval.
            p.addParameter("@UserID", SqlDbType.BigInt, 0, checkedBy ? (object)SystemUsers.UserID : DBNull.Value);
            // The Where guard changes the row only from the expected state. @@ROWCOUNT then reads
            // 0 for a wrong state, a cancelled contract or an unknown ID.
            DataTable dt = BusinessBase.GetTable(@"Update Lmgl_Charge_TombBuy Set IsSubmitCheck=@ToCheck,PaidStatus=@ToPaid,CheckedUserID=@UserID,
CheckDate=case when @UserID is null then null else getdate() end
Where ID=@ID And IsCanceled=0 And IsSubmitCheck=@FromCheck And PaidStatus=@FromPaid
Select @@ROWCOUNT", p);
            return PublicFuction.CNullToInt(dt.Rows.Count > 0 ? dt.Rows[0][0] : 0) > 0 ? new ReturnCode(0, ok) : new ReturnCode(1, fail);
        }

        /// <summary>
        /// Submits a draft at (0,1) for review; any other state gets the failure message.
        /// </summary>
        public ReturnCode TombBuySubmitCheck(string id)
        {
            return Move(id, 0, 1, 1, 1, false, "合同不是待提交状态！", "已提交审核！");
        }

        /// <summary>
        /// 审核通过：待收款
        /// </summary>
        public ReturnCode TombBuyCheck(string id)
        {
            return Move(id, 1, 1, 2, 2, true, "合同不是待审核状态！", "审核通过！");
        }

        /// <summary>
        /// 反审核：回到待审核
        /// </summary>
        public ReturnCode TombBuyUnCheck(string id)
        {
            return Move(id, 2, 2, 1, 1, false, "合同未审核或已收款，不能反审核！", "已反审核！");
        }

        /// <summary>
        /// 审核退回：回到待提交，可再修改
        /// </summary>
        public ReturnCode TombBuyUnSubmitCheck(string id)
        {
            return Move(id, 1, 1, 0, 1, false, "合同不是待审核状态！", "已退回！");
        }

        /// <summary>
        /// 删除(作废)未提交审核的合同：墓位回到可售，洽谈回到已选购(2)
        /// </summary>
        public ReturnCode TombBuyDelete(string id)
        {
            DataTable old = GetRow(id);
            // A cancelled contract is refused as well, with the same message.
            if (old.Rows.Count == 0 || PublicFuction.CNullToInt(old.Rows[0]["IsSubmitCheck"]) != 0 || PublicFuction.CNullToInt(old.Rows[0]["IsCanceled"]) != 0)
                return new ReturnCode(1, "合同已提交审核，不能删除！");
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(id));
            // Deleting only sets IsCanceled, which frees the contract number and the grave for
            // Check; the charge lines stay.
            BusinessBase.Exec(@"Update Lmgl_Charge_TombBuy Set IsCanceled=1 Where ID=@ID
Update Lmgl_Charge_Negotiation Set Status=2 Where ID=(Select NegotiationID From Lmgl_Charge_TombBuy Where ID=@ID)", p);
            // The grave ID comes from the row read before cancellation.
            SetRoomStatus(PublicFuction.CNullToInt64(old.Rows[0]["HouseID"]), ForSaleStatus);
            return new ReturnCode(0, "删除成功！");
        }
    }
}
