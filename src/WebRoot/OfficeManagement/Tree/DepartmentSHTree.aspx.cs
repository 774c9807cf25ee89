/*
 * Renders the company department hierarchy from DepartmentTree as a WebFXTree script. Page_Load is
 * attached in InitializeComponent, builds the tree, and passes each top-level child to addTree.
 * addTree recurses and appends declaration and attach statements to jsText. The resulting script
 * block is then added to jsPc.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Business;

namespace WebRoot.OfficeManagement.Tree
{
    /// <summary>
    /// DepartmentSHTree 的摘要说明。
    /// </summary>
    public class DepartmentSHTree : BasePage
    {
        protected System.Web.UI.WebControls.PlaceHolder jsPc;

        /// <summary>
        /// Encodes for display: HTML first, then JavaScript, so that A&amp;B shows as A&amp;B once
        /// the tree writes its markup.
        /// </summary>
        private static string TreeText(object value)
        {
            return HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(Convert.ToString(value)));
        }

        /// <summary>
        /// Encodes for a JavaScript literal only, keeping the evaluated value identical to the
        /// source text.
        /// </summary>
        private static string TreeValue(object value)
        {
            return HttpUtility.JavaScriptStringEncode(Convert.ToString(value));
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

        private void Page_Load(object sender, System.EventArgs e)
        {
            DepartmentTree tree = new DepartmentTree();

            jsText += "<script language=javascript> ";
            // Root is the bare variable item, the target for departments with a null ParentId.
            jsText += "var item = new WebFXTree('公司部门'); ";
            jsText += "item.setBehavior('classic'); ";


            for (int n = 0; n < tree.Root.Childs.Length; n++)
            {
                this.addTree(tree.Root.Childs[n]);
            }

            jsText += "document.write(item); ";
            jsText += "</script>";

            jsPc.Controls.Add(new LiteralControl(jsText));
        }

        /// <summary>
        /// Emits each department before its children, so a parent variable always exists before a
        /// child is added to it. A null or empty DepartmentId is skipped because it would name the
        /// variable plain item and replace the root.
        /// </summary>
        private void addTree(DepartmentItem item)
        {
            if (item == null || item.DepartmentId == null || item.DepartmentId.Equals(""))
            {
                return;
            }
            string sid = Convert.ToString(item.Id);
            string fid = (item.DepartmentId == null) ? "" : item.DepartmentId;
            // A null ParentId gives "", which attaches the node to the root item. Otherwise the
            // parent variable is item plus ParentId.
            string pid = (item.ParentId == null) ? "" : item.ParentId;
            // The JS variable takes its name from DepartmentId, while Id, UserId and Remark are
            // passed as further arguments.
            jsText += "var item" + fid + " = new WebFXTreeItem('" + TreeText(item.DepartmentName) + "','" + fid + "','" + sid + "','" + TreeValue(item.UserId) + "','" + TreeValue(item.Remark) + "','javascript:itemAction(item" + fid + ")');";

            jsText += "item" + pid + ".add(item" + fid + ");";

            for (int n = 0; n < item.Childs.Length; n++)
            {
                this.addTree(item.Childs[n]);
            }


        }

        /// <summary>
        /// Although it is declared last, this initializer runs when the page object is created, so
        /// jsText is "" before Page_Load appends to it.
        /// </summary>
        protected string jsText = "";
    }
}
