/*
 * Builds chart data for the graves a user manages: per-area status counts and amounts, a
 * salesperson ranking, customer sources and price bands. Every query starts from
 * RoomInfo.UserGraves and binds @UserID through User. The three contract charts wrap Contracts in
 * a derived table G, so they see only graves with a contract that also meet the caller's
 * condition. GetParamValue and GetParamValueName turn a system parameter type into lists.
 */
using System.Collections.Generic;
using System.Data;
using COSystemLib;
using COSystemLib.Base;
using LmglClass.Tomb;

namespace LmglClass.ComprehensiveQuery
{
    /// <summary>
    /// Holds one system parameter value and its display name.
    /// </summary>
    public class SysParamValueEntity
    {
        public string ParamValue { get; set; }
        public string ParamValueName { get; set; }
    }

    /// <summary>
    /// 综合查询：用户管理的墓位的状态与金额、销售排名、客户来源、价格区间。
    /// 状态按显示的状态计(已售而未缴清的为预定)；金额与合同取墓位的当前有效合同，condition 为合同(别名 G)的查询条件
    /// </summary>
    public class GraphQuery
    {
        private static ParameterList User(int userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            return p;
        }

        /// <summary>
        /// 各苑(ParentNameId 为陵园)的墓位状态数与已售、已收金额
        /// </summary>
        public DataTable GetTombSalesDetail(int userId)
        {
            // The Replace inserts a join to Crm_HouseInfo just before the fragment's "Where
            // G.ResKind" text and depends on that exact text being present. The join picks the
            // area whose parent is the grave's precinct and whose ID lies on the grave's ancestor
            // path. noSalesCount counts every ShowStatus outside the four listed, NULL included.
            return BusinessBase.GetTable(@"Select G.PrecinctID As ParentNameId,Y.HouseName As AreaName,
Sum(Case When G.ShowStatus='2000000000' Then 1 Else 0 End) As saledCount,Sum(Case When G.ShowStatus='1000000000' Then 1 Else 0 End) As canSalesCount,
Sum(Case When G.ShowStatus='1100000000' Then 1 Else 0 End) As bookedCount,Sum(Case When G.ShowStatus='1010000000' Then 1 Else 0 End) As obligateCount,
Sum(Case When G.ShowStatus In ('2000000000','1000000000','1100000000','1010000000') Then 0 Else 1 End) As noSalesCount,
IsNull(Sum(G.ActualChargeSum),0) As actualChargeSum,IsNull(Sum(G.PaidChargeSum),0) As PaidChargeSum
" + RoomInfo.UserGraves.Replace("Where G.ResKind", "Join Crm_HouseInfo Y On Y.ParentID=G.PrecinctID And G.AncestorID Like '%|'+convert(varchar(20),Y.ID)+'|%' Where G.ResKind")
                + " Group By G.PrecinctID,Y.ID,Y.HouseName Order By G.PrecinctID,Y.ID", User(userId));
        }

        private static string Contracts(string condition)
        {
            // Returns the From…Where tail without a select list, so callers put Select G.* in
            // front and alias the result G again.
            return RoomInfo.UserGraves + " And G.TombBuyID Is Not Null" + PublicFrame.FormatCondition(condition);
        }

        /// <summary>
        /// 业务员的合同金额，多的在前
        /// </summary>
        public DataTable GetTombSalesRank(string condition, int userId)
        {
            // Grouping by UserName puts contracts with no matching salesperson under '' and merges
            // salespeople who share a name.
            return BusinessBase.GetTable("Select IsNull(U.UserName,'') As UserName,Sum(G.ActualChargeSum) As SalesSum From (Select G.*" + Contracts(condition)
                + ") G Left Join System_Users U On U.UserID=G.BusinessUserID Group By U.UserName Order By Sum(G.ActualChargeSum) Desc", User(userId));
        }

        /// <summary>
        /// 各客户来源的合同数
        /// </summary>
        public DataTable GetTombSource(string condition, int userId)
        {
            // The inner join drops contracts whose CustomerSource matches no value of parameter
            // type 20150515.
            return BusinessBase.GetTable("Select '数量' As DataType,S.ParamValueName As SourceName,Count(1) As SourceCount From (Select G.*" + Contracts(condition)
                + ") G Join System_ParamValue S On S.ParamTypeID=20150515 And S.ParamValue=G.CustomerSource Group By S.ParamValueName", User(userId));
        }

        /// <summary>
        /// 合同金额在 3万以下、3万至4万、4万至4万5、4万5至5万、5万以上的合同数
        /// </summary>
        public DataTable GetTombSalesPrice(string condition, int userId)
        {
            // A value on a band edge belongs to the upper band, so 30000 counts in p2 and 50000 in
            // p5. With no contracts, an ungrouped aggregate returns one all-NULL row, and Having
            // Count(1)>0 turns that into an empty table.
            return BusinessBase.GetTable(@"Select Sum(Case When G.ActualChargeSum<30000 Then 1 Else 0 End) As p1,
Sum(Case When G.ActualChargeSum>=30000 And G.ActualChargeSum<40000 Then 1 Else 0 End) As p2,
Sum(Case When G.ActualChargeSum>=40000 And G.ActualChargeSum<45000 Then 1 Else 0 End) As p3,
Sum(Case When G.ActualChargeSum>=45000 And G.ActualChargeSum<50000 Then 1 Else 0 End) As p4,
Sum(Case When G.ActualChargeSum>=50000 Then 1 Else 0 End) As p5 From (Select G.*" + Contracts(condition) + ") G Having Count(1)>0", User(userId));
        }

        public IList<SysParamValueEntity> GetParamValue(int typeId)
        {
            List<SysParamValueEntity> list = new List<SysParamValueEntity>();
            foreach (DataRow r in new COSystemLib.Ado.SystemParamValue().queryParam(typeId).Rows)
                list.Add(new SysParamValueEntity { ParamValue = PublicFuction.CNullToStr(r["ParamValue"]), ParamValueName = PublicFuction.CNullToStr(r["ParamValueName"]) });
            return list;
        }

        /// <summary>
        /// Names keep the order in which queryParam returned the rows.
        /// </summary>
        public IList<string> GetParamValueName(int typeId)
        {
            List<string> list = new List<string>();
            foreach (SysParamValueEntity e in GetParamValue(typeId))
                list.Add(e.ParamValueName);
            return list;
        }
    }
}
