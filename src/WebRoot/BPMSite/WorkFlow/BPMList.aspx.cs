/*
 * AJAX page for listing, deleting and adding BPM process names bound to a business. Page_Load
 * registers the class with AjaxPro so client script can call Grid, Del and Add. Grid loads the
 * whole filtered result and slices one page out of it in memory. Every method returns its text
 * through the JScript escape function, so the client has to unescape it.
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
    public partial class BPMList : BasePage
    {

        public string MenuID = "100870";

        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(BPMList));
            if (!Page.IsPostBack)
            {
                COSystemLib.Base.Authorization au = new COSystemLib.Base.Authorization(MenuID);
            }
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Grid(int PageSize, int CurrentPage, string Condition)
        {
            StringBuilder strHtmlTemp = new StringBuilder();
            // A page size of zero or less falls back to 20. The incoming page number is 1-based
            // and becomes 0-based here, with anything below zero clamped to 0.
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            DataTable tblTemp = new ObteLixBPM.Business2BPM().QueryBPM(COSystemLib.PublicFrame.FormatCondition(Condition));

            // A start beyond the row count snaps back to the start of the last partial page. For
            // example, with 45 rows, page size 20 and page index 5, 100 > 45, so the begin is 45 -
            // 45 % 20 = 40 and the end is min(60, 45) = 45.
            int dwBPBegin = CurrentPage * PageSize > tblTemp.Rows.Count ?
                            tblTemp.Rows.Count - tblTemp.Rows.Count % PageSize :
                            CurrentPage * PageSize;
            int dwBPEnd = dwBPBegin + PageSize > tblTemp.Rows.Count ? tblTemp.Rows.Count : dwBPBegin + PageSize;

            strHtmlTemp.Append("<TABLE>");
            strHtmlTemp.Append("<Count>" + tblTemp.Rows.Count.ToString() + "</Count>");
            strHtmlTemp.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            // The reported CurrentPage is the 0-based value after the decrement, not the number
            // the client sent.
            strHtmlTemp.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = dwBPBegin; i < dwBPEnd; i++)
            {
                DataRow dr = tblTemp.Rows[i];
                strHtmlTemp.Append("<Item>");
                strHtmlTemp.Append("<ID class=\"Col0\"><![CDATA[\n");
                // The ID cell shows the 1-based position in the whole result, not the row's
                // database ID.
                strHtmlTemp.Append(i + 1);
                strHtmlTemp.Append("\n]]></ID>");
                strHtmlTemp.Append("<BusinessName><![CDATA[\n");
                strHtmlTemp.Append(HttpUtility.HtmlEncode(tblTemp.Rows[i]["BusinessName"].ToString()));
                strHtmlTemp.Append("\n]]></BusinessName>");
                strHtmlTemp.Append("<BPMName><![CDATA[\n");
                strHtmlTemp.Append(HttpUtility.HtmlEncode(tblTemp.Rows[i]["BPMName"].ToString()));
                strHtmlTemp.Append("\n]]></BPMName>");
                strHtmlTemp.Append("<CreateTime><![CDATA[\n");
                strHtmlTemp.Append(tblTemp.Rows[i]["CreateTime"]);
                strHtmlTemp.Append("\n]]></CreateTime>");
                strHtmlTemp.Append("<Action><![CDATA[\n");
                // The delete link passes the row's database ID to the client doDel function, which
                // the client then sends to Del.
                strHtmlTemp.Append("<a href=\"javascript:doDel(" + dr["ID"] + ")\" >删除</a>");
                strHtmlTemp.Append("\n]]></Action>");
                strHtmlTemp.Append("</Item>");
            }

            strHtmlTemp.Append("</TABLE>");
            return Microsoft.JScript.GlobalObject.escape(strHtmlTemp.ToString());
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Del(int ID)
        {
            COSystemLib.Base.ReturnCode rc = new ObteLixBPM.Business2BPM().DelBPMName(ID);
            // The return code from the business layer is turned into JSON and escaped the same way
            // as the grid text.
            return Microsoft.JScript.GlobalObject.escape(COSystemLib.Base.PublicFunction.Code2Json(rc));
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Add(int BusinessCode, string BPMName)
        {
            COSystemLib.Base.ReturnCode rc = new ObteLixBPM.Business2BPM().AddBPMName(BusinessCode, BPMName);
            return Microsoft.JScript.GlobalObject.escape(COSystemLib.Base.PublicFunction.Code2Json(rc));
        }
    } 
}
