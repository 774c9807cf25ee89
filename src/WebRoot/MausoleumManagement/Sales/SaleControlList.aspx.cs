/*
 * Backs the list page of sale control records. Page_Load registers the class with AjaxPro and
 * builds the toolbar on first load. The client calls Query with a page size, a 1-based page number
 * and a condition. Query loads all matching rows from SaleControl.GetSaleControl and takes one
 * page in memory with the same arithmetic as QuitTombList.Query. It returns escaped markup with a
 * view link on every row and an undo link only where BStatus is "0".
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using COSystemLib;
using COSystemLib.Base;

namespace webroot.MausoleumManagement.Sales
{
    public class SaleControlList : WebRoot.BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        private string MenuID = "201511";
        protected string Toolbar_Top = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(SaleControlList));
            if (!IsPostBack)
            {
                InitAuthorization(MenuID);
            }
        }

        /// <summary>
        /// 初始化权限按钮
        /// </summary>
        /// <param name="menuId"></param>
        private void InitAuthorization(string menuId)
        {
            // Search and reset are always offered; add needs the Add right.
            Authorization AuthObj = new Authorization(MenuID);
            Toolbar_Top = "[ ";
            Toolbar_Top += "[\"btnSearch\", 1, \"查询\"],";
            Toolbar_Top += "[\"btnReset\", 2, \"重置\"],";
            if (AuthObj.Add)
            {
                Toolbar_Top += "[\"btnAdd\", 3, \"新增\"]";
            }
            Toolbar_Top += "]";
        }


        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Query(int PageSize,int CurrentPage,string condition) 
        {
            StringBuilder sb = new StringBuilder();
            // Size and page are normalized as in QuitTombList.Query: 20 when the size is
            // non-positive, and the 1-based page is made 0-based with a floor of zero.
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            LmglClass.Sales.SaleControl sc = new LmglClass.Sales.SaleControl();
            DataTable dt = sc.GetSaleControl(condition);

            // The start row moves back to the last partial page when the request runs past the
            // data. For example, 30 rows, size 20 and page 3 give 40 > 30, so a = 30 - 10 = 20 and
            // b = 30.
            int a = CurrentPage * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;
            int b = a + PageSize > dt.Rows.Count ? dt.Rows.Count : a + PageSize;

            sb.Append("<TABLE>");
            sb.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            sb.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            sb.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
            string strTemp;
            string strTempB;
            string strID,strStatus;
            for (int i = a; i < b; i++)
            {
                sb.Append("<Item>");
                sb.Append("<ID CLASS=\"Col0\">");
                // Checkbox ids and the sequence number use the absolute row index plus one, so
                // numbering continues across pages: page 2 of size 20 starts at 21.
                sb.AppendFormat("<![CDATA[\n<input type=checkbox  ID=\"cbxId{0}\" name=\"cbxId\" style=\"border:0:padding:0;\">\n]]>", i + 1);
                sb.Append("</ID>");

                //序号
                sb.Append("<ID CLASS=\"Col0\">");
                sb.AppendFormat("<![CDATA[\n{0}\n]]>", i + 1);
                sb.Append("</ID>");

                //禁售发起人
                sb.Append("<BllUserName CLASS=\"ColL\">");
                sb.AppendFormat("<![CDATA[{0}]]>", HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[i]["BllUserName"])));
                sb.Append("</BllUserName>");

                //禁售日期
                sb.Append("<OpDate CLASS=\"ColL\">");
                // This overload takes a format and returns text, as its assignment to strTemp
                // below shows.
                sb.Append(PublicFuction.CNullToDate(dt.Rows[i]["OpDate"],"yyyy-MM-dd"));
                sb.Append("</OpDate>");

                //盘号
                sb.Append("<HouseName CLASS=\"ColL\">");
                sb.AppendFormat("<![CDATA[{0}]]>", HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[i]["HouseName"])));
                sb.Append("</HouseName>");

                //自/至
                sb.Append("<SaleControlDate CLASS=\"ColL\">");
                strTemp = PublicFuction.CNullToDate(dt.Rows[i]["StartDate"],"yyyy-MM-dd");
                strTempB = PublicFuction.CNullToDate(dt.Rows[i]["EndDate"], "yyyy-MM-dd");
                // The range prints start 至 end. If either date is empty, the separator is dropped
                // and only the other date, or nothing, is shown.
                sb.AppendFormat("{0}{1}{2}", strTemp, (strTemp == "" || strTempB == "") ? "" : "至", strTempB);
                sb.Append("</SaleControlDate>");

                //状态
                sb.Append("<BStatus CLASS=\"ColL\">");
                sb.AppendFormat("<![CDATA[{0}]]>", HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[i]["StatusName"])));
                sb.Append("</BStatus>");

                //禁售原因
                sb.Append("<SaleControlReason CLASS=\"ColL\">");
                sb.AppendFormat("<![CDATA[{0}]]>", HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dt.Rows[i]["SaleControlReason"])));
                sb.Append("</SaleControlReason>");
                
                strID = dt.Rows[i]["ID"].ToString();
                sb.Append("<Action ><![CDATA[\n");
                sb.AppendFormat("<a href=\"javascript:SaleControlPage.doView({0},'View');\" >查看</a>", strID);
                // Only BStatus "0" gets the undo link, which calls the same doView with mode UnDo.
                // The visible status text comes from StatusName, not BStatus.
                strStatus = dt.Rows[i]["BStatus"].ToString();
                if (strStatus.Equals("0"))
                {
                    sb.AppendFormat("<a href=\"javascript:SaleControlPage.doView({0},'UnDo');\" >|撤控</a>", strID);
                }        
                sb.Append("\n]]></Action>");
                sb.Append("</Item>");
            }
            sb.Append("</TABLE>");
            // Escaped with JScript's escape like QuitTombList.Query; the client must unescape the
            // string before parsing.
            return Microsoft.JScript.GlobalObject.escape(sb.ToString());
        }
        
    }
}
