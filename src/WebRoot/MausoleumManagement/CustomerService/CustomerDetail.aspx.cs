/*
 * Backs a customer detail page whose client script pulls its data through AjaxPro. Page_Load
 * registers this class and NegotiationDetail for Ajax, then fills the select lists on first load.
 * The Ajax methods return three things: the previous or next customer id for moving between
 * records, the customer's fields as a §-separated key=value string, and the customer's negotiation
 * records as escaped XML-like TABLE markup. All of them delegate to one static CustomerManage
 * instance.
 */
using System;
using System.Data;
using System.Collections;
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
using WebRoot.MausoleumManagement.Sales;

using LmglClass;
using LmglClass.CustomerService;

namespace webroot.MausoleumManagement.CustomerService
{
    public partial class CustomerDetail : WebRoot.BasePage
    {
        /// <summary>
        /// Static, so one instance serves every request and thread; any state it holds is shared
        /// between concurrent callers.
        /// </summary>
        private static readonly CustomerManage customerManage = new CustomerManage();

        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(CustomerDetail));
            // Registering NegotiationDetail too emits its client proxy on this page, so script
            // here can call that class's Ajax methods as well.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(NegotiationDetail));

            if (!IsPostBack)
            {
                // The select lists are bound only on the first load, not on postbacks.
                BindControl();
            }
        }

        #region 绑定下拉菜单中内容
        /// <summary>
        /// 绑定下拉菜单中内容
        /// </summary>
        private void BindControl()
        {
            //证件类型
            new BindData().BindDataForHtml(cIDType, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100505' ");

            //国籍
            new BindData().BindDataForHtml(cCountryID, "AreaName", "AreaCode", "select * from System_Area where ParentAreaCode = '0000' ");

            //职业
            new BindData().BindDataForHtml(cCareer, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100515' ");

            //家庭年收入
            new BindData().BindDataForHtml(cFamilyIncome, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100510' ");

            //教育程度
            new BindData().BindDataForHtml(cEducation, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100520' ");

            //墓区用途
            new BindData().BindDataForHtml(cuTombUseType, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100525' ");

            //与墓主关系
            new BindData().BindDataForHtml(cuRelation, "ParamValueName", "ParamValue", "select * from System_ParamValue where ParamTypeID = '20100530' ");


        }
        #endregion

        #region 获取前一页或者后一页的客户Id，用于切换客户详细信息页面
        /// <summary>
        /// 获取前一页或者后一页的客户Id，用于切换客户详细信息页面
        /// </summary>
        /// <param name="condition">查询条件</param>
        /// <param name="isPrev">是否是前一页</param>
        /// <param name="curId">当前客户Id</param>
        /// <returns>返回相应的id</returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetPrevNextPageId(string condition, bool isPrev, string curId)
        {
            string strid = string.Empty;
            // The whole lookup is done by GetNextPrevPageNum from the list's search condition, the
            // direction flag and the current id; its string is returned as is.
            strid = customerManage.GetNextPrevPageNum(condition, isPrev, curId);
            return strid;
        }
        #endregion

        #region 获得客户信息详细信息
        /// <summary>
        /// 获得客户信息详细信息
        /// </summary>
        /// <param name="id">当前客户ID</param>
         /// <param name="type">当前信息类型</param>
        /// <returns>客户信息详细信息</returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetCustomerDetail(string id,string type)
        {

            string strResult = string.Empty;
            // int.Parse throws a FormatException for a non-numeric id, so callers must send a
            // numeric customer ID.
            Hashtable ht = customerManage.GetCustomerDetail(int.Parse(id),type);
            if (ht != null && ht.Count > 0)
            {
                foreach (string s in ht.Keys)
                {
                    // Each pair is written as key=value followed by §; Hashtable key order is not
                    // defined, so the client must find values by key, not position. Example:
                    // {Name:A, Gender:1} may give Name=A§Gender=1§.
                    strResult += s + "=" + ht[s] + "§";
                }
                // Drops the trailing separator: Name=A§Gender=1§ becomes Name=A§Gender=1. This
                // runs only when at least one pair was added, so the Substring always has a
                // character to remove.
                strResult = strResult.Substring(0, strResult.Length - 1);
            }

            // Returns an empty string when no details were found.
            return strResult ;
        }
        #endregion

        #region 获得客户洽谈信息
        /// <summary>
        /// 获得客户洽谈信息
        /// </summary>
        /// <param name="PageSize">一页显示的行数</param>
        /// <param name="CurrentPage">当前页</param>
        /// <param name="id">客户ID</param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string GetCustomerNegotiation(int PageSize, int CurrentPage,string id)
        {
            StringBuilder sb = new StringBuilder();

            DataTable dt = new DataTable();
            // All negotiation rows for the customer are emitted; no paging is applied, and
            // PageSize and CurrentPage are echoed back as received.
            dt = customerManage.GetCustomerNegotiation(int.Parse(id));

            sb.Append("<TABLE>");
            sb.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            sb.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            sb.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    sb.Append("<Item>");
                    // The row ID is written both as a CID attribute and as the checkbox value;
                    // every checkbox shares the element ID and name CID.
                    sb.Append("<ID CLASS=\"Col0\" CID=\"" + dt.Rows[i]["ID"].ToString() + "\">");
                    sb.Append("<![CDATA[\n<input type=checkbox value='" + dt.Rows[i]["ID"].ToString() + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">\n]]>");
                    sb.Append("</ID>");
                    sb.AppendFormat("<No CLASS=\"ColC\">{0}</No>", (i + 1).ToString());
                    sb.Append("<BusinessID CLASS=\"ColC\">");
                    // The business ID links to doShow with the negotiation row ID passed as a
                    // quoted string.
                    sb.Append("<![CDATA[\n<a href=\"javascript:doShow('" + dt.Rows[i]["ID"] + "');\"  title=\"查看意向洽谈详细信息\" class=\"Blue\">");
                    sb.Append(dt.Rows[i]["BusinessID"].ToString());
                    sb.Append("</a>\n]]>");
                    sb.Append("</BusinessID>");
                    sb.AppendFormat("<CustomerName CLASS=\"ColC\">{0}</CustomerName>", dt.Rows[i]["CustomerName"].ToString());
                    sb.AppendFormat("<BusinessDate CLASS=\"ColC\">{0}</BusinessDate>", dt.Rows[i]["BusinessDate"].ToString());
                    // The Business column is a fixed label, since every row here comes from the
                    // negotiation query.
                    sb.Append("<Business CLASS=\"ColC\">意向洽谈</Business>");
                    sb.AppendFormat("<OpName CLASS=\"ColC\">{0}</OpName>", dt.Rows[i]["OpName"].ToString());
                    sb.Append("</Item>");
                }
            }
            else
            {
                // With no rows, a single Item holding a NoMsg message stands in for the data rows
                // so the grid shows a notice.
                sb.Append("<Item>");
                sb.Append("<NoMsg CLASS=\"ColC\">");
                sb.Append("没有洽谈信息！");
                sb.Append("</NoMsg>");
                sb.Append("</Item>");
            }

            sb.Append("</TABLE>");

            // The payload is JScript-escaped, so the client must unescape it before parsing.
            return GlobalObject.escape(sb.ToString());
        }
        #endregion
    }
}
