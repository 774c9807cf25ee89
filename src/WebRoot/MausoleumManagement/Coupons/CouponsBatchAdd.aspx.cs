/*
 * Page for batch coupon import. On first load, Page_Load registers the class for AjaxPro and
 * builds Toolbar_Top, a script-style array of [id, index, label] entries for an import and a back
 * button. The page markup reads this array. Import hands the client's data string to
 * CouponsBatchAdd and returns its message; it needs only read access to session.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;

namespace webroot.MausoleumManagement.Coupons
{
    public class CouponsBatchAdd : WebRoot.BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        string MenuID = "201705";
        protected string Toolbar_Top = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(CouponsBatchAdd));
           
            if (!IsPostBack)
            {
                InitAuthorization();
            }
        }

        /// <summary>
        /// 设置权限
        /// </summary>
        private void InitAuthorization()
        {
           Authorization au = new Authorization(MenuID);
           
            // The result has the form [ ["btnAdd", 1, "导入"],["btnBack", 2, "返回"]], so the quotes
            // and commas must stay valid for the page script.
            this.Toolbar_Top = "[ ";
            this.Toolbar_Top += "[\"btnAdd\", 1, \"导入\"],";
            this.Toolbar_Top += "[\"btnBack\", 2, \"返回\"]";
            this.Toolbar_Top += "]";
        }

        /// <summary>
        /// 导入：批量发放优惠券
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Import(string data)
        {
            // The whole import, including parsing of the data string, happens in CouponsBatchAdd;
            // its returned string goes back to the client unchanged.
            return new LmglClass.Coupons.CouponsBll().CouponsBatchAdd(data);
        }
    }
}
