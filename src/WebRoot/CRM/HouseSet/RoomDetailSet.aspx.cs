/*
 * Renders the room detail list as raw table rows. Page_Load reads every CRM_RoomDetail record,
 * joining System_ParamValue twice to turn PatternID and TowardID into names. It appends one tr per
 * record to dataHolder, with a serial number, encoded text cells, and links that call modifyInfo
 * and deleteInfo in client script.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;

namespace WebRoot.CRM.HouseSet
{
    public class RoomDetailSet : BasePage
    {
        protected string HouseID = string.Empty;

        protected PlaceHolder dataHolder;

        private void Page_Load(object sender, System.EventArgs e)
        {
            HouseID = Request.QueryString["HouseID"];

            // The left joins keep a record whose pattern or orientation id has no dictionary
            // entry; that name column is then DBNull, and ToString yields an empty string.
            string sql = "select a.*, b.ParamValueName as PatternName, c.ParamValueName as TowardName  from CRM_RoomDetail a  left join System_ParamValue b on b.ParamTypeID = '1017' and b.ParamValue = a.PatternID  left join System_ParamValue c on c.ParamTypeID = '1018' and c.ParamValue = a.TowardID ";
            DataTable dt = new DataTable();
            DataSource.Query(sql, null, dt);
            // j counts the rendered rows and drives both the alternating class and the 1-based
            // serial number.
            int j = 0;
            // An empty result adds nothing to dataHolder.
            foreach (DataRow rmDr in dt.Rows)
            {
                string id = rmDr["ID"].ToString();
                string name = rmDr["RoomDetailName"].ToString();
                string ChargeArea = rmDr["ChargeArea"].ToString();
                string BuildingArea = rmDr["BuildingArea"].ToString();
                string UsefulArea = rmDr["UsefulArea"].ToString();
                string PatternName = rmDr["PatternName"].ToString();
                string TowardName = rmDr["TowardName"].ToString();

                string rowClass = "Row1";
                // Even rows get Row1 and odd rows get Row2, so the first three rows are Row1,
                // Row2, Row1.
                if (j % 2 != 0)
                {
                    rowClass = "Row2";
                }
                dataHolder.Controls.Add(new LiteralControl("<tr class='" + rowClass + "'> \r\n"));
                dataHolder.Controls.Add(new LiteralControl("<td>" + (j + 1).ToString() + "</td>"));
                // The text cells are HTML-encoded, while the id goes into the script call as it
                // is.
                dataHolder.Controls.Add(new LiteralControl("<td><a href='javascript:modifyInfo(" + id + ")'><u>" + HttpUtility.HtmlEncode(name) + "</u></a></td>"));
                dataHolder.Controls.Add(new LiteralControl("<td>" + HttpUtility.HtmlEncode(ChargeArea) + "</td>"));
                dataHolder.Controls.Add(new LiteralControl("<td>" + HttpUtility.HtmlEncode(BuildingArea) + "</td>"));
                dataHolder.Controls.Add(new LiteralControl("<td>" + HttpUtility.HtmlEncode(UsefulArea) + "</td>"));
                dataHolder.Controls.Add(new LiteralControl("<td>" + HttpUtility.HtmlEncode(PatternName) + "</td>"));
                dataHolder.Controls.Add(new LiteralControl("<td>" + HttpUtility.HtmlEncode(TowardName) + "</td>"));
                dataHolder.Controls.Add(new LiteralControl("<td><a href='javascript:deleteInfo(" + id + ")'><u>删除</u></a></td>"));
                dataHolder.Controls.Add(new LiteralControl("</tr> \r\n"));
                j++;
            }
        }

        protected override void OnInit(System.EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(Page_Load);
        }
    }
}
