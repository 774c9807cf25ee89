/*
 * Serves a paged list of negotiation records with per-row actions and a delete call, both reached
 * from client script through AjaxPro. On first load Page_Load reads the Action query value and
 * runs InitAuthorization, which builds the toolbar literal from the menu rights and fills the
 * Department select. Query runs the search for the whole condition, cuts one page out of the
 * result and returns it as escaped XML-like text. Delete checks the menu's read right before
 * handing the ID to Negotiation.NegotiationDelete and returns "code|summary".
 */
using System;
using System.Web;
using System.Web.Security;
using System.Data;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;
using LmglClass.Sales;
using LmglClass.House;

namespace WebRoot.MausoleumManagement.Sales
{
    public partial class NegotiationList : BasePage
    {
        /// <summary>
        /// Menu key checked by both InitAuthorization and Delete, so the toolbar and the lost
        /// action follow the same rights.
        /// </summary>
        private string MenuID = "201505";
        public string Toolbar_Top = string.Empty;
        protected string Actions = "";

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Registered on every request, postbacks included, so the client proxy for Query and
            // Delete is always emitted.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(NegotiationList));
            if (!IsPostBack)
            {
                #region 权限
                Actions = PublicFuction.CNullToStr(Request.QueryString["Action"]);
                InitAuthorization();
                #endregion
            }
        }

