/*
 * Builds the HTML filter controls and the tomb-pattern list for a house map page. On the first
 * GET, Page_Load fills the protected html* strings for the page markup to write out. These hold
 * the status, decoration and grave-count checkboxes and the pattern list for house "1". Later
 * AjaxPro calls reuse GetPatternHtmlList and GetHouseInfoByHouseId to refresh parts of the page
 * without a postback. Two checkbox lists come from parameter tables read through
 * SystemParamValue.queryParam, the status list from a fixed code list, and each list is rebuilt
 * from scratch on every call.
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
using WebRoot;

namespace WebRoot.MausoleumManagement.Tomb
{
    public class HouseMapIndex : BasePage
    {
        /// <summary>
        /// HTML fragments filled during the first load and emitted by the page markup; each stays
        /// empty when its source returns no rows.
        /// </summary>
        protected string htmlStatus = string.Empty;
        protected string htmlPattern = string.Empty;
        protected string htmlIsArt = string.Empty;
        protected string htmlGraveNum = string.Empty;
        /// <summary>
        /// Because the field is static, one HouseInfo instance is shared by every request and every
        /// AJAX call of this page.
        /// </summary>
        private static readonly LmglClass.House.HouseInfo houseInfo = new LmglClass.House.HouseInfo();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registering the type lets client script call the methods marked with AjaxMethod.
            Utility.RegisterTypeForAjax(typeof(HouseMapIndex));
            if (!IsPostBack)
            {              
                GetRoomStatus();
                //加载 装修
                GetRoomDesign();
                GetGraveNum();
                GetPatternHtmlList("1");
            }
        }

        /// <summary>
        /// Builds one checkbox per parameter row in the ckRoomDesign group, with ids ck1_0, ck1_1,
        /// ... in row order; each label's for attribute points back to its checkbox so clicking the
        /// text toggles it.
        /// </summary>
        private void GetRoomDesign()
        {
            StringBuilder sb = new StringBuilder();
            SystemParamValue paramValue = new SystemParamValue();
            DataTable dtparam = paramValue.queryParam(20400505);
            if (dtparam != null && dtparam.Rows.Count > 0)
            {
                for (int i = 0; i < dtparam.Rows.Count; i++)
                {
                    sb.AppendFormat("<input type='checkbox' id='{0}' name='ckRoomDesign' value='{1}' /><label style='cursor:pointer;' for='{0}'>{2}</label>",
                        "ck1_" + i, dtparam.Rows[i]["ParamValue"].ToString(), dtparam.Rows[i]["ParamValueName"].ToString());
                }
            }
            htmlIsArt = sb.ToString();
        }


        /// <summary>
        /// Same pattern as GetRoomDesign for the ckGraveNum group, with ids prefixed ck2_ so the
        /// two groups never share an id.
        /// </summary>
        private void GetGraveNum()
        {
            StringBuilder sb = new StringBuilder();
            //加载穴数
            SystemParamValue paramValue = new SystemParamValue();
            DataTable dtparam = paramValue.queryParam(20051005);
            if (dtparam != null && dtparam.Rows.Count > 0)
            {
                for (int i = 0; i < dtparam.Rows.Count; i++)
                {
                    sb.AppendFormat("<input type='checkbox' id='{0}' name='ckGraveNum' value='{1}' /><label style='cursor:pointer;' for='{0}'>{2}</label>",
                        "ck2_" + i, dtparam.Rows[i]["ParamValue"].ToString(), dtparam.Rows[i]["ParamValueName"].ToString());
                }
            }
            htmlGraveNum = sb.ToString();
        }

        /// <summary>
        /// 加载墓穴状态
        /// </summary>
        public void GetRoomStatus()
        {
            // The session value is parsed with int.Parse, so anything that is not an integer
            // string throws here before any HTML is built.
            int roleId=int.Parse(PublicFuction.CNullToStr(Session["SpecialRole"]));
            StringBuilder sb = new StringBuilder();
            // Fixed status codes, rendered in this order; HouseInfo turns each one into a colour
            // and a display name.
            string[] roomStatus = "2000000000,1000000000,1100000000,1010000000,0000000000,1001000000,1001100000,1001110000".Split(',');
            // Role 1 gets only two checkboxes, coloured by GetRoomSpecialColor, whose values are
            // the display texts rather than status codes, so client code reading roomStatus gets a
            // different kind of value depending on the role.
            if(roleId==1)
            {
                sb.AppendFormat("<input type='checkbox' id='ck_0' name='roomStatus' value='可售' /><label style=' background:{0}; cursor:pointer;' for='ck_0'>可售</label>",
                LmglClass.House.HouseInfo.GetRoomSpecialColor("1000000000"));
                sb.AppendFormat("<input type='checkbox' id='ck_1' name='roomStatus' value='已售' /><label style=' background:{0}; cursor:pointer;' for='ck_1'>已售</label>",
               LmglClass.House.HouseInfo.GetRoomSpecialColor("2000000000"));
            }
            else
            {
                 // Every other role gets one checkbox per code, with id ck_i and the raw code as
                 // its value; the first entry becomes id ck_0 with value 2000000000.
                 for (int i = 0; i < roomStatus.Length; i++)
                {
                    sb.AppendFormat("<input type='checkbox' id='{0}' name='roomStatus' value='{3}' /><label style=' background:{1}; cursor:pointer;' for='{0}'>{2}</label>",
                        "ck_" + i, LmglClass.House.HouseInfo.GetRoomStatusColor(roomStatus[i]), LmglClass.House.HouseInfo.GetStatusName(roomStatus[i]), roomStatus[i]);
                }
            }
           htmlStatus = sb.ToString();
        }

        /// <summary>
        /// 根据houseID查询houseName
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetHouseInfoByHouseId(int houseId)
        {
            // Returns an empty string when no house is found; otherwise the name is HTML-encoded
            // before it reaches the client.
            HouseEntity house = houseInfo.GetHouseInfo(houseId);
            return house == null ? "" : System.Web.HttpUtility.HtmlEncode(house.HouseName);
        }

        /// <summary>
        /// 加载墓型列表
        /// </summary>
        /// <param name="houseId"></param>
        /// <returns>返回墓型HTML</returns>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetPatternHtmlList(string houseId)
        {
            // Rows are grouped by HouseName as they arrive: a new title span and list start
            // whenever the name differs from the previous row, so each house's patterns must be
            // adjacent. For houses A, A, B the output is title A, a list with two items, a closing
            // tag, title B, a list with one item, and the final closing tag after the loop.
            DataTable dt = houseInfo.GetPatternList(houseId);
            StringBuilder sb = new StringBuilder();
            if (dt.Rows.Count > 0 && dt != null)
            {
                string houseName = string.Empty;
                string patternId=string.Empty;
                string patternName = string.Empty;
                string area = string.Empty;
                string price=string.Empty;
                string remark=string.Empty;
                string color=string.Empty;
                string num=string.Empty;
                string picPath=string.Empty;
                string tombNum = string.Empty;
                string tmp = string.Empty;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    houseName = PublicFuction.CNullToStr(dt.Rows[i]["HouseName"]);
                    patternId = PublicFuction.CNullToStr(dt.Rows[i]["ID"]);
                    patternName = PublicFuction.CNullToStr(dt.Rows[i]["RoomPatternName"]);
                    area = PublicFuction.CNullToStr(dt.Rows[i]["SaleArea"]);
                    price = PublicFuction.CNullToStr(dt.Rows[i]["PriceRange"]);
                    remark = PublicFuction.CNullToStr(dt.Rows[i]["Remark"]);
                    color = PublicFuction.CNullToStr(dt.Rows[i]["HouseColor"]);
                    num = PublicFuction.CNullToStr(dt.Rows[i]["GraveNumName"]);
                    picPath = PublicFuction.CNullToStr(dt.Rows[i]["FrontPicPath"]);
                    tombNum = PublicFuction.CNullToStr(dt.Rows[i]["TombNum"]);
                    if (tmp != houseName)
                    {
                        tmp = houseName;
                        // The first group has no open list to close.
                        if (i > 0)
                        {
                            sb.Append("</ul>");
                        }
                        sb.AppendFormat("<span class='tTitle'>{0}</span>", System.Web.HttpUtility.HtmlEncode(houseName));
                        sb.Append("<ul id='searchList' class='tList'>");
                    }
                    // Each item carries the pattern id as the li value, with price, area, grave
                    // count and remark in the tooltip, all HTML-encoded.
                    sb.AppendFormat("<li value='{1}' title='价格区间：{2} 面积：{3} 穴数：{4} 材料：{5}'>{0}</li>",
                    System.Web.HttpUtility.HtmlEncode(patternName), System.Web.HttpUtility.HtmlEncode(patternId), System.Web.HttpUtility.HtmlEncode(price), System.Web.HttpUtility.HtmlEncode(area), System.Web.HttpUtility.HtmlEncode(num), System.Web.HttpUtility.HtmlEncode(remark));
                }
                sb.Append("</ul>");
                // The result is also kept in htmlPattern, so the first-load call from Page_Load
                // feeds the page markup.
                htmlPattern = sb.ToString();
            }
          // The HTML goes through the JavaScript escape function, so the client must unescape it;
          // with no rows htmlPattern is left as it was and that value is returned.
          return Microsoft.JScript.GlobalObject.escape(htmlPattern);
        }
    }
}
