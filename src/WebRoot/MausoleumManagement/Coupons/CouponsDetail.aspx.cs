/*
 * Detail page for a single coupon. Page_Load registers both this class and CouponsSend with
 * AjaxPro, so the page script can call methods of both. GetCoupons returns the coupon's detail as
 * JSON, or an empty string when no row is found. DoCheckAction passes the coupon id and review
 * step, both as strings, to CouponsCheck and returns its reply unchanged.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;

namespace webroot.MausoleumManagement.Coupons
{
    public class CouponsDetail : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(CouponsDetail));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(CouponsSend));
        }

        /// <summary>
        /// 获取优惠卷详细信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Required)]
        public string GetCoupons(int id)
        {
            string result = string.Empty;
            LmglClass.Coupons.CouponsBll cb = new LmglClass.Coupons.CouponsBll();
            // Only this method converts rows to JSON; DoCheckAction relays the business layer's
            // string as is.
            DataTable dt = cb.GetCouponsDetail(id);
            if (dt != null && dt.Rows.Count > 0)
            {
                result = PublicFunction.Data2Json(dt);
            }
            return result;
        }

        /// <summary>
        /// 优惠卷审核动作
        /// </summary>
        /// <param name="id"></param>
        /// <param name="checkStep"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Required)]
        public string DoCheckAction(string id, string checkStep)
        {
            string result = string.Empty;
            LmglClass.Coupons.CouponsBll cb = new LmglClass.Coupons.CouponsBll();
            result = cb.CouponsCheck(id, checkStep);
            return result;
        }
    }
}
