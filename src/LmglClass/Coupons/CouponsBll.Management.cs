/*
 * Backs the coupon screens: a tree of channels, the introducers under each channel, coupons issued
 * to introducers with a two-step approval, and the contracts that used a coupon. Write methods
 * parse their input with PublicFunction.Str2HashTable and answer with "code|message" text or a row
 * count. Existence or dependency checks run as separate queries before each change. CouponsCheck
 * moves IsSubmitCheck only from 0 to 1 and from 1 to 2, and CouponsBatchAdd always creates coupons
 * at 0.
 */
using System;
using System.Collections;
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace LmglClass.Coupons
{
    /// <summary>
    /// 渠道(树)、推介人、优惠券的发放与审核(IsSubmitCheck 0 新建、1 已提交审核、2 已批准)，
    /// 优惠券在合同上的使用(Lmgl_Charge_TombBuy.CouponsNo)
    /// </summary>
    public partial class CouponsBll
    {
        private static ParameterList Id(long id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            return p;
        }

        /// <summary>
        /// Every named field becomes a trimmed VarChar(500) value, with a missing key giving an
        /// empty string. Numeric columns such as ChannelsID and BankType therefore receive text.
        /// </summary>
        private static ParameterList Fields(Hashtable ht, params string[] names)
        {
            ParameterList p = new ParameterList();
            foreach (string n in names)
                p.addParameter("@" + n, SqlDbType.VarChar, 500, PublicFuction.CNullToStr(ht[n]).Trim());
            return p;
        }

        /// <summary>下级渠道：ID, ChannelsName, HasChildren</summary>
        public DataTable GetChannels(int parentId)
        {
            // HasChildren is 1 when at least one channel names this one as its ParentID.
            return BusinessBase.GetTable(@"Select a.ID,a.ChannelsName,Case When Exists(Select 1 From Lmgl_Coupons_Channels b Where b.ParentID=a.ID) Then 1 Else 0 End As HasChildren
From Lmgl_Coupons_Channels a Where a.ParentID=@ID Order By a.ID", Id(parentId));
        }

        public DataTable GetChannelsById(int id)
        {
            return BusinessBase.GetTable("Select ID,ParentID,ChannelsName From Lmgl_Coupons_Channels Where ID=@ID", Id(id));
        }

        /// <summary>修改渠道名称(ID∝..§ChannelsName∝..)，返回修改的行数</summary>
        public int ModifyChannels(string data)
        {
            Hashtable ht = PublicFunction.Str2HashTable(data);
            ParameterList p = Fields(ht, "ChannelsName");
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(ht["ID"]));
            // An ID that matches no channel returns 0 without updating. Otherwise it returns 1,
            // whether or not the name changed.
            if (GetChannelsById(PublicFuction.CNullToInt(ht["ID"])).Rows.Count == 0)
                return 0;
            BusinessBase.Exec("Update Lmgl_Coupons_Channels Set ChannelsName=@ChannelsName Where ID=@ID", p);
            return 1;
        }

        /// <summary>添加渠道(ParentID∝..§ChannelsName∝..)，返回新渠道 ID</summary>
        public int AddChannels(string data)
        {
            Hashtable ht = PublicFunction.Str2HashTable(data);
            ParameterList p = Fields(ht, "ChannelsName");
            p.addParameter("@ParentID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(ht["ParentID"]));
            // The insert and SCOPE_IDENTITY() share one batch, so the first cell of the result is
            // the identity this insert created.
            return PublicFuction.CNullToInt(BusinessBase.GetTable("Insert Into Lmgl_Coupons_Channels(ParentID,ChannelsName) Values(@ParentID,@ChannelsName) Select SCOPE_IDENTITY()", p).Rows[0][0]);
        }

        /// <summary>删除没有下级渠道和推介人的渠道</summary>
        public string DeleteChannels(int id)
        {
            // Both checks must come back empty. The answer puts -1 or 0 before the '|' so callers
            // can split the code from the message.
            if (GetChannels(id).Rows.Count > 0 || GetIntroduce(id).Rows.Count > 0)
                return "-1|该渠道下有下级渠道或推介人，不能删除！";
            BusinessBase.Exec("Delete From Lmgl_Coupons_Channels Where ID=@ID", Id(id));
            return "0|删除成功！";
        }

        /// <summary>
        /// UserNumber counts the coupons issued to each introducer, and DeleteIntroduce relies on
        /// it. The trailing space lets callers append a Where clause directly.
        /// </summary>
        private const string IntroduceSql = @"Select a.*,c.ChannelsName,b.ParamValueName As BankTypeName,
(Select count(*) From Lmgl_Coupons_Coupons k Where k.IntroduceID=a.ID) As UserNumber
From Lmgl_Coupons_Introduce a Left Join Lmgl_Coupons_Channels c On c.ID=a.ChannelsID
Left Join System_ParamValue b On b.ParamTypeID=29 And b.ParamValue=a.BankType ";

        public DataTable GetIntroduce(int channelsId)
        {
            return BusinessBase.GetTable(IntroduceSql + "Where a.ChannelsID=@ID Order By a.ID", Id(channelsId));
        }

        public DataTable GetIntroduceById(int id)
        {
            return BusinessBase.GetTable(IntroduceSql + "Where a.ID=@ID", Id(id));
        }

        /// <summary>按姓名、渠道编号或手机查推介人；toExcel 1 时列名为中文</summary>
        public DataTable QueryIntroduce(string text, int toExcel)
        {
            ParameterList p = new ParameterList();
            // Wrapping the text in % makes each field a contains match. A null text gives '%%',
            // which matches every non-null value.
            p.addParameter("@Text", SqlDbType.VarChar, 100, "%" + (text ?? "") + "%");
            string sql = IntroduceSql + "Where a.UserName Like @Text Or a.ChannelsNo Like @Text Or a.MobilePhone Like @Text Order By a.ID";
            // The Order By is removed because SQL Server rejects it inside a derived table without
            // TOP. The outer select renames the columns for export.
            if (toExcel == 1)
                sql = "Select UserName As 推介人,ChannelsName As 渠道,ChannelsNo As 渠道编号,CardID As 身份证号,BankTypeName As 账户类型,BankNo As 账号,MobilePhone As 手机,Phone As 电话 From (" + sql.Replace(" Order By a.ID", "") + ") t";
            return BusinessBase.GetTable(sql, p);
        }

        private static readonly string[] IntroduceFields = { "ChannelsID", "UserName", "ChannelsNo", "CardID", "BankType", "BankNo", "MobilePhone", "Phone" };

        public string AddIntroduce(string data)
        {
            // The keys read are exactly IntroduceFields, matching the insert's parameter names one
            // for one.
            ParameterList p = Fields(PublicFunction.Str2HashTable(data), IntroduceFields);
            BusinessBase.Exec("Insert Into Lmgl_Coupons_Introduce(ChannelsID,UserName,ChannelsNo,CardID,BankType,BankNo,MobilePhone,Phone) Values(@ChannelsID,@UserName,@ChannelsNo,@CardID,@BankType,@BankNo,@MobilePhone,@Phone)", p);
            return "0|添加成功！";
        }

        public string EditIntroduce(int id, string data)
        {
            ParameterList p = Fields(PublicFunction.Str2HashTable(data), IntroduceFields);
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            BusinessBase.Exec("Update Lmgl_Coupons_Introduce Set ChannelsID=@ChannelsID,UserName=@UserName,ChannelsNo=@ChannelsNo,CardID=@CardID,BankType=@BankType,BankNo=@BankNo,MobilePhone=@MobilePhone,Phone=@Phone Where ID=@ID", p);
            return "0|修改成功！";
        }

        /// <summary>删除未发放过优惠券的推介人，返回删除的行数</summary>
        public int DeleteIntroduce(int id)
        {
            DataTable dt = GetIntroduceById(id);
            // A missing introducer, or one with any issued coupon, returns 0 and nothing is
            // deleted.
            if (dt.Rows.Count == 0 || PublicFuction.CNullToInt(dt.Rows[0]["UserNumber"]) > 0)
                return 0;
            BusinessBase.Exec("Delete From Lmgl_Coupons_Introduce Where ID=@ID", Id(id));
            return 1;
        }

        public DataTable GetBankType()
        {
            return BusinessBase.GetTable("Select ParamValue,ParamValueName From System_ParamValue Where ParamTypeID=29 Order By OrderID", null);
        }

        /// <summary>
        /// CheckStatus shows 新建 for 0, for NULL and for any value other than 1 and 2.
        /// </summary>
        private const string CouponsSql = @"Select a.*,u.UserName As ManageUserName,c.ChannelsName,i.UserName As IntroduceName,i.MobilePhone,
Case a.IsSubmitCheck When 1 Then '已提交审核' When 2 Then '已批准' Else '新建' End As CheckStatus
From Lmgl_Coupons_Coupons a Left Join Lmgl_Coupons_Introduce i On i.ID=a.IntroduceID
Left Join Lmgl_Coupons_Channels c On c.ID=i.ChannelsID Left Join System_Users u On u.UserID=a.ManageUserID ";

        /// <summary>优惠券列表，条件为 别名_字段_类型_运算符_值§ (a 优惠券、i 推介人、c 渠道)</summary>
        public DataTable GetCoupons(string condition)
        {
            return BusinessBase.GetTable(CouponsSql + "Where 1=1" + PublicFrame.FormatCondition(condition) + " Order By a.ID Desc", null);
        }

        public DataTable GetCouponsDetail(int id)
        {
            return BusinessBase.GetTable(CouponsSql + "Where a.ID=@ID", Id(id));
        }

        /// <summary>
        /// 审核步骤：1 提交审核(新建的)，2 批准(已提交审核的)。ids 为逗号分隔的编号；
        /// 有一张转到该步骤返回 "true"，否则 "false"
        /// </summary>
        public string CouponsCheck(string ids, string checkStep)
        {
            // Only steps 1 and 2 exist; any other step answers "false" without touching data.
            int step = PublicFuction.CNullToInt(checkStep);
            if (step != 1 && step != 2)
                return "false";
            int n = 0;
            foreach (string s in (ids ?? "").Split(','))
            {
                // Each entry may carry extra text after '|', and only the part before the first
                // '|' is the ID, so "5|x,7" processes 5 and 7.
                ParameterList p = Id(PublicFuction.CStrToInt64(s.Split('|')[0]));
                p.addParameter("@Step", SqlDbType.Int, 0, step);
                // Step − 1 is the required current state: step 1 accepts only new coupons (0) and
                // step 2 only submitted ones (1). Other coupons are skipped and not counted.
                if (BusinessBase.GetTable("Select ID From Lmgl_Coupons_Coupons Where ID=@ID And IsSubmitCheck=@Step-1", p).Rows.Count == 0)
                    continue;
                BusinessBase.Exec("Update Lmgl_Coupons_Coupons Set IsSubmitCheck=@Step Where ID=@ID", p);
                n++;
            }
            return n > 0 ? "true" : "false";
        }

        /// <summary>
        /// 批量发放：IntroduceID, FaceValue, Number, BeginValidDate, EndValidDate, Remark 与 CouponsNos(每行一个编号)；
        /// 返回 "0|发放 n 张" 或 "-1|原因"
        /// </summary>
        public string CouponsBatchAdd(string data)
        {
            Hashtable ht = PublicFunction.Str2HashTable(data);
            DateTime begin, end;
            // Validation runs in order and stops at the first failure: introducer, then positive
            // face value and count, then parseable dates with the end not before the begin, then
            // at least one number.
            if (PublicFuction.CNullToInt64(ht["IntroduceID"]) <= 0)
                return "-1|请选择推介人！";
            if (PublicFuction.CStrToDec(PublicFuction.CNullToStr(ht["FaceValue"])) <= 0 || PublicFuction.CNullToInt(ht["Number"]) <= 0)
                return "-1|面值与张数应大于 0！";
            if (!DateTime.TryParse(PublicFuction.CNullToStr(ht["BeginValidDate"]), out begin) || !DateTime.TryParse(PublicFuction.CNullToStr(ht["EndValidDate"]), out end) || end < begin)
                return "-1|请填写正确的有效期！";
            System.Collections.Generic.List<string> nos = new System.Collections.Generic.List<string>();
            // Numbers may be split by CR, LF or commas. Blanks are dropped and repeats are kept
            // once, so "A1\r\nA2,A1" yields A1 and A2.
            foreach (string line in PublicFuction.CNullToStr(ht["CouponsNos"]).Split(new char[] { '\r', '\n', ',' }, StringSplitOptions.RemoveEmptyEntries))
                if (line.Trim().Length > 0 && !nos.Contains(line.Trim()))
                    nos.Add(line.Trim());
            if (nos.Count == 0)
                return "-1|请填写优惠券编号！";
            // Every number is checked before any insert, so one existing number rejects the whole
            // batch and nothing is issued.
            foreach (string no in nos)
            {
                ParameterList q = new ParameterList();
                q.addParameter("@No", SqlDbType.VarChar, 50, no);
                if (BusinessBase.GetTable("Select ID From Lmgl_Coupons_Coupons Where CouponsNo=@No", q).Rows.Count > 0)
                    return "-1|优惠券编号 " + no + " 已存在！";
            }
            foreach (string no in nos)
            {
                // Each coupon gets a fresh list because each adds its own @No. Reusing one list
                // would add the same names again.
                ParameterList p = Fields(ht, "Remark");
                p.addParameter("@No", SqlDbType.VarChar, 50, no);
                p.addParameter("@IntroduceID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(ht["IntroduceID"]));
                p.addParameter("@FaceValue", SqlDbType.Decimal, 0, PublicFuction.CStrToDec(PublicFuction.CNullToStr(ht["FaceValue"])));
                p.addParameter("@Number", SqlDbType.Int, 0, PublicFuction.CNullToInt(ht["Number"]));
                p.addParameter("@Begin", SqlDbType.DateTime, 0, begin.Date);
                // Validity runs from midnight of the begin day to the last second of the end day:
                // end.Date plus one day minus one second gives 23:59:59.
                p.addParameter("@End", SqlDbType.DateTime, 0, end.Date.AddDays(1).AddSeconds(-1));
                p.addParameter("@UserID", SqlDbType.BigInt, 0, COSystemLib.Ado.SystemUsers.UserID);
                BusinessBase.Exec(@"Insert Into Lmgl_Coupons_Coupons(CouponsNo,IntroduceID,FaceValue,Number,BeginValidDate,EndValidDate,Remark,ManageUserID,SendDate,IsSubmitCheck)
Values(@No,@IntroduceID,@FaceValue,@Number,@Begin,@End,@Remark,@UserID,getdate(),0)", p);
            }
            return "0|发放 " + nos.Count + " 张";
        }

        /// <summary>使用明细：登记了优惠券的合同；toExcel 1 时列名为中文</summary>
        public DataTable GetCouponsUse(string condition, int toExcel)
        {
            // The inner join lists only contracts whose CouponsNo belongs to an issued coupon, and
            // rows with IsCanceled other than 0 are dropped. ChannelsNo carries the coupon number,
            // and each row counts as one use.
            string sql = @"Select t.ID,c.ID As CouponsId,t.CouponsNo As ChannelsNo,t.OpDate,1 As UsedNumber,u.UserName As ManageUserName,'' As IsEscort,'' As AttendantName,
ch.ChannelsName,i.UserName As IntroduceName,h.HouseName,t.ContractID,t.ActualChargeSum,t.TombPrice,t.DiscountRate,t.Remark,t.ID As TombBuyID,t.SaleMode
From Lmgl_Charge_TombBuy t Inner Join Lmgl_Coupons_Coupons c On c.CouponsNo=t.CouponsNo
Left Join Lmgl_Coupons_Introduce i On i.ID=c.IntroduceID Left Join Lmgl_Coupons_Channels ch On ch.ID=i.ChannelsID
Left Join System_Users u On u.UserID=c.ManageUserID Left Join Crm_HouseInfo h On h.ID=t.HouseID
Where t.IsCanceled=0" + PublicFrame.FormatCondition(condition);
            // The export wraps the same query, renames the columns and sorts by use date, while
            // the screen list sorts by contract ID.
            if (toExcel == 1)
                return BusinessBase.GetTable("Select ChannelsNo As 优惠券编号,OpDate As 使用日期,ManageUserName As 发放人,ChannelsName As 渠道,IntroduceName As 推介人,HouseName As 墓位,ContractID As 合同编号,ActualChargeSum As 实收金额,TombPrice As 墓价,DiscountRate As 折扣率,Remark As 备注 From (" + sql + ") x Order By OpDate Desc", null);
            return BusinessBase.GetTable(sql + " Order By t.ID Desc", null);
        }
    }
}
