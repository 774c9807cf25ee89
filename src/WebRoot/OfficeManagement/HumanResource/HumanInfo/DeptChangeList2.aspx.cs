/*
 * Returns a read-only, paged list of employee change records to client script through AjaxPro.
 * Grid pages the same ChangeDetail.find result and builds the same escaped XML as the editable
 * list, but it has no Summary column, no action links and no span around the row number.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using COSystemLib.Base;
using HumanResourceLib.HumanInfo;
using AjaxPro;
using Microsoft.JScript;
namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public partial class DeptChangeList2 : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {            
            // Registering the type exposes Grid to the page's client script.
            Utility.RegisterTypeForAjax(typeof(DeptChangeList2));
            if (!IsPostBack)
            {
                Authorization Auto = new Authorization("10400510");
            }
        }

        [AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Grid(int PageSize, int CurrentPage, string Condition)
        {
            Authorization Auto = new Authorization("10400510");
            // The condition is formatted with FormatIN before ChangeDetail.find uses it.
            Condition = PublicFuction.FormatIN(Condition);
            StringBuilder builder = new StringBuilder();
            // A PageSize of zero or less defaults to 20, and the client's 1-based page number
            // becomes 0-based and is clamped at 0; that 0-based value is what goes back in
            // CurrentPage.
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            DataTable dt = new ChangeDetail().find(Condition);
            // A page that starts past the end jumps to the last partial page: with 45 rows,
            // PageSize 20 and page 5, StartIndex is 45 − 5 = 40 and EndIndex is clamped to 45.
            int StartIndex = ((CurrentPage * PageSize) > dt.Rows.Count) ? dt.Rows.Count - (dt.Rows.Count % PageSize) : (CurrentPage * PageSize);
            int EndIndex = ((StartIndex + PageSize) > dt.Rows.Count) ? dt.Rows.Count : StartIndex + PageSize;
            builder.Append("<TABLE>");

            builder.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            builder.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            builder.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = StartIndex; i < EndIndex; i++)
            {
                builder.Append("<Item>");
                builder.Append("<ID CLASS=\"Col0\" >");
                // The ID cell holds the row's 1-based position in the whole result, as plain text.
                builder.Append("<![CDATA[\n" + (i + 1).ToString());
                builder.Append("\n]]></ID>");
                builder.Append("<UserName><![CDATA[\n");
                // Text fields are HTML-encoded inside CDATA, while OperatorDate is only formatted
                // as year-month-day hour:minute.
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["UserName"].ToString()));
                builder.Append("\n]]></UserName>");
                builder.Append("<TypeName><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["TypeName"].ToString()));
                builder.Append("\n]]></TypeName>");
                builder.Append("<NowDepartmentName><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["NowDepartmentName"].ToString()));
                builder.Append("\n]]></NowDepartmentName>");
                builder.Append("<NowPostName><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["NowPostName"].ToString()));
                builder.Append("\n]]></NowPostName>");
                builder.Append("<NowBusinessName><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["NowBusinessName"].ToString()));
                builder.Append("\n]]></NowBusinessName>");
                builder.Append("<NowSalaryLevelName><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["NowSalaryLevelName"].ToString()));
                builder.Append("\n]]></NowSalaryLevelName>");
                builder.Append("<NewDepartmentName><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["NewDepartmentName"].ToString()));
                builder.Append("\n]]></NewDepartmentName>");
                builder.Append("<NewPostName><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["NewPostName"].ToString()));
                builder.Append("\n]]></NewPostName>");
                builder.Append("<NewBusinessName><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["NewBusinessName"].ToString()));
                builder.Append("\n]]></NewBusinessName>");
                builder.Append("<NewSalaryLevelName><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["NewSalaryLevelName"].ToString()));
                builder.Append("\n]]></NewSalaryLevelName>");
                builder.Append("<ForceDateTime><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["ForceDateTime"].ToString()));
                builder.Append("\n]]></ForceDateTime>");
                builder.Append("<OperatorUserName><![CDATA[\n");
                builder.Append(HttpUtility.HtmlEncode(dt.Rows[i]["OperatorUserName"].ToString()));
                builder.Append("\n]]></OperatorUserName>");
                builder.Append("<OperatorDate><![CDATA[\n");
                builder.Append(PublicFuction.CNullToDate(dt.Rows[i]["OperatorDate"], "yyyy-MM-dd HH:mm"));
                builder.Append("\n]]></OperatorDate>");
                builder.Append("</Item>");
            }
            builder.Append("</TABLE>");
            // The XML is escaped for the AjaxPro string return, and the client must unescape it
            // before parsing.
            return GlobalObject.escape(builder.ToString());
        }
    }
}
