/*
 * Backs the choose-record list page. On the first request it builds the toolbar array string from
 * the user's rights for MenuID and writes one status checkbox per parameter value into the
 * placeholder. The Ajax Query method fetches every row matching the condition, slices out one
 * page, and returns escaped XML-like markup. Each item carries display fields plus action links
 * that depend on row status and three permission checks. Delete passes an id to ChooseDelete and
 * returns its code and summary joined by "|".
 */
using System;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using AjaxPro;
using LmglClass;
using LmglClass.Sales;
using LmglClass.House;
using COSystemLib;
using COSystemLib.Base;

namespace WebRoot.MausoleumManagement.Sales
{
    public class ChooseList : BasePage
    {
        protected HtmlForm paramForm;
        protected PlaceHolder holder;

        string MenuID = "201510";
        /// <summary>
        /// Read by the page markup as a literal array of [buttonName, index, caption] entries.
        /// </summary>
        public string Toolbar_Top = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(ChooseList));
            if (!IsPostBack)
            {
                InitAuthorization();
            }
        }
        /// <summary>
        /// 初始化权限
        /// </summary>
        private void InitAuthorization()
        {
            COSystemLib.Base.Authorization btnAuth = new COSystemLib.Base.Authorization(MenuID);
            // The reset button is always present. The search entry ends with its own comma and the
            // add entry starts with one, so every combination stays well formed. With Read and Add
            // both granted the result is [ ["button_search", 1, "查询"],["button_clear", 2,
            // "重置"],["button_add", 3, "选购"]].
            Toolbar_Top = "[ ";
            if(btnAuth.Read) Toolbar_Top += "[\"button_search\", 1, \"查询\"],";
            Toolbar_Top += "[\"button_clear\", 2, \"重置\"]";
            if(btnAuth.Add) Toolbar_Top += ",[\"button_add\", 3, \"选购\"]";
            Toolbar_Top += "]";

            System.Data.DataTable dt = new System.Data.DataTable();
            string sql = "SELECT ParamValue,ParamValueName FROM System_ParamValue ";
            sql += " WHERE ParamTypeID='20150520'";
            sql += " Order By OrderID ";
            // Any exception while querying or building leaves only an empty literal, so the status
            // filter shows no checkboxes.
            try
            {
                Database db = new Database();
                db.ExecuteDataset(sql, null, dt);
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        //名称
                        string str = "<input type='checkbox' id='sStatus_" + dt.Rows[i]["ParamValue"].ToString()
                             + "' value='" + dt.Rows[i]["ParamValue"].ToString()
                             + "' name='Status'><label for='sStatus_" + dt.Rows[i]["ParamValue"].ToString() + "'>"
                              + dt.Rows[i]["ParamValueName"].ToString()
                              + "</label>\r\n";
                        // All checkboxes share the name Status. Each id is sStatus_{value}, which
                        // the label's for attribute targets.
                        this.holder.Controls.Add(new LiteralControl(str));
                    }
                }
                else
                    this.holder.Controls.Add(new LiteralControl(""));
            }
            catch (Exception)
            {
                this.holder.Controls.Add(new LiteralControl(""));
            }

        }

        /// <summary>
        /// Query checks its three permissions on every call, then renders only the requested page
        /// of the full ChooseSearch result.
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Query(int PageSize, int CurrentPage, string Condition)
        {
            COSystemLib.Base.AuthorizationNoMsg ioAuth = new COSystemLib.Base.AuthorizationNoMsg("201512");
            COSystemLib.Base.AuthorizationNoMsg cAuth = new COSystemLib.Base.AuthorizationNoMsg("201515");
            COSystemLib.Base.AuthorizationNoMsg sAuth = new COSystemLib.Base.AuthorizationNoMsg("201520"); // 销售墓穴


            StringBuilder builder = new StringBuilder();

            // A PageSize of zero or less becomes 20. CurrentPage arrives 1-based and is converted
            // to 0-based, with anything below 1 clamped to page 0.
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            LmglClass.Sales.Choose pb = new LmglClass.Sales.Choose();
            DataTable dt = pb.ChooseSearch(Condition);

            // For example, with 45 rows and a page size of 20, requested page 2 (index 1) gives
            // rows 20 to 40. Requested page 5 (index 4) starts past the end at 80, so begin falls
            // back to 45 - 45 % 20 = 40 and end is capped at 45, giving the last partial page.
            int beginnum = CurrentPage * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;
            int endnum = beginnum + PageSize > dt.Rows.Count ? dt.Rows.Count : beginnum + PageSize;

            builder.Append("<TABLE>");
            // Count, PageSize and the 0-based CurrentPage come before the items, so the client can
            // draw the pager.
            builder.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            builder.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            builder.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
            for (int j = beginnum; j < endnum; j++)
            {
                builder.Append("<Item>");

                builder.Append("<ID CLASS=\"ColC\" CID=\"" + dt.Rows[j]["ID"].ToString() + "\">");
                // CDATA lets the raw checkbox HTML sit inside the element without being parsed as
                // markup.
                builder.Append("<![CDATA[\n<input type=checkbox value='" + dt.Rows[j]["ID"].ToString() + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">\n]]>");
                builder.Append("</ID>");

                builder.Append("<BusinessID CLASS=\"ColC\">");
               builder.Append("<![CDATA[\n<a href=\"javascript:ReadNegotiationDetails('" +dt.Rows[j]["NegotiationID"] + "')\"  title=\"查看意向洽谈详细信息\" class=\"Blue\">");
                builder.Append(dt.Rows[j]["BusinessID"].ToString());
               builder.Append("</a>\n]]>");
                builder.Append("</BusinessID>");

                builder.Append("<CustomerName CLASS=\"ColC\">");
                builder.Append(COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[j]["CustomerName"]));
                builder.Append("</CustomerName>");

                builder.Append("<BusinessDate CLASS=\"ColC\">");
                // A null or empty BusinessDate renders blank; any other value is formatted as
                // yyyy-MM-dd.
                builder.Append(COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[j]["BusinessDate"]) == "" ? "" : COSystemLib.Base.PublicFuction.CNullToDate(dt.Rows[j]["BusinessDate"]).ToString("yyyy-MM-dd"));
                builder.Append("</BusinessDate>");

                builder.Append("<StatusName CLASS=\"ColC\">");
                builder.Append(dt.Rows[j]["StatusName"].ToString());
                builder.Append("</StatusName>");

                builder.Append("<PaidStatusName  CLASS=\"ColC\">");
                builder.Append(dt.Rows[j]["PaidStatusName"].ToString());
                builder.Append("</PaidStatusName>");

                builder.Append("<HouseName >");
                builder.Append(dt.Rows[j]["HouseName"].ToString());
                builder.Append("</HouseName>");

                builder.Append("<RoomStatus CLASS=\"ColC\">");
                builder.Append(HouseInfo.GetStatusName(dt.Rows[j]["RoomStatus"].ToString()));
                builder.Append("</RoomStatus>");

                // Only "1" shows 无效; every other value, including empty, shows 有效.
                if (dt.Rows[j]["IsCanceled"].ToString() == "1")
                {
                    builder.Append("<IsCanceled CLASS=\"ColC\">");
                    builder.Append("无效");
                    builder.Append("</IsCanceled>");
                }
                else
                {
                    builder.Append("<IsCanceled CLASS=\"ColC\">");
                    builder.Append("有效");
                    builder.Append("</IsCanceled>");
                }

                builder.Append("<OpDate CLASS=\"ColC\">");
                builder.Append(dt.Rows[j]["OpDate"].ToString() == "" ? "" : COSystemLib.Base.PublicFuction.CNullToDate(dt.Rows[j]["OpDate"]).ToString("yyyy-MM-dd"));
                builder.Append("</OpDate>");

                builder.Append("<OpUserName CLASS=\"ColC\">");
                builder.Append(dt.Rows[j]["OpUserName"].ToString());
                builder.Append("</OpUserName>");



                builder.Append("<" + "Action" + " >" + "<![CDATA[\n");
                //如果是预留态或者是已预订状态
                if ((dt.Rows[j]["Status"].ToString() == "2" || dt.Rows[j]["Status"].ToString() == "3") && dt.Rows[j]["IsCanceled"].ToString() == "0")
                {
                    builder.Append("<a href=\"javascript:doEdit('" + dt.Rows[j]["ID"].ToString() + "');\" >修改</a>");
                    if (ioAuth.Add)
                    {
                        builder.Append(" | <a href=\"javascript:doPreChoose('" + dt.Rows[j]["ID"].ToString() + "');\" >预留</a>");
                    }
                    if (cAuth.Add)
                    {
                        // The pre-buy and buy links pass NegotiationID and HouseID rather than the
                        // row ID.
                        builder.Append(" | <a href=\"javascript:doPreBuy('" + dt.Rows[j]["NegotiationID"].ToString() + "" + "','" + dt.Rows[j]["HouseID"].ToString() + "');\" >预定</a>");
                    }
                    if (sAuth.Add)
                    {
                        builder.Append(" | <a href=\"javascript:doTombBuy('" + dt.Rows[j]["NegotiationID"].ToString() + "" + "','" + dt.Rows[j]["HouseID"].ToString() + "');\" >购买</a>");
                    }
                    builder.Append(" | <a href=\"javascript:doDelete('" + dt.Rows[j]["ID"].ToString() + "');\" >撤销</a>");
                }
                else
                {
                    builder.Append("<a href=\"javascript:doView('" + dt.Rows[j]["ID"].ToString() + "');\" >查看</a>");
                }

                builder.Append("\n]]>" + "</" + "Action" + ">");

                builder.Append("</Item>");
            }
            builder.Append("</TABLE>");

            // The client must unescape the result before reading it as XML.
            return Microsoft.JScript.GlobalObject.escape(builder.ToString());
        }

        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string Delete(string ID)
        {
            // The initial "0" is always overwritten by the code and summary from ChooseDelete.
            string aResult = "0";
            COSystemLib.Base.ReturnCode returnCode = new COSystemLib.Base.ReturnCode();
            LmglClass.Sales.Choose pb = new LmglClass.Sales.Choose();
            returnCode = pb.ChooseDelete(ID);
            aResult = returnCode.Code.ToString() + "|" + returnCode.Summary.ToString();
            return aResult;
        }

    }
}
