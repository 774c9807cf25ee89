/*
 * Backs a lose-reason picker page. On first load it turns parameter rows fetched through
 * Negotiation into checkbox-and-label markup held in loseReasonHtml. An Ajax method later records
 * the chosen reason through Negotiation.AddLoseReason and returns only its result code.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AjaxPro;
using System.Text;
using COSystemLib.Base;
using LmglClass.Sales;


namespace Webroot.MausoleumManagement.Sales
{
    public partial class LoseReason : WebRoot.BasePage
    {

        /// <summary>
        /// Rendered by the page markup; it holds either the checkbox list or a fallback message.
        /// </summary>
        protected string loseReasonHtml=string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(LoseReason));
            if (!IsPostBack)
            {
                InitLoseReason();
            }
        }

        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string AddNegotiation(string id,string description)
        {
            string Result = "0";
            ReturnCode rc = new ReturnCode();
            Negotiation negotiation = new Negotiation();

            // Only rc.Code is returned, as a string; the summary is dropped.
            rc = negotiation.AddLoseReason(id, description);

            Result = rc.Code.ToString();

            return Result;
        }

        /// <summary>
        /// 初始化流失原因
        /// </summary>
        private void InitLoseReason()
        {

            Negotiation negotiation = new Negotiation();
            DataTable dt = negotiation.GetCustomerSource("20150530");
           
            StringBuilder stb = new StringBuilder();
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                   
                    // The checkbox and its label both call checkOne(this), and the id cs_<value>
                    // links each label to its box.
                    stb.AppendFormat("<input type='checkbox' onclick='checkOne(this)' id='cs_{0}' name='loseReason' value='{0}'/><label for='cs_{0}' style='cursor:pointer' onclick='checkOne(this)'>{1}</label>",dt.Rows[i]["ParamValue"].ToString(),dt.Rows[i]["ParamValueName"]);

                }

                loseReasonHtml = stb.ToString();
            }
            else
            {

                // Shown instead of checkboxes when the lookup returns null or no rows.
                loseReasonHtml = "没有流失原因相关信息!";

            }


        }
    }
}
