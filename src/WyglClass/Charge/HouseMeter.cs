/*
 * Lists the meters of a house and its descendants, or of all houses when HouseID is 0. Condition
 * is appended raw against alias A and must start with " And" or be empty.
 */
using System.Data;
using COSystemLib.Base;

namespace WyglClass.Charge
{
    /// <summary>
    /// 房产的表(Wygl_Charge_HouseMeter)
    /// </summary>
    public class HouseMeter
    {
        /// <summary>
        /// 房产 HouseID 及其下级(0 为全部)的表(ID, MeterID, HouseName, Dynameter)，Condition 为别名 A 的附加条件
        /// </summary>
        public DataTable queryHouseMeter(string Condition, int HouseID)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@HouseID", SqlDbType.BigInt, 0, HouseID);
            // Descendants are found by "|HouseID|" appearing in the AncestorID chain.
            return BusinessBase.GetTable(@"Select A.ID,A.MeterID,B.HouseName,A.Dynameter From Wygl_Charge_HouseMeter A
Inner Join Crm_HouseInfo B On B.ID=A.HouseID
Where (@HouseID=0 Or B.ID=@HouseID Or B.AncestorID Like '%|'+convert(varchar(20),@HouseID)+'|%') " + Condition + " Order By B.HouseName,A.MeterID", p);
        }
    }
}
