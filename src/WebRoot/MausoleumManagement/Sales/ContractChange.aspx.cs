/*
 * Serves a contract-change page: on first load it builds a toolbar definition and a set of
 * paid-status checkboxes, and it exposes three AjaxPro methods the browser calls to list
 * changeable contracts, list existing contract changes, and fetch the ids of all changes that
 * match a filter. Both listing methods load the whole result set from the Contract class, cut one
 * page out of it in memory, and return an XML-like TABLE string with Count, PageSize, CurrentPage
 * and one Item per row. Cells that hold markup are wrapped in CDATA. Every Ajax result goes
 * through GlobalObject.escape, so the client must unescape it.
 */
using System;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;

using Microsoft.JScript;

using AjaxPro;
using COSystemLib.Base;
using System.Collections.Generic;
using LmglClass.Sales;

namespace Webroot.MausoleumManagement.Sales
{
    public class ContractChange : WebRoot.BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm paramForm;
        protected System.Web.UI.WebControls.PlaceHolder holderPaidStatus;

        /// <summary>
        /// Handed to Authorization to decide which toolbar buttons the current user may see.
        /// </summary>
        private String MenuID = "201615";
        /// <summary>
        /// Filled only by InitToolbar on first load, so on postbacks it stays an empty string.
        /// </summary>
        public string TopToolbar = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, so the AjaxPro client proxies for the
            // [AjaxMethod] members are always registered.
            Utility.RegisterTypeForAjax(typeof(ContractChange));
            // Dynamically added literals are not kept in view state, so the paid-status checkboxes
            // are present only in the first-load response.
            if (!this.IsPostBack)
            {
                this.InitToolbar();
                InitPaidStatus();
            }
        }

        /// <summary>
        /// Builds array text such as [ ["button_search", 1, "查询"],["button_clear", 3, "重置"]]. The
        /// search entry is added only when auth.Read is true. The clear entry always closes the
        /// list, so the comma after the search entry is always followed by an element.
        /// </summary>
        private void InitToolbar()
        {
            Authorization auth = new Authorization(this.MenuID);
            TopToolbar = "[ ";
            if (auth.Read)
            {
                TopToolbar += "[\"button_search\", 1, \"查询\"],";
            }
            TopToolbar += "[\"button_clear\", 3, \"重置\"]";
            TopToolbar += "]";
        }
        
        /// <summary>
        /// 查询合同信息
        /// </summary>
        /// <param name="CurrentPage">当前页数</param>
        /// <param name="PageSize">每页数量</param>
        /// <param name="condition">查询条条件</param>
        /// <returns>转码后的页面HTML串</returns>
        [AjaxMethod]
        public string QueryContract(int PageSize, int CurrentPage, string condition)
        {
            //合同变更物业类
            Contract contractBLL = new Contract();
            StringBuilder html = new StringBuilder();

            //起始页数
            PageSize = PageSize > 0 ? PageSize : 20;
            // Turns the client's 1-based page number into a 0-based index; 0 or negative values
            // fall back to the first page. The CurrentPage written to the output is this 0-based
            // value.
            CurrentPage -= 1;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            // Every matching changeable contract is fetched at once, and paging is done in memory
            // below.
            DataTable dt = contractBLL.GetCanChangeContract(condition);//得到可变更的合同

            // With 45 rows and PageSize 20, index 1 gives rows 20–40. Index 4 overshoots (80 >
            // 45), so FirstRow = 45 - 45 % 20 = 40 and LastRow = 45, the last partial page. With
            // 40 rows, index 2 or above gives FirstRow 40 = LastRow, so no Item is emitted.
            int FirstRow = CurrentPage * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;//起始
            int LastRow = FirstRow + PageSize > dt.Rows.Count ? dt.Rows.Count : FirstRow + PageSize;//结束
            html.Append("<TABLE>");
            // Count is the total over all pages, which lets the client work out how many pages
            // there are.
            html.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");            //合同总数
            html.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            html.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = FirstRow; i < LastRow; i++)
                {                    
                    html.Append("<Item>");

                    //ID
                    html.Append("<ID CLASS=\"Col0\" CID=\"" + dt.Rows[i]["ID"].ToString() + "\">");
                    // Every row's checkbox has the name CID and holds the contract ID as its
                    // value, so the client can collect the checked ids by name.
                    html.Append("<![CDATA[\n" +
                                        "<input type=checkbox value='" + dt.Rows[i]["ID"].ToString() + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">\n" +
                                        "]]>");
                    html.Append("</ID>");
                                        
                    //局部No
                    html.Append("<No CLASS=\"ColC\">");
                    // The number is the absolute position (i + 1), so numbering runs on across
                    // pages; for example, the first row of the second 20-row page shows 21.
                    html.Append((i + 1).ToString());
                    html.Append("</No>");

                    //业务编号
                    html.Append("<BusinessID CLASS=\"ColC\">");
                    html.Append("<![CDATA[\n<a href=\"javascript:readNegotiationDetails('" + dt.Rows[i]["NegotiationID"] + "')\"  title=\"查看意向洽谈详细信息\" class=\"Blue\">");
                    html.Append(dt.Rows[i]["BusinessID"].ToString());
                    html.Append("</a>\n]]>");
                    html.Append("</BusinessID>");

                    //客户姓名
                    html.Append("<CustomerName CLASS=\"ColC\">");
                    html.Append(dt.Rows[i]["CustomerName"].ToString());
                    html.Append("</CustomerName>");
                    //合同编号
                    html.Append("<ContractID CLASS=\"ColC\">");
                    html.Append(dt.Rows[i]["ContractID"].ToString());
                    html.Append("</ContractID>");
                    //房间编号
                    html.Append("<HouseName CLASS=\"ColC\">");
                    html.Append(dt.Rows[i]["HouseName"].ToString());
                    html.Append("</HouseName>");
                    //合同时间
                    html.Append("<ContractDate CLASS=\"ColC\">");
                    // The value is parsed back from its string form and reformatted as yyyy-MM-dd.
                    // An empty value makes DateTime.Parse throw, which fails the whole call.
                    html.Append(DateTime.Parse(dt.Rows[i]["ContractDate"].ToString()).ToString("yyyy-MM-dd"));
                    html.Append("</ContractDate>");
                    //实收金额合计
                    html.Append("<ActualChargeSum CLASS=\"ColR\">");
                    html.Append(dt.Rows[i]["ActualChargeSum"].ToString());
                    html.Append("</ActualChargeSum>");
                    //定金
                    html.Append("<EarnestSum CLASS=\"ColR\">");
                    html.Append(dt.Rows[i]["EarnestSum"].ToString());
                    html.Append("</EarnestSum>");
                    //登记日期
                    html.Append("<OpDate CLASS=\"ColC\">");
                    html.Append(DateTime.Parse(dt.Rows[i]["OpDate"].ToString()).ToString("yyyy-MM-dd"));
                    html.Append("</OpDate>");
                    //签约人
                    html.Append("<ContractUserName CLASS=\"ColC\">");
                    html.Append(dt.Rows[i]["ContractUserName"].ToString());
                    html.Append("</ContractUserName>");
                    //登记人
                    html.Append("<OpUserName CLASS=\"ColC\">");
                    html.Append(dt.Rows[i]["OpUserName"].ToString());
                    html.Append("</OpUserName>");
                    //审核人
                    html.Append("<CheckedUserName CLASS=\"ColC\">");
                    // A checker name that is exactly a single quote is shown blank; any other
                    // value passes through unchanged.
                    html.Append(dt.Rows[i]["CheckedUserName"].ToString() == "'" ? "" : dt.Rows[i]["CheckedUserName"].ToString());
                    html.Append("</CheckedUserName>");

                    //操作
                    html.Append("<Action CLASS=\"ColC\"><![CDATA[\n");
                    //判断合同是否具有明细
                    string sSaleMode = dt.Rows[i]["SaleMode"].ToString();
                    // HasDetail must parse as an integer. When it is nonzero, the ID is passed
                    // twice so that {2} feeds doSearchDetail and {3} carries SaleMode to doChange.
                    // In the other branch SaleMode is {2}, and the spaces take the place of the
                    // missing detail link.
                    if (int.Parse(dt.Rows[i]["HasDetail"].ToString()) != 0)
                    {
                        html.AppendFormat("<a href=\"javascript:doChange('{0}','{1}','{3}');\" >变更</a> <a href=\"javascript:doSearchDetail('{2}');\" >明细</a>", dt.Rows[i]["ID"].ToString(), dt.Rows[i]["PaidType"].ToString(), dt.Rows[i]["ID"].ToString(), sSaleMode);
                    }
                    else
                    {
                        html.AppendFormat("<a href=\"javascript:doChange('{0}','{1}','{2}');\" >变更</a><span>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;</span> ", dt.Rows[i]["ID"].ToString(), dt.Rows[i]["PaidType"].ToString(), sSaleMode);
                    }
                    html.Append("\n]]></Action>");                 

                    html.Append("</Item>");
                }
            }
            else
            {
                html.Append("<Item>");

                // When there are no rows, this single NoMsg item takes the place of the rows, and
                // Count still reports 0.
                html.Append("<NoMsg CLASS=\"ColC\">");
                html.Append("没有合同变更信息！");
                html.Append("</NoMsg>");
                html.Append("</Item>");
            }


            html.Append("</TABLE>");
            // escape percent-encodes the whole string, CDATA markup included.
            return GlobalObject.escape(html.ToString());
        }

        /// <summary>
        /// 根据查询条件获取ID
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        [AjaxMethod]
        public string GetIds(string condition)
        {
            // Joins the ids of every matching change across all pages; for example, ids 3, 7 and 9
            // become "3,7,9". An empty list returns an empty string.
            string ids = string.Empty;

            Contract contract = new Contract();
            IList<ContractEntity> listContract = contract.GetContractChangeList(condition);
            
            for (int i = 0; i < listContract.Count; i++)
            {
                ids = ids + listContract[i].Id.ToString() + ",";
            }

            if (ids.Length > 0)
                ids = ids.Substring(0, ids.Length - 1);

            return GlobalObject.escape(ids);

        }

        /// <summary>
        /// 查询合同变更
        /// </summary>
        /// <param name="CurrentPage">当前页数</param>
        /// <param name="PageSize">每页数量</param>
        /// <param name="condition">查询条条件</param>
        /// <returns>转码后的页面HTML串</returns>
        [AjaxMethod]
        public string Query(int PageSize, int CurrentPage, string condition)
        {
            //合同变更物业类
            Contract contract = new Contract();

            //根据查询条件获取合同变更
            IList<ContractEntity> listContract = contract.GetContractChangeList(condition);

            StringBuilder html = new StringBuilder();

            //起始页数
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage -= 1;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            // rowCount drives the same in-memory page slicing as in QueryContract, with the same
            // overshoot rule.
            int rowCount = listContract.Count;
            int FirstRow = CurrentPage * PageSize > rowCount ? rowCount - rowCount % PageSize : CurrentPage * PageSize;//起始
            int LastRow = FirstRow + PageSize > rowCount ? rowCount : FirstRow + PageSize;//结束
            html.Append("<TABLE>");
            html.Append("<Count>" + rowCount + "</Count>");            //合同变更总数
            html.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            html.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            // Builds the same comma-separated id list as GetIds for the full result set, not only
            // the visible page.
            string ids = string.Empty;
            for (int i = 0; i < listContract.Count; i++)
            {
                ids = ids + listContract[i].Id.ToString() + ",";
            }

            if (ids.Length > 0)
                ids = ids.Substring(0, ids.Length - 1);

            // An empty list still takes this branch and yields a TABLE with no Item. The NoMsg
            // item appears only when the list is null.
            if (listContract != null)
            {
                for (int i = FirstRow; i < LastRow; i++)
                {
                    html.Append("<Item>");

                    //ID
                    html.Append("<ID CLASS=\"Col0\" CID=\"" + listContract[i].Id.ToString() + "\">");
                    html.Append("<![CDATA[\n" +
                                        "<input type=checkbox value='" + listContract[i].Id.ToString() + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">\n" +
                                        "]]>");
                    // Each row repeats the full id list in a hidden CIDS input, so the client can
                    // read every matching id from any page.
                    html.Append("<![CDATA[\n" +
                                        "<input type=hidden value='" + ids + "' ID=\"CIDS\" name=\"CIDS\" >\n" +
                                        "]]>");
                    html.Append("</ID>");


                    //局部No
                    html.Append("<No CLASS=\"ColC\">");
                    html.Append((i + 1).ToString());
                    html.Append("</No>");

                    //合同编号
                    html.Append("<ContractId CLASS=\"ColC\">");
                    html.Append(listContract[i].ContractID);
                    html.Append("</ContractId>");

                    //变更名称
                    html.Append("<ChangeName CLASS=\"ColC\">");
                    html.Append(listContract[i].ChangeName);
                    html.Append("</ChangeName>");

                    //变更时间
                    html.Append("<ChangeDate CLASS=\"ColC\">");
                    // ChangeDate is written as the entity holds it, with no date formatting.
                    html.Append(listContract[i].ChangeDate);
                    html.Append("</ChangeDate>");

                    //变更事件
                    Regex r = new Regex("&nbsp;");
                    // Removes every &nbsp; entity and writes the result back into the entity
                    // before it is truncated.
                    listContract[i].ChangeSummary = r.Replace(listContract[i].ChangeSummary, "");
                    html.Append("<ChangeSummary CLASS=\"ColL\"><![CDATA[\n");
                    // Summaries longer than 65 characters are cut to 65 and get "..." appended;
                    // for example, an 80-character summary shows 65 characters plus "...".
                    html.Append(listContract[i].ChangeSummary.Length > 65 ? listContract[i].ChangeSummary.Substring(0, 65) + "..." : listContract[i].ChangeSummary.ToString());
                    html.Append("\n]]></ChangeSummary>");

                    //操作
                    html.Append("<Action ><![CDATA[\n");
                    // The id is inserted without quotes, so doShow receives it as a numeric
                    // literal.
                    html.AppendFormat("<a href='javascript:doShow({0})'>查看</a>",  listContract[i].Id);                    
                    html.Append("\n]]></Action>");

                    html.Append("</Item>");
                }
            }
            else
            {
                html.Append("<Item>");

                html.Append("<NoMsg CLASS=\"ColC\">");
                html.Append("没有合同变更信息！");
                html.Append("</NoMsg>");
                html.Append("</Item>");
            }


            html.Append("</TABLE>");
            return GlobalObject.escape(html.ToString());
        }

        /// <summary>
        /// 绑定付款方式
        /// </summary>
        private void InitPaidStatus()
        {
            string sSql = string.Empty;

            // Reads the option values and display names for one parameter type, ordered by
            // OrderID.
            sSql = @"SELECT ParamValue,ParamValueName FROM System_ParamValue ";
            sSql += " WHERE ParamTypeID='20150525'";
            sSql += " Order By OrderID ";

            try
            {
                DataTable dt = new DataTable();
                Database db = new Database();
                db.ExecuteDataset(sSql, null, dt);

                if (dt != null && dt.Rows.Count > 0)
                {
                    // markup stays empty, so no checkbox starts out checked.
                    String markup = "";
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Each checkbox id is sPaidStatus_ followed by the value, and the label's
                        // for attribute uses the same string, so clicking the name toggles the
                        // box. All boxes share the name PaidStatus.
                        string str = "<input type='checkbox' id='sPaidStatus_" + dt.Rows[i]["ParamValue"].ToString() + "' " + markup + " value='" + dt.Rows[i]["ParamValue"].ToString() + "' name='PaidStatus'><label for='sPaidStatus_" + dt.Rows[i]["ParamValue"].ToString() + "'>" + dt.Rows[i]["ParamValueName"].ToString() + "</label>\r\n";
                        holderPaidStatus.Controls.Add(new System.Web.UI.LiteralControl(str));
                    }
                }
                else
                    holderPaidStatus.Controls.Add(new System.Web.UI.LiteralControl(""));
            }
            catch (System.Exception)
            {
                // Any failure, like an empty result, leaves an empty literal, so the page renders
                // without options instead of raising an error.
                holderPaidStatus.Controls.Add(new System.Web.UI.LiteralControl(""));
            }
        }
    }
}
