/*
 * Renders the consumables category hierarchy as a client-side WebFXTree script. Page_Load reads
 * all categories through queryAll and builds a Tree from the table. addTree then walks that tree
 * recursively and appends JavaScript statements to the shared jsText field. The finished script
 * block is added to the jsPc placeholder as a literal, and its document.write call outputs the
 * tree where that placeholder sits.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Business;
using COSystemLib.Ado;

using AssetLib.Consumables;

namespace WebRoot.OfficeManagement.Tree
{
    /// <summary>
    /// ConsumablesTree 的摘要说明。
    /// </summary>
    public class ConsumablesTree : BasePage
    {
        protected System.Web.UI.WebControls.PlaceHolder jsPc;

        private static string TreeText(object value)
        {
            return HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(Convert.ToString(value)));
        }
        protected string jsText = "";

        private void Page_Load(object sender, System.EventArgs e)
        {
            AssetLib.Consumables.Class cm = new AssetLib.Consumables.Class();

            DataTable raw = cm.queryAll();

            COSystemLib.Business.Tree tree = new COSystemLib.Business.Tree(raw);

            jsText += "<script language=javascript> ";
            // The root variable is item0, so that nodes whose parent id maps to "0" attach
            // directly to it.
            jsText += "var item0 = new WebFXTree('易耗品分类'); ";
            jsText += "item0.setBehavior('classic'); ";


            COSystemLib.Business.Item root = tree.Root;

            // Only the root's children are emitted, because the root itself is already declared as
            // item0.
            for (int n = 0; n < root.Childs.Length; n++)
            {
                this.addTree(root.Childs[n]);
            }

            jsText += "document.write(item0) ";
            jsText += "</script>";
            jsPc.Controls.Add(new LiteralControl(jsText));
        }

        /// <summary>
        /// Emits one node in pre-order: its var declaration, then its attach call, then its
        /// children. This order means a parent variable exists before any child calls add on it. A
        /// null item or one with a negative ID is skipped together with its whole subtree.
        /// </summary>
        private void addTree(COSystemLib.Business.Item item)
        {
            if (item == null || item.ID < 0)
            {
                return;
            }
            string sid = (item.ID < 0) ? "" : item.ID.ToString();
            // A FatherID below 1 attaches to the root. FatherID 0 gives item0.add(item7); FatherID
            // 3 gives item3.add(item7).
            string fid = (item.FatherID < 1) ? "0" : item.FatherID.ToString();
            // Each node becomes a global JS variable named item plus its ID, and the ID also goes
            // in as the second constructor argument.
            jsText += "var item" + sid + " = new WebFXTreeItem('" + TreeText(item.Name) + "','" + sid + "','','','','javascript:itemAction(item" + sid + ")');";

            jsText += "item" + fid + ".add(item" + sid + ");";

            for (int n = 0; n < item.Childs.Length; n++)
            {
                this.addTree(item.Childs[n]);
            }

        }


        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }
		
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {    
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
