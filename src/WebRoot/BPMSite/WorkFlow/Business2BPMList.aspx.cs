/*
 * AJAX page listing businesses with their approval status and process count. Grid pages the
 * queried table the same way as BPMList: a 1-based page number from the client, a default size of
 * 20, and a start that snaps back to the last partial page. Each row is emitted as CDATA-wrapped
 * HTML. Two radio buttons per row call doStatus with the business code, and the client ends up
 * calling Save. GetBPMName returns process names as JSON for a query string of parameters. All
 * results go through the JScript escape function.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace WebRoot.BPMSite.WorkFlow
{
    public partial class Business2BPMList : BasePage
    {

        public string MenuID = "100870";

        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Business2BPMList));
            if (!Page.IsPostBack)
            {
                COSystemLib.Base.Authorization au = new COSystemLib.Base.Authorization(MenuID);
            }
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Grid(int PageSize, int CurrentPage, string Condition)
        {
            StringBuilder strHtmlTemp = new StringBuilder();
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            DataTable tblTemp = new ObteLixBPM.Business2BPM().Query(COSystemLib.PublicFrame.FormatCondition(Condition));
            // For example, 45 rows, page size 20 and page index 5 give begin 40 and end 45, so the
            // last five rows are shown.
            int dwBPBegin = CurrentPage * PageSize > tblTemp.Rows.Count ?
                            tblTemp.Rows.Count - tblTemp.Rows.Count % PageSize :
                            CurrentPage * PageSize;
            int dwBPEnd = dwBPBegin + PageSize > tblTemp.Rows.Count ? tblTemp.Rows.Count : dwBPBegin + PageSize;

            strHtmlTemp.Append("<TABLE>");
            strHtmlTemp.Append("<Count>" + tblTemp.Rows.Count.ToString() + "</Count>");
            strHtmlTemp.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            strHtmlTemp.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            COSystemLib.Base.Authorization au = new COSystemLib.Base.Authorization(MenuID);

            // Row text is written into the output unencoded here, unlike BPMList, which
            // HTML-encodes its name columns.
            for (int i = dwBPBegin; i < dwBPEnd; i++)
            {
                DataRow dr = tblTemp.Rows[i];
                strHtmlTemp.Append("<Item>");
                strHtmlTemp.Append("<ID class=\"Col0\"><![CDATA[\n");
                strHtmlTemp.Append(i + 1);
                strHtmlTemp.Append("\n]]></ID>");
                strHtmlTemp.Append("<StyleName><![CDATA[\n");
                strHtmlTemp.Append(tblTemp.Rows[i]["StyleName"].ToString());
                strHtmlTemp.Append("\n]]></StyleName>");
                strHtmlTemp.Append("<BusinessCode><![CDATA[\n");
                strHtmlTemp.Append(tblTemp.Rows[i]["BusinessCode"].ToString());
                strHtmlTemp.Append("\n]]></BusinessCode>");
                strHtmlTemp.Append("<BusinessName><![CDATA[\n");
                strHtmlTemp.Append(tblTemp.Rows[i]["BusinessName"].ToString());
                strHtmlTemp.Append("\n]]></BusinessName>");
                strHtmlTemp.Append("<Status><![CDATA[\n");
                // Only a trimmed status of "1" counts as approval-by-workflow. Any other value,
                // including empty, checks the direct-effect button.
                bool bSts = dr["Status"].ToString().Trim().Equals("1") ? true : false;
                // Both radios share the name S_i for row index i, so they form one exclusive group
                // per row, and their ids link each label to its button.
                strHtmlTemp.Append(
                    "<input type=\"Radio\" id=\"S_" + i + "_0\" class=\"CssNull\" " +
                        (bSts == false ? " checked " : "") +
                        " onclick=\"doStatus(" + dr["BusinessCode"] + ",0)\" name=\"S_" + i + "\"" + "/>" +
                    "<label for=\"S_" + i + "_0\">直接生效</label>" +
                    "<input type=\"Radio\" onclick=\"doStatus(" + dr["BusinessCode"] + ",1)\" class=\"CssNull\" " +
                        (bSts == true ? " checked " : "") + " id=\"S_" + i + "_1\" " +
                        "name=\"S_" + i + "\"/>" +
                    "<label for=\"S_" + i + "_1\">通过工作流审批</label>");

                strHtmlTemp.Append("\n]]></Status>");
                strHtmlTemp.Append("<BPMCount><![CDATA[\n");
                // A null BPMCount is shown as its CNullToInt64 result in both the tooltip and the
                // link text. The link passes the business code to doEdit.
                strHtmlTemp.Append(
                    "<a href=\"javascript:doEdit(" + dr["BusinessCode"] + ")\" title=\"" +
                    "已设置" + COSystemLib.Base.PublicFuction.CNullToInt64(tblTemp.Rows[i]["BPMCount"]) +
                    "个流程\">设置(" + COSystemLib.Base.PublicFuction.CNullToInt64(tblTemp.Rows[i]["BPMCount"]) + ")</a>");
                strHtmlTemp.Append("\n]]></BPMCount>");
                strHtmlTemp.Append("</Item>");
            }

            strHtmlTemp.Append("</TABLE>");
            return Microsoft.JScript.GlobalObject.escape(strHtmlTemp.ToString());
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetBPMName(string QueryString)
        {
            DataTable dtTemp = new ObteLixBPM.BPMGlobal.Business2BPM().QueryBPMForLmgl(COSystemLib.Base.PublicFunction.Str2HashTable(QueryString));
            // The JSON is wrapped as ({Rows:...}). The parentheses let the client evaluate it as
            // an object literal rather than a block.
            return Microsoft.JScript.GlobalObject.escape("({Rows:" + COSystemLib.Base.PublicFunction.Data2Json(dtTemp) + "})");
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Save(int BusinessCode, int Status)
        {
            // Status is expected to be 0 or 1 to match the radio values sent by doStatus. The
            // return code comes back as escaped JSON.
            COSystemLib.Base.ReturnCode rc = new ObteLixBPM.Business2BPM().SaveStatus(BusinessCode, Status);
            return Microsoft.JScript.GlobalObject.escape(COSystemLib.Base.PublicFunction.Code2Json(rc));
        }
    } 
}
