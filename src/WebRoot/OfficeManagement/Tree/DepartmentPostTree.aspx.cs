/*
 * Renders the company department hierarchy from DepartmentTree as a WebFXTree script. Page_Load
 * creates the tree and hands each top-level child to addTree. addTree recurses in pre-order and
 * appends one declaration and one attach statement per department to jsText. The finished script
 * is then added to jsPc as a literal.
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
    /// DepartmentPostTree 的摘要说明。
    /// </summary>
    public class DepartmentPostTree : BasePage
    {
        protected System.Web.UI.WebControls.PlaceHolder jsPc;

        /// <summary>
        /// HTML-encodes and then JavaScript-string-encodes the value, for text the tree displays.
        /// </summary>
        private static string TreeText(object value)
        {
            return HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(Convert.ToString(value)));
        }

        /// <summary>
        /// Only JavaScript-string-encodes the value, so the literal evaluates back to the raw text
        /// with no HTML entities.
        /// </summary>
        private static string TreeValue(object value)
        {
            return HttpUtility.JavaScriptStringEncode(Convert.ToString(value));
        }
        protected string jsText = "";

        private void Page_Load(object sender, System.EventArgs e)
        {
            DepartmentTree tree = new DepartmentTree();

            jsText += "<script language=javascript> ";
            // The root variable is named plain item, which is what an empty ParentId resolves to
            // in addTree.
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
        /// Skips a department with a null or empty DepartmentId. Without that guard the declaration
        /// would be "var item", replacing the root. A skipped department takes its subtree with it.
        /// </summary>
        private void addTree(DepartmentItem item)
        {
            if (item == null || item.DepartmentId == null || item.DepartmentId.Equals(""))
            {
                return;
            }
            string sid = Convert.ToString(item.Id);
            string fid = (item.DepartmentId == null) ? "" : item.DepartmentId;
            // A null ParentId becomes "", so the node attaches to the root through item.add.
            // Otherwise ParentId D1 gives itemD1.add(itemD2).
            string pid = (item.ParentId == null) ? "" : item.ParentId;
            // The variable is named by DepartmentId, not Id. Id, UserId and Remark travel as extra
            // constructor arguments, with UserId and Remark encoded by TreeValue.
            jsText += "var item" + fid + " = new WebFXTreeItem('" + TreeText(item.DepartmentName) + "','" + fid + "','" + sid + "','" + TreeValue(item.UserId) + "','" + TreeValue(item.Remark) + "','javascript:itemAction(item" + fid + ")');";

            jsText += "item" + pid + ".add(item" + fid + ");";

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
