/*
 * Lists virtual meters under a house and its descendants, or under all houses when HouseID is 0.
 * Condition is appended raw and must start with " And" or be empty.
 */
using System.Data;
using COSystemLib.Base;

namespace WyglClass.Charge
{
    /// <summary>
    /// 虚拟表(Wygl_Charge_DummyMeter，如公摊表)
    /// </summary>
    public class DummyMeter
    {
        /// <summary>
        /// 房产 HouseID 及其下级(0 为全部)的虚拟表(ID, DummyMeterName, DummyMeterID, HouseName)，Condition 为别名 A 的附加条件
        /// </summary>
        public DataTable DummyMeterQuery(string Condition, int HouseID)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@HouseID", SqlDbType.BigInt, 0, HouseID);
            // A house counts as a descendant when its AncestorID chain contains "|HouseID|".
            return BusinessBase.GetTable(@"Select A.ID,A.DummyMeterName,A.DummyMeterID,B.HouseName From Wygl_Charge_DummyMeter A
Inner Join Crm_HouseInfo B On B.ID=A.HouseID
Where (@HouseID=0 Or B.ID=@HouseID Or B.AncestorID Like '%|'+convert(varchar(20),@HouseID)+'|%') " + Condition + " Order By B.HouseName,A.DummyMeterID", p);
        }
    }
}
