/*
 * Serves the month-closing list page. On first load it shows the add and delete buttons only if
 * the user has those permissions for this menu. AjaxPro exposes Add, Del, Grid and GetLastClose to
 * client script. Add and Del pass client data to Closing after a permission check and return its
 * result code as escaped JSON. Grid pages the rows from Closing.Query into an XML-like table
 * string, and GetLastClose returns a script object literal that describes where the next closing
 * period should start.
 */
namespace WebRoot.OfficeManagement.HumanResource.MonthClosing
{
    using AjaxPro;
    using COSystemLib;
    using COSystemLib.Base;
    using HumanResourceLib.Closing;
    using Microsoft.JScript;
    using System;
    using System.Data;
    using System.Text;
    using System.Web.UI.HtmlControls;

    public class MonthClosingList : BasePage
    {
        protected HtmlInputText BeginDate;
        protected HtmlInputText BeginMonth;
        protected HtmlInputButton btnAdd;
        protected HtmlInputButton btnBack;
        protected HtmlInputButton btnDel;
        protected HtmlInputButton btnSearch;
        protected HtmlInputText EndDate;
        /// <summary>
        /// Menu key passed to every Authorization check on this page, so Add, Delete and the button
        /// visibility all read the same permission entry.
        /// </summary>
        public string MenuID = "104023";
        protected HtmlForm myForm;
        protected HtmlInputText Number;

        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string Add(string SaveString)
        {
            // Without add permission the caller gets an escaped JSON result code of -1 with a
            // permission-denied message rather than an exception.
            if (!new Authorization(this.MenuID).Add)
            {
                return PublicFunction.escape(PublicFunction.Code2Json(new ReturnCode(-1, "您没有增加权限！")));
            }
            return PublicFunction.escape(PublicFunction.Code2Json(new Closing().Add(SaveString)));
        }

        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string Del(string ID)
        {
            if (!new Authorization(this.MenuID).Delete)
            {
                // Del reports a missing delete permission by throwing, so the Ajax caller receives
                // an error instead of a result code.
                throw new UnauthorizedAccessException();
            }
            return PublicFunction.escape(PublicFunction.Code2Json(new Closing().Del(ID)));
        }

        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Grid(int PageSize, int CurrentPage, string condition)
        {
            StringBuilder sb = new StringBuilder();
            condition = PublicFrame.FormatCondition(condition);
            DataTable dt = new Closing().Query(condition);
            Authorization opt = new Authorization(this.MenuID);
            // PageSize falls back to 20 when zero or negative; CurrentPage arrives 1-based and
            // becomes a 0-based index clamped at 0.
            PageSize = (PageSize > 0) ? PageSize : 20;
            CurrentPage--;
            CurrentPage = (CurrentPage < 0) ? 0 : CurrentPage;
            // l is the first row index of the page, and a page past the end snaps to the start of
            // the last partial page. For example, 45 rows with PageSize 20 and CurrentPage 5 give
            // 4*20=80 > 45, so l = 45 - 45%20 = 40 and r = 45.
            int l = (CurrentPage * PageSize > dt.Rows.Count) ? (dt.Rows.Count - (dt.Rows.Count % PageSize)) : (CurrentPage * PageSize);
            int r = (l + PageSize > dt.Rows.Count) ? dt.Rows.Count : (l + PageSize);
            sb.Append("<TABLE>");
            sb.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            sb.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            // The echoed page number is the 0-based value, not the one the client sent.
            sb.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
            for (int i = l; (i < r) && (i < dt.Rows.Count); i++)
            {
                DataRow dr = dt.Rows[i];
                sb.Append("<Item>");
                sb.Append("<ID CLASS=\"Col0\"><![CDATA[\n");
                // Closed periods get no checkbox; open ones get one that is disabled unless IsDel
                // is "1".
                if (dr["IsClose"].ToString().Equals("1"))
                {
                    sb.Append("&nbsp;");
                }
                else
                {
                    sb.Append("<input type=\"checkbox\" value='" + dr["ID"] + "' onclick=\"_Page.ockDel();\" id=\"CID\" " + (dr["IsDel"].ToString().Equals("1") ? string.Empty : "disabled=disabled") + " name=\"CID\" >");
                }
                sb.Append("\n]]></ID>");
                sb.Append("<ID CLASS=\"Col0\">");
                sb.Append(i + 1);
                sb.Append("</ID>");
                sb.Append("<CloseMonth><![CDATA[\n");
                sb.Append(dr["CloseMonth"]);
                sb.Append("\n]]></CloseMonth>");
                sb.Append("<BeginDate ><![CDATA[\n");
                sb.Append(PublicFuction.CNullToDate(dr["BeginDate"], "yyyy-MM-dd"));
                sb.Append("\n]]></BeginDate>");
                sb.Append("<EndDate ><![CDATA[\n");
                sb.Append(PublicFuction.CNullToDate(dr["EndDate"], "yyyy-MM-dd"));
                sb.Append("\n]]></EndDate>");
                sb.Append("<IsClose><![CDATA[\n");
                sb.Append(dr["IsClose"].ToString().Equals("1") ? "已关账" : "正常");
                sb.Append("\n]]></IsClose>");
                sb.Append("<CloseUserName><![CDATA[\n");
                sb.Append(dr["CloseUserName"]);
                sb.Append("\n]]></CloseUserName>");
                sb.Append("<CloseTime><![CDATA[\n");
                sb.Append(PublicFuction.CNullToDate(dr["CloseTime"], "yyyy-MM-dd HH:mm"));
                sb.Append("\n]]></CloseTime>");
                sb.Append("<Action CLASS=\"ColC\"><![CDATA[\n");
                // The delete link needs all three conditions: delete permission, IsDel "1", and a
                // period that is not closed.
                if ((opt.Delete && dr["IsDel"].ToString().Equals("1")) && !dr["IsClose"].ToString().Equals("1"))
                {
                    sb.Append("<a href=\"javascript:doDel(" + dr["ID"] + ")\">删除</a>");
                }
                sb.Append("\n]]></Action>");
                sb.Append("</Item>");
            }
            sb.Append("</TABLE>");
            // The whole string goes through the JScript escape function, so the client receives it
            // in escaped form.
            return GlobalObject.escape(sb.ToString());
        }

        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetLastClose()
        {
            StringBuilder sb = new StringBuilder();
            DataTable dt = new Closing().GetLastClosing();
            // The result is a parenthesised object literal with LastMonth and CloseDay, built for
            // script evaluation rather than strict JSON.
            sb.Append("({");
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                // CloseMonth is read as yyyyMM, turned into the first of that month and moved one
                // month on, so a December value yields January of the following year.
                sb.Append("LastMonth:" + PublicFuction.CNullToDate(dr["CloseMonth"].ToString().Substring(0, 4) + "-" + dr["CloseMonth"].ToString().Substring(4, 2) + "-01").AddMonths(1).ToString("yyyyMM") + ",");
                DateTime d = PublicFuction.CNullToDate(dr["EndDate"]);
                // CloseDay is the day of EndDate, or 0 when EndDate is the last day of its month
                // (the next day falls in another month). An EndDate on the 25th gives 25.
                sb.Append("CloseDay:" + ((d.AddDays(1.0).Month == d.Month) ? d.Day.ToString() : "0"));
            }
            else
            {
                // With no closing yet, the next period is the current month starting on day 1.
                sb.Append("LastMonth:" + DateTime.Now.ToString("yyyyMM") + ",");
                sb.Append("CloseDay:1");
            }
            sb.Append("})");
            return sb.ToString();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(MonthClosingList));
            if (!base.Page.IsPostBack)
            {
                Authorization opt = new Authorization(this.MenuID);
                this.btnAdd.Visible = opt.Add;
                this.btnDel.Visible = opt.Delete;
                // The end-date filter defaults to twelve months ahead, in yyyy-MM form.
                this.EndDate.Value = DateTime.Now.AddMonths(12).ToString("yyyy-MM");
            }
        }
    }
}