        private void InitAuthorization()
        {
            Authorization ao = new Authorization(MenuID);
            // Builds the text of a JavaScript array of [id, index, label] entries for the markup
            // to emit. Reset is always present, search needs Read and add needs Add; for example,
            // Read without Add gives [ ["button_search", 1, "查询"],["button_clear", 2, "重置"]].
            Toolbar_Top = "[ ";
            if (ao.Read)                Toolbar_Top += "[\"button_search\", 1, \"查询\"],";
            Toolbar_Top += "[\"button_clear\", 2, \"重置\"]";
            if (ao.Add)                 Toolbar_Top += ",[\"button_add\", 3, \"新增\"]";
            Toolbar_Top += "]";
            BindData bindData = new BindData();
            // Fills the Department select with the TypeID 3 departments only, ordered by ID, using
            // DepartmentName as text and DepartmentID as value.
            bindData.BindDataForHtml(Department, "DepartmentName", "DepartmentID", "select DepartmentID,DepartmentName from System_Department where TypeID = 3 order by DepartmentID asc");
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Query(int PageSize, int CurrentPage, string Condition)
        {
            AuthorizationNoMsg ao_see = new AuthorizationNoMsg("201510");
            AuthorizationNoMsg ao_edit = new AuthorizationNoMsg("201512");
            AuthorizationNoMsg ao_delete = new AuthorizationNoMsg("201515");
            AuthorizationNoMsg ao_end = new AuthorizationNoMsg("201520");
            ///申明 返回字符串
            System.Text.StringBuilder returnStr = new System.Text.StringBuilder();
            // A zero or negative page size falls back to 20, so the modulo by PageSize below never
            // divides by zero.
            PageSize = PageSize > 0 ? PageSize : 20;
            // The client sends a 1-based page number; it becomes 0-based here and stays 0-based in
            // the CurrentPage element returned below.
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            Negotiation nc = new Negotiation();
            DataTable TblSource = nc.NegotiationSearch(Condition);
            int Start = CurrentPage * PageSize;
            // A start past the end moves to the first row of the last partial page. With 45 rows,
            // size 20 and page 6, Start is 100 and is clamped to 45 - 5 = 40; End 60 is then cut
            // to 45, so rows 40 to 44 are returned.
            Start = Start > TblSource.Rows.Count ? TblSource.Rows.Count - (TblSource.Rows.Count % PageSize) : Start;

            int End = Start + PageSize;
            End = End > TblSource.Rows.Count ? TblSource.Rows.Count : End;

            returnStr.Append("<TABLE>");
            // Count is the total row count of the whole search, not of this page, so the client
            // can work out the number of pages.
            returnStr.Append("<Count>" + TblSource.Rows.Count.ToString() + "</Count>");
            returnStr.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            returnStr.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
            ///循环
            for (int i = Start; i < End; i++)
            {
                returnStr.Append("<Item>");
                returnStr.Append("<ID CLASS=\"Col0\" CID=\"" + TblSource.Rows[i]["ID"].ToString() + "\">");
                // The checkbox HTML sits in CDATA so its markup survives the XML parse, and its
                // value is the row ID the client collects on selection.
                returnStr.Append("<![CDATA[\n<input type=checkbox value='" + TblSource.Rows[i]["ID"].ToString() + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">\n]]>");
                returnStr.Append("</ID>");

                returnStr.Append("<BusinessDate CLASS=\"ColC\">");
                // The empty-string test keeps null dates out of CNullToDate and shows a blank cell
                // instead.
                returnStr.Append(TblSource.Rows[i]["BusinessDate"].ToString()=="" ? "": PublicFuction.CNullToDate(TblSource.Rows[i]["BusinessDate"]).ToString("yyyy-MM-dd"));
                returnStr.Append("</BusinessDate>");

                returnStr.Append("<CustomerName CLASS=\"ColC\">");
                returnStr.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(TblSource.Rows[i]["CustomerName"].ToString())));
                returnStr.Append("</CustomerName>");

                returnStr.Append("<NegotiationContent CLASS=\"WordWarp\"  WIDTH=\"100px\">");
                returnStr.Append(HttpUtility.HtmlEncode(PublicFuction.CNullToStr(TblSource.Rows[i]["NegotiationContent"].ToString())));
                returnStr.Append("</NegotiationContent>");

                returnStr.Append("<StatusName  CLASS=\"ColC\">");
                returnStr.Append(TblSource.Rows[i]["StatusName"].ToString());
                returnStr.Append("</StatusName>");

                // Only "1" shows as 无效; any other value, null included, shows as 有效.
                if (TblSource.Rows[i]["IsCanceled"].ToString() == "1")
                {
                    returnStr.Append("<IsCanceled CLASS=\"ColC\">");
                    returnStr.Append("无效");
                    returnStr.Append("</IsCanceled>");
                }
                else
                {
                    returnStr.Append("<IsCanceled CLASS=\"ColC\">");
                    returnStr.Append("有效");
                    returnStr.Append("</IsCanceled>");
                }

                returnStr.Append("<CustomerSourceName CLASS=\"ColC\">");
                returnStr.Append(TblSource.Rows[i]["CustomerSourceName"].ToString());
                returnStr.Append("</CustomerSourceName>");

                returnStr.Append("<BusinessUserName CLASS=\"ColC\">");
                returnStr.Append(TblSource.Rows[i]["BusinessUserName"].ToString());
                returnStr.Append("</BusinessUserName>");

                returnStr.Append("<OpUserName CLASS=\"ColC\">");
                returnStr.Append(TblSource.Rows[i]["OpUserName"].ToString());
                returnStr.Append("</OpUserName>");

                returnStr.Append("<Action><![CDATA[\n");

                // Only a row with Status "1" that is not canceled gets the edit link and, further
                // down, the 流失 link that calls doDelete. Every other row gets a view link only.
                if (TblSource.Rows[i]["Status"].ToString()== "1" && TblSource.Rows[i]["IsCanceled"].ToString()=="0")
                {
                    returnStr.Append("<a href=\"javascript:doEdit('" + TblSource.Rows[i]["ID"].ToString() + "');\" title=\"修改意向洽谈\" >修改</a>");
                } else
                {
                    returnStr.Append("<a href=\"javascript:doView('" + TblSource.Rows[i]["ID"].ToString() + "');\" title=\"查看意向洽谈\" >查看</a>");
                }
                if (TblSource.Rows[i]["Status"].ToString() == "1" && TblSource.Rows[i]["IsCanceled"].ToString() == "0")
                {
                    returnStr.Append(" | <a href=\"javascript:doDelete('" + TblSource.Rows[i]["ID"].ToString() + "');\" >流失</a>");
                } 
                returnStr.Append("\n]]></Action>");

                returnStr.Append("</Item>");
            }
            returnStr.Append("</TABLE>");

            // JScript escape percent-encodes the whole text, so the client has to unescape it
            // before parsing.
            return Microsoft.JScript.GlobalObject.escape(returnStr.ToString());
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Delete(string ID)
        {
            // The caller tells failure by the code before the bar; a missing right also returns
            // code 0, together with a message.
            string Exec = "0";
            //“流失”链接随本页(意向洽谈 201505)显示；201515 是“墓位预定”菜单
            if (!new AuthorizationNoMsg(MenuID).Read) return "0|没有权限";
            ReturnCode ReValidate = new ReturnCode();
            Negotiation de = new Negotiation();
            ReValidate = de.NegotiationDelete(ID);
            Exec = ReValidate.Code.ToString() + "|" + ReValidate.Summary.ToString();
            return Exec;
        }
    }
}
