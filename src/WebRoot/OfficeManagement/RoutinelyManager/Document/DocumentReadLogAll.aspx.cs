/*
 * Shows how each department or organisation member has read a document. Page_Load builds the
 * back-button script: for WEB_Resource it depends on the Flag parameter, and for every other table
 * it reuses DocumentReadLog.BackScript. The AjaxPro Grid method splits the client condition into
 * three '§'-separated parts and passes them to ReadLog.queryLog. It then pages the rows in memory
 * with the same arithmetic as DocumentReadLog and returns escaped XML with user, organisation and
 * read time.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Text;
using System.Web;
using AjaxPro;
using Microsoft.JScript;
using AdministrationLib.Document;
using COSystemLib.Base;

namespace WebRoot.OfficeManagement.RoutinelyManager.Document
{
    /// <summary>
    ///  文件在各部门组织的阅读记录
    /// </summary>
    public class DocumentReadLogAll : BasePage
    {
        public string CID;
        public string TableName = string.Empty;
        public string URL = string.Empty;
        private void Page_Load(object sender, System.EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(DocumentReadLogAll));
            CID = Request.QueryString["CID"] != null ? Request.QueryString["CID"].ToString() : "0";
            TableName = Request.QueryString["DataTable"] != null ? Request.QueryString["DataTable"].ToString() : "Office_Document";
            // This is an exact, case-sensitive match. Unlike DocumentReadLog, TableName is kept
            // with its underscores.
            if (TableName.Equals("WEB_Resource"))
            {
                // Only Flag equal to exactly "1" sends the back button to the publish query list;
                // any other value, or none, returns to the edit page for this resource.
                if (Request.QueryString["Flag"] != null && Request.QueryString["Flag"].ToString().Equals("1"))
                {
                    URL = "window.location='" + IPATH + "/OfficeManagement/SystemManager/system/PublishQueryList.aspx';";
                }
                else
                {
                    URL = "window.location='" + IPATH + "/OfficeManagement/SystemManager/system/PublishEdit.aspx?RID=" + HttpUtility.JavaScriptStringEncode(CID) + "';";
                }

            }
            else
            {
                // This uses the same checks as DocumentReadLog: a caller URL that is not a plain
                // local `window.location='...'` script gives way to the DocumentView fallback.
                URL = DocumentReadLog.BackScript(Request.QueryString["URL"], "window.location='DocumentView.aspx?ID=" + HttpUtility.JavaScriptStringEncode(CID) + "';");

            }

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
            // This turns the "###" placeholder back into "_" before the condition is split.
            Condition = Condition.Replace("###", "_");


            StringBuilder strXML = new StringBuilder();
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            ReadLog rt = new ReadLog();
            // The condition must split into at least three parts. With fewer, reading con[1] or
            // con[2] throws IndexOutOfRangeException.
            string[] con = Condition.Split('§');
            DataTable tb = rt.queryLog(con[0], con[1], con[2]);
            // The paging works as in DocumentReadLog: the start past the end snaps to the last
            // partial page, and the end is capped at the row count.
            int prow = CurrentPage * PageSize > tb.Rows.Count ? tb.Rows.Count - (tb.Rows.Count % PageSize) : CurrentPage * PageSize;
            int prol = prow + PageSize > tb.Rows.Count ? tb.Rows.Count : prow + PageSize;

            strXML.Append("<TABLE>");
            strXML.Append("<Count>" + tb.Rows.Count + "</Count>");
            strXML.Append("<PageSize>" + PageSize + "</PageSize>");
            strXML.Append("<CurrentPage>" + CurrentPage + "</CurrentPage>");
            for (int i = prow; i < prol; i++)
            {
                strXML.Append("<Item>");
                strXML.Append("<ID CLASS=\"Col0\" >");
                strXML.Append("<![CDATA[\n" + (i + 1));
                strXML.Append("\n]]></ID>");
                strXML.Append("<UserName><![CDATA[\n");
                strXML.Append(tb.Rows[i]["UserName"].ToString());
                strXML.Append("\n]]></UserName>");

                strXML.Append("<AncestorName><![CDATA[\n");
                strXML.Append(tb.Rows[i]["AncestorName"].ToString());
                strXML.Append("\n]]></AncestorName>");

                strXML.Append("<ReadDate><![CDATA[\n");
                // Rows with no ReadDate (a null or empty value, whose ToString is "") get an empty
                // date cell instead of a converted date.
                if (!tb.Rows[i]["ReadDate"].ToString().Equals(""))
                {
                    strXML.Append(PublicFuction.CNullToDate(tb.Rows[i]["ReadDate"]).ToString("yyyy-MM-dd HH:mm:sss"));
                }
                strXML.Append("\n]]></ReadDate>");
                strXML.Append("</Item>");
            }
            strXML.Append("</TABLE>");
            return GlobalObject.escape(strXML.ToString());
        }
    }
}
