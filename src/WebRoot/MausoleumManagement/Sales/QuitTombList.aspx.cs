/*
 * Serves the list page of QuitTomb records. Page_Load registers this class and Business2BPMList
 * with AjaxPro so the browser can call their AjaxMethod members, records the session user, and on
 * first load reads the paidstatus filter and builds the toolbar. The client calls Query with a
 * page size, a 1-based page number and a condition string. Query fetches all matching rows from
 * QuitTombSearch, cuts one page out in memory, and returns it as an escaped TABLE document of Item
 * rows.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Web.SessionState;
using System.Web.UI.HtmlControls;
using System.Text;
using COSystemLib;
using System.Data.SqlClient;
using Microsoft.JScript;
using COSystemLib.Base;

namespace WebRoot.MausoleumManagement.Sales
{
    public class QuitTombList : WebRoot.BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm paramForm;

        private string MenuID = "201540";
        public string Toolbar_Top = string.Empty;

        protected string paidstatus = string.Empty;
        protected string UserID = string.Empty;



        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(QuitTombList));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.BPMSite.WorkFlow.Business2BPMList));


            // Session must already hold UserID; a missing entry makes ToString throw on every
            // request, postbacks included.
            UserID=System.Web.HttpContext.Current.Session["UserID"].ToString();
            if (!IsPostBack)
            {
                // paidstatus is set only on the first load; on postbacks it stays empty.
                paidstatus = Request.QueryString["paidstatus"] == null ? String.Empty : COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["paidstatus"]);               
                InitAuthorization();
            }
        }
        /// <summary>
        /// 初始化权限按钮
        /// </summary>
        private void InitAuthorization()
        {
            // Builds a JavaScript array literal of toolbar buttons as [id, index, caption]
            // triples. Search needs Read, reset is always present, and add needs Add. The commas
            // are placed so every mix of rights stays a valid list, e.g. with both rights: [
            // [search],[clear],[add]].
            Authorization AuthObj = new Authorization(MenuID);
            Toolbar_Top = "[ ";
            if (AuthObj.Read)
                Toolbar_Top += "[\"button_search\", 1, \"查询\"],";
            Toolbar_Top += "[\"button_clear\", 2, \"重置\"]";
            if (AuthObj.Add)
                Toolbar_Top += ",[\"button_add\", 3, \"新增\"]";
            Toolbar_Top += "]";
        }
        
        /// <summary>
        /// 查询数据并构造成XML
        /// </summary>
        /// <param name="PageSize"></param>
        /// <param name="CurrentPage"></param>
        /// <param name="Condition"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Query(int PageSize, int CurrentPage, string Condition)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // A non-positive page size falls back to 20. The client's page number is 1-based and
            // is made 0-based, and anything below 1 is treated as the first page.
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            LmglClass.Sales.QuitTomb obj = new LmglClass.Sales.QuitTomb();
            // The whole result set is loaded and the page is taken from it here, not in the
            // database query.
            System.Data.DataTable dt = obj.QuitTombSearch(Condition);

            // a is the first row of the page and b is one past its last. A start beyond the data
            // moves back to the last partial page: 45 rows, size 20 and page 5 give 80 > 45, so a
            // = 45 - 5 = 40 and b = 45. When the count is an exact multiple, e.g. 40 rows and page
            // 3 or later, a is 40 and the page is empty.
            int a = CurrentPage * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;
            int b = a + PageSize > dt.Rows.Count ? dt.Rows.Count : a + PageSize;
            sb.Append("<TABLE>");
            sb.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            sb.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            // CurrentPage echoes the requested 0-based index, which can differ from the page
            // actually sliced when a was moved back.
            sb.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
            string sModelType, sProName;
            for (int i = a; i < b; i++)
            {
                sb.Append("<Item>");
                sb.Append("<ID CLASS=\"Col0\" CID=\"" + dt.Rows[i]["ID"].ToString() + "\">");
                // The checkbox value carries the row ID, so the client can collect the selected
                // records through the shared name CID.
                sb.Append("<![CDATA[\n<input type=checkbox value='" + dt.Rows[i]["ID"].ToString() + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">\n]]>");
                sb.Append("</ID>");
                //申请日期
                sb.Append("<BusinessDate CLASS=\"ColC\">");
                // An empty date prints as blank; any other date is reformatted as yyyy-MM-dd.
                sb.Append(COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[i]["BusinessDate"])==""?"":COSystemLib.Base.PublicFuction.CNullToDate(dt.Rows[i]["BusinessDate"]).ToString("yyyy-MM-dd"));
                sb.Append("</BusinessDate>");
                //申请人
                sb.Append("<DraftPerson CLASS=\"ColC\">");
                sb.Append(HttpUtility.HtmlEncode(COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[i]["DraftPerson"])));
                sb.Append("</DraftPerson>");
                //合同编号
                sb.Append("<ContractID CLASS=\"ColC\"><![CDATA[\n");
                // The link text is HTML-encoded inside CDATA, so the anchor markup survives the
                // XML wrapper.
                sb.Append("<a href=\"javascript:doTombBuyView('" + dt.Rows[i]["TombBuyID"].ToString() + "');\" >" + HttpUtility.HtmlEncode(COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[i]["ContractID"])) +"</a>");
                sb.Append("\n]]></ContractID>");
                //客户名称
                sb.Append("<CustomerName CLASS=\"ColC\">");
                sb.Append(HttpUtility.HtmlEncode(COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[i]["CustomerName"])));
                sb.Append("</CustomerName>");
                //合同日期
                sb.Append("<ContractDate CLASS=\"ColC\">");
                sb.Append(COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[i]["ContractDate"]) == "" ? "" : COSystemLib.Base.PublicFuction.CNullToDate(dt.Rows[i]["ContractDate"]).ToString("yyyy-MM-dd"));
                sb.Append("</ContractDate>");
                //项目
                sModelType = dt.Rows[i]["SaleMode"].ToString();
                sProName = string.Empty;
                // SaleMode "1" takes the project name from the third '/'-separated part of Title,
                // so that Title needs at least three parts or the indexing throws. Other modes use
                // HouseName directly.
                if (sModelType.Equals("1"))
                {
                    sProName = dt.Rows[i]["Title"].ToString().Split('/')[2];
                }
                else 
                {
                    sProName = dt.Rows[i]["HouseName"].ToString();
                }

                sb.Append("<HouseName >");
                sb.Append(sProName);
                sb.Append("</HouseName>");

                //合同总价
                sb.Append("<ActualChargeSum CLASS=\"ColR\">");
                sb.Append(dt.Rows[i]["ActualChargeSum"].ToString());
                sb.Append("</ActualChargeSum>");
                //定金款
                sb.Append("<EarnestSum CLASS=\"ColR\">");
                sb.Append(dt.Rows[i]["EarnestSum"].ToString());
                sb.Append("</EarnestSum>");
                //已收金额
                sb.Append("<ChargeSum CLASS=\"ColR\">");
                sb.Append(dt.Rows[i]["ChargeSum"].ToString());
                sb.Append("</ChargeSum>");
                //审批状态
                if (dt.Rows[i]["IsSubmitCheck"].ToString() == "2")
                {
                    sb.Append("<IsSubmitCheck CLASS=\"ColC\">");
                    sb.Append("已审批");
                    sb.Append("</IsSubmitCheck>");
                }
                else if (dt.Rows[i]["IsSubmitCheck"].ToString() == "1")
                {
                    sb.Append("<IsSubmitCheck CLASS=\"ColC\">");
                    sb.Append("已拒绝");
                    sb.Append("</IsSubmitCheck>");
                }
                else
                {
                    sb.Append("<IsSubmitCheck CLASS=\"ColC\">");
                    sb.Append("审批中");
                    sb.Append("</IsSubmitCheck>");
                }
                //结算状态
                if (dt.Rows[i]["PaidStatus"].ToString() == "3")
                {
                    sb.Append("<PaidStatus CLASS=\"ColC\">");
                    sb.Append("已结算");
                    sb.Append("</PaidStatus>");
                }
                else if (dt.Rows[i]["PaidStatus"].ToString() == "2")
                {
                    sb.Append("<PaidStatus CLASS=\"ColC\">");
                    sb.Append("待结算");
                    sb.Append("</PaidStatus>");
                }
                else
                {
                    sb.Append("<PaidStatus CLASS=\"ColC\">");
                    sb.Append("待审核");
                    sb.Append("</PaidStatus>");
                }

                //有效无效
                if (dt.Rows[i]["IsCanceled"].ToString() == "1")
                {
                    sb.Append("<IsCanceled CLASS=\"ColC\">");
                    sb.Append("无效");
                    sb.Append("</IsCanceled>");
                }
                else
                {
                    sb.Append("<IsCanceled CLASS=\"ColC\">");
                    sb.Append("有效");
                    sb.Append("</IsCanceled>");
                }

                //操作日期
                sb.Append("<OpDate CLASS=\"ColC\">");
                sb.Append(dt.Rows[i]["OpDate"].ToString()==""?"": COSystemLib.Base.PublicFuction.CNullToDate(dt.Rows[i]["OpDate"]).ToString("yyyy-MM-dd"));
                sb.Append("</OpDate>");

                //操作人
                sb.Append("<OpUserName CLASS=\"ColC\">");
                sb.Append(dt.Rows[i]["OpUserName"].ToString());
                sb.Append("</OpUserName>");

                sb.Append("<Action ><![CDATA[\n");
                // The view link passes TaskID, not the record ID, to the client's doView.
                sb.Append("<a href=\"javascript:doView('"+dt.Rows[i]["TaskID"].ToString()+"');\" >查看</a>");
                sb.Append("\n]]></Action>");
                sb.Append("</Item>");
            }
            sb.Append("</TABLE>");
            // JScript's escape turns the markup into one plain string for the Ajax reply. The
            // client must unescape it before parsing.
            return GlobalObject.escape(sb.ToString());

        }
    }
}
