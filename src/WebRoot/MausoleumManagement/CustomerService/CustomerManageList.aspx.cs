/*
 * Backs the customer list page. On first load it registers the class with AjaxPro and builds
 * TopToolbar, showing the search button only to users with read rights on menu 201805. Client
 * script then calls Query for one page of customers. Query pages the full result of
 * GetCustomerList, HTML-encodes the free-text columns, maps type codes and gender to display text,
 * and returns the markup escaped with the JScript escape function.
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
using AjaxPro;
using Microsoft.JScript;
using COSystemLib;
using COSystemLib.Base;
using LmglClass.CustomerService;

namespace webroot.MausoleumManagement.CustomerService
{
    public partial class CustomerManageList : WebRoot.BasePage
    {
        private const string MenuId = "201805";
        /// <summary>
        /// Static, so one instance is shared by all requests and threads.
        /// </summary>
        private static readonly CustomerManage customerManage = new CustomerManage();
        public string TopToolbar = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // AjaxPro registration sits inside the first-load branch, so postbacks do not emit
                // the client proxy again.
                AjaxPro.Utility.RegisterTypeForAjax(typeof(CustomerManageList));

                InitToolbar();
            }
        }

        private void InitToolbar()
        {
            COSystemLib.Base.Authorization auth = new COSystemLib.Base.Authorization(MenuId);

            TopToolbar = "[ ";
            // The search entry ends with a comma because reset always follows as the last entry;
            // without read rights the array holds only reset.
            if (auth.Read)
            {
                TopToolbar += "[\"btnSearch\", 1, \"查询\"],";
            }
            TopToolbar += "[\"btnReset\", 2, \"重置\"]";
            TopToolbar += "]";
        }
        #region 获得客户信息
        /// <summary>
        /// 获得客户信息
        /// </summary>
        /// <param name="PageSize">一页显示的行数</param>
        /// <param name="CurrentPage">当前页</param>
        /// <param name="condition">查询条件</param>
        /// <returns>查询结果</returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Query(int PageSize, int CurrentPage, string condition)
        {
            StringBuilder sb = new StringBuilder();

            
            // Non-positive sizes default to 20 rows; the one-based page becomes zero-based and is
            // clamped at 0.
            PageSize = PageSize > 0 ? PageSize : 20;          
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            
            DataTable dt = customerManage.GetCustomerList(condition);
            // Worked trace: 25 rows, size 10, page 2 gives index 1, 10 is not past 25, so iMin =
            // 10 and iMax = 20; a page starting past the end snaps to the last partial page.
            int iMin = CurrentPage * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;
            int iMax = iMin + PageSize > dt.Rows.Count ? dt.Rows.Count : iMin + PageSize;
             

            sb.Append("<TABLE>");
            sb.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            sb.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            sb.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
            // Data rows are written only when the table has rows; otherwise a single NoMsg item
            // tells the grid there are no customers.
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = iMin; i < iMax; i++)
                {
                    sb.Append("<Item>");
                    sb.Append("<ID CLASS=\"Col0\" CID=\"" + dt.Rows[i]["ID"].ToString() + "\">");
                    sb.Append("<![CDATA[\n<input type=checkbox value='" + dt.Rows[i]["ID"].ToString() + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">\n]]>");
                    sb.Append("</ID>");
                    sb.AppendFormat("<No CLASS=\"ColC\">{0}</No>", (i + 1).ToString());
                    sb.AppendFormat("<CustomerName CLASS=\"ColC\">{0}</CustomerName>", HttpUtility.HtmlEncode(dt.Rows[i]["CustomerName"].ToString()));
                    string sCustomerType = dt.Rows[i]["CustomerType"].ToString();
                    // The type code is translated for display, while doView below still receives
                    // the raw code.
                    sb.AppendFormat("<CustomerType CLASS=\"ColC\">{0}</CustomerType>",this.getCustomerTypeName(sCustomerType));
                    sb.AppendFormat("<Birthday CLASS=\"ColC\">{0}</Birthday>", (dt.Rows[i].IsNull("Birthday")?"":dt.Rows[i]["Birthday"].ToString()));
                    // Gender prints 男 only when the column text is exactly 1; any other value,
                    // null included, prints 女.
                    sb.AppendFormat("<Gender CLASS=\"ColC\">{0}</Gender>", dt.Rows[i]["Gender"].ToString() == "1" ? "男" : "女");
                    sb.AppendFormat("<MailAddress CLASS=\"ColC\">{0}</MailAddress>", HttpUtility.HtmlEncode(dt.Rows[i]["MailAddress"].ToString()));

                    sb.AppendFormat("<MobilePhone CLASS=\"ColC\">{0}</MobilePhone>", HttpUtility.HtmlEncode(dt.Rows[i]["MobilePhone"].ToString()));
                    sb.AppendFormat("<Email CLASS=\"ColC\">{0}</Email>", HttpUtility.HtmlEncode(dt.Rows[i]["Email"].ToString()));
                    sb.AppendFormat("<OperatorDate CLASS=\"ColC\">{0}</OperatorDate>", dt.Rows[i]["OperatorDate"].ToString());
                    // The Summary cell carries the WordWarp class and a 250px width for the grid
                    // to apply.
                    sb.AppendFormat("<Summary  CLASS=\"WordWarp\"  WIDTH=\"250px\">{0}</Summary>", HttpUtility.HtmlEncode(dt.Rows[i]["Summary"].ToString()));

                    sb.Append("<Action CLASS=\"ColC\"><![CDATA[\n");
                    // doView gets both the customer ID and the raw customer type code, each as a
                    // quoted string.
                    sb.AppendFormat("<a href=\"javascript:doView('{0}','{1}');\" >查看</a>", dt.Rows[i]["ID"].ToString(), sCustomerType);                    
                    sb.Append("\n]]></Action>");
                    sb.Append("</Item>");
                }
            }
            else
            {
                sb.Append("<Item>");
                sb.Append("<NoMsg CLASS=\"ColC\">");
                sb.Append("没有客户信息！");
                sb.Append("</NoMsg>");
                sb.Append("</Item>");
            }

            sb.Append("</TABLE>");

            // The payload is JScript-escaped, so the client must unescape it before parsing.
            return GlobalObject.escape(sb.ToString());
        }
        #endregion
        #region 应用于前台页面
        /// <summary>
        /// 获取当前客户类型的名称
        /// </summary>
        /// <param name="typeId"></param>
        /// <returns></returns>
        private string getCustomerTypeName(string typeId) 
        {
            string strResult = string.Empty;
            string type = typeId;
            // Only the four listed five-character codes map to names; any other code yields an
            // empty string, which leaves the type cell blank.
            switch (type)
            {
                case "10000":  //申请人
                    strResult = "申请人";
                    break;
                case "01000":     //买受人
                     strResult = "买受人";
                    break;
                case "00100":     //使用人
                    strResult = "使用人";
                    break;
                case "01100"  :  //买受人/使用人
                     strResult = "买受人/使用人";
                    break;
            }
            return strResult;
        }
        #endregion
    }
}
