/*
 * Serves the sales payment page. On first load it reads the record ID from the query string, halts
 * with an alert if the ID is empty, and fills the SquareTypeID select. Page_Load also registers
 * this class and EarnestPayment for AjaxPro, so client script can call DoSalesPayment and
 * GetEarnestPaidInfo. Both methods hand the work to Payment and flatten its result into a
 * delimited string. The session user and the current date are copied into fields for the markup.
 */
using System;
using System.Collections;
using COSystemLib.Base;
using LmglClass.Finance;
using LmglClass.Coupons;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace WebRoot.MausoleumManagement.Finance
{
    public partial class SalesPayment : BasePage
    {
        protected String CurrDate = string.Empty;
        protected String UserID = string.Empty;
        protected String UserName = string.Empty;
        /// <summary>
        /// Starts as "0" and is replaced by the query-string ID only on first load, because the
        /// assignment sits inside the !IsPostBack branch.
        /// </summary>
        protected String sID = "0";
        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(SalesPayment));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(EarnestPayment));
            CurrDate = DateTime.Now.ToString("yyyy-MM-dd");
            // Requires UserID and UserName in session; if either is absent, ToString on null
            // throws before anything else runs.
            UserID = System.Web.HttpContext.Current.Session["UserID"].ToString();
            UserName = System.Web.HttpContext.Current.Session["UserName"].ToString();
            if (!IsPostBack)
            {
                sID = PublicFuction.CNullToStr(Request.QueryString["ID"]);
                // Response.End stops the page here, so BindControl below only runs when an ID was
                // supplied.
                if (sID == "")
                {
                    //有参数为空的现象：来自流程整合的问题。

                    Response.Write("<script>alert(\"传入的参数有误！\");window.close();</script>");

                    Response.End();
                }
                BindControl();
            }
        }

        private void BindControl() 
        {
            COSystemLib.BindData bind = new COSystemLib.BindData();
            // Binds SquareTypeID to the rows of one parameter type, passing ParamValueName and
            // ParamValue as the column names to use.
            bind.BindDataForHtml(SquareTypeID, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20201005' ");
        }


        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string DoSalesPayment(string insert_string)
        {
            string returnValue = "0";
            ReturnCode rc = new ReturnCode();
            Payment pay = new Payment();
            rc = pay.DoSalesPayment(insert_string);
            // Joins code and summary with a pipe, so code 1 with summary "ok" becomes "1|ok".
            returnValue = rc.Code.ToString()  + "|" + rc.Summary.ToString();
            return returnValue;
        }
        /// <summary>
        /// 获取已交定金的情况
        /// </summary>
        /// <param name="TombBuyID">业务ID</param>
        /// <returns>已交定金数量|已交定金的单据号 枚举</returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetEarnestPaidInfo(string TombBuyID)
        {

            string returnValue = string.Empty;

            Payment payment = new Payment();
            Hashtable ht = payment.GetEarnestPaidInfo(TombBuyID);

            // Each entry becomes key=value followed by §. Hashtable enumeration order is not
            // defined, so the pairs can come out in any order.
            foreach (string key in ht.Keys)
            {
                returnValue = returnValue + key + "=" + ht[key] + "§";

            }

            // Drops the trailing §, so entries a→1 and b→2 yield "a=1§b=2"; an empty table returns
            // an empty string.
            if (returnValue.Length > 0)
                returnValue = returnValue.Substring(0, returnValue.Length - 1);
            return returnValue;


        }
    }
}
