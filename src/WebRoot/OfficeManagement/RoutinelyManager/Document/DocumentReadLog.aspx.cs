/*
 * Shows the read history of one document or resource. Page_Load takes CID and DataTable from the
 * query string, builds the back-button script `URL` from the source table, and exposes the table
 * name with every "_" turned into "###". The client later sends a condition back to the AjaxPro
 * method Grid. Grid turns "###" back into "_", loads all matching read-log rows, cuts one page out
 * of them in memory, and returns that page as escaped XML.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Text;
using AjaxPro;
using Microsoft.JScript;
using AdministrationLib.Document;
using COSystemLib.Base;

namespace WebRoot.OfficeManagement.RoutinelyManager.Document
{
    /// <summary>
    ///  文件的阅读记录
    /// </summary>
    public class DocumentReadLog : BasePage
    {
        public string CID;
        public string DataTable = string.Empty;
        public string URL = string.Empty;
        private void Page_Load(object sender, System.EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(DocumentReadLog));
            // A missing CID becomes "0"; a missing DataTable defaults to Office_Document.
            CID = Request.QueryString["CID"] != null ? Request.QueryString["CID"].ToString() : "0";
            DataTable = Request.QueryString["DataTable"] != null ? Request.QueryString["DataTable"].ToString() : "Office_Document";
            // CID goes inside single-quoted JavaScript strings below, so it is encoded for a JS
            // literal first.
            string jsCID = System.Web.HttpUtility.JavaScriptStringEncode(CID);
            switch (DataTable)
            {
                case "WEB_Resource":
                    URL = "window.location='" + IPATH + "/OfficeManagement/SystemManager/system/PublishEdit.aspx?RID=" + jsCID + "';";
                    break;
                case "Knowledge_Document":
                    URL = "window.location='" + IPATH + "/OfficeManagement/KnowledgeManager/KnowledgeView1.aspx?id=" + jsCID + "';";
                    break;
                default:
                    // Any other table uses the caller's URL parameter only after BackScript checks
                    // it; otherwise the button goes back to DocumentView for this ID.
                    URL = BackScript(Request.QueryString["URL"], "window.location='DocumentView.aspx?ID=" + jsCID + "';");
                    break;
            }

            // This replacement runs after the switch, so the cases above still compare the real
            // table names.
            DataTable = DataTable.Replace("_", "###");
        }

        /// <summary>
        /// 返回按钮的脚本：调用页(收文、发文列表)传来的 window.location='站内相对地址'; 只取其中的地址重新生成，其他的用默认
        /// </summary>
        internal static string BackScript(string url, string fallback)
        {
            // The pattern accepts only `window.location='address';`, and the address may contain
            // no quote, backslash or colon. For example, "window.location='ReceiveList.aspx';"
            // matches, but an address with a scheme such as "http:" fails on the colon and gets
            // the fallback.
            System.Text.RegularExpressions.Match m = System.Text.RegularExpressions.Regex.Match(url ?? "", @"^\s*window\.location\s*=\s*'([^'\\:]*)'\s*;?\s*$");
            // Protocol-relative addresses starting with "//" have no colon, so they are rejected
            // here.
            if (!m.Success || m.Groups[1].Value.StartsWith("//"))
                return fallback;
            // The script is rebuilt from the captured address alone and encoded again, so extra
            // text from the caller never reaches the page.
            return "window.location='" + System.Web.HttpUtility.JavaScriptStringEncode(m.Groups[1].Value) + "';";
        }

        protected override void OnInit(System.EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(Page_Load);
        }

        /// <summary>
        /// 表格
        /// </summary>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string Grid(int PageSize, int CurrentPage, string Condition)
        {
            Condition = COSystemLib.PublicFrame.FormatCondition(Condition);
            Condition = Condition.Replace("###", "_");
            StringBuilder strXML = new StringBuilder();
            PageSize = PageSize > 0 ? PageSize : 20;
            // The client sends 1-based page numbers; this turns them into a 0-based index, and
            // values of 0 or below end up at 0.
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            ReadLog rt = new ReadLog();
            DataTable tb = rt.queryReadLog(Condition);
            // A start past the end snaps to the last partial page. With 45 rows, PageSize 20 and
            // page index 5, 100 > 45, so prow = 45 - 45 % 20 = 40.
            int prow = CurrentPage * PageSize > tb.Rows.Count ? tb.Rows.Count - (tb.Rows.Count % PageSize) : CurrentPage * PageSize;
            // The end index is exclusive and capped at the row count, so in the example above rows
            // 40–44 are written.
            int prol = prow + PageSize > tb.Rows.Count ? tb.Rows.Count : prow + PageSize;

            strXML.Append("<TABLE>");
            strXML.Append("<Count>" + tb.Rows.Count + "</Count>");
            strXML.Append("<PageSize>" + PageSize + "</PageSize>");
            strXML.Append("<CurrentPage>" + CurrentPage + "</CurrentPage>");
            for (int i = prow; i < prol; i++)
            {
                strXML.Append("<Item>");
                strXML.Append("<ID CLASS=\"Col0\" >");
                // The ID cell holds the 1-based position in the whole result, not a database key.
                strXML.Append("<![CDATA[\n" + (i + 1));
                strXML.Append("\n]]></ID>");
                strXML.Append("<ReadUserName><![CDATA[\n");
                strXML.Append(tb.Rows[i]["ReadUserName"].ToString());
                strXML.Append("\n]]></ReadUserName>");
                strXML.Append("<ReadDate><![CDATA[\n");
                strXML.Append(PublicFuction.CNullToDate(tb.Rows[i]["ReadDate"]).ToString("yyyy-MM-dd HH:mm:sss"));
                strXML.Append("\n]]></ReadDate>");
                strXML.Append("</Item>");
            }
            strXML.Append("</TABLE>");
            // The whole XML is JScript-escaped before it is returned to the client.
            return GlobalObject.escape(strXML.ToString());
        }
    }
}
