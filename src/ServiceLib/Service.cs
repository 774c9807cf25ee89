/*
 * Maps customer service work orders in CRM_Service onto BusinessBase keyed by BusinessID and lists
 * the unfinished ones assigned to a handler; StyleID is a fixed value.
 */
using System.Data;
using COSystemLib.Base;

namespace ServiceLib
{
    /// <summary>
    /// 客户服务工单(CRM_Service)：BusinessID 为工单编号，ServicesID 为工单号，DealUserID 为当前处理人，Status 3 为已完成
    /// </summary>
    public class Service : BusinessBase
    {
        public Service()
            : base("CRM_Service", "BusinessID", "BusinessID")
        {
        }

        /// <summary>
        /// 客户服务工单在流程中的样式编号
        /// </summary>
        public long StyleID
        {
            get { return 1; }
        }

        /// <summary>
        /// 发给用户(由其处理)的未完成工单：BusinessID、ServicesID、Title、TitleName、IsRead、IsPi、ProgressID、IsChargePay、IsBao
        /// </summary>
        public DataTable FindMyServices(string userId)
        {
            // userId is converted with CNullToInt64 and bound as BigInt. Orders with Status 3 are
            // excluded, and the newest come first, with ties broken by the higher BusinessID.
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(userId));
            return GetTable(@"Select BusinessID,ServicesID,Title,TitleName,IsRead,IsPi,ProgressID,IsChargePay,IsBao From CRM_Service
Where DealUserID=@UserID And Status<>3 Order By CreateDate Desc,BusinessID Desc", p);
        }
    }
}
