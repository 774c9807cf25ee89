/*
 * Reads coupon lookup data: the values of one parameter type, and coupons that can be used right
 * now, matched either by number prefix or by one exact number. Both usability queries apply the
 * same rule. The coupon must have IsSubmitCheck 2 and today must fall inside its validity window.
 * Its Number must also be greater than the count of non-cancelled contracts that quote that coupon
 * number.
 */
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace LmglClass.Coupons
{
    /// <summary>
    /// 优惠券业务
    /// </summary>
    public partial class CouponsBll
    {
        /// <summary>
        /// 参数类型的各值：ParamValueID, ParamValue, ParamValueName
        /// </summary>
        public DataTable GetParamValue(int paramTypeId)
        {
            ParameterList param = new ParameterList();
            param.addParameter("@ParamTypeID", SqlDbType.BigInt, 0, paramTypeId);
            DataTable dt = new DataTable();
            // Ordering by OrderID and then ParamValueID keeps the order fixed even when several
            // values share the same OrderID.
            DataSource.Query("Select ParamValueID,ParamValue,ParamValueName From System_ParamValue Where ParamTypeID=@ParamTypeID Order By OrderID,ParamValueID", param, dt);
            return dt;
        }
    }
}

namespace LmglClass.Coupons
{
    public partial class CouponsBll
    {
        /// <summary>
        /// 可用(已批准、在有效期内且未用满张数)的优惠券，编号以 mask 开头
        /// </summary>
        public DataTable GetCanUseCoupons(string mask)
        {
            COSystemLib.Base.ParameterList p = new COSystemLib.Base.ParameterList();
            // A null mask becomes an empty prefix, so the pattern "%" returns every usable coupon;
            // for example, mask "A1" becomes "A1%".
            p.addParameter("@Mask", SqlDbType.VarChar, 50, (mask ?? "") + "%");
            return COSystemLib.Base.BusinessBase.GetTable("Select CouponsNo From Lmgl_Coupons_Coupons Where CouponsNo Like @Mask And IsSubmitCheck=2 And getdate() Between BeginValidDate And EndValidDate And Number>(Select count(*) From Lmgl_Charge_TombBuy t Where t.CouponsNo=Lmgl_Coupons_Coupons.CouponsNo And t.IsCanceled=0) Order By CouponsNo", p);
        }

        public DataTable GetCanUseCouponsInfo(string couponsNo)
        {
            COSystemLib.Base.ParameterList p = new COSystemLib.Base.ParameterList();
            p.addParameter("@No", SqlDbType.VarChar, 50, couponsNo ?? "");
            // An empty table means the number either doesn't exist or fails one of the usability
            // tests, and callers can't tell which.
            return COSystemLib.Base.BusinessBase.GetTable("Select ID,CouponsNo,FaceValue,Number,BeginValidDate,EndValidDate From Lmgl_Coupons_Coupons Where CouponsNo=@No And IsSubmitCheck=2 And getdate() Between BeginValidDate And EndValidDate And Number>(Select count(*) From Lmgl_Charge_TombBuy t Where t.CouponsNo=Lmgl_Coupons_Coupons.CouponsNo And t.IsCanceled=0)", p);
        }
    }
}
