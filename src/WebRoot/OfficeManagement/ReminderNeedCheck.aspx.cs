/*
 * Renders the current user's list of items awaiting review as HTML table rows, and offers one
 * AjaxPro callback. On the first, non-postback request, Page_Load registers the page type with
 * AjaxPro and calls drawTable. drawTable runs the Sales_Desk_NeedCheck procedure for the session's
 * UserID and writes one row per result into the jsPc placeholder. Each row's BType chooses both
 * the label prefix and the client-side script function that its two links call. IsReserve is
 * called from the browser and reports whether PriceScheme.Get finds any rows for an ID.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;
using Newtonsoft.Json.Serialization;
using AjaxPro;
using COSystemLib.Ado;
using COSystemLib.Base;
using Obtelix.Sales;

namespace WebRoot.OfficeManagement {
    /// <summary>
    /// 代办事宜提醒待审核
    /// </summary>
    public class ReminderNeedCheck : BasePage {
        protected System.Web.UI.WebControls.PlaceHolder PlaceHolder1;
        protected System.Web.UI.HtmlControls.HtmlForm From1;
        /// <summary>
        /// Receives all generated row markup as a single literal control; nothing else in the
        /// code-behind writes to it.
        /// </summary>
        protected System.Web.UI.WebControls.PlaceHolder jsPc;

        protected void Page_Load(object sender, EventArgs e) {
            // Registration runs on every request, including postbacks, so the client proxy for
            // IsReserve is always emitted.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ReminderNeedCheck));
            // Rows are generated only on the initial request, and ASP.NET does not recreate
            // dynamically added literals on a postback.
            if (!IsPostBack) {
                drawTable();
            }   
        }

        //页面的table
        private void drawTable() {
            // Starts as an empty table, so a failed procedure call still leaves a non-null table
            // and the loop below produces no rows.
            DataTable  dt = new DataTable();
            // Any exception from building the parameter or running the procedure is swallowed, so
            // the page renders without an error message.
            try {
                ParameterList PList = new ParameterList();
                // The session UserID is turned into a string by CNullToStr and bound as a BigInt;
                // the procedure decides which items belong to this user.
                PList.addParameter("@UserID", System.Data.SqlDbType.BigInt, 0, PublicFuction.CNullToStr(System.Web.HttpContext.Current.Session["UserID"]));
                string ProcName = "Sales_Desk_NeedCheck";
                COSystemLib.DataSource.RunProc(ProcName, PList, dt);
            } catch (Exception err) {;
            }

            StringBuilder htmlstr = new StringBuilder();
            if (dt != null) {
                string BottomToolTip = string.Empty;
                for (int i = 0; i < dt.Rows.Count; i++) {
                    // The tooltip is reset for each row and doubles as the visible link text.
                    BottomToolTip = "";
                    // BType picks the label prefix: 1 sales control, 2 and 3 the reservation names
                    // configured on Sale, 4 signing, 5 control withdrawal, 6 price scheme, 7
                    // discount scheme. Any other value gets no prefix.
                    if (dt.Rows[i]["BType"].ToString() ==  "1") {
                        BottomToolTip = BottomToolTip + "销控：";
                    } else if (dt.Rows[i]["BType"].ToString() == "2") {
                        BottomToolTip = BottomToolTip + ObteLix.Sales.Sales.Sale.SystemSmallReserveName + "：";
                    } else if (dt.Rows[i]["BType"].ToString() == "3") {
                        BottomToolTip = BottomToolTip + ObteLix.Sales.Sales.Sale.SystemReserveName+ "：";
                    } else if (dt.Rows[i]["BType"].ToString() == "4") {
                        BottomToolTip = BottomToolTip + "签约：";
                    } else if (dt.Rows[i]["BType"].ToString() == "5") {
                        BottomToolTip = BottomToolTip + "撤控：";
                    }else if (dt.Rows[i]["BType"].ToString() == "6") {
                        BottomToolTip = BottomToolTip + "价格方案：";
                    } else if (dt.Rows[i]["BType"].ToString() == "7") {
                        BottomToolTip = BottomToolTip + "折扣方案：";
                    }
                    // Only the data values are HTML-encoded; the prefixes are fixed text. For
                    // example, house A-101 gives "prefix：A-101,<OpDate>,<customer>".
                    BottomToolTip = BottomToolTip + HttpUtility.HtmlEncode(dt.Rows[i]["HouseName"].ToString() + "," + dt.Rows[i]["OpDate"].ToString() + "," + dt.Rows[i]["CustomerName"].ToString());
                    // The broker name is added only when it is non-empty, in the form ",(broker)".
                    if (dt.Rows[i]["BrokerUserName"].ToString() != "") {
                        BottomToolTip = BottomToolTip + ",(" + HttpUtility.HtmlEncode(dt.Rows[i]["BrokerUserName"].ToString()) + ")";
                    }
                    // Only <tr> elements are emitted; no enclosing <table> is produced here.
                    htmlstr.Append("<tr>");
                    htmlstr.Append("     <td class=\"TDL\">");
                    // The first cell shows the description as a link whose handler depends on
                    // BType, with types 1 and 5 both opening doViewSaleControl. The ID is written
                    // unquoted into the call, so the script is only valid when the ID is numeric.
                    if (dt.Rows[i]["BType"].ToString() == "1") {
                        htmlstr.Append("     <a class='Class' href='javascript:' onclick='doViewSaleControl(" + dt.Rows[i]["ID"].ToString() + ");' title=\"" + BottomToolTip + "\">" + BottomToolTip + "</a>");
                    } else if (dt.Rows[i]["BType"].ToString() == "2") {
                        htmlstr.Append("     <a class='Class' href='javascript:' onclick='doViewSmallReserve(" + dt.Rows[i]["ID"].ToString() + ");' title=\"" + BottomToolTip + "\">" + BottomToolTip + "</a>");            
                    }else if (dt.Rows[i]["BType"].ToString() == "3") {
                        htmlstr.Append("     <a class='Class' href='javascript:' onclick='doViewReserve(" + dt.Rows[i]["ID"].ToString() + ");' title=\"" + BottomToolTip + "\">" + BottomToolTip + "</a>");
                    } else if (dt.Rows[i]["BType"].ToString() == "4") {
                        htmlstr.Append("     <a class='Class' href='javascript:' onclick='doViewContract(" + dt.Rows[i]["ID"].ToString() + ");' title=\"" + BottomToolTip + "\">" + BottomToolTip + "</a>");
                    } else if(dt.Rows[i]["BType"].ToString() == "5"){
                        htmlstr.Append("     <a class='Class' href='javascript:' onclick='doViewSaleControl(" + dt.Rows[i]["ID"].ToString() + ");' title=\"" + BottomToolTip + "\">" + BottomToolTip + "</a>");
                    }else if(dt.Rows[i]["BType"].ToString() == "6"){
                        htmlstr.Append("     <a class='Class' href='javascript:' onclick='doViewCheck(" + dt.Rows[i]["ID"].ToString() + ");' title=\"" + BottomToolTip + "\">" + BottomToolTip + "</a>");
                    } else if (dt.Rows[i]["BType"].ToString() == "7") {
                        htmlstr.Append("     <a class='Class' href='javascript:' onclick='doViewDiscountSchemeDetail(" + dt.Rows[i]["ID"].ToString() + ");' title=\"" + BottomToolTip + "\">" + BottomToolTip + "</a>");
                    }
                    // An unrecognised BType leaves this cell empty, but the row is still written.
                    htmlstr.Append("</td>");
                    htmlstr.Append("<td class=\"TDR\" style=\"width:50px;text-align:center;\">");
                    // The second cell repeats the same per-type handler with a fixed review label,
                    // so any change to the mapping above must be mirrored here.
                    if (dt.Rows[i]["BType"].ToString() == "1") {
                        htmlstr.Append("     <a class='Class' href='javascript:' onclick='doViewSaleControl(" + dt.Rows[i]["ID"].ToString() + ");' title=\"" + BottomToolTip + "\">审核</a>");
                    } else if (dt.Rows[i]["BType"].ToString() == "2") {
                        htmlstr.Append("     <a class='Class' href='javascript:' onclick='doViewSmallReserve(" + dt.Rows[i]["ID"].ToString() + ");' title=\"" + BottomToolTip + "\">审核</a>");
                    } else if (dt.Rows[i]["BType"].ToString() == "3") {
                        htmlstr.Append("     <a class='Class' href='javascript:' onclick='doViewReserve(" + dt.Rows[i]["ID"].ToString() + ");' title=\"" + BottomToolTip + "\">审核</a>");
                    } else if (dt.Rows[i]["BType"].ToString() == "4") {
                        htmlstr.Append("     <a class='Class' href='javascript:' onclick='doViewContract(" + dt.Rows[i]["ID"].ToString() + ");' title=\"" + BottomToolTip + "\">审核</a>");
                    } else if(dt.Rows[i]["BType"].ToString() == "5"){
                        htmlstr.Append("     <a class='Class' href='javascript:' onclick='doViewSaleControl(" + dt.Rows[i]["ID"].ToString() + ");' title=\"" + BottomToolTip + "\">审核</a>");
                    }else if(dt.Rows[i]["BType"].ToString() == "6")
                    {
                        htmlstr.Append("     <a class='Class' href='javascript:' onclick='doViewCheck(" + dt.Rows[i]["ID"].ToString() + ");' title=\"" + BottomToolTip + "\">审核</a>");
                    }
                   else if (dt.Rows[i]["BType"].ToString() == "7")
                   {
                       htmlstr.Append("     <a class='Class' href='javascript:' onclick='doViewDiscountSchemeDetail(" + dt.Rows[i]["ID"].ToString() + ");' title=\"" + BottomToolTip + "\">审核</a>");
                   }
                    htmlstr.Append("</td>");
                    htmlstr.Append("</tr>");
                }
            }
          // Everything is added as one literal, even when no rows were built and the string is
          // empty.
          jsPc.Controls.Add(new LiteralControl(htmlstr.ToString()));
        }

        /// <summary>
        /// 判断价格方案是否存在
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string IsReserve(string ID)
        {
            // Returns "Action" when at least one row is found for the ID, and an empty string
            // otherwise.
            string isReserve = string.Empty;
            DataTable dt = new DataTable();
            // Convert.ToInt64 throws FormatException for non-numeric text and turns a null ID into
            // 0.
            dt = (new PriceScheme()).Get(Convert.ToInt64(ID));
            if (dt.Rows.Count > 0) {
                isReserve = "Action";
            }
            return isReserve;
        }

        /// <summary>
        /// InitializeComponent is empty; base.OnInit runs after it.
        /// </summary>
        protected override void OnInit(EventArgs e) {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent() {
        }
    }
}
