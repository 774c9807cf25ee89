/*
 * Manages charge standards for each park. It reads non-cancelled rows with park, item and
 * price-unit names joined in, saves new or edited rows through one Save method, and cancels rows
 * with an operation-log entry. Rows are mapped into ChargeStandardBO objects, whose extra
 * properties give short display text. Cancelled rows are neither returned nor editable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace LmglClass.Property
{
    /// <summary>
    /// 陵园收费标准(Lmgl_Charge_ChargeStandard)：所属陵园 PrecinctID，是否执行 IsExecuting；删除即作废(IsCanceled)
    /// </summary>
    public class ChargeStandard
    {
        /// <summary>
        /// Ends with the IsCanceled filter so callers append " And ..." conditions. ChargeItemID is
        /// cast to varchar to compare with the text ParamValue, while PriceUnit is already text and
        /// compares directly.
        /// </summary>
        private const string Select = @"Select A.ID,A.PrecinctID,H.ResName As PrecinctName,A.ChargeID,A.ChargeName,A.ChargeItemID,I.ParamValueName As ChargeItemName,
A.Specification,A.PriceUnit,U.ParamValueName As PriceUnitName,A.Price,A.IsExecuting,A.Remark
From Lmgl_Charge_ChargeStandard A Left Join Crm_HouseInfo H On H.ID=A.PrecinctID
Left Join System_ParamValue I On I.ParamTypeID=20150505 And I.ParamValue=cast(A.ChargeItemID as varchar(10))
Left Join System_ParamValue U On U.ParamTypeID=20150510 And U.ParamValue=A.PriceUnit
Where A.IsCanceled=0";

        /// <summary>
        /// 一条收费标准；没有时 Id 为 0
        /// </summary>
        public ChargeStandardBO QueryByID(long id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            DataTable dt = BusinessBase.GetTable(Select + " And A.ID=@ID", p);
            // A missing or cancelled ID gives an empty ChargeStandardBO whose Id is 0, which
            // Delete uses as its not-found test.
            return dt.Rows.Count == 0 ? new ChargeStandardBO() : ToBO(dt.Rows[0]);
        }

        /// <summary>
        /// 有效的收费标准；condition 为 " And 别名.字段 ..." 的条件(别名 A)
        /// </summary>
        public List<ChargeStandardBO> Query(string condition)
        {
            List<ChargeStandardBO> list = new List<ChargeStandardBO>();
            // condition is appended as SQL text after the base filter, so an empty string lists
            // all active standards ordered by ChargeID.
            foreach (DataRow dr in BusinessBase.GetTable(Select + condition + " Order By A.ChargeID", null).Rows)
                list.Add(ToBO(dr));
            return list;
        }

        public ReturnCode Add(int precinctID, string chargeID, string chargeName, string chargeItemID, string specification, int priceUnit, decimal price, string remark, long userID)
        {
            // New standards always start with IsExecuting 1.
            return Save(0, precinctID, chargeID, chargeName, chargeItemID, specification, priceUnit, price, 1, remark, userID);
        }

        public ReturnCode Update(long id, int precinctID, string chargeID, string chargeName, string chargeItemID, string specification, int priceUnit, decimal price, int isExecuting, string remark, long userID)
        {
            return Save(id, precinctID, chargeID, chargeName, chargeItemID, specification, priceUnit, price, isExecuting, remark, userID);
        }

        /// <summary>
        /// 作废收费标准，记入操作日志
        /// </summary>
        public ReturnCode Delete(long id, long userID)
        {
            // Looking up first makes a missing or already-cancelled ID return -1 without writing.
            ChargeStandardBO bo = QueryByID(id);
            if (bo.Id == 0)
                return new ReturnCode(-1, "收费标准不存在");
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            BusinessBase.Exec("Update Lmgl_Charge_ChargeStandard Set IsCanceled=1 Where ID=@ID", p);
            // The log entry records the operator ID with the standard's code and name, read before
            // cancelling.
            new COSystemLib.Ado.SystemOperationLog().add(userID.ToString(), "删除收费标准：" + bo.ChargeID + " " + bo.ChargeName, "");
            return new ReturnCode(1, "删除成功");
        }

        /// <summary>
        /// 新增(id 为 0)或修改
        /// </summary>
        private ReturnCode Save(long id, int precinctID, string chargeID, string chargeName, string chargeItemID, string specification, int priceUnit, decimal price, int isExecuting, string remark, long userID)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            p.addParameter("@PrecinctID", SqlDbType.BigInt, 0, precinctID);
            p.addParameter("@ChargeID", SqlDbType.VarChar, 50, chargeID);
            p.addParameter("@ChargeName", SqlDbType.VarChar, 100, chargeName);
            p.addParameter("@ChargeItemID", SqlDbType.Int, 0, PublicFuction.CStrToInt(chargeItemID));
            p.addParameter("@Specification", SqlDbType.VarChar, 200, specification);
            // The price unit is stored as text, and ToBO parses it back to int.
            p.addParameter("@PriceUnit", SqlDbType.VarChar, 20, priceUnit.ToString());
            p.addParameter("@Price", SqlDbType.Decimal, 0, price);
            p.addParameter("@IsExecuting", SqlDbType.SmallInt, 0, isExecuting);
            p.addParameter("@Remark", SqlDbType.VarChar, 500, remark);
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userID);
            // An id of 0 inserts a row with IsCanceled 0, the operator and the current time.
            if (id == 0)
                BusinessBase.Exec(@"Insert Into Lmgl_Charge_ChargeStandard(PrecinctID,ChargeID,ChargeName,ChargeItemID,Specification,PriceUnit,Price,IsExecuting,Remark,IsCanceled,OpUserID,OpDate)
Values(@PrecinctID,@ChargeID,@ChargeName,@ChargeItemID,@Specification,@PriceUnit,@Price,@IsExecuting,@Remark,0,@UserID,GetDate())", p);
            else if (BusinessBase.Exec(@"Update Lmgl_Charge_ChargeStandard Set PrecinctID=@PrecinctID,ChargeID=@ChargeID,ChargeName=@ChargeName,ChargeItemID=@ChargeItemID,
Specification=@Specification,PriceUnit=@PriceUnit,Price=@Price,IsExecuting=@IsExecuting,Remark=@Remark,OpUserID=@UserID,OpDate=GetDate() Where ID=@ID And IsCanceled=0", p).Code <= 0)
                return new ReturnCode(-1, "收费标准不存在");
            return new ReturnCode(1, "保存成功");
        }

        /// <summary>
        /// Null columns become 0 or empty through the CNull converters, and PriceUnit goes from
        /// text to int.
        /// </summary>
        private static ChargeStandardBO ToBO(DataRow dr)
        {
            ChargeStandardBO bo = new ChargeStandardBO();
            bo.Id = PublicFuction.CNullToInt64(dr["ID"]);
            bo.PrecinctID = PublicFuction.CNullToInt64(dr["PrecinctID"]);
            bo.PrecinctName = PublicFuction.CNullToStr(dr["PrecinctName"]);
            bo.ChargeID = PublicFuction.CNullToStr(dr["ChargeID"]);
            bo.ChargeName = PublicFuction.CNullToStr(dr["ChargeName"]);
            bo.ChargeItemID = PublicFuction.CNullToStr(dr["ChargeItemID"]);
            bo.ChargeItemName = PublicFuction.CNullToStr(dr["ChargeItemName"]);
            bo.Specification = PublicFuction.CNullToStr(dr["Specification"]);
            bo.PriceUnit = PublicFuction.CStrToInt(PublicFuction.CNullToStr(dr["PriceUnit"]));
            bo.PriceUnitName = PublicFuction.CNullToStr(dr["PriceUnitName"]);
            bo.Price = PublicFuction.CNullToDec(dr["Price"]);
            bo.IsExecuting = PublicFuction.CNullToInt(dr["IsExecuting"]);
            bo.Remark = PublicFuction.CNullToStr(dr["Remark"]);
            return bo;
        }
    }

    /// <summary>
    /// 收费标准
    /// </summary>
    public class ChargeStandardBO
    {
        public long Id { get; set; }
        public long PrecinctID { get; set; }
        public string PrecinctName { get; set; }
        public string ChargeID { get; set; }
        public string ChargeName { get; set; }
        public string ChargeItemID { get; set; }
        public string ChargeItemName { get; set; }
        public string Specification { get; set; }
        public int PriceUnit { get; set; }
        public string PriceUnitName { get; set; }
        public decimal Price { get; set; }
        public int IsExecuting { get; set; }
        public string Remark { get; set; }

        /// <summary>
        /// 列表中显示的规格：超过 20 字时截断
        /// </summary>
        public string SpecificationShort
        {
            // Text of up to 20 characters, or null, is returned as is; a 25-character value shows
            // its first 20 followed by "…".
            get { return Specification == null || Specification.Length <= 20 ? Specification : Specification.Substring(0, 20) + "…"; }
        }

        public string IsExecutingName
        {
            // Only the value 1 counts as in force, and 0 or any other number shows as not in
            // force.
            get { return IsExecuting == 1 ? "有效" : "无效"; }
        }
    }
}
