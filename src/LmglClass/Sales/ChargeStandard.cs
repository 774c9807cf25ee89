/*
 * Searches charge standards, cancelled ones excluded, adding each standard's charge item and price
 * unit names from system parameters, and searches tomb change and tomb quit requests joined to
 * their purchase contract, customer, houses and operator. All three take a condition string in the
 * shared format and append it to a fixed query.
 */
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace LmglClass.Sales
{
    /// <summary>
    /// 收费标准(Lmgl_Charge_ChargeStandard)
    /// </summary>
    public partial class ChargeStandard
    {
        /// <summary>
        /// 有效的收费标准；条件为 "别名_字段_类型_运算符_值§"(别名 A)，可带 "|ForTombConstruction" 标记
        /// </summary>
        public DataTable ChargeStandardSearch(string condition)
        {
            // The "|ForTombConstruction" marker is removed wherever it appears and has no further
            // effect on this query. A null condition becomes empty, so only the fixed filter
            // applies.
            string c = (condition ?? "").Replace("|ForTombConstruction", "");
            // ChargeItemID is cast to varchar(10) so it can be compared with the text ParamValue.
            // The left joins keep standards whose item or unit has no parameter name; those name
            // columns come back empty.
            return BusinessBase.GetTable(@"Select A.ID,A.ChargeID,A.ChargeName,A.Specification,A.ChargeItemID,I.ParamValueName As ChargeItemName,A.PriceUnit,U.ParamValueName As PriceUnitName,A.Price
From Lmgl_Charge_ChargeStandard A Left Join System_ParamValue I On I.ParamTypeID=20150505 And I.ParamValue=cast(A.ChargeItemID as varchar(10))
Left Join System_ParamValue U On U.ParamTypeID=20150510 And U.ParamValue=A.PriceUnit
Where A.IsCanceled=0" + PublicFrame.FormatCondition(c) + " Order By A.ChargeID", null);
        }
    }

    /// <summary>
    /// 换墓申请(Lmgl_Charge_ChangeTomb)，审批在流程中
    /// </summary>
    public partial class ChangeTomb
    {
        public DataTable ChangeTombSearch(string condition)
        {
            // "Where 1=1" gives the formatted condition a clause to follow. Crm_HouseInfo is
            // joined twice, as OH for the old house and NH for the new one. The newest requests
            // come first.
            return BusinessBase.GetTable(@"Select A.ID,A.TombBuyID,A.BusinessDate,A.DraftPerson,B.ContractID,C.CustomerName,B.ContractDate,OH.HouseName As OldHouseName,NH.HouseName As NewHouseName,
A.OldActualChargeSum,A.NewActualChargeSum,A.IsSubmitCheck,A.IsCanceled,A.OpDate,U.UserName As OpUserName,A.TaskID
From Lmgl_Charge_ChangeTomb A Left Join Lmgl_Charge_TombBuy B On B.ID=A.TombBuyID Left Join Lmgl_Tenement_CustomerInfo C On C.ID=B.CustomerID
Left Join Crm_HouseInfo OH On OH.ID=A.OldHouseID Left Join Crm_HouseInfo NH On NH.ID=A.NewHouseID Left Join System_Users U On U.UserID=A.OpUserID
Where 1=1" + PublicFrame.FormatCondition(condition) + " Order By A.ID Desc", null);
        }
    }

    /// <summary>
    /// 退墓申请(Lmgl_Charge_QuitTomb)，审批在流程中，退款在财务结算
    /// </summary>
    public partial class QuitTomb
    {
        public DataTable QuitTombSearch(string condition)
        {
            // The house name is returned twice, as Title and as HouseName. ActualChargeSum and
            // EarnestSum come from the purchase contract B, while ChargeSum is the quit request's
            // own amount.
            return BusinessBase.GetTable(@"Select A.ID,A.TombBuyID,A.BusinessDate,A.DraftPerson,B.ContractID,C.CustomerName,B.ContractDate,B.SaleMode,H.HouseName As Title,H.HouseName,
B.ActualChargeSum,B.EarnestSum,A.ChargeSum,A.IsSubmitCheck,A.PaidStatus,A.IsCanceled,A.OpDate,U.UserName As OpUserName,A.TaskID
From Lmgl_Charge_QuitTomb A Left Join Lmgl_Charge_TombBuy B On B.ID=A.TombBuyID Left Join Lmgl_Tenement_CustomerInfo C On C.ID=B.CustomerID
Left Join Crm_HouseInfo H On H.ID=B.HouseID Left Join System_Users U On U.UserID=A.OpUserID
Where 1=1" + PublicFrame.FormatCondition(condition) + " Order By A.ID Desc", null);
        }
    }
}
