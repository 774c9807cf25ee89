/*
 * Serves a certificate list page whose browser script calls two AjaxPro methods. GetComboList
 * returns dependent dropdown items read from the parameter-value table through QueryArea. Grid
 * returns one page of certificate rows as an escaped XML-like string whose cells carry HTML
 * fragments. Both Grid and the Excel export pass their condition through
 * PublicFrame.FormatCondition and then call Certificate.QueryForList, so both read rows through
 * the same query method. Page_Load and Grid each build an Authorization from MenuID, and Grid uses
 * its Add flag to decide which row actions appear.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using AjaxPro;
using HumanResourceLib.HumanInfo;
using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Tools;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public partial class UserCertificateList : BasePage
    {
        /// <summary>
        /// Key handed to each Authorization created in this page; Grid reads the Add right from the
        /// object it builds with it.
        /// </summary>
        public string MenuID = "10400540";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration runs on every load, postbacks included, so the Ajax proxies for this
            // page and the department tree are registered on each request.
            Utility.RegisterTypeForAjax(typeof(UserCertificateList));
            Utility.RegisterTypeForAjax(typeof(WebRoot.SystemManager.system.DepartmentTree));
            if (!Page.IsPostBack)
            {
                Authorization _Authorization = new Authorization(MenuID);
                clearData();
                // Only a request value of 1 starts the export, and it runs after the dropdowns are
                // bound.
                int ExcelAction = PublicFuction.CNullToInt(Request["jzr_Grid_ToExcel"]);
                if (ExcelAction == 1)
                    ToExcel();
            }
        }

        /// <summary>
        /// 导出生成Excel
        /// </summary>
        private void ToExcel()
        {
            // Both values start as defaults and are passed by reference, so FormatRequest can
            // replace the empty condition and the dated file name.
            string Condition = string.Empty;
            string FileName = "证书管理" + DateTime.Now.ToString("yyyy-MM-dd");
            new Excel().FormatRequest(ref Condition, ref FileName);
            Condition = COSystemLib.PublicFrame.FormatCondition(Condition);
            DataTable _DataTable = new Certificate().QueryForList(Condition);
            // Exports every matching row without paging, unlike Grid, which returns one page at a
            // time.
            new Excel().ToExcel(myForm, _DataTable, FileName);
        }

        /// <summary>
        /// 初始化页面
        /// </summary>
        protected override void clearData()
        {
            //证书类型下拉框初始化加载
            new BindData("10405010", certificateType, 1, "");
            //证书级别下拉框初始化负载
            new BindData("10400538", certificateLevel, 1, "");
        }

        /// <summary>
        /// 取数据字典
        /// </summary>
        /// <returns></returns>
        public DataTable QueryArea(string Condition)
        {
            //数据字典表查询及数据显示

            string SqlCmd = @"Select * From system_paramvalue A Where 1=1 
";

            // The base query ends in "Where 1=1" so a condition beginning with " And" can be
            // appended directly; an empty or null condition returns the whole table.
            if (!string.IsNullOrEmpty(Condition))
                SqlCmd += Condition;


            // Ordering by type and then value keeps dropdown items in a stable order across calls.
            SqlCmd += " Order By A.[ParamTypeID],A.ParamValueID";


            System.Data.DataTable _DataTable = new System.Data.DataTable();
            DataSource.Query(SqlCmd, null, _DataTable);
            return _DataTable;
        }

        #region Ajax 异步回传处理

        /// <summary>
        /// 获取ddl下拉列表
        /// </summary>
        /// <param name="TypeCode">父类型编号</param>
        /// <param name="TypeName">父值编号</param>
        /// <returns>下拉列表</returns>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetComboList(string TypeCode, string TypeName)
        {
            StringBuilder strArray = new StringBuilder();

            // isnull maps a null parent type or value to '0', so the caller passes "0" to match
            // entries whose parent columns are null or '0'. A TypeName of "0" selects type
            // 10400537 and any other value selects 10400538; a null TypeName throws at Equals.
            string selectCmd = " And isnull(A.fatherParamTypeID,'0')='" + PublicFuction.CStrToSqlStr(TypeCode) + "' and isnull(A.fatherParamValueID,'0')='" + PublicFuction.CStrToSqlStr(TypeName) + "' " + (TypeName.Equals("0") ? " and A.ParamTypeID='10400537' " : " and A.ParamTypeID='10400538' ");
            DataTable Row = QueryArea(selectCmd);

            for (int i = 0; i < Row.Rows.Count; i++)
            {
                DataRow element = Row.Rows[i];

                // A comma is written before every item after the first, so an empty table yields
                // Item:[].
                strArray.Append(i > 0 ? "," : string.Empty);
                strArray.Append("{TypeCode:\"" + element["ParamValueID"].ToString() + "\",TypeName:\"" + element["ParamValueName"] + "\"}");

            }
            // The literal is wrapped in parentheses and percent-escaped with JScript escape, so
            // the client has to unescape it before reading it.
            return Microsoft.JScript.GlobalObject.escape("({Item:[" + strArray.ToString() + "]})");
        }

        // <summary>
        // 列表显示
        // </summary>
        // <param name="PageSize">一页显示多少行记录</param>
        // <param name="CurrentPage">当前第几页从0开始</param>
        // <param name="Condition">其它附加条件</param>
        // <returns>处理后的HTML</returns>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string Grid(int PageSize, int CurrentPage, string Condition)
        {
            Condition = COSystemLib.PublicFrame.FormatCondition(Condition);
            Authorization _Authorization = new Authorization(MenuID);
            StringBuilder strArray = new StringBuilder();
            // A non-positive page size falls back to 20 rows.
            PageSize = PageSize > 0 ? PageSize : 20;
            // The incoming page number is treated as one-based: it is reduced by one and clamped
            // at zero, so 0 and 1 both show the first page.
            CurrentPage -= 1;
            CurrentPage = (CurrentPage < 0) ? 0 : CurrentPage;

            DataTable _DataTable = new Certificate().QueryForList(Condition);
            // When the requested page starts past the last row, the start moves to the beginning
            // of the final partial page. Example: 45 rows, size 20, page 5 gives index 4, 80 > 45,
            // so BeginRow = 45 - 5 = 40 and rows 40 to 44 show. With 40 rows the same request
            // gives BeginRow 40 and an empty page, as does a start exactly equal to the count,
            // since the test is strict.
            int BeginRow = CurrentPage * PageSize > _DataTable.Rows.Count ? _DataTable.Rows.Count - _DataTable.Rows.Count % PageSize : CurrentPage * PageSize;
            // EndRow is capped at the row count, so the last page may be short.
            int EndRow = BeginRow + PageSize > _DataTable.Rows.Count ? _DataTable.Rows.Count : BeginRow + PageSize;

            strArray.Append("<TABLE>");
            // The header carries the total, the effective page size and the clamped zero-based
            // page index; the index is not adjusted when BeginRow was moved.
            strArray.Append("<Count>" + _DataTable.Rows.Count.ToString() + "</Count>"); // 总记录数
            strArray.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");   // 每页几行
            strArray.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>"); // 当前第几页

            for (int i = BeginRow; i < EndRow; i++)
            {
                DataRow element = _DataTable.Rows[i];
                strArray.Append("<Item>");
                strArray.Append("<ID CLASS=\"ColC\" >");
                // The number shown is i + 1, the position in the whole result, so numbering
                // continues across pages.
                strArray.Append("<![CDATA[\n<span style=\"width:22px;text-align:center;\">" + (i + 1).ToString() + "</span>");
                strArray.Append("\n]]></ID>");
                strArray.Append("<UserName><![CDATA[\n");
                strArray.Append("<a href=\"javascript:OpenUser(" + HttpUtility.HtmlEncode(element["UserID"].ToString()) + ");\">" + HttpUtility.HtmlEncode(element["UserName"].ToString()) + "</a>");
                strArray.Append("\n]]></UserName>");
                strArray.Append("<sexName><![CDATA[\n");

                strArray.Append(HttpUtility.HtmlEncode(element["sexName"].ToString()));
                strArray.Append("\n]]></sexName>");

                strArray.Append("<BusinessName><![CDATA[\n");
                strArray.Append(HttpUtility.HtmlEncode(element["BusinessName"].ToString()));
                strArray.Append("\n]]></BusinessName>");

                strArray.Append("<DepartmentName><![CDATA[\n");
                strArray.Append("<span title=\"" + HttpUtility.HtmlEncode(element["AncestorName"].ToString()) + "\">" + HttpUtility.HtmlEncode(element["DepartmentName"].ToString()) + "</span>");
                strArray.Append("\n]]></DepartmentName>");

                strArray.Append("<TransferDate><![CDATA[\n");
                strArray.Append(PublicFuction.CNullToDate(element["TransferDate"], "yyyy-MM-dd"));
                strArray.Append("\n]]></TransferDate>");

                strArray.Append("<CertificateTypeName><![CDATA[\n");
                strArray.Append(HttpUtility.HtmlEncode(element["CertificateTypeName"].ToString()));
                strArray.Append("\n]]></CertificateTypeName>");

                strArray.Append("<CertificateNameName><![CDATA[\n");
                strArray.Append(HttpUtility.HtmlEncode(element["CertificateNameName"].ToString()));
                strArray.Append("\n]]></CertificateNameName>");

                strArray.Append("<CertificateLevelName><![CDATA[\n");
                strArray.Append(HttpUtility.HtmlEncode(element["CertificateLevelName"].ToString()));
                strArray.Append("\n]]></CertificateLevelName>");

                strArray.Append("<CertificateNo><![CDATA[\n");
                strArray.Append(HttpUtility.HtmlEncode(element["CertificateNo"].ToString()));
                strArray.Append("\n]]></CertificateNo>");

                strArray.Append("<validDateFromTo><![CDATA[\n");
                // Encoding runs before the replace, so the inserted line break stays real markup
                // while the dates stay encoded; the service period below works the same way.
                strArray.Append(HttpUtility.HtmlEncode(element["validDateFromTo"].ToString()).Replace("至", "<br/>至"));
                strArray.Append("\n]]></validDateFromTo>");

                strArray.Append("<isDifficultyName><![CDATA[\n");
                strArray.Append(HttpUtility.HtmlEncode(element["isDifficultyName"].ToString()));
                strArray.Append("\n]]></isDifficultyName>");
                strArray.Append("<deductionAmount><![CDATA[\n");
                strArray.Append("<div style=\"text-align:right;\"><span>" + element["deductionAmount"].ToString() + "</span></div>");
                strArray.Append("\n]]></deductionAmount>");
                strArray.Append("<serviceTimeFromTo><![CDATA[\n");
                strArray.Append(HttpUtility.HtmlEncode(element["serviceTimeFromTo"].ToString()).Replace("至", "<br/>至"));
                strArray.Append("\n]]></serviceTimeFromTo>");
                strArray.Append("<reimburseAmount><![CDATA[\n");
                strArray.Append("<div style=\"text-align:right;\"><span>" + element["reimburseAmount"].ToString() + "</span></div>");
                strArray.Append("\n]]></reimburseAmount>");
                strArray.Append("<FileID><![CDATA[\n");
                // A download link appears only when the file ID converts to a positive number; the
                // encrypted FileDown value, not the ID, is what the link passes to _File.Download.
                if (PublicFuction.CNullToInt64(element["FileID"]) > 0)
                {
                    strArray.Append("<span><a href=\"javascript:_File.Download('"+
                        PublicFuction.Encrypt(element["FileDown"].ToString()) + "')\" >" + 
                        HttpUtility.HtmlEncode(element["FileName"].ToString()) + "</a></span>");
                }
                strArray.Append("\n]]></FileID>");
                strArray.Append("<FileIDByContract><![CDATA[\n");
                if (PublicFuction.CNullToInt64(element["FileIDByContract"]) > 0)
                {
                    strArray.Append("<span><a href=\"javascript:_File.Download('"+
                        PublicFuction.Encrypt(element["FileByCDown"].ToString()) +"')\" >" + 
                        HttpUtility.HtmlEncode(element["FileNameByContract"].ToString()) + "</a></span>");
                }
                strArray.Append("\n]]></FileIDByContract>");
                strArray.Append("<isBorrowedName><![CDATA[\n");
                strArray.Append(HttpUtility.HtmlEncode(element["isBorrowedName"].ToString()));
                strArray.Append("\n]]></isBorrowedName>");

                strArray.Append("<Action CLASS=\"ColC\"><![CDATA[\n");
                // With the Add right, a row flagged "1" offers return by BorrowID, while "0" or an
                // empty value offers borrowing by certificate ID; a DBNull flag turns into the
                // empty string and so counts as not borrowed. Other values get neither link.
                if (_Authorization.Add && element["isBorrowed"].ToString() == "1")
                    strArray.Append("<a href=\"javascript:doBack('" + element["BorrowID"] + "','" + JsArg(element["CertificateNo"].ToString()) + "' );\" >归还</a>");
                if (_Authorization.Add && (element["isBorrowed"].ToString() == "0" || element["isBorrowed"].ToString() == ""))
                    strArray.Append("<a href=\"javascript:doBorrow('" + element["ID"] + "','" + JsArg(element["CertificateNo"].ToString()) + "');\" >借用</a>");
                // The history link is written for every row, whatever the user's rights.
                strArray.Append("<a href=\"javascript:doHistory('" + element["ID"] + "');\" >历史记录</a>");
                strArray.Append("\n]]></Action>");
                strArray.Append("</Item>");
            }
            strArray.Append("</TABLE>");


            // The whole document is escaped the same way as the combo list, so the caller has to
            // unescape it before parsing.
            return Microsoft.JScript.GlobalObject.escape(strArray.ToString());
        }
        #endregion

        /// <summary>href="javascript:..." 中的字符串参数：先按脚本转义，再转义 %(javascript: 地址会先按 URL 解码)，最后按 HTML 属性转义</summary>
        private static string JsArg(string value)
        {
            // Example: "50%" becomes "50%25", which URL decoding turns back into "50%"; a double
            // quote becomes \" and then \&quot;, which the browser restores to \" before the
            // script runs.
            return HttpUtility.HtmlEncode(HttpUtility.JavaScriptStringEncode(value).Replace("%", "%25"));
        }
    }
}
