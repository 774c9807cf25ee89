/*
 * Builds the HTML for a gallery of room patterns grouped by house and returns it to script through
 * an AjaxPro method. Page_Load only registers the class with AjaxPro. GetPatternList reads rows
 * from HouseInfo.GetPatternList and emits one block per house, with a list item per pattern that
 * links to choosePattern with the pattern ID.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using LmglClass.House;
using AjaxPro;
using Microsoft.JScript;
using COSystemLib.Base;

namespace Webroot.MausoleumManagement.Tomb
{
    public class ShowRoomPattern : WebRoot.BasePage
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(ShowRoomPattern));
            if (!IsPostBack)
            {
            }
        }
        #region
        /// <summary>
        /// 获取墓房户型
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetPatternList(string HouseID)
        {
            // Rows are grouped by spotting a change of HouseName between neighbouring rows, so the
            // rows must come back ordered by house. If the same house shows up in two separate
            // runs, it gets two blocks. An empty table gives an empty string before escaping.
            StringBuilder _Result = new StringBuilder();
            DataTable _Dt = new DataTable();
            _Dt = new HouseInfo().GetPatternList(HouseID);
            if (_Dt.Rows.Count > 0)
            {
                string HouseName = string.Empty;
                string ID = string.Empty;
                string RoomPatternName = string.Empty;
                string SaleArea = string.Empty;
                string PriceRange = string.Empty;
                string Remark = string.Empty;
                string HouseColor = string.Empty;
                string GraveNumName = string.Empty;
                string FrontPicPath = string.Empty;
                // Belong remembers the house of the previous row. It starts empty, so the first
                // row opens a block unless its HouseName is also empty.
                string Belong = string.Empty;
                string TombNum = string.Empty;
                for (int i = 0; i < _Dt.Rows.Count; i++)
                {
                    HouseName = PublicFuction.CNullToStr(_Dt.Rows[i]["HouseName"]);
                    ID = PublicFuction.CNullToStr(_Dt.Rows[i]["ID"]);
                    RoomPatternName = PublicFuction.CNullToStr(_Dt.Rows[i]["RoomPatternName"]);
                    SaleArea = PublicFuction.CNullToStr(_Dt.Rows[i]["SaleArea"]);
                    PriceRange = PublicFuction.CNullToStr(_Dt.Rows[i]["PriceRange"]);
                    Remark = PublicFuction.CNullToStr(_Dt.Rows[i]["Remark"]);
                    HouseColor = PublicFuction.CNullToStr(_Dt.Rows[i]["HouseColor"]);
                    GraveNumName = PublicFuction.CNullToStr(_Dt.Rows[i]["GraveNumName"]);
                    FrontPicPath = PublicFuction.CNullToStr(_Dt.Rows[i]["FrontPicPath"]);
                    TombNum = PublicFuction.CNullToStr(_Dt.Rows[i]["TombNum"]);

                    if (Belong != HouseName)
                    {
                        Belong = HouseName;
                        // The previous house's list is closed only after the first row, because
                        // before that no block is open.
                        if (i > 0)
                        {
                            _Result.Append("</ul>");
                            _Result.Append("</div>");
                            _Result.Append("</div>");
                        }
                        _Result.Append("<div class=\"patternlist\">");
                        _Result.AppendFormat("<div class=\"patternbelong\">{0}</div>", HouseName);
                        _Result.Append("<div class=\"piclist\">");
                        _Result.Append("<ul>");
                    }
                    _Result.Append("<li>");
                    // The image path is relative to two folders above the page. Both the picture
                    // and the caption link call choosePattern with the row ID and jump to the
                    // #tomblist anchor.
                    _Result.AppendFormat("<div><a href=\"#tomblist\" onclick=\"choosePattern('{0}');\"><img src=\"../../{1}\" alt=\"\"/></a></div>",
                        ID, FrontPicPath);
                    _Result.AppendFormat("<div><a href=\"#tomblist\" onclick=\"choosePattern('{0}');\">{1} {2}</a></div>", ID, RoomPatternName, Remark);
                    _Result.AppendFormat("<div>价格区间：{0}</div>", PriceRange);
                    _Result.AppendFormat("<div>面积：{0}平分米</div>", SaleArea);
                    _Result.AppendFormat("<div>穴数：{0}，可售墓位<font color=\"red\">{1}</font>个</div>", GraveNumName, TombNum);
                    _Result.Append("</li>");

                }
                // Closes the last open block. This is reached only when at least one row exists,
                // which matches the block opened for row 0.
                _Result.Append("</ul>");
                _Result.Append("</div>");
                _Result.Append("</div>");
            }

            // The escaped result must be unescaped by the caller before it is inserted as HTML.
            return GlobalObject.escape(_Result.ToString());
        } 
        #endregion
    }
}
