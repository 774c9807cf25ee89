/*
 * Returns a contract's change details to client script through AjaxPro, rewriting its change
 * summary as display HTML.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using LmglClass.Sales;
using COSystemLib.Base;

using AjaxPro;
using System.Text.RegularExpressions;

namespace Webroot.MausoleumManagement.Sales
{
    public class ShowChangeDetail : WebRoot.BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ShowChangeDetail));
            if (!IsPostBack)
            {

            }
        }
        /// <summary>
        /// id must parse as an int, otherwise int.Parse throws. The colon break is added before
        /// labels are bolded, so 申请人：X becomes &lt;b&gt;申请人：&lt;/b&gt;&lt;br/&gt;X.
        /// </summary>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public ContractEntity GetChangeDetail(string id)
        {
            Contract pf = new Contract();
            ContractEntity pfEntity = pf.GetContractDetail(int.Parse(id));

            // &nbsp; contains no regex metacharacters, so every literal occurrence is removed.
            Regex r = new Regex("&nbsp;");
            pfEntity.ChangeSummary = r.Replace(pfEntity.ChangeSummary, "").Replace(",", "<br/>")
                .Replace("：", "：<br/>").Replace("申请人：", "<b>申请人：</b>").Replace("使用人：", "<b>使用人：</b>")
                .Replace("购买信息：", "<b>购买信息：</b>").Replace("收费附件：", "<b>收费附件：</b>").Replace("管理费：", "<b>管理费：</b>");

            return pfEntity;
        }
    }
}
