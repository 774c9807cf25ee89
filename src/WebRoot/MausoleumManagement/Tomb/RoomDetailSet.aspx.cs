/*
 * Lists the tomb patterns that belong to one house and lets the client delete them. The first load
 * keeps the TombID query value in rowId. The client then calls Query through AjaxPro with that id
 * as Condition. Query both looks up the house record and reads its patterns, returning one page as
 * an XML-like document passed through the JavaScript escape function. The house id, name, precinct
 * and resource kind travel back in hidden inputs inside every item, and GetResKind and
 * DeletePattern serve smaller client requests.
 */
using System;
using System.Linq;
using System.Data;
using System.Text;
using System.Data.SqlClient;
using AjaxPro;
using System.Web.Security;
using System.Data.OleDb;

using COSystemLib.Base;

using COSystemLib.Ado;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.Common;
using LmglClass.Tomb;
using LmglClass.House;

namespace webroot.MausoleumManagement.Tomb
{
    public class RoomDetailSet : WebRoot.BasePage
    {
        /// <summary>
        /// Filled by the helpers below; Query sets houseName, precinctId and resKind before writing
        /// them into the hidden inputs.
        /// </summary>
        protected string roomPatternHtml = string.Empty;
        protected string btnHtml = string.Empty;
        protected string houseName = string.Empty;
        protected string precinctId = string.Empty;
        protected string rowId = string.Empty;
        protected string resKind = string.Empty;
        /// <summary>
        /// Both helpers are static, so a single HouseInfo and a single RoomPattern serve all
        /// requests of this page.
        /// </summary>
        private static readonly HouseInfo houseInfo = new HouseInfo();
        static readonly RoomPattern pattern = new RoomPattern();
        private void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(RoomDetailSet));
            if (!IsPostBack)
            {
                // rowId is set only on a non-postback request that carries TombID; otherwise it
                // stays empty.
                if (Request["TombID"] != null)
                {
                    string tombID = Request["TombID"];
                    rowId = tombID;
                }
            }
        }

        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetResKind(string id)
        {
            // id must be an integer string; the kind is returned through ToString.
            return houseInfo.GetResKind(int.Parse(id)).ToString();
        }


        /// <summary>
        /// 是否禁用添加按钮 
        /// </summary>
        private void InitButton(string resKind)
        {
            // The add button is enabled for any kind except "5" and the empty string, which both
            // render it disabled.
            if (resKind != "5" && resKind != "")
            {
                btnHtml = "<input type=\"button\" value=\"新增墓型\" id=\"btnAdd\" onclick=\"addRoomDetail();\" >";
            }
            else
            {
                btnHtml = "<input type=\"button\" value=\"新增墓型\" id=\"btnAdd\" onclick=\"addRoomDetail();\" disabled=\"disabled\">";
            }
        }

        private HouseEntity RecordCheckInfo(string tombID)
        {
            // Maps the first row of the house lookup onto a HouseEntity, or returns null when
            // there is no row; the int.Parse calls on ID, OrderID, ParentID, PrecinctID and Level
            // throw if any of those columns is empty or DBNull.
            DataTable dt = pattern.GetHouseInfo(int.Parse(tombID));
            HouseEntity house = null;
            if (dt != null && dt.Rows.Count > 0)
            {
                house = new HouseEntity();
                house.ID = int.Parse(dt.Rows[0]["ID"].ToString());
                house.ResKind = dt.Rows[0]["ResKind"].ToString();
                house.ResID = dt.Rows[0]["ResID"].ToString();
                house.ResName = dt.Rows[0]["ResName"].ToString();
                house.OrderID = int.Parse(dt.Rows[0]["OrderID"].ToString());
                house.ResComment = dt.Rows[0]["ResComment"].ToString();
                house.ResIcon = dt.Rows[0]["ResComment"].ToString();
                house.ParentID = int.Parse(dt.Rows[0]["ParentID"].ToString());
                house.AncestorID = dt.Rows[0]["AncestorID"].ToString();
                house.OrderStr = dt.Rows[0]["OrderStr"].ToString();
                house.HouseName = dt.Rows[0]["HouseName"].ToString();
                house.PrecinctID = int.Parse(dt.Rows[0]["PrecinctID"].ToString());
                house.DepartmentID = dt.Rows[0]["DepartmentID"].ToString();
                house.Level = int.Parse(dt.Rows[0]["Level"].ToString());
                house.PinYin = dt.Rows[0]["PinYin"].ToString();
                house.PY = dt.Rows[0]["PY"].ToString();
            }
            return house;
        }


        private DataTable InitRoomPattern(string houseId)
        {
            DataTable dtRoomPattern = pattern.GetRoomPatternList(houseId);
            return dtRoomPattern;
        }

        private string InitRoomPatternHtml(DataTable dt)
        {
            StringBuilder sb = new StringBuilder();
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Rows alternate between the Row1 and Row2 classes, starting with Row1, and
                    // are numbered from 1.
                    sb.AppendFormat("<tr class='{0}'>", i % 2 == 0 ? "Row1" : "Row2");
                    sb.AppendFormat("<td>{0}</td>", i + 1);
                    // Null ResName and BelongHouseName print as empty cells, while the other
                    // columns use ToString directly.
                    sb.AppendFormat("<td>{0}</td>", dt.Rows[i].IsNull("ResName") ? "" : dt.Rows[i]["ResName"].ToString());
                    sb.AppendFormat("<td>{0}</td>", dt.Rows[i].IsNull("BelongHouseName") ? "" : dt.Rows[i]["BelongHouseName"].ToString());
                    sb.AppendFormat("<td><a href='javascript:modifyInfo({0})'><u>{1}</u></a></td>", dt.Rows[i]["ID"], dt.Rows[i]["RoomPatternName"].ToString());
                    sb.AppendFormat("<td>{0}</td>", dt.Rows[i]["SaleArea"].ToString());
                    sb.AppendFormat("<td>{0}</td>", dt.Rows[i]["GraveNum"].ToString());
                    sb.AppendFormat("<td>{0}</td>", dt.Rows[i]["PriceRange"].ToString());
                    sb.AppendFormat("<td>{0}</td>", dt.Rows[i]["Remark"].ToString());
                    sb.AppendFormat("<td><a href='javascript:deleteInfo({0})'><u>删除</u></a></td>", dt.Rows[i]["ID"]);
                    sb.Append("</tr>");
                }
                // The HTML is stored in roomPatternHtml as well as returned; a null or empty table
                // gives a text message instead of rows.
                roomPatternHtml = sb.ToString();
            }
            else
            {
                roomPatternHtml = "没有墓型相关信息！";
            }
            return roomPatternHtml;
        }

        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string DeletePattern(string id)
        {
            // Unlike Query, this reply is not escaped; it is "success" or "false".
            return pattern.DeleteRoomPattern(int.Parse(id)) ? "success" : "false";
        }


        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Query(int PageSize, int CurrentPage, string Condition)
        {
            // Condition is used as the house id twice: RecordCheckInfo parses it as an integer,
            // and InitRoomPattern passes it on for the pattern list. When no house is found the
            // four fields keep their earlier values.
            HouseEntity house = RecordCheckInfo(Condition);
            if (house != null)
            {
                rowId = house.ID.ToString();
                houseName = house.HouseName;
                precinctId = house.PrecinctID.ToString();
                resKind = house.ResKind;
            }
            StringBuilder sbInfoText = new StringBuilder();
            //页面初始大小 
            PageSize = PageSize > 0 ? PageSize : 20;
            //当前页从0页开始
            CurrentPage--;
            // The page number arrives 1-based and is made 0-based, then clamped at 0, before
            // slicing.
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            DataTable dt = InitRoomPattern(Condition);
            // Same slicing rule as the history grid: with 7 patterns, PageSize 5 and page 3, 10 >
            // 7, so the start falls back to 5 and rows 5 and 6 are shown.
            int vBeginNo = CurrentPage * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;
            int vEndNo = vBeginNo + PageSize > dt.Rows.Count ? dt.Rows.Count : vBeginNo + PageSize;
            sbInfoText.Append("<TABLE>");
            sbInfoText.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            sbInfoText.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            sbInfoText.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            // Each item repeats the hidden inputs hRowId, hHouseName, hPrecinctId and hResKind, so
            // the same context is present in every item returned.
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = vBeginNo; i < vEndNo; i++)
                {
                    sbInfoText.Append("<Item>");
                    
                  
                    sbInfoText.Append("<No CLASS=\"ColC\">");
                    // hRowId holds the raw Condition; only the house name is HTML-encoded, and the
                    // other three values are written as they are.
                    sbInfoText.AppendFormat("<![CDATA[\n<input type=\"hidden\" value=\"{0}\" id=\"hRowId\" />\n]]>",Condition);
                    sbInfoText.AppendFormat("<![CDATA[\n<input type=\"hidden\" value=\"{0}\" id=\"hHouseName\" />\n]]>", System.Web.HttpUtility.HtmlEncode(houseName));
                    sbInfoText.AppendFormat("<![CDATA[\n<input type=\"hidden\" value=\"{0}\" id=\"hPrecinctId\" />\n]]>", precinctId);
                    sbInfoText.AppendFormat("<![CDATA[\n<input type=\"hidden\" value=\"{0}\" id=\"hResKind\" />\n]]>", resKind);
                    sbInfoText.Append((i + 1).ToString());
                    sbInfoText.Append("</No>");

                    sbInfoText.Append("<ResName CLASS=\"ColC\">");
                    // Plain text cells go through SecurityElement.Escape, so characters such as <
                    // and & stay valid inside the XML-like elements.
                    sbInfoText.Append(System.Security.SecurityElement.Escape(dt.Rows[i]["ResName"].ToString()));
                    sbInfoText.Append("</ResName>");

                    sbInfoText.Append("<BelongHouseName CLASS=\"ColC\">");
                    sbInfoText.Append(System.Security.SecurityElement.Escape(dt.Rows[i]["BelongHouseName"].ToString()));
                    sbInfoText.Append("</BelongHouseName>");

                    sbInfoText.Append("<RoomPatternName CLASS=\"ColC\">");
                    // The pattern name sits inside a CDATA link that passes the row ID to
                    // modifyInfo, so it is HTML-encoded rather than XML-escaped.
                    sbInfoText.AppendFormat("<![CDATA[\n<a href='javascript:modifyInfo({0})'><u>{1}</u></a>\n]]>",
                        dt.Rows[i]["ID"], System.Web.HttpUtility.HtmlEncode(dt.Rows[i]["RoomPatternName"].ToString()));
                    sbInfoText.Append("</RoomPatternName>");

                    sbInfoText.Append("<SaleArea CLASS=\"ColC\">");
                    sbInfoText.Append(System.Security.SecurityElement.Escape(dt.Rows[i]["SaleArea"].ToString()));
                    sbInfoText.Append("</SaleArea>");

                    sbInfoText.Append("<GraveNum CLASS=\"ColC\">");
                    sbInfoText.Append(System.Security.SecurityElement.Escape(dt.Rows[i]["GraveNum"].ToString()));
                    sbInfoText.Append("</GraveNum>");

                    sbInfoText.Append("<PriceRange CLASS=\"ColC\">");
                    sbInfoText.Append(System.Security.SecurityElement.Escape(dt.Rows[i]["PriceRange"].ToString()));
                    sbInfoText.Append("</PriceRange>");

                    sbInfoText.Append("<HouseColor CLASS=\"ColC\">");
                    sbInfoText.Append(System.Security.SecurityElement.Escape(dt.Rows[i]["HouseColor"].ToString()));
                    sbInfoText.Append("</HouseColor>");

                    sbInfoText.Append("<Remark CLASS=\"ColC\">");
                    sbInfoText.Append(System.Security.SecurityElement.Escape(dt.Rows[i]["Remark"].ToString()));
                    sbInfoText.Append("</Remark>");

                    //动作 
                    sbInfoText.Append("<Action ><![CDATA[\n");
                    // The delete link passes the row ID to the client's deleteInfo function.
                    sbInfoText.AppendFormat("<a href='javascript:deleteInfo({0})'>删除</a>", dt.Rows[i]["ID"]);
                    sbInfoText.Append("\n]]></Action>");

                    sbInfoText.Append("</Item>");
                }
            }
            //没有数据的话
            else
            {
                // With no patterns a single NoMsg item is returned, still carrying the hidden
                // inputs so the house context reaches the client.
                sbInfoText.Append("<Item>");
               
                sbInfoText.Append("<NoMsg CLASS=\"ColC\">");
                sbInfoText.AppendFormat("<![CDATA[\n<input type=\"hidden\" value=\"{0}\" id=\"hRowId\" />\n]]>", Condition);
                sbInfoText.AppendFormat("<![CDATA[\n<input type=\"hidden\" value=\"{0}\" id=\"hHouseName\" />\n]]>", System.Web.HttpUtility.HtmlEncode(houseName));
                sbInfoText.AppendFormat("<![CDATA[\n<input type=\"hidden\" value=\"{0}\" id=\"hPrecinctId\" />\n]]>", precinctId);
                sbInfoText.AppendFormat("<![CDATA[\n<input type=\"hidden\" value=\"{0}\" id=\"hResKind\" />\n]]>", resKind);
                sbInfoText.Append("没有对应的墓型信息!");
                sbInfoText.Append("</NoMsg>");
                sbInfoText.Append("</Item>");
            }
            sbInfoText.Append("</TABLE>");
            return Microsoft.JScript.GlobalObject.escape(sbInfoText.ToString());
        }

        /// <summary>
        /// Attaches Page_Load to the Load event before the base class initialises.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(Page_Load);
        }
    }
}
