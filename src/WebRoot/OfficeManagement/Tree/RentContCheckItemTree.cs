/*
 * Writes a script that builds a WebFXTree of hand-over check items into the jsPc placeholder.
 * Page_Load queries the top-level rows. addTree emits each row as a variable attached to its
 * parent, then queries and recurses into that row's children, depth-first.
 */
using System;
using System.Data;
using WyglClass.Rent;

namespace WebRoot.OfficeManagement.Tree
{
	/// <summary>
	/// RentContCheckItemTree 的摘要说明。
	/// </summary>
	public partial class RentContCheckItemTree : BasePage
	{
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.PlaceHolder jsPc;
        protected string jsText = "";
        private RentContractCheckItem bllContCheckItem = new RentContractCheckItem();

		private void Page_Load(object sender, System.EventArgs e)
		{
			jsText+="<script language=javascript> ";
			jsText+="var item0 = new WebFXTree('交接项'); ";
			jsText+="item0.setBehavior('classic'); ";

            // Top-level rows have ParentID 0, so their add calls go to the root variable item0.
            DataTable dt = bllContCheckItem.Query(" and  a.ParentID=0 ");
            for (int i = 0; i < dt.Rows.Count; i++)
			{
                addTree(dt.Rows[i]);
			}

			jsText+="document.write(item0) ";
			jsText += "</script>";

			jsPc.Controls.Add(new System.Web.UI.LiteralControl(jsText));
		}

        private void addTree(DataRow dr)
        {
            if (dr == null) return;
            string Id = dr["ID"].ToString();
            string ParentId = dr["ParentID"].ToString();

            // The item name is HTML-encoded, then JavaScript-string-encoded before it is quoted.
            this.jsText += "var item" + Id +
                " = new WebFXTreeItem('" + System.Web.HttpUtility.JavaScriptStringEncode(System.Web.HttpUtility.HtmlEncode(dr["CheckItemName"].ToString())) + "','" + Id + "','','','','javascript:itemAction(item" + dr["ID"].ToString() + ")');";

            // ParentID is used as-is, so a row with ParentID 3 emits "item3.add(itemN);", which
            // works because its parent was declared earlier.
            this.jsText += "item" + ParentId + ".add(item" + Id + ");";

            // Each node costs one more query, for its direct children.
            DataTable dt = bllContCheckItem.Query(" and  a.ParentID=" + Id);

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                addTree(dt.Rows[i]);
            }
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(Page_Load);
        }
        #endregion
	}
}
