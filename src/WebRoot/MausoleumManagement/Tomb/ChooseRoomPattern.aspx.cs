/*
 * Builds HTML table rows for the room patterns that match the BelongName query value, each with a
 * checkbox carrying the pattern ID so the user can pick patterns. The markup is produced once on
 * first load into HtmlRoomPattern, which the page writes out.
 */
using System;
using System.Data;
using System.Web.UI.HtmlControls;
using COSystemLib;
using LmglClass.Tomb;
using COSystemLib.Base;
using System.Text;
using AjaxPro;

namespace webroot.MausoleumManagement.Tomb
{
    /// <summary>
    /// 先选择无归属墓型中的信息
    /// </summary>
    public class ChooseRoomPattern : WebRoot.BasePage
    {
        protected HtmlForm myForm;
        protected HtmlInputButton btnSelect;

        protected string HtmlRoomPattern = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            string belong= PublicFuction.CNullToStr(Request.QueryString["BelongName"]);
            
            if (!IsPostBack)
            {
                // On postbacks HtmlRoomPattern stays empty, so the list is rendered only on the
                // first request.
                HtmlRoomPattern = this.InitRoomPatternInfo(belong);
            }
        }

        private string InitRoomPatternInfo(string belongName)
        {
            StringBuilder strBulider = new StringBuilder();
            RoomPattern tmpRoomInfo = new RoomPattern();
            DataTable tmpTable = tmpRoomInfo.GetRoomPatternByBelongName(belongName);
            if (tmpTable != null && tmpTable.Rows.Count > 0)
            {
                for (int i = 0; i < tmpTable.Rows.Count; i++)
                {
                    

                    // Rows alternate Row1 and Row2 by even and odd index. The pattern ID is
                    // repeated in the row name and the cell classes; ID 12 gives name ck_12 and
                    // class 12 on the three data cells, so script can find a row's cells by ID.
                    strBulider.AppendFormat("<tr name='ck_{1}' class='{0}'>",(i % 2 == 0 ? "Row1" : "Row2"), tmpTable.Rows[i]["ID"]);
                    strBulider.AppendFormat("<td width='20'><input type='checkbox' name='ck' value='{0}' /></td>", tmpTable.Rows[i]["ID"]);
                    // This column shows the 1-based position in the result, not the pattern ID.
                    strBulider.AppendFormat("<td width='100'>{0}</td>", i + 1);
                    strBulider.AppendFormat("<td width='280' class='{1}'>{0}</td>", tmpTable.Rows[i]["BelongHouseName"], tmpTable.Rows[i]["ID"]);
                    strBulider.AppendFormat("<td width='100' value='{1}' class='{1}'>{0}</td>", tmpTable.Rows[i]["RoomPatternName"], tmpTable.Rows[i]["ID"]);
                    strBulider.AppendFormat("<td width='100' class='{1}'>{0}</td>", tmpTable.Rows[i]["PriceRange"], tmpTable.Rows[i]["ID"]);
                    strBulider.Append("</tr>");
 
                }
            }
            else
            {
                // Without matches the return is a plain message rather than row markup, and the
                // page inserts it in the same place.
                strBulider.Append("该墓区没有对应墓型信息!");
            }
            
            return strBulider.ToString();
        }




    }
}
