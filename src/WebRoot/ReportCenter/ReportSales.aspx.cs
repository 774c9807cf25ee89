/*
 * Page whose client script calls GetSalesReport through AjaxPro. The method returns, as JSON, the
 * menu rows under parent menu 203005 that any role of the session user is granted, ordered by
 * MenuId, with Layer reduced by 3.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace webroot.ReportCenter
{
    public partial class ReportSales : WebRoot.BasePage
    {
        /// <summary>
        /// Runs on every load so the AjaxPro client proxy for this type is written into the page.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // ！！！！！注意 Ajax注册
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ReportSales));
        }

        /// <summary>
        /// 获取销售报表相关菜单
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetSalesReport()
        {
            // The AjaxMethod attribute grants read access to session. A missing UserID makes
            // ToString throw. The value is passed through CNullToInt64 and formatted into the SQL
            // as a number, not as quoted text.
            string userID = System.Web.HttpContext.Current.Session["UserID"].ToString();
            System.Text.StringBuilder strSql = new System.Text.StringBuilder(256);
            strSql.AppendFormat(@"select a.Id,a.MenuId,a.MenuName,a.FatherMenuId,a.Url,a.Layer-3 as Layer,a.Isleaf,a.IconInDex,a.OrderId,a.HotKey
from system_menu a
where a.FatherMenuID = '203005'
And a.MenuID IN(
Select MenuID From System_RoleRight Where RoleID IN (
Select RoleID From System_RoleUser Where UserID={0}
))
order by a.menuId", COSystemLib.Base.PublicFuction.CNullToInt64(userID));
            DataTable data = new DataTable();
            COSystemLib.DataSource.Query(strSql.ToString(), null, data);
            string PlatformMenu = COSystemLib.Base.PublicFunction.Data2Json(data);
            return PlatformMenu;
        }
    }
}
