/*
 * Fills the edit form for one room detail record. Page_Load first loads dictionary rows of types
 * 1017 and 1018 into the sPatternID and sTowardID dropdowns. When OP_FLAG is 3, it then reads the
 * CRM_RoomDetail row named by RowID and copies its values into the six inputs. The dropdowns must
 * be filled before their Value is set, or the stored ids would have no item to match.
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
    public class RoomDetailInfo : BasePage
    {
        protected string OP_FLAG = string.Empty, RowID = string.Empty;

        protected System.Web.UI.HtmlControls.HtmlInputText sRoomDetailName;
        protected System.Web.UI.HtmlControls.HtmlSelect sPatternID;
        protected System.Web.UI.HtmlControls.HtmlSelect sTowardID;
        protected System.Web.UI.HtmlControls.HtmlInputText iBuildingArea;
        protected System.Web.UI.HtmlControls.HtmlInputText iUsefulArea;
        protected System.Web.UI.HtmlControls.HtmlInputText iChargeArea;

        private void Page_Load(object sender, System.EventArgs e)
        {
            OP_FLAG = PublicFuction.CNullToStr(Request.QueryString["OP_FLAG"]);
            RowID = PublicFuction.CNullToStr(Request.QueryString["RowID"]);

            //从字典表中获取户型和朝向的值
            string sql = @"select * from System_ParamValue where ParamTypeID in ('1017','1018') order by ParamTypeID, ParamValueID";
            DataTable dt = new DataTable();
            DataSource.Query(sql, null, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                // Rows of any other type are skipped, and an empty result leaves both dropdowns
                // empty.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string id = dt.Rows[i]["ParamValue"].ToString();
                    string name = dt.Rows[i]["ParamValueName"].ToString();
                    string type = dt.Rows[i]["ParamTypeID"].ToString();

                    if (type.Equals("1017"))
                    {
                        sPatternID.Items.Add(new ListItem(name, id));
                    }
                    else if (type.Equals("1018"))
                    {
                        sTowardID.Items.Add(new ListItem(name, id));
                    }
                }
            }
            //如果是修改，则获取详细信息
            if (OP_FLAG.Equals("3"))
            {
                long rowId;
                // A RowID that fails to parse becomes 0, and the lookup then uses ID 0.
                long.TryParse(RowID, out rowId);
                sql = "select * from CRM_RoomDetail where ID = " + rowId;
                dt = new DataTable();
                DataSource.Query(sql, null, dt);
                // With no matching row the inputs keep their initial values.
                if (dt != null && dt.Rows.Count > 0)
                {
                    sRoomDetailName.Value = dt.Rows[0]["RoomDetailName"].ToString();
                    // PatternID and TowardID are set as dropdown values, so they match against the
                    // ParamValue ids loaded above.
                    sPatternID.Value = dt.Rows[0]["PatternID"].ToString();
                    sTowardID.Value = dt.Rows[0]["TowardID"].ToString();
                    iChargeArea.Value = dt.Rows[0]["ChargeArea"].ToString();
                    iBuildingArea.Value = dt.Rows[0]["BuildingArea"].ToString();
                    iUsefulArea.Value = dt.Rows[0]["UsefulArea"].ToString();
                }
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
