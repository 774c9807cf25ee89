/*
 * Code-behind for a sale-control detail page. Registering with AjaxPro lets page script call the
 * three Ajax methods. Each load reads the user ID and name from session. The first request builds
 * the toolbar array from the action parameter and permissions for MenuID. Add and undo check
 * permission before passing the raw data string to SaleControl.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using COSystemLib;
using COSystemLib.Base;

namespace webroot.MausoleumManagement.Sales
{
    public class SaleControlDetail : WebRoot.BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        private string MenuID = "201511";
        protected string Toolbar_Top = string.Empty;
        protected string UserID = string.Empty;
        protected string UserName = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(SaleControlDetail));

            // The session must hold UserID and UserName before this page loads, since ToString is
            // called on them directly.
            UserID = System.Web.HttpContext.Current.Session["UserID"].ToString();
            UserName = System.Web.HttpContext.Current.Session["UserName"].ToString();
            if (!IsPostBack)
            {
                InitAuthorization(MenuID);
            }

        }

        /// <summary>
        /// 初始化权限按钮
        /// </summary>
        /// <param name="menuId"></param>
        private void InitAuthorization(string menuId)
        {
            Authorization AuthObj = new Authorization(MenuID);
            // Builds a JavaScript array literal. For example, action=add with Add permission gives
            // [ ["btnSave", 1, "保存"],["btnClose", 3, "关闭"]].
            Toolbar_Top = "[ ";
            if (Request["action"].Equals("add") && AuthObj.Add)
            {
                Toolbar_Top += "[\"btnSave\", 1, \"保存\"],";
            }
            if (Request["action"].Equals("UnDo") && AuthObj.Modify)
            {
                Toolbar_Top += "[\"btnUndo\", 4, \"撤控\"],";
            }

            // Close is always appended last with no trailing comma, which keeps the array valid
            // after any comma-terminated entries.
            Toolbar_Top += "[\"btnClose\", 3, \"关闭\"]";
            Toolbar_Top += "]";
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public int AddSaleControl(string data)
        {
            // Returns 0 when permission is denied; otherwise the result comes from AddSaleControl
            // unchanged.
            if (!new AuthorizationNoMsg(MenuID).Add)
                return 0;
            LmglClass.Sales.SaleControl sc = new LmglClass.Sales.SaleControl();

            return sc.AddSaleControl(data);
        }

        /// <summary>
        /// 根据ID查询地块禁售对象
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetSaleControl(int id)
        {
            string data = string.Empty;
            LmglClass.Sales.SaleControl sc = new LmglClass.Sales.SaleControl();
            DataTable dt = sc.GetSaleControl(id);
            // A null table or one with no rows yields an empty string instead of JSON.
            if (dt != null && dt.Rows.Count > 0)
            {
                data = COSystemLib.Base.PublicFunction.Data2Json(dt);
            }
            return data;
        }

        /// <summary>
        /// 撤控
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public int Undo(string data)
        {
            if (!new AuthorizationNoMsg(MenuID).Modify)
                return 0;
            LmglClass.Sales.SaleControl sc = new LmglClass.Sales.SaleControl();
            // The boolean result maps to 1 or 0, so failure and denied permission both return 0.
            return sc.UndoSaleControl(data) ? 1 : 0;
        }
        
    }
}
