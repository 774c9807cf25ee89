/*
 * Serves a page for adding tomb (room) records under a house node. On first load it reads the node
 * named by the HouseId query value into page strings and builds checkbox markup for grave counts.
 * Client script then calls the AjaxPro methods to fetch a room with its pattern prices, to add or
 * modify a room, and to delete a pattern price. Add and modify parse their input the same way. The
 * first '§' segment holds the room's fields split by '|'. The middle segments are joined with '|'
 * and turned by CreateRoomPatternPriceModifyXml into an XML list passed to the data layer with the
 * room fields.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using LmglClass.Tomb;
using COSystemLib.Base;
using System.Text;
using AjaxPro;
using Microsoft.JScript;
using System.Data;

namespace webroot.MausoleumManagement.Tomb
{
    public class AddObject : WebRoot.BasePage
    {
        protected HtmlForm ajaxForm;
        protected HtmlInputText sParentName;
        protected HtmlInputHidden hidParentId;
        protected HtmlInputText sHouseId;
        protected HtmlInputText sRoomId;
        protected HtmlInputText sResName;
        protected HtmlInputText sSaleArea;

        /// <summary>
        /// One static instance serves GetResKind for every request to this page type.
        /// </summary>
        private static readonly LmglClass.House.HouseInfo houseInfo = new LmglClass.House.HouseInfo();
        protected string PageTStyle = string.Empty;
        protected string graveNumHtml = string.Empty;
        protected string ResTip = string.Empty;
        protected string ImgPath = "../../../../images/CrmManagement/MemberManagement/house/blank.png";
        protected string HouseId = string.Empty;
        protected string Flag = string.Empty;
        protected string RoomParentNode = string.Empty;
        protected string ResKind = string.Empty;
        protected string HouseName = string.Empty;
        protected string PrecinctID = string.Empty; //墓区ID
        protected string AncestorID = string.Empty; //上级节点ID

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration runs on every request, postbacks included, so the [AjaxMethod] members
            // below stay callable from client script.
            Utility.RegisterTypeForAjax(typeof(AddObject));
            // Any PageTHidden value, even an empty one, makes PageTStyle an inline style that
            // hides the element it is written into.
            PageTStyle = Request.QueryString["PageTHidden"] != null ? " style=\"display:none; \" " : "";
            HouseId = PublicFuction.CNullToStr(Request.QueryString["HouseId"]);
            Flag = PublicFuction.CNullToStr(Request.QueryString["Flag"]);
            RoomParentNode = "";

            if (!IsPostBack)
            {
                ResTip = "墓位";
                // HouseId must parse as an int and match a row; the entity's fields fill the
                // strings the page renders, and only on first load.
                LmglClass.Tomb.HouseEntity houseEntity = RecordCheckInfo(HouseId);
                ResKind = houseEntity.ResKind;
                HouseName = houseEntity.HouseName;
                PrecinctID = houseEntity.PrecinctID.ToString();
                AncestorID = houseEntity.AncestorID;
                InitGraveInfo();

            }
        }


        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetResKind(string id)
        {
            // The id must be numeric text, since int.Parse throws on anything else; the kind comes
            // back as its ToString text.
            return houseInfo.GetResKind(int.Parse(id)).ToString();
        }


        /// <summary>
        /// 获取墓位信息
        /// </summary>
        /// <param name="houseId"></param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetRoomInfo(string houseId)
        {
            StringBuilder strBulider = new StringBuilder();
            RoomInfo tmpRoomInfo = new RoomInfo();
            DataTable tmpTable = tmpRoomInfo.GetRoomInfo(int.Parse(houseId));
            // The table joins one room with its pattern-price rows, so every row repeats the room
            // columns. Row 0 gives the thirteen room fields, and each row adds a '§'-prefixed
            // group of four price fields.
            if (tmpTable != null && tmpTable.Rows.Count > 0)
            {
                for (int i = 0; i < tmpTable.Rows.Count; i++)
                {
                    if (i == 0)
                    {
                        strBulider.AppendFormat("{0}|{1}|{2}|{3}|{4}|{5}|{6}|{7}|{8}|{9}|{10}|{11}|{12}", 
                                                    tmpTable.Rows[0]["ID"],
                                                    tmpTable.Rows[0]["HouseID"], tmpTable.Rows[0]["HelpInput"],
                                                    tmpTable.Rows[0]["RoomStatus"], tmpTable.Rows[0]["GraveNum"],
                                                    tmpTable.Rows[0]["SaleArea"], tmpTable.Rows[0]["RoomPrice"],
                                                    tmpTable.Rows[0]["CustomerID"], tmpTable.Rows[0]["BelongFloor"],
                                                    tmpTable.Rows[0]["RoomPatternName"], 
                                                    tmpTable.Rows[0]["HouseName"],
                                                    tmpTable.Rows[0]["ParentName"],tmpTable.Rows[0]["ResName"]);

                        // A null RPHouseID on the first row means there are no price rows, so only
                        // the room fields are returned. For example, one such row yields
                        // "id|houseId|helpInput|...|resName" with nothing after it.
                        if (tmpTable.Rows[0].IsNull("RPHouseID"))
                        {
                            break;
                        }
                        else
                        {
                            // Here i is 0, so reading row 0 or row i gives the same values.
                            strBulider.AppendFormat("§{0}|{1}|{2}|{3}", tmpTable.Rows[i]["RoomPatternPriceID"],
                                                   tmpTable.Rows[0]["RoomPatternName"],
                                                   tmpTable.Rows[i]["TombPrice"],
                                                   tmpTable.Rows[i]["RoomPatternId"]);
                        }
                    }
                    else
                    {
                        // Each later row appends one more group; for three rows the result is
                        // roomFields§group0§group1§group2.
                        strBulider.AppendFormat("§{0}|{1}|{2}|{3}", tmpTable.Rows[i]["RoomPatternPriceID"],
                                                  tmpTable.Rows[i]["RoomPatternName"],
                                                  tmpTable.Rows[i]["TombPrice"],
                                                  tmpTable.Rows[i]["RoomPatternId"]);
                    }
                }
            }
            else
            {
                // This message comes back through the same escaped channel as data, so the client
                // can only tell it apart by its content.
                strBulider.Append("墓位信息不存在或获取失败!");
            }

            // JScript escape percent-encodes the whole string, so the client must unescape it
            // before splitting on '§' and '|'.
            return GlobalObject.escape(strBulider.ToString());

        }

        /// <summary>
        /// 添加墓型信息
        /// </summary>
        /// <param name="addString">添加字符</param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string AddRoomInfo(string addString)
        {
            // Without a session user the id falls back to 1; a stored value must parse as an int.
            int userId = Session["UserID"] == null ? 1 : int.Parse(Session["UserID"].ToString());
            StringBuilder strBulider = new StringBuilder();
            RoomInfo tmRoomInfo = new RoomInfo();

            // The loop below stops before the last segment, so input is expected to end with '§'.
            // For example, "a|b|1|2|c|d|e§p1§p2§" splits into four parts, and only p1 and p2 are
            // used.
            string[] roomInfo = addString.Split(new char[] { '§' });
            string[] roomInfo1 = roomInfo[0].Split(new char[] { '|' });

            string roomPatternPriceInfo = string.Empty;
            // Middle segments are joined with '|' and no trailing separator, so "p1" and "p2"
            // become "p1|p2". With fewer than three segments the string stays empty and the XML is
            // "".
            for (int i = 1; i < roomInfo.Length - 1; i++)
            {
                if (i == roomInfo.Length - 2)
                {
                    roomPatternPriceInfo += roomInfo[i];
                }
                else
                {
                    roomPatternPriceInfo += roomInfo[i] + "|";
                }
            }

            // New rooms write 0 into each info element's houseId attribute, while ModifyRoomInfi
            // writes the room's own id.
            string roomPatternPriceInfoXml = CreateRoomPatternPriceModifyXml(roomPatternPriceInfo, 0);
            // Fields 2 and 3 must be integers, and at least seven '|' fields are needed.
            string returnXml = tmRoomInfo.AddRoomInfo(roomInfo1[0], roomInfo1[1], int.Parse(roomInfo1[2]), int.Parse(roomInfo1[3]), roomInfo1[4], roomInfo1[5], roomInfo1[6], roomPatternPriceInfoXml, userId);
            return returnXml;
        }

        /// <summary>
        /// 修改墓型信息
        /// </summary>
        /// <param name="modifyString">修改字符</param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string ModifyRoomInfi(string modifyString)
        {
            int userId = Session["UserID"] == null ? 1 : int.Parse(Session["UserID"].ToString());
            StringBuilder strBulider = new StringBuilder();
            RoomInfo tmRoomInfo = new RoomInfo();

            // Same layout as in AddRoomInfo: room fields first, price groups between, and a
            // trailing '§'.
            string[] roomInfo = modifyString.Split(new char[] { '§' });
            string[] roomInfo1 = roomInfo[0].Split(new char[] { '|' });

            string roomPatternPriceInfo = string.Empty;
            for (int i = 1; i < roomInfo.Length - 1; i++)
            {
                if (i == roomInfo.Length - 2)
                {
                    roomPatternPriceInfo += roomInfo[i];
                }
                else
                {
                    roomPatternPriceInfo += roomInfo[i] + "|";
                }
            }

            // The first room field is the room id; it must be an int and is stamped into every
            // price element.
            string roomPatternPriceInfoXml = CreateRoomPatternPriceModifyXml(roomPatternPriceInfo, int.Parse(roomInfo1[0]));

            // Unlike AddRoomInfo, fields 0, 1 and 6 are the integer ones here, so the two client
            // strings use different field orders.
            string returnXml = tmRoomInfo.ModifyRoomInfo(
                int.Parse(roomInfo1[0]),
                int.Parse(roomInfo1[1]), roomInfo1[2],
                roomInfo1[3], 
                roomInfo1[4], roomInfo1[5],
                int.Parse(roomInfo1[6]), userId, roomPatternPriceInfoXml);

            return returnXml;
        }

        /// <summary>
        /// 删除墓型信息
        /// </summary>
        /// <param name="id">墓型价格ID</param>
        /// <returns></returns>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string DeleteRoomPatternPrice(string id)
        {
            RoomInfo tmRoomInfo = new RoomInfo();
            // The client receives the literal text "success" or "false", not a boolean.
            return tmRoomInfo.DeleteRoomPatternPrice(int.Parse(id)) ? "success" : "false";
        }

        /// <summary>
        /// The input is a flat '|' list read in groups of five; only fields 0, 2 and 4 of each
        /// group are used. For example, "7|A|3|x|120" with houseId 0 gives &lt;root&gt;&lt;info
        /// id='7' houseId='0' roomPatternId='3' tombPrice='120'&gt;&lt;/info&gt;&lt;/root&gt;.
        /// </summary>
        private string CreateRoomPatternPriceModifyXml(string str, int houseId)
        {
            if (string.IsNullOrEmpty(str))
            {
                // Empty input yields "" rather than an empty <root></root>, and that is what the
                // data layer receives.
                return "";
            }
            else
            {
                StringBuilder strBulider = new StringBuilder();
                strBulider.Append("<root>");

                string[] strs = str.Split(new char[] { '|' });
                for (int i = 0; i < strs.Length; i++)
                {
                    if (i % 5 == 0)
                    {
                        strBulider.AppendFormat("<info id='{0}' houseId='{1}' roomPatternId='{2}' tombPrice='{3}'></info>"
                            , strs[i], houseId, strs[i + 2], strs[i + 4]);
                    }
                }
                strBulider.Append("</root>");

                return strBulider.ToString();
            }


        }

        private void InitGraveInfo()
        {
            RoomPattern tmpRoomPattren = new RoomPattern();
            // Each returned row supplies a ParamValue and a display ParamValueName for one
            // grave-count option.
            DataTable tmpTable = tmpRoomPattren.GetGraveNum("20051005");
            StringBuilder strBulider = new StringBuilder();
            if (tmpTable != null && tmpTable.Rows.Count > 0)
            {
                for (int i = 0; i < tmpTable.Rows.Count; i++)
                {
                    // Each option becomes a checkbox named graveNum, with a clickable label and
                    // the checkOne1 handler. A ParamValue of 2 gives id cks_2 and value 2.
                    strBulider.AppendFormat("<input runat='server' type='checkbox' id='cks_{0}' onclick='checkOne1(this)' name='graveNum' value='{0}'/><label for='cks_{0}' style='cursor:pointer'>{1}</label>",
                                tmpTable.Rows[i]["ParamValue"].ToString(), tmpTable.Rows[i]["ParamValueName"]);
                }
                graveNumHtml = strBulider.ToString();
            }
            else
            {
                // Without rows, the page shows this text where the checkboxes would be.
                graveNumHtml = "没有穴数信息!";
            }
        }

        /// <summary>
        /// Only the first matching row is mapped, and null is returned when none match. ID,
        /// OrderID, ParentID, PrecinctID and Level go through int.Parse, so these columns must hold
        /// integers.
        /// </summary>
        private LmglClass.Tomb.HouseEntity RecordCheckInfo(string tombID)
        {
            RoomPattern tmpRoomPattren = new RoomPattern();
            DataTable tmpTable = tmpRoomPattren.GetHouseInfo(int.Parse(tombID));
            LmglClass.Tomb.HouseEntity tmpHouse = null;
            if (tmpTable != null && tmpTable.Rows.Count > 0)
            {
                tmpHouse = new LmglClass.Tomb.HouseEntity();
                tmpHouse.ID = int.Parse(tmpTable.Rows[0]["ID"].ToString());
                tmpHouse.ResKind = tmpTable.Rows[0]["ResKind"].ToString();
                tmpHouse.ResID = tmpTable.Rows[0]["ResID"].ToString();
                tmpHouse.ResName = tmpTable.Rows[0]["ResName"].ToString();
                tmpHouse.OrderID = int.Parse(tmpTable.Rows[0]["OrderID"].ToString());
                tmpHouse.ResComment = tmpTable.Rows[0]["ResComment"].ToString();
                tmpHouse.ResIcon = tmpTable.Rows[0]["ResComment"].ToString();
                tmpHouse.ParentID = int.Parse(tmpTable.Rows[0]["ParentID"].ToString());
                tmpHouse.AncestorID = tmpTable.Rows[0]["AncestorID"].ToString();
                tmpHouse.OrderStr = tmpTable.Rows[0]["OrderStr"].ToString();
                tmpHouse.HouseName = tmpTable.Rows[0]["HouseName"].ToString();
                tmpHouse.PrecinctID = int.Parse(tmpTable.Rows[0]["PrecinctID"].ToString());
                tmpHouse.DepartmentID = tmpTable.Rows[0]["DepartmentID"].ToString();
                tmpHouse.Level = int.Parse(tmpTable.Rows[0]["Level"].ToString());
                tmpHouse.PinYin = tmpTable.Rows[0]["PinYin"].ToString();
                tmpHouse.PY = tmpTable.Rows[0]["PY"].ToString();
            }
            return tmpHouse;

        }




    }
}
