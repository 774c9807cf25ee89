/*
 * Builds the radio-button list for one level of the house hierarchy and passes it to client
 * script. Page_Load reads layer and ParentID from the query string. The layer picks a type id, a
 * label word and a click handler. The page then loads the child rows and writes either an
 * addContainer or an addNone script call into jsHolder.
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
using WebRoot.MemberCS;

namespace WebRoot.CRM.HouseSet
{
    public class QueryRes : BasePage
    {
        protected string layer = string.Empty, ParentID = string.Empty;

        protected PlaceHolder jsHolder;

        private void Page_Load(object sender, System.EventArgs e)
        {
            //获取选中节点的层
            layer = PublicFuction.CNullToStr(Request.QueryString["layer"]);
            //选中节点的父结点
            ParentID = PublicFuction.CNullToStr(Request.QueryString["ParentID"]);

            // Layers other than 2, 3 or 4 leave these empty, so the radios get ids like cb__0 and
            // an empty group name.
            string typeID = string.Empty;
            string chinaName = string.Empty;
            string funcName = string.Empty;

            //通过节点的层来确定语言描述
            if (layer.Equals("2"))
            {
                typeID = "blocking";
                chinaName = "组团";
                funcName = "queryBuilding";
            }
            else if (layer.Equals("3"))
            {
                typeID = "building";
                chinaName = "大楼";
                funcName = "queryFloor";
            }
            else if (layer.Equals("4"))
            {
                typeID = "floor";
                chinaName = "单元";
                funcName = "queryRoom";
            }
            long parentId;
            // A ParentID that fails to parse leaves parentId at 0.
            long.TryParse(ParentID, out parentId);
            //获取当前节点下所有的子节点（只取下一层级的）
            string sql = "select ID, ResName from CRM_HouseInfo where ParentID = " + parentId + " and ResKind = '" + layer.Replace("'", "''") + "'";
            DataTable dt = new DataTable();
            DataSource.Query(sql, null, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                // The first radio clears the level through unCheck(layer). All radios share the
                // name typeID, so only one can be picked.
                string htmlContainer = "<input type=radio id=cb_" + typeID + "_0 name=" + typeID + " onclick=unCheck(" + layer + ")><label for=cb_" + typeID + "_0>&nbsp;无" + chinaName + "</label>&nbsp;";
                string val, text;
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    val = dt.Rows[i][0].ToString();
                    text = HttpUtility.HtmlEncode(dt.Rows[i][1].ToString());
                    // For layer 3 and a row with ID 12, this adds a radio cb_building_12 whose
                    // click calls queryFloor(12).
                    htmlContainer = htmlContainer + "<input type=radio id=cb_" + typeID + "_" + val + " name=" + typeID
                        + " onclick=" + funcName + "(" + val + ")><label for=cb_" + typeID + "_" + val + ">&nbsp;" + text + "</label>&nbsp;";
                }
                // Both arguments are JavaScript-string-encoded so quotes in the HTML cannot end
                // the single-quoted literals.
                jsHolder.Controls.Add(new LiteralControl("addContainer('" + HttpUtility.JavaScriptStringEncode(layer) + "','" + HttpUtility.JavaScriptStringEncode(htmlContainer) + "')"));
            }
            else
            {
                jsHolder.Controls.Add(new LiteralControl("addNone('" + HttpUtility.JavaScriptStringEncode(layer) + "')"));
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
