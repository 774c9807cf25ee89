/*
 * Lists approved, valid purchase contracts (Lmgl_Charge_TombBuy rows with IsSubmitCheck 2 and
 * IsCanceled 0) and their change history in Lmgl_Charge_ContractChange. ContractEntity carries one
 * change record; Entity fills it from a row of the change queries. ContractModify reloads the
 * approved contract and hands the save to TombBuy.Save. Only if that save returns 0 does it append
 * a change record with the session user's name and the combined change text. Note that here code 0
 * means success and 1 means refusal.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace LmglClass.Sales
{
    /// <summary>
    /// 合同变更记录
    /// </summary>
    public class ContractEntity
    {
        public int Id { get; set; }
        public string ContractID { get; set; }
        public string ChangeName { get; set; }
        public string ChangeDate { get; set; }
        public string ChangeSummary { get; set; }
    }

    /// <summary>
    /// 合同变更：已审核的合同可变更，每次变更留一条记录(Lmgl_Charge_ContractChange)
    /// </summary>
    public partial class Contract
    {
        /// <summary>
        /// 可变更的合同(已审核、有效)
        /// </summary>
        public DataTable GetCanChangeContract(string condition)
        {
            // HasDetail counts a contract's change records, so a value above 0 means it has
            // history. The condition is formatted by TombBuy.FormatCondition, not PublicFrame's.
            return BusinessBase.GetTable(@"Select A.ID,A.NegotiationID,N.BusinessID,C.CustomerName,A.ContractID,H.HouseName,A.ContractDate,A.ActualChargeSum,A.EarnestSum,A.OpDate,
CU.UserName As ContractUserName,OU.UserName As OpUserName,KU.UserName As CheckedUserName,A.SaleMode,A.IsPaid As PaidType,
(Select count(*) From Lmgl_Charge_ContractChange G Where G.ContractID=A.ID) As HasDetail
From Lmgl_Charge_TombBuy A Left Join Lmgl_Charge_Negotiation N On N.ID=A.NegotiationID Left Join Lmgl_Tenement_CustomerInfo C On C.ID=A.CustomerID
Left Join Crm_HouseInfo H On H.ID=A.HouseID Left Join System_Users CU On CU.UserID=A.ContractUserID Left Join System_Users OU On OU.UserID=A.OpUserID
Left Join System_Users KU On KU.UserID=A.CheckedUserID
Where A.IsCanceled=0 And A.IsSubmitCheck=2" + TombBuy.FormatCondition(condition) + " Order By A.ID Desc", null);
        }

        /// <summary>
        /// ContractID here is the contract number read from TombBuy, not the contract key stored in
        /// the change row. ChangeDate is formatted as yyyy-MM-dd HH:mm.
        /// </summary>
        private static ContractEntity Entity(DataRow r)
        {
            ContractEntity e = new ContractEntity();
            e.Id = PublicFuction.CNullToInt(r["ID"]);
            e.ContractID = PublicFuction.CNullToStr(r["ContractID"]);
            e.ChangeName = PublicFuction.CNullToStr(r["ChangeName"]);
            e.ChangeDate = PublicFuction.CNullToDate(r["ChangeDate"], "yyyy-MM-dd HH:mm");
            e.ChangeSummary = PublicFuction.CNullToStr(r["ChangeSummary"]);
            return e;
        }

        /// <summary>
        /// 变更记录，条件同合同查询(别名 A 为变更记录，如 A_ContractID_I_=_5§)
        /// </summary>
        public IList<ContractEntity> GetContractChangeList(string condition)
        {
            List<ContractEntity> list = new List<ContractEntity>();
            // The left join keeps change rows whose contract row is missing. They are listed
            // newest first.
            foreach (DataRow r in BusinessBase.GetTable("Select A.ID,B.ContractID,A.ChangeName,A.ChangeDate,A.ChangeSummary From Lmgl_Charge_ContractChange A Left Join Lmgl_Charge_TombBuy B On B.ID=A.ContractID Where 1=1"
                + PublicFrame.FormatCondition(condition) + " Order By A.ID Desc", null).Rows)
                list.Add(Entity(r));
            return list;
        }

        public ContractEntity GetContractDetail(int id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            DataTable dt = BusinessBase.GetTable("Select A.ID,B.ContractID,A.ChangeName,A.ChangeDate,A.ChangeSummary From Lmgl_Charge_ContractChange A Left Join Lmgl_Charge_TombBuy B On B.ID=A.ContractID Where A.ID=@ID", p);
            // An unknown ID returns an entity with Id 0 and ChangeSummary set to "", while its
            // other strings stay null.
            return dt.Rows.Count > 0 ? Entity(dt.Rows[0]) : new ContractEntity { ChangeSummary = "" };
        }

        /// <summary>
        /// 能否变更购买人与业务员：合同变更(201615)的修改权
        /// </summary>
        public bool CanChangeUser()
        {
            // The answer is the Modify right on menu 201615, with no message shown.
            return new AuthorizationNoMsg("201615").Modify;
        }

        /// <summary>
        /// 合同已有收款
        /// </summary>
        public bool IsPaid(int id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            // A contract counts as paid when IsPaid is 2 or any charge or earnest has been
            // received. An unknown ID gives false.
            return BusinessBase.GetTable("Select ID From Lmgl_Charge_TombBuy Where ID=@ID And (IsPaid=2 Or PaidChargeSum>0 Or PaidEarnestSum>0)", p).Rows.Count > 0;
        }

        /// <summary>
        /// 合同的(变更后)合同编号
        /// </summary>
        public DataTable GetChangedContractId(string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(id));
            return BusinessBase.GetTable("Select ContractID As ContractId From Lmgl_Charge_TombBuy Where ID=@ID", p);
        }

        /// <summary>
        /// 变更已审核的合同并记下变更内容(使用人变更与收费变更的说明)
        /// </summary>
        public ReturnCode ContractModify(string modifyString, string changeStr, string chargeChange)
        {
            Hashtable ht = PublicFunction.Str2HashTable(modifyString);
            long id = PublicFuction.CNullToInt64(ht["ID"]);
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            DataTable old = BusinessBase.GetTable("Select * From Lmgl_Charge_TombBuy Where ID=@ID And IsCanceled=0 And IsSubmitCheck=2", p);
            // Refusal is code 1 here, the opposite of the Sales classes that use 1 for success.
            if (old.Rows.Count == 0)
                return new ReturnCode(1, "合同未审核或已作废，不能变更！");
            // The save is given the old row. Any non-zero code is returned unchanged, and then no
            // change record is written.
            ReturnCode rc = new TombBuy().Save(ht, id, old);
            if (rc.Code != 0)
                return rc;
            // The same parameter list is reused, so @ID, the contract key, fills the ContractID
            // column. The name comes from the session and is "" outside a web request.
            p.addParameter("@ChangeName", SqlDbType.VarChar, 50, PublicFuction.CNullToStr(System.Web.HttpContext.Current == null ? "" : System.Web.HttpContext.Current.Session["UserName"]));
            // Null parts become empty, and the two texts are joined with no separator into one
            // varchar(4000) value.
            p.addParameter("@ChangeSummary", SqlDbType.VarChar, 4000, (changeStr ?? "") + (chargeChange ?? ""));
            BusinessBase.Exec("Insert Into Lmgl_Charge_ContractChange(ContractID,ChangeName,ChangeDate,ChangeSummary) Values(@ID,@ChangeName,getdate(),@ChangeSummary)", p);
            return new ReturnCode(0, "变更成功！");
        }
    }
}
