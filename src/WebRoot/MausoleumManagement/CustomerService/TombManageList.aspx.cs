/*
 * Lists tomb construction orders for a management grid. Page_Load registers this class and
 * Business2BPMList with AjaxPro and records the session user. Client script calls Query, which
 * pages the table from TombManage.ConstructionTombSearch and returns it as JavaScript-escaped XML.
 * Each row has a CID checkbox for multi-selection, a contract link calling doTombBuyView with the
 * TombBuyID, and a view link calling doView with the TaskID. The construction state and three
 * inspection state codes are mapped to text on the server.
 */
namespace webroot.MausoleumManagement.CustomerService 
{
    using System;
    using System.Data;
    using System.Text;
    using DevExpress.Web.ASPxGridView;
    using DevExpress.Web.ASPxGridView.Export;
    using COSystemLib.Base;
    using AjaxPro;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using Microsoft.JScript;
    using WebRoot.BPMSite.WorkFlow;
    using LmglClass.CustomerService;
    public class TombManageList : BasePage
    {
        protected HtmlForm form1;
        private string MenuID = "201810";// 墓位施工单代码
        protected string UserID = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {       
         
            Utility.RegisterTypeForAjax(typeof(TombManageList));
            // Business2BPMList is registered too, so this page's script can also call its AjaxPro
            // methods.
            Utility.RegisterTypeForAjax(typeof(Business2BPMList));
            // This line needs a signed-in session. If Session["UserID"] is absent, the indexer
            // returns null and ToString throws a NullReferenceException, which fails the page
            // load.
            UserID = HttpContext.Current.Session["UserID"].ToString();
            if (!IsPostBack)
            {
               
            }
        }
        #region 墓位施工单
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Query(int PageSize, int CurrentPage, string Condition)
        {
            StringBuilder sb = new StringBuilder();
            // Same paging rules as the other list queries: page size defaults to 20, and the
            // 1-based page becomes 0-based and never goes below 0.
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage = CurrentPage - 1;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            //墓位施工单的所有墓位施工单
            TombManage TombManage = new TombManage();
            DataTable dt = TombManage.ConstructionTombSearch(Condition, EnumsUtil.OperateType.Query);

            // An out-of-range page snaps to the last partial page. For example, with 23 rows,
            // PageSize 10 and page 4, 30>23, so bg=23-3=20 and endRow=23.
            int bg = (CurrentPage * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize);
            int endRow = bg + PageSize > dt.Rows.Count ? dt.Rows.Count : bg + PageSize;

            // 填充信息到XML
            sb.Append("<TABLE>");
            // Count is the full result size, not the number of items on this page.
            sb.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            sb.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            sb.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
            for (int i = bg; i < endRow; i++)
            {

                sb.Append("<Item>");

                sb.Append("<ID CLASS=\"Col0\" CID=\"" + dt.Rows[i]["ID"].ToString() + "\">");
                // Every row's checkbox shares the id and name CID, so client code can collect the
                // checked values, which are the row IDs, by that one name.
                sb.Append("<![CDATA[\n<input type=checkbox value='" + dt.Rows[i]["ID"].ToString() + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">\n]]>");
                sb.Append("</ID>");

                sb.Append("<CreateDate CLASS=\"ColC\">");
                sb.Append((CNullToStr(dt.Rows[i]["CreateDate"]) == "" ? "" : CNullToDate(dt.Rows[i]["CreateDate"]).ToString("yyyy-MM-dd")));
                sb.Append("</CreateDate>");

                sb.Append("<Proposer CLASS=\"ColC\">");
                sb.Append(CNullToStr(dt.Rows[i]["Proposer"]));
                sb.Append("</Proposer>");

                sb.Append("<CustomerUserName CLASS=\"ColC\">");
                sb.Append(CNullToStr(dt.Rows[i]["CustomerUserName"]));
                sb.Append("</CustomerUserName>");

                sb.Append("<ContactPhone CLASS=\"ColC\">");
                sb.Append(CNullToStr(dt.Rows[i]["ContactPhone"]));
                sb.Append("</ContactPhone>");

                sb.Append("<ContractID CLASS=\"ColC\"><![CDATA[\n");
                // The contract link passes TombBuyID, not this row's ID, so the viewer receives
                // the purchase record's key.
                sb.Append("<a href=\"javascript:doTombBuyView('" + dt.Rows[i]["TombBuyID"].ToString() + "');\" >" + CNullToStr(dt.Rows[i]["ContractID"]) + "</a>");
                sb.Append("\n]]></ContractID>");

                sb.Append("<ContractDate CLASS=\"ColC\">");
                sb.Append((CNullToStr(dt.Rows[i]["ContractDate"]) == "" ? "" : CNullToDate(dt.Rows[i]["ContractDate"]).ToString("yyyy-MM-dd")));
                sb.Append("</ContractDate>");

                sb.Append("<TombAddress CLASS=\"ColC\">");
                sb.Append(CNullToStr(dt.Rows[i]["TombAddress"]));
                sb.Append("</TombAddress>");

                // ConstructionState "0" shows as awaiting construction and "1" as under
                // construction. Any other value, including null, shows as completed.
                if (dt.Rows[i]["ConstructionState"].ToString() == "0")
                {
                    sb.Append("<ConstructionState CLASS=\"ColC\">");
                    sb.Append("待施工");
                    sb.Append("</ConstructionState>");
                }
                else if (dt.Rows[i]["ConstructionState"].ToString() == "1")
                {
                    sb.Append("<ConstructionState CLASS=\"ColC\">");
                    sb.Append("施工中");
                    sb.Append("</ConstructionState>"); 
                }
                else
                {
                    sb.Append("<ConstructionState CLASS=\"ColC\">");
                    sb.Append("已完工");
                    sb.Append("</ConstructionState>"); 
                }
                
                // The three inspection states (project, sales, customer) share one mapping: "0"
                // awaiting inspection, "1" not passed, anything else including null passed.
                if (dt.Rows[i]["ProjectCheckState"].ToString() == "0")
                {
                    sb.Append("<ProjectCheckState CLASS=\"ColC\">");
                    sb.Append("待验收");
                    sb.Append("</ProjectCheckState>");
                }
                else if (dt.Rows[i]["ProjectCheckState"].ToString() == "1")
                {
                    sb.Append("<ProjectCheckState CLASS=\"ColC\">");
                    sb.Append("未通过");
                    sb.Append("</ProjectCheckState>");
                }
                else
                {
                    sb.Append("<ProjectCheckState CLASS=\"ColC\">");
                    sb.Append("已通过");
                    sb.Append("</ProjectCheckState>");
                }

                if (dt.Rows[i]["SalesCheckState"].ToString() == "0")
                {
                    sb.Append("<SalesCheckState CLASS=\"ColC\">");
                    sb.Append("待验收");
                    sb.Append("</SalesCheckState>");
                }
                else if (dt.Rows[i]["SalesCheckState"].ToString() == "1")
                {
                    sb.Append("<SalesCheckState CLASS=\"ColC\">");
                    sb.Append("未通过");
                    sb.Append("</SalesCheckState>");
                }
                else
                {
                    sb.Append("<SalesCheckState CLASS=\"ColC\">");
                    sb.Append("已通过");
                    sb.Append("</SalesCheckState>");
                }

                if (dt.Rows[i]["CustomerCheckState"].ToString() == "0")
                {
                    sb.Append("<CustomerCheckState CLASS=\"ColC\">");
                    sb.Append("待验收");
                    sb.Append("</CustomerCheckState>");
                }
                else if (dt.Rows[i]["CustomerCheckState"].ToString() == "1")
                {
                    sb.Append("<CustomerCheckState CLASS=\"ColC\">");
                    sb.Append("未通过");
                    sb.Append("</CustomerCheckState>");
                }
                else
                {
                    sb.Append("<CustomerCheckState CLASS=\"ColC\">");
                    sb.Append("已通过");
                    sb.Append("</CustomerCheckState>");
                }

                // The element is named OpUserId but carries the operator's name from OpUserName.
                sb.Append("<OpUserId CLASS=\"ColC\">");
                sb.Append(CNullToStr(dt.Rows[i]["OpUserName"]));
                sb.Append("</OpUserId>");

                sb.Append("<OpDate CLASS=\"ColC\">");
                sb.Append((CNullToStr(dt.Rows[i]["OpDate"]) == "" ? "" : CNullToDate(dt.Rows[i]["OpDate"]).ToString("yyyy-MM-dd")));
                sb.Append("</OpDate>");

                sb.Append("<Action ><![CDATA[\n");
                // The view link passes TaskID rather than the row ID.
                sb.Append("<a href=\"javascript:doView('" + dt.Rows[i]["TaskID"].ToString() + "');\" >查看</a>");
                sb.Append("\n]]></Action>");

                sb.Append("</Item>");
            }
            sb.Append("</TABLE>");

            // The XML is escaped with JavaScript escape() encoding; the client must unescape it
            // before parsing.
            return GlobalObject.escape(sb.ToString());
        }
        #endregion

    }
}
