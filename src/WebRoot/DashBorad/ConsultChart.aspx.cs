/*
 * Dashboard page that exposes Draw1 to browser script through AjaxPro. Draw1 turns a period code
 * into a Hashtable via BPMProc.StrToDate, runs BPM_ComplaintReport_ZX, and returns the first row
 * as an escaped string.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WebRoot;
using COSystemLib.Base;
using AjaxPro;
namespace WebRoot.DashBorad
{
    public class ConsultChart : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlInputText BeginDate;
        protected System.Web.UI.HtmlControls.HtmlInputText EndDate;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registering the type emits the client proxy that page script uses to call Draw1.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ConsultChart));
        }
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Draw1(string Condition)
        {
            Hashtable ht = PublicFunction.Str2HashTable(BPMProc.StrToDate(Condition));
            BPMProc proc = new BPMProc();
            DataTable dt = proc.BPM_ComplaintReport_ZX(ht);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            if (dt.Rows.Count > 0)
            {
                // Only the first row is sent; any further rows are ignored.
                sb.Append(PublicFunction.Data2Json(dt.Rows[0]));
            }
            else
            {
                // ({ID:-1}) tells the client there was no data.
                sb.Append("({ID:-1})");
            }
            // escape percent-encodes the text so the client can unescape it.
            return Microsoft.JScript.GlobalObject.escape(sb.ToString());
        }
    }
}
