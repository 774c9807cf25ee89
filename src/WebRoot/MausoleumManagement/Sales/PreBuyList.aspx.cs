/*
 * Serves the reservation list page: the first load builds a permission-dependent toolbar string,
 * sales-status and paid-status checkbox markup, and the department drop-down. After that the
 * browser drives it through AjaxPro calls. Query runs TombBuy.TombBuySearch with the client's
 * condition and cuts one page out of the full result in memory. It returns an escaped XML-like
 * table whose rows carry action links chosen from status, payment and permission. Delete and
 * SubmitCheck pass a record ID to TombBuy and return its ReturnCode as "Code|Summary". Postbacks
 * skip InitAuthorization, so the toolbar and filter options are built only on the initial GET.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;

using COSystemLib;
using COSystemLib.Base;
using LmglClass.Sales;
using LmglClass.House;


namespace WebRoot.MausoleumManagement.Sales
{
    /// <summary>
    /// Page class whose public AjaxPro methods are called from client script; each call creates its
    /// own TombBuy instance and reads no page fields, so calls share no state.
    /// </summary>
    public class PreBuyList : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm paramForm;
        /// <summary>
        /// Receives one checkbox and label per paid-status value; an empty literal is added instead
        /// when the lookup returns no rows or throws.
        /// </summary>
        protected System.Web.UI.WebControls.PlaceHolder holderPaidStatus;
        /// <summary>
        /// Receives one checkbox and label per sales-status value, with the same empty-literal
        /// fallback as the paid-status holder.
        /// </summary>
        protected System.Web.UI.WebControls.PlaceHolder holder;
        protected System.Web.UI.HtmlControls.HtmlSelect Department;

        #region 北京内置模块
        /// <summary>
        /// 系统菜单ID
        /// </summary>
        private string MenuID = "201515";
        /// <summary>
        /// 系统工具栏
        /// </summary>
        public string Toolbar_Top = string.Empty;
        #endregion

        /// <summary>
        /// Registration makes the methods marked AjaxMethod callable from the page's script; it
        /// runs on every request, while option building runs only on the first.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            //注册页面级别AJAX异步调用。
            AjaxPro.Utility.RegisterTypeForAjax(typeof(PreBuyList));
            if (!IsPostBack)
            {
                InitAuthorization();//初始化按钮
            }
        }

        /// <summary>
        /// 根据权限初始化页面
        /// </summary>
        private void InitAuthorization()
        {

            //初始化权限
            #region 初始化按钮
            Authorization oAuthorization = new Authorization(MenuID);

            //工具栏
            Toolbar_Top = "[ ";
            // Toolbar_Top is a script array literal of [id, index, caption] entries: search needs
            // Read permission, reset is always present, add needs Add permission. Search carries a
            // trailing comma and add a leading one, so the always-present reset entry keeps the
            // commas valid, e.g. Read without Add gives [ [search],[reset]].
            if (oAuthorization.Read) Toolbar_Top += "[\"button_search\", 1, \"查询\"],";
            Toolbar_Top += "[\"button_clear\", 2, \"重置\"]";
            if (oAuthorization.Add) Toolbar_Top += ",[\"button_add\", 3, \"预定\"]";

            Toolbar_Top += "]";
            #endregion

            //初始化选项
            System.Data.DataTable dtb = new System.Data.DataTable();
            string strSql;
            string strText;

            #region 销售状态

            // Rows come back in OrderID order, so the checkboxes appear in that order; each box's
            // value is ParamValue and its label is ParamValueName.
            strSql = "SELECT ParamValue,ParamValueName FROM System_ParamValue ";
            strSql += " WHERE ParamTypeID='20150520'";//销售状态
            strSql += " Order By OrderID ";
            try
            {
                // Any exception from the query is swallowed and leaves an empty literal, so the
                // page still renders without this filter.
                new Database().ExecuteDataset(strSql, null, dtb);
                if (dtb != null && dtb.Rows.Count > 0)
                {
                    for (int i = 0; i < dtb.Rows.Count; i++)
                    {
                        // The id is ParamValue prefixed with sStatus_, and the label's for
                        // attribute points at it so clicking the label toggles the box; all boxes
                        // share the name Status so the client can collect them as one group.
                        strText = "<input type='checkbox' id='sStatus_" + dtb.Rows[i]["ParamValue"].ToString() + "' value='" + dtb.Rows[i]["ParamValue"].ToString() + "' name='Status'><label for='sStatus_" + dtb.Rows[i]["ParamValue"].ToString() + "'>" + dtb.Rows[i]["ParamValueName"].ToString() + "</label>\r\n";//可选择
                        holder.Controls.Add(new LiteralControl(strText));
                    }
                }
                else
                    holder.Controls.Add(new LiteralControl(""));
            }
            catch (Exception ex)
            {
                holder.Controls.Add(new LiteralControl(""));
            }

            // The same DataTable is reused for the paid-status query; Clear removes its rows so
            // the next loop sees only that query's rows.
            dtb.Clear();
            #endregion

            #region 缴费状态

            strSql = "SELECT ParamValue,ParamValueName FROM System_ParamValue ";
            strSql += " WHERE ParamTypeID='20150525'";//缴费状态
            strSql += " Order By OrderID ";
            try
            {
                new Database().ExecuteDataset(strSql, null, dtb);
                if (dtb != null && dtb.Rows.Count > 0)
                {
                    string strCheck = "";
                    for (int i = 0; i < dtb.Rows.Count; i++)
                    {
                        strCheck = "";
                        // Built the same way as the sales-status boxes, but with the sPaidStatus_
                        // id prefix and the shared name PaidStatus, which keeps the two groups
                        // apart.
                        strText = "<input type='checkbox' id='sPaidStatus_" + dtb.Rows[i]["ParamValue"].ToString() + "' " + strCheck + " value='" + dtb.Rows[i]["ParamValue"].ToString() + "' name='PaidStatus'><label for='sPaidStatus_" + dtb.Rows[i]["ParamValue"].ToString() + "'>" + dtb.Rows[i]["ParamValueName"].ToString() + "</label>\r\n";//可选择
                        holderPaidStatus.Controls.Add(new LiteralControl(strText));
                    }
                }
                else
                    holderPaidStatus.Controls.Add(new LiteralControl(""));
            }
            catch (Exception ex)
            {
                holderPaidStatus.Controls.Add(new LiteralControl(""));
            }



            #endregion

            #region 绑定部门
            //绑定部门
            BindData bindData = new BindData();
            // Fills the Department select with DepartmentName as text and DepartmentID as value,
            // for rows with TypeID 3 only, in ascending ID order.
            bindData.BindDataForHtml(Department, "DepartmentName", "DepartmentID", "select DepartmentID,DepartmentName from System_Department where TypeID = 3 order by DepartmentID asc");

            #endregion

        }

        #region 列表查询
        /// <summary>
        /// 列表查询
        /// </summary>
        /// <param name="PageSize">每页条数</param>
        /// <param name="CurrentPage">当前页</param>
        /// <param name="Condition">查询条件</param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Query(int PageSize, int CurrentPage, string Condition)
        {
            // Add permission on menu 201520 decides whether fully paid rows get a buy link.
            AuthorizationNoMsg oAut1520 = new AuthorizationNoMsg("201520");

            StringBuilder strTB = new StringBuilder();

            // A non-positive page size falls back to 20. The client's 1-based page number becomes
            // 0-based and is clamped at 0, and that 0-based value is what the reply reports.
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage = CurrentPage - 1;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            #region 数据查询
            TombBuy oTombBuy = new TombBuy();
            // The whole matching set is loaded and the page is cut out in memory, so Count below
            // is the total number of matches.
            DataTable dtbData = oTombBuy.TombBuySearch(Condition, 0); //查询墓穴购买表

            // A page past the end moves back to the start of the last partial page: with 45 rows,
            // size 20 and page 5, 4*20=80 > 45, so start = 45 - 5 = 40 and end = 45. When the row
            // count is an exact multiple of the size, start equals the count and the page has no
            // items.
            int nStartSite = CurrentPage * PageSize > dtbData.Rows.Count ? dtbData.Rows.Count - (dtbData.Rows.Count % PageSize) : CurrentPage * PageSize;
            int nEndSite = nStartSite + PageSize > dtbData.Rows.Count ? dtbData.Rows.Count : nStartSite + PageSize;

            strTB.Append("<TABLE>");
            // These header elements carry the total, the effective page size and the 0-based page
            // for the client's pager.
            strTB.Append("<Count>" + dtbData.Rows.Count.ToString() + "</Count>");
            strTB.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            strTB.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");


            for (int i = nStartSite; i < nEndSite; i++)
            {
                strTB.Append("<Item>");

                // The CID attribute and the checkbox value both hold the row ID, so the client can
                // gather selected rows by the name CID.
                strTB.Append("<ID CLASS=\"Col0\" CID=\"" + dtbData.Rows[i]["ID"].ToString() + "\">");
                strTB.Append("<![CDATA[\n<input type=checkbox value='" + dtbData.Rows[i]["ID"].ToString() + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">\n]]>");
                strTB.Append("</ID>");
                strTB.Append("<BusinessID CLASS=\"ColC\">");
                // The business number is shown as a link that opens ReadNegotiationDetails for the
                // row's NegotiationID.
                strTB.Append("<![CDATA[\n<a href=\"javascript:ReadNegotiationDetails('" + dtbData.Rows[i]["NegotiationID"] + "')\"  title=\"查看意向洽谈详细信息\" class=\"Blue\">");
                strTB.Append(dtbData.Rows[i]["BusinessID"].ToString());
                strTB.Append("</a>\n]]>");
                strTB.Append("</BusinessID>");

                strTB.Append("<BusinessDate CLASS=\"ColC\">");
                // A null or empty date prints as empty text; any other date prints as yyyy-MM-dd.
                strTB.Append(PublicFuction.CNullToStr(dtbData.Rows[i]["BusinessDate"]) == "" ? "" : Convert.ToDateTime(PublicFuction.CNullToDate(dtbData.Rows[i]["BusinessDate"])).ToString("yyyy-MM-dd"));
                strTB.Append("</BusinessDate>");

                strTB.Append("<CustomerName CLASS=\"ColC\">");
                // Customer name and the user-name list are HTML-encoded before insertion.
                strTB.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dtbData.Rows[i]["CustomerName"])));
                strTB.Append("</CustomerName>");

                strTB.Append("<CustomerUserNameList CLASS=\"ColC\">");
                strTB.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(dtbData.Rows[i]["CustomerUserNameList"])));
                strTB.Append("</CustomerUserNameList>");

                strTB.Append("<HouseName >");
                strTB.Append(dtbData.Rows[i]["HouseName"].ToString());
                strTB.Append("</HouseName>");

                strTB.Append("<RoomStatus CLASS=\"ColC\">");
                // HouseInfo.GetStatusName turns the raw RoomStatus code into its display name.
                strTB.Append(HouseInfo.GetStatusName(dtbData.Rows[i]["RoomStatus"].ToString()));
                strTB.Append("</RoomStatus>");


                strTB.Append("<PaidStatusName  CLASS=\"ColC\">");
                strTB.Append(dtbData.Rows[i]["PaidStatusName"].ToString());
                strTB.Append("</PaidStatusName>");

                // IsSubmitCheck 2 shows reviewed and 1 shows submitted; any other value, including
                // empty, shows pending submission.
                if (dtbData.Rows[i]["IsSubmitCheck"].ToString() == "2")
                {
                    strTB.Append("<IsSubmitCheck CLASS=\"ColC\">");
                    strTB.Append("已审核");
                    strTB.Append("</IsSubmitCheck>");
                }
                else if (dtbData.Rows[i]["IsSubmitCheck"].ToString() == "1")
                {
                    strTB.Append("<IsSubmitCheck CLASS=\"ColC\">");
                    strTB.Append("已提交");
                    strTB.Append("</IsSubmitCheck>");
                }
                else
                {
                    strTB.Append("<IsSubmitCheck CLASS=\"ColC\">");
                    strTB.Append("待提交");
                    strTB.Append("</IsSubmitCheck>");
                }

                // Only IsCanceled 1 shows invalid; every other value shows valid.
                if (dtbData.Rows[i]["IsCanceled"].ToString() == "1")
                {
                    strTB.Append("<IsCanceled CLASS=\"ColC\">");
                    strTB.Append("无效");
                    strTB.Append("</IsCanceled>");
                }
                else
                {
                    strTB.Append("<IsCanceled CLASS=\"ColC\">");
                    strTB.Append("有效");
                    strTB.Append("</IsCanceled>");
                }



                strTB.Append("<ContractUserName CLASS=\"ColC\">");
                strTB.Append(dtbData.Rows[i]["ContractUserName"].ToString());
                strTB.Append("</ContractUserName>");

                strTB.Append("<OpUserName CLASS=\"ColC\">");
                strTB.Append(dtbData.Rows[i]["OpUserName"].ToString());
                strTB.Append("</OpUserName>");

                strTB.Append("<CheckedUserName CLASS=\"ColC\">");
                // A checker named admin is shown as blank.
                strTB.Append(dtbData.Rows[i]["CheckedUserName"].ToString() == "admin" ? "" : dtbData.Rows[i]["CheckedUserName"].ToString());
                strTB.Append("</CheckedUserName>");

                string strID = dtbData.Rows[i]["ID"].ToString();
                string strNormalPreBuy = dtbData.Rows[i]["SaleMode"].ToString();
                string strPaidStatus = dtbData.Rows[i]["PaidStatus"].ToString();

                // Action links go inside CDATA. The first link has no separator and every later
                // one starts with " | ".
                strTB.Append("<Action ><![CDATA[\n");

                // Edit, delete, submit and buy links are possible only for rows with Status 4 and
                // IsCanceled 0; every other row gets just a view link here.
                if (dtbData.Rows[i]["Status"].ToString()=="4" && dtbData.Rows[i]["IsCanceled"].ToString() == "0")
                {
                    // Paid status 1 with IsSubmitCheck 0 lets the user edit, delete, or submit the
                    // record for review.
                    if (strPaidStatus == "1" && dtbData.Rows[i]["IsSubmitCheck"].ToString() == "0")
                    {
                        strTB.AppendFormat("<a href=\"javascript:doEdit('{0}','{1}');\" >修改</a>", strID, strNormalPreBuy);                       
                        strTB.AppendFormat(" | <a href=\"javascript:doDelete('{0}');\" >删除</a>", strID);

                        strTB.AppendFormat(" | <a href=\"javascript:doSubmitCheck('{0}');\" >提交审核</a>", strID);
                    }
                    else if (strPaidStatus == "3")//如果已缴费完成
                    {
                        // Paid status 3 shows a view link, plus a buy link when menu 201520 grants
                        // Add.
                        strTB.AppendFormat("<a href=\"javascript:doView('{0}','{1}');\" >查看</a>", strID, strNormalPreBuy);

                        if (oAut1520.Add)
                        {
                            strTB.AppendFormat(" | <a href=\"javascript:doTombBuy('{0}','{1}');\" >购买</a>", strID, strNormalPreBuy);                          //购买
 
                        }

                    }
                    else
                    {
                        // Any other combination, such as paid status 1 after submission, is
                        // view-only.
                        strTB.AppendFormat("<a href=\"javascript:doView('{0}','{1}');\" >查看</a>", strID, strNormalPreBuy);
                    }

                }
                else
                {
                    strTB.AppendFormat("<a href=\"javascript:doView('{0}','{1}');\" >查看</a>", strID, strNormalPreBuy);
                }

                // The deposit top-up link needs sale mode 1, IsPaid 0, IsEarnestPaid 2 and a
                // status name other than the purchase name. This check and the change-link check
                // below run for every row, whatever branch was taken above.
                string strStatusName = dtbData.Rows[i]["StatusName"].ToString();
                //如果款项无法全部支付完毕，欠一定数额的款项
                if (strNormalPreBuy.Equals("1") && dtbData.Rows[i]["IsPaid"].ToString().Equals("0") && dtbData.Rows[i]["IsEarnestPaid"].ToString().Equals("2")
                    && strStatusName != "购买")
                {
                    strTB.AppendFormat(" | <a href=\"javascript:doAddEarnest('{0}','{1}');\" >定金续缴</a>", strID, strNormalPreBuy);
                }

               
                //普通预约且无上级记录时可变更
                if (strNormalPreBuy.Equals("1") && dtbData.Rows[i]["ParentID"].ToString().Equals("0"))
                {
                    strTB.AppendFormat(" | <a href=\"javascript:doArtChange('{0}','{1}');\" >变更</a>", strID,strNormalPreBuy);
                }

                strTB.Append("\n]]></Action>");
                strTB.Append("</Item>");
            }
            #endregion

            strTB.Append("</TABLE>");

            // JScript escape percent-encodes the markup so it passes through AjaxPro as one plain
            // string; the client has to unescape it before parsing.
            return Microsoft.JScript.GlobalObject.escape(strTB.ToString());
        }

        #endregion

        #region 删除记录
        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Delete(string ID)
        {
            string strResult = "0";
            ReturnCode oReturnCode = new ReturnCode();

            #region 根据ID删除记录
            TombBuy oTombBuy = new TombBuy();

            oReturnCode = oTombBuy.TombBuyDelete(ID);
            // TombBuyDelete's ReturnCode is joined as "Code|Summary" for the client to split on
            // the bar; this replaces the initial "0".
            strResult = oReturnCode.Code.ToString() + "|" + oReturnCode.Summary.ToString();
           
            #endregion
            return strResult;
        }

        #region 提交审核
        /// <summary>
        /// 提交审核
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string SubmitCheck(string ID)
        {
            string strResult = "0";
            ReturnCode oReturnCode = new ReturnCode();

            #region 提交审核
            TombBuy oTombBuy = new TombBuy();

            oReturnCode = oTombBuy.TombBuySubmitCheck(ID);
            // Same "Code|Summary" reply shape as Delete, built from TombBuySubmitCheck.
            strResult = oReturnCode.Code.ToString() + "|" + oReturnCode.Summary.ToString();

            #endregion
            return strResult;
        }
        #endregion





        #endregion

    }
}
