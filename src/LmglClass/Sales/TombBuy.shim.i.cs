// Build shim for branch sales-i only: the contract members of TombBuy come with the contract work of the same
// issue (TombBuy.j.cs); drop this file when they do.
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace LmglClass.Sales
{
    public partial class TombBuy
    {
        public DataTable TombBuySearch(string condition, int export)
        {
            return BusinessBase.GetTable(@"Select A.*,N.BusinessID,N.BusinessDate,N.Status,C.CustomerName,'' As CustomerUserNameList,H.HouseName,H.ParentID,R.RoomStatus,
S.ParamValueName As StatusName,P.ParamValueName As PaidStatusName,'' As ContractUserName,OU.UserName As OpUserName,'' As CheckedUserName
From Lmgl_Charge_TombBuy A Left Join Lmgl_Charge_Negotiation N On N.ID=A.NegotiationID Left Join Lmgl_Tenement_CustomerInfo C On C.ID=A.CustomerID
Left Join Crm_HouseInfo H On H.ID=A.HouseID Left Join CRM_RoomInfo R On R.HouseID=A.HouseID
Left Join System_ParamValue S On S.ParamTypeID=20150520 And S.ParamValue=cast(N.Status as varchar(10))
Left Join System_ParamValue P On P.ParamTypeID=20150525 And P.ParamValue=cast(A.PaidStatus as varchar(10))
Left Join System_Users OU On OU.UserID=A.OpUserID Where 1=1" + PublicFrame.FormatCondition(condition) + " Order By A.ID Desc", null);
        }

        public float GetDefaultDisRate()
        {
            return 100;
        }

        public ReturnCode TombBuySubmitCheck(string id)
        {
            BusinessBase.Exec("Update Lmgl_Charge_TombBuy Set IsSubmitCheck=1 Where ID=@ID And IsSubmitCheck=0", SalesData.Id(id));
            return new ReturnCode(0, "已提交审核！");
        }

        public ReturnCode TombBuyDelete(string id)
        {
            BusinessBase.Exec("Update Lmgl_Charge_TombBuy Set IsCanceled=1 Where ID=@ID And IsSubmitCheck=0", SalesData.Id(id));
            return new ReturnCode(0, "删除成功！");
        }
    }
}
