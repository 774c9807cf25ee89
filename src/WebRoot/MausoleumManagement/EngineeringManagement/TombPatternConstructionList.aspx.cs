/*
 * Backs a tomb-pattern construction list page: AjaxPro methods return the block and department
 * lists as JSON and one page of search results as an escaped XML fragment, and a first GET with
 * toexcel=1 streams the full search result as an Excel sheet instead. Every method creates its own
 * TombManage, so no query state is kept between calls. Page_Load registers this class and the
 * workflow list class with AjaxPro so the page's script can call their AjaxMethod members.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using AjaxPro;
using COSystemLib.Base;
using LmglClass.CustomerService;

namespace webroot.MausoleumManagement.EngineeringManagement
{
    public partial class TombPatternConstructionList : BasePage
    {
        private string MenuID = "202510";

        protected string UserID = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(TombPatternConstructionList));
            Utility.RegisterTypeForAjax(typeof(WebRoot.BPMSite.WorkFlow.Business2BPMList));
            // Read on every page load; if the session has no UserID entry, ToString throws here,
            // before the export branch runs.
            UserID = HttpContext.Current.Session["UserID"].ToString();
            string toexcel = PublicFuction.CNullToStr(Request.QueryString["toexcel"]);
            // The export runs only on the initial GET, never on a postback.
            if (!IsPostBack)
            {
                if (toexcel == "1")
                {
                    // The condition is passed still URL-encoded; ToExcel decodes it before
                    // searching.
                    ToExcel(PublicFuction.CNullToStr(Request.QueryString["Condition"]));
                }
            }
        }

        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string InitBlockList(int pId)
        {
            string menuStr = string.Empty;
            TombManage doRole = new TombManage();
            // The argument is the constant 0, not pId, so every call returns the same block list.
            DataTable dt = doRole.GetBlockList(0);
            // When the lookup returns null the client receives an empty string rather than JSON.
            if (dt != null)
            {
                menuStr = COSystemLib.Base.PublicFunction.Data2Json(dt);
            }

            return menuStr;
        }

        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string InitDepartment()
        {
            string menuStr = string.Empty;
            TombManage doRole = new TombManage();
            DataTable dt = doRole.GetDepartmentList();
            if (dt != null)
            {
                menuStr = COSystemLib.Base.PublicFunction.Data2Json(dt);
            }

            return menuStr;
        }

        private void ToExcel(string condition)
        {
            TombManage sv = new TombManage();
            // Passes 1 as the second argument where Query passes 0, and exports every matching row
            // without paging.
            DataTable dt = sv.ConstructionTombPatternSearch(HttpUtility.UrlDecode(condition), 1);
            // The title plus the date in the server culture's short format serves as the grid ID,
            // the file name and the sheet name.
            string excelName = "墓型施工明细表" + DateTime.Now.ToShortDateString();
            DevExpress.Web.ASPxGridView.ASPxGridView ASPxGridView1 = new DevExpress.Web.ASPxGridView.ASPxGridView();
            ASPxGridView1.ID = excelName;
            ASPxGridView1.DataSource = dt;
            ASPxGridView1.DataBind();
            // The grid must be in the form's control tree and its ID must match GridViewID below,
            // or the exporter cannot find it.
            paramForm.Controls.Add(ASPxGridView1);
            DevExpress.Web.ASPxGridView.Export.ASPxGridViewExporter aspxGridExport = new DevExpress.Web.ASPxGridView.Export.ASPxGridViewExporter();
            paramForm.Controls.Add(aspxGridExport);
            aspxGridExport.GridViewID = excelName;
            DevExpress.XtraPrinting.XlsExportOptions options = new DevExpress.XtraPrinting.XlsExportOptions();
            options.SheetName = excelName;
            // Writes the workbook straight into the HTTP response as an attachment named after
            // excelName.
            aspxGridExport.WriteXlsToResponse(excelName, options);
        }

        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Query(int PageSize, int CurrentPage, string Condition)
        {
            StringBuilder sb = new StringBuilder();
            // A zero or negative page size falls back to 20 rows.
            PageSize = PageSize > 0 ? PageSize : 20;
            // The client sends a 1-based page number; it becomes 0-based, is clamped at 0, and
            // that 0-based value is echoed back in CurrentPage.
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            TombManage sv = new TombManage();
            DataTable dt = sv.ConstructionTombPatternSearch(Condition, 0);

            // A page past the end snaps back to the start of the last partial page: with 45 rows,
            // PageSize 20 and page 5, 4*20=80 > 45, so start = 45 - 5 = 40. With 40 rows the same
            // request gives 40 - 0 = 40 and an empty page.
            int start = CurrentPage * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;
            // end is clamped to the row count, so the last page may hold fewer than PageSize
            // items.
            int end = start + PageSize > dt.Rows.Count ? dt.Rows.Count : start + PageSize;

            // Header elements Count, PageSize and CurrentPage come first, then one Item element
            // per row in the page window.
            sb.Append("<TABLE>");
            sb.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            sb.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            sb.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            string IsHurryClass = string.Empty;
            for (int i = start; i < end; i++)
            {
                // IsHurry "1" selects the colorHurry class, which marks both the Item and its
                // IsHurry cell.
                IsHurryClass = dt.Rows[i]["IsHurry"].ToString() == "1" ? "colorHurry" : "ColC";
                sb.Append("<Item CLASS=\"" + IsHurryClass + "\">");
                sb.Append("<ID CLASS=\"Col0\" CID=\"" + dt.Rows[i]["ID"].ToString() + "\">");
                // Wrapped in CDATA so the checkbox HTML survives as text; its value is the row ID.
                sb.Append("<![CDATA[\n<input type=checkbox value='" + dt.Rows[i]["ID"].ToString() + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">\n]]>");
                sb.Append("</ID>");
                sb.Append("<OrderId CLASS=\"ColC\">");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["OrderID"]));
                sb.Append("</OrderId>");
                sb.Append("<CreateDate CLASS=\"ColC\">");
                // Empty dates stay blank; others are formatted yyyy-MM-dd.
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["CreateDate"]) == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["CreateDate"]).ToString("yyyy-MM-dd"));
                sb.Append("</CreateDate>");
                sb.Append("<ContractID CLASS=\"ColC\"><![CDATA[\n");
                sb.Append("<a href=\"javascript:doTombBuyView('" + dt.Rows[i]["TombBuyID"].ToString() + "');\" >" + PublicFuction.CNullToStr(dt.Rows[i]["ContractID"]) + "</a>");
                sb.Append("\n]]></ContractID>");
                sb.Append("<Proposer CLASS=\"ColC\">");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["Proposer"]));
                sb.Append("</Proposer>");
                sb.Append("<ContactPhone CLASS=\"ColC\">");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["ContactPhone"]));
                sb.Append("</ContactPhone>");
                sb.Append("<CustomerUserName CLASS=\"ColC\">");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["CustomerUserName"]));
                sb.Append("</CustomerUserName>");
                string blockInfo = string.Empty;
                // Drops the text before the first '-' and that dash: "A-12-3" gives "12-3".
                // Replace removes every "A-", so "A-A-1" gives "1"; an address without '-' stays
                // unchanged.
                if (!string.IsNullOrEmpty(PublicFuction.CNullToStr(dt.Rows[i]["TombAddress"])))
                {
                    blockInfo = dt.Rows[i]["TombAddress"].ToString();
                    string[] s = blockInfo.Split('-');
                    blockInfo = blockInfo.Replace(s[0] + "-", "");
                }

                sb.Append("<TombAddress CLASS=\"ColC\" >");
                sb.Append(blockInfo);
                sb.Append("</TombAddress>");
                sb.Append("<TombDesign CLASS=\"ColC\">");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["TombDesign"]));
                sb.Append("</TombDesign>");
                string buildingInfo = string.Empty;
                if (!string.IsNullOrEmpty(PublicFuction.CNullToStr(dt.Rows[i]["TombPattern"])))
                {
                    buildingInfo = dt.Rows[i]["TombPattern"].ToString();
                    // Keeps only the text before the first '-': "X-Y" gives "X".
                    buildingInfo = buildingInfo.Split('-')[0];
                }

                sb.Append("<TombPattern CLASS=\"ColC\">");
                sb.Append(buildingInfo);
                sb.Append("</TombPattern>");
                sb.Append("<Remark CLASS=\"WordWarp\"  WIDTH=\"200px\"><![CDATA[\n");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["Remark"]));
                sb.Append("\n]]></Remark>");
                sb.Append("<OpDate CLASS=\"ColC\">");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["ProjectCompleteDate"]) == "" ? "" : PublicFuction.CNullToDate(dt.Rows[i]["ProjectCompleteDate"]).ToString("yyyy-MM-dd"));
                sb.Append("</OpDate>");
                // A null ProcessState becomes -1 and falls to the blank default; a non-numeric
                // value makes int.Parse throw.
                int state = int.Parse(dt.Rows[i].IsNull("ProcessState") ? "-1" : dt.Rows[i]["ProcessState"].ToString());
                string processState = string.Empty;
                // Codes 0 to 4 map to confirmed, rejected, returned, initiated and completed
                // labels; any other code shows nothing.
                switch (state)
                {
                    case 0:
                        processState = "已确认";
                        break;
                    case 1:
                        processState = "已拒绝";
                        break;
                    case 2:
                        processState = "已退回";
                        break;
                    case 3:
                        processState = "已发起";
                        break;
                    case 4:
                        processState = "已完工";
                        break;
                    default:
                        processState = "";
                        break;
                }
                sb.Append("<ProcessState CLASS=\"ColC\">");
                sb.Append(processState);
                sb.Append("</ProcessState>");
                sb.Append("<IsCanceled CLASS=\"ColC\">");
                // Only "0" is shown as valid; any other value, including an empty one, is shown as
                // invalid.
                sb.AppendFormat("{0}", dt.Rows[i]["IsCanceled"].ToString() == "0" ? "有效" : "无效");
                sb.Append("</IsCanceled>");
                sb.AppendFormat("<IsHurry CLASS=\"{0}\">", IsHurryClass);
                sb.AppendFormat("{0}", dt.Rows[i]["IsHurry"].ToString() == "1" ? "加急" : "普通");
                sb.Append("</IsHurry>");
                sb.Append("<OpUserId CLASS=\"ColC\">");
                sb.Append(PublicFuction.CNullToStr(dt.Rows[i]["DraftPerson"]));
                sb.Append("</OpUserId>");
                sb.Append("<Action ><![CDATA[\n");
                // The view link is keyed by TaskID, while the contract link above uses TombBuyID.
                string operatorMenu = "<a href=\"javascript:doView('" + dt.Rows[i]["TaskID"].ToString() + "');\" >查看</a>";
                sb.Append(operatorMenu);
                sb.Append("\n]]></Action>");
                sb.Append("</Item>");
            }
            sb.Append("</TABLE>");
            // JScript escape percent-encodes the whole XML so it travels as one string, and the
            // client has to unescape it before parsing.
            return Microsoft.JScript.GlobalObject.escape(sb.ToString());
        }
    }
}
