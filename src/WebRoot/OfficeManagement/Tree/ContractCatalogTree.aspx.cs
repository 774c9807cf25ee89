/*
 * Renders the contract category hierarchy as a client-side WebFXTree script. Page_Load reads every
 * category through the page's ContractCatalog instance and builds a WyglClass.Equip.Tree from the
 * table. It then hands each top-level child to addTree, which recurses and appends JavaScript to
 * jsText. The whole script is finally placed in the jsPc placeholder as one literal.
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

using ContractManagerLib;

namespace WebRoot.OfficeManagement.Tree
{
    /// <summary>
    /// ContractCatalogTree 的摘要说明。
    /// </summary>
    public class ContractCatalogTree : BasePage
    {
        protected System.Web.UI.WebControls.PlaceHolder jsPc;

        /// <summary>
        /// Encodes in two steps, HTML first and then JavaScript, so a name containing quotes or
        /// markup cannot end the single-quoted literal early and displays as typed.
        /// </summary>
        private static string TreeText(object value)
        {
            return HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(Convert.ToString(value)));
        }
        protected string jsText = "";

        //合同分类管理

        private ContractCatalog cm = new ContractCatalog();

        private void Page_Load(object sender, System.EventArgs e)
        {
            DataTable raw = cm.queryAll();
           
           WyglClass.Equip.Tree tree = new WyglClass.Equip.Tree(raw);

            jsText += "<script language=javascript> ";
            // Named item0 so that categories whose ParentID is below 1 find their parent variable.
            jsText += "var item0 = new WebFXTree('合同分类'); ";
            jsText += "item0.setBehavior('classic'); ";


            WyglClass.Equip.Item root = tree.Root;
            for (int n = 0; n < root.Childs.Length; n++)
            {
                this.addTree(root.Childs[n]);
            }

            jsText += "document.write(item0) ";
            jsText += "</script>";

            jsPc.Controls.Add(new LiteralControl(jsText));
        }

        /// <summary>
        /// Writes a category before its children, so the parent's variable is declared before the
        /// child's add call runs. A null item or one with a negative ID stops the recursion for
        /// that branch.
        /// </summary>
        private void addTree(WyglClass.Equip.Item item)
        {
            if (item == null || item.ID < 0)
            {
                return;
            }
            string sid = (item.ID < 0) ? "" : item.ID.ToString();
            // ParentID 0 or a negative ParentID maps to the root: ParentID 0 yields
            // item0.add(item12), and ParentID 4 yields item4.add(item12).
            string fid = (item.ParentID < 1) ? "0" : item.ParentID.ToString();
            // The category ID names the JS variable and is also passed as the second argument. The
            // three empty strings keep the action link in the sixth position.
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
