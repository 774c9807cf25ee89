/*
 * Lists houses with their tomb design category and lets the browser change that category through
 * AjaxPro calls. Page_Load registers the class with AjaxPro so its AjaxMethod members can be
 * called from script. On the first load it also fills the design dropdown and copies TombID into
 * rowId for the markup. Query returns one page of rows for a given id as an escaped XML-like
 * string, and each design cell holds a setRoomDesign script link. SetRoomDesign writes the chosen
 * category back and answers "1" or "0".
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AjaxPro;
using Microsoft.JScript;
using System.Text;
using LmglClass.Tomb;
using COSystemLib.Base;
using LmglClass.House;

namespace webroot.MausoleumManagement.Tomb
{
    public class RoomPatternSet : WebRoot.BasePage
    {
        protected HtmlForm form1;
        protected DropDownList ddlRoomDesign;

        /// <summary>
        /// Holds the raw TombID request value for the markup. It stays empty when the request has
        /// none, and it is set only on the first, non-postback load.
        /// </summary>
        protected string rowId = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Runs on every request, postbacks included, so the client proxy for SetRoomDesign and
            // Query is always emitted.
            Utility.RegisterTypeForAjax(typeof(RoomPatternSet));
            if (!IsPostBack)
            {
                #region 楼房户型及类型

                RoomPattern roomPatternList = new RoomPattern();
                this.ddlRoomDesign.DataTextField = "ParamValueName";
                this.ddlRoomDesign.DataValueField = "ParamValue";
                this.ddlRoomDesign.DataSource = roomPatternList.GetRoomDesginList();
                this.ddlRoomDesign.DataBind();
                this.ddlRoomDesign.SelectedIndex = 0;

                if (Request["TombID"] != null)
                {
                    string tombId = Request["TombID"];
                    this.rowId = tombId;
                }

                #endregion

            }
        }

        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string SetRoomDesign(int houseId, int isArt)
        {
            RoomPattern roomPatternList = new RoomPattern();
            if (roomPatternList.ModifyRoomDesign(houseId, isArt))
                return "1";
            return "0";
        }

        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Query(int PageSize, int CurrentPage, string Condition)
        {
            StringBuilder _Result = new StringBuilder();

            //计算分页开始索引
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            RoomPattern roomPatternList = new RoomPattern();

            DataTable dt = roomPatternList.GetRoomDesign(Int32.Parse(Condition));

            // A page that starts past the last row snaps to the start of the last partial page.
            // With 45 rows, PageSize 20 and 0-based page 3, 60 > 45, so start = 45 - 5 = 40 and
            // rows 40 to 44 are returned. With exactly 40 rows, start becomes 40 and no items are
            // emitted.
            int start = ((CurrentPage) * PageSize) > dt.Rows.Count
                ? (dt.Rows.Count - dt.Rows.Count % PageSize) : ((CurrentPage) * PageSize);

            int end = ((start + PageSize) > dt.Rows.Count) ? dt.Rows.Count : (start + PageSize);

            _Result.Append("<TABLE>");
            _Result.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            _Result.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            // The echoed CurrentPage is the 0-based value, one less than the page the caller sent.
            _Result.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            // With no rows, a single NoMsg item takes the place of the data items, while Count
            // still reports 0.
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = start; i < end; i++)
                {
                    #region
                    string houseName = dt.Rows[i]["HouseName"].ToString();
                    string roomPattern = string.Empty;
                    // IsArt must hold an integer string. The switch has no case for 3, 4 or
                    // anything above 10, so those codes leave roomPattern empty and the link text
                    // blank.
                    int isArt = Int32.Parse(dt.Rows[i]["IsArt"].ToString());
                    switch (isArt)
                    {
                        case 0:
                            roomPattern = "规格墓";
                            break;
                        case 1:
                            roomPattern = "艺术墓";
                            break;
                        case 2:
                            roomPattern = "生态墓";
                            break;
                        case 5:
                            roomPattern = "壁葬";
                            break;
                        case 6:
                            roomPattern = "花坛葬";
                            break;
                        case 7:
                            roomPattern = "草坪葬";
                            break;
                        case 8:
                            roomPattern = "骨灰深埋";
                            break;
                        case 9:
                            roomPattern = "一期";
                            break;
                        case 10:
                            roomPattern = "旧穴改造";
                            break;
                    }
                    // The status name comes from HouseInfo.GetStatusName on the raw RoomStatus
                    // value. The same text feeds both the link arguments and the status cell.
                    string roomStatus = HouseInfo.GetStatusName(dt.Rows[i]["RoomStatus"].ToString());
                    string GraveNum = dt.Rows[i]["GraveNum"].ToString();

                    _Result.Append("<Item>");
                    _Result.Append("<No CLASS=\"ColC\">");
                    // No is the absolute row number across pages, so the first row of page 2 at
                    // PageSize 20 shows 21.
                    _Result.Append((i + 1).ToString() );
                    _Result.Append("</No>");
                    _Result.Append("<HouseName CLASS=\"ColC\">");
                    _Result.Append(houseName);
                    _Result.Append("</HouseName>");
                    _Result.Append("<RoomDesign CLASS=\"ColC\">");
                    // CDATA keeps the anchor markup from being read as part of the XML-like
                    // structure. The row ID, house name, category code, status name and grave
                    // count go to the client's setRoomDesign, with the name and status in single
                    // quotes. The category label is the visible link text.
                    _Result.AppendFormat("<![CDATA[\n<a href=\"javascript:setRoomDesign({0},'{1}',{2},'{3}',{4})\"><u>{5}</u></a>\n]]>",
                                                                                            dt.Rows[i]["ID"].ToString(),
                                                                                            houseName,
                                                                                            isArt,
                                                                                            roomStatus,
                                                                                            GraveNum,
                                                                                            roomPattern);
                    _Result.Append("</RoomDesign>");
                    _Result.Append("<RoomStatus CLASS=\"ColC\">");
                    _Result.Append(roomStatus);
                    _Result.Append("</RoomStatus>");
                    _Result.Append("<GraveNum CLASS=\"ColC\">");
                    _Result.Append(GraveNum);
                    _Result.Append("</GraveNum>");
                    _Result.Append("</Item>");
                    #endregion
                }
            }
            else 
            {
                _Result.Append("<Item>");
                _Result.Append("<NoMsg CLASS=\"ColC\">");
                _Result.Append("没有相关信息!");
                _Result.Append("</NoMsg>");
                _Result.Append("</Item>");
            }
            _Result.Append("</TABLE>");

            // GlobalObject.escape percent-encodes the whole string the way JavaScript escape does,
            // so the client must unescape it before parsing.
            return GlobalObject.escape(_Result.ToString());
        }
    }
}
