/*
 * Backs the charge standard list. First load binds the charge item filter and sets the permission
 * flags read by the page; the client then pulls rows through AjaxPro calls. Grid queries every
 * matching standard, slices one page in memory and returns it as an escaped XML-like string whose
 * cells already contain the edit and delete links the caller is allowed. DelChargeStandard
 * re-checks the delete permission before deleting, and GetPrecinct returns a precinct as JSON.
 */
using COSystemLib.Base;
using COSystemLib;
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using LmglClass.Property;
namespace WebRoot.PropertyManagement.ChargeStandardSet
{
    public partial class ChargeStandardList : BasePage
    {
        /// <summary>
        /// Menu id used for the permission checks in this class; Grid passes the same value as a
        /// literal.
        /// </summary>
        private string MenuID="202020";
        /// <summary>
        /// These flags are protected so the page markup can read them; each is "1" when the
        /// permission is granted and empty otherwise.
        /// </summary>
        protected string CanAdd = string.Empty;
        protected string CanModify = string.Empty;
        protected string CanDelete = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ChargeStandardList));
            if (!IsPostBack)
            {
                new BindData("20150505", ddlChargeItemList, 1, "");
                InitAuthorization();
            }
        }
        /// <summary>
        /// 初始化菜单权限
        /// </summary>
        private void InitAuthorization()
        {
            Authorization auth = new Authorization(MenuID);
            if (auth.Add)
            {
                CanAdd = "1";
            }
            if (auth.Modify)
            {
                CanModify = "1";
            }
            if (auth.Delete)
            {
                CanDelete = "1";
            }
        }
        /// <summary>
        /// 收费标准列表
        /// </summary>
        /// <param name="PageSize">页尺寸</param>
        /// <param name="CurrentPage">当前页数</param>
        /// <param name="Condition">查询条件</param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Grid(int PageSize, int CurrentPage, string Condition)
        {
            Authorization auth = new Authorization("202020");
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // A non-positive PageSize falls back to 20, and the one-based page number from the
            // client becomes zero-based, never below 0.
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            Condition = PublicFrame.FormatCondition(Condition);
            ChargeStandard chargeStandard = new ChargeStandard();
            System.Collections.Generic.List<ChargeStandardBO> lst = chargeStandard.Query(Condition);
            // A page past the end is clamped to the last partial page: with 45 rows, PageSize 20
            // and page 5, CurrentPage is 4, and since 80 exceeds 45, start is 45 - 5 = 40 and end
            // is 45.
            int start = CurrentPage * PageSize > lst.Count ? lst.Count - (lst.Count % PageSize) : CurrentPage * PageSize;
            int end = (start + PageSize) > lst.Count ? lst.Count : start + PageSize;
            sb.Append("<TABLE>");
            // The header reports the total row count and the zero-based page as requested, not the
            // clamped start.
            sb.Append("<Count>" + lst.Count.ToString() + "</Count>");
            sb.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            sb.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = start; i < end; i++)
            {
                sb.Append("<Item>");

                sb.Append("<ID CLASS=\"Col0\" >");
                // The ID cell is a running number across all pages (i + 1), not the record Id,
                // which appears only inside the DoEdit and DoDelete links.
                sb.Append("<![CDATA[\n" + (i + 1).ToString() + "\n]]>");
                sb.Append("</ID>");

                sb.Append("<ChargeName><![CDATA[\n");
                sb.Append(lst[i].ChargeName);
                sb.Append("\n]]></ChargeName>");

                sb.Append("<ChargeID><![CDATA[\n");
                sb.Append(lst[i].ChargeID);
                sb.Append("\n]]></ChargeID>");

                sb.Append("<ChargeItemName><![CDATA[\n");
                // With modify permission, the charge item name itself becomes an edit link.
                if (auth.Modify)
                {
                    sb.AppendFormat("<a href=\"javascript:DoEdit(" + lst[i].Id + ")\" class=\"Blue\">{0}</a>",
                lst[i].ChargeItemName);
                }
                else
                {
                    sb.Append(lst[i].ChargeItemName);
                }
                sb.Append("\n]]></ChargeItemName>");

                sb.Append("<PriceUnitName><![CDATA[\n");
                sb.Append(lst[i].PriceUnitName);
                sb.Append("\n]]></PriceUnitName>");

                sb.Append("<Price><![CDATA[\n");
                sb.Append(lst[i].Price);
                sb.Append("\n]]></Price>");

                sb.Append("<Specification><![CDATA[\n");
                sb.Append(lst[i].SpecificationShort);
                sb.Append("\n]]></Specification>");

                sb.Append("<IsExecuting><![CDATA[\n");
                sb.Append(lst[i].IsExecutingName);
                sb.Append("\n]]></IsExecuting>");

                // Action holds only the links the caller may use, so it is empty for a user
                // without modify or delete rights.
                sb.Append("<Action><![CDATA[\n");
                if (auth.Modify)
                {
                    sb.Append("<a href=\"javascript:DoEdit(" + lst[i].Id + ")\" class=\"Blue\">编辑</a>");
                }
                if (auth.Delete)
                {
                    sb.Append("<a href=\"javascript:DoDelete(" + lst[i].Id + ")\" class=\"Blue\">删除</a>");
                }
                sb.Append("\n]]></Action>");

                sb.Append("</Item>");
            }

            sb.Append("</TABLE>");
            // The whole document is JScript-escaped, so the client must unescape it before
            // parsing.
            return Microsoft.JScript.GlobalObject.escape(sb.ToString());
        }
        /// <summary>
        /// 通过陵园ID取得陵园对象
        /// </summary>
        /// <param name="id">陵园编号</param>
        /// <returns>陵园对象json</returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetPrecinct(long id)
        {
            TombManagementLib.TombArea tombArea = new TombManagementLib.TombArea();
            ReturnCode rtn = tombArea.findById(id.ToString());
            // Returns the first row as JSON, or just the findById code as a string when no row
            // matches.
            if (tombArea.Datatable.Rows.Count > 0)
                return PublicFunction.Data2Json(tombArea.Datatable.Rows[0]);
            else
                return rtn.Code.ToString();
        }
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string DelChargeStandard(long id)
        {
            Authorization auth = new Authorization(MenuID);
            // The delete permission is checked again on the server; without it, code -1 and a
            // message are returned and nothing is deleted.
            if (!auth.Delete)
            {
                return PublicFunction.Code2Json(new ReturnCode(-1, "没有删除权限！"));
            }
            ChargeStandard chargeStandard = new ChargeStandard();
            // The session UserID is passed as the operator of the deletion.
            ReturnCode rtn = chargeStandard.Delete(id, Convert.ToInt64(Session["UserID"]));
            return PublicFunction.Code2Json(rtn);
        }
    }
}
