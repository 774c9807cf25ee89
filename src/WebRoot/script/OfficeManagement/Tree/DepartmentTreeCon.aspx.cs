/*
 * Renders the company department hierarchy as a WebFXTree script, choosing the source tree from
 * the Action query value. Page_Load calls exactly one of ManagerDepartment, DocDepartment or
 * Department. Each of these builds its own tree type, appends a complete script block to jsText,
 * and feeds the root's children to the shared addTree. Page_Load then places the script in jsPc.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Business;
using COSystemLib.Ado;
using System.Text;
namespace WebRoot.script.OfficeManagement.Tree
{
    /// <summary>
	/// DepartmentTreeCon 的摘要说明。
	/// </summary>
    public class DepartmentTreeCon : BasePage
    {

        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.PlaceHolder jsPc;

        private static string TreeText(object value)
        {
            // HTML-encodes then JavaScript-encodes text that the tree displays.
            return HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(Convert.ToString(value)));
        }

        private static string TreeValue(object value)
        {
            // JavaScript-encodes a value without HTML encoding, so it evaluates back to its raw
            // text.
            return HttpUtility.JavaScriptStringEncode(Convert.ToString(value));
        }
        /// <summary>
        /// Shared by all three builders. Only one builder runs per request, so it holds exactly one
        /// script block.
        /// </summary>
        protected StringBuilder jsText = new StringBuilder();
        protected void Page_Load(object sender, System.EventArgs e)
        {
            string Action = Request.QueryString["Action"] != null ? Request.QueryString["Action"].ToString() : "";
            switch (Action)
            {
                // "Doc" goes straight to the DocDepartment tree.
                case "Doc":
                    this.DocDepartment();
                    break;
                case "Con":
                    // For "Con", a system parameter value decides the tree: "1" gives
                    // DocDepartment, "2" gives ManagerDepartment, and any other value gives
                    // Department.
                    string strValue = new SystemParamValue().getParamValue("10109015", "1");
                    if (strValue != null)
                    {
                        switch (strValue)
                        {
                            case "1":
                                this.DocDepartment();
                                break;
                            case "2":
                                this.ManagerDepartment();
                                break;
                            default:
                                this.Department();
                                break;
                        }
                    }
                    else
                    {
                        // A null parameter value falls back to the unfiltered Department tree.
                        this.Department();
                    }
                    break;
                // A missing or unrecognised Action, which reads as "", uses ManagerDepartment.
                default:
                    this.ManagerDepartment();
                    break;

            }
            jsPc.Controls.Add(new LiteralControl(jsText.ToString()));

        }
        /// <summary>
        ///  管理部门
        /// </summary>
        private void ManagerDepartment()
        {
            // The source differs per builder: DepartmentTree here, DepartmentTreeDoc and
            // DepartmentTree1 below. The emitted script shape is the same.
            DepartmentTree tree = new DepartmentTree();

            jsText.Append("<script language=javascript> ");
            // Root is the bare variable item, matching the empty pid that addTree produces for a
            // null ParentId.
            jsText.Append("var item = new WebFXTree('公司部门'); ");
            jsText.Append("item.setBehavior('classic'); ");

            for (int n = 0; n < tree.Root.Childs.Length; n++)
            {
                this.addTree(tree.Root.Childs[n]);
            }
            jsText.Append("document.write(item); ");
            jsText.Append("</script>");

        }

        private void DocDepartment()
        {
            DepartmentTreeDoc tree = new DepartmentTreeDoc();
            jsText.Append("<script language=javascript> ");
            jsText.Append("var item = new WebFXTree('公司部门'); ");
            jsText.Append("item.setBehavior('classic'); ");


            for (int n = 0; n < tree.Root.Childs.Length; n++)
            {
                this.addTree(tree.Root.Childs[n]);
            }
            jsText.Append("document.write(item); ");
            jsText.Append("</script>");
        }
        private void Department()
        {
            // Built with the argument 1. The output goes through the same addTree as the other two
            // trees.
            DepartmentTree1 tree = new DepartmentTree1(1);
            jsText.Append("<script language=javascript> ");
            jsText.Append("var item = new WebFXTree('公司部门'); ");
            jsText.Append("item.setBehavior('classic'); ");


            for (int n = 0; n < tree.Root.Childs.Length; n++)
            {
                this.addTree(tree.Root.Childs[n]);
            }
            jsText.Append("document.write(item); ");
            jsText.Append("</script>");
        }
        /// <summary>
        /// Emits a department, attaches it, then recurses, so parents are declared before their
        /// children's add calls. A null or empty DepartmentId is skipped, with its subtree, because
        /// "var item" would overwrite the root.
        /// </summary>
        private void addTree(DepartmentItem item)
        {
            if (item == null || item.DepartmentId == null || item.DepartmentId.Equals(""))
            {
                return;
            }
            string sid = Convert.ToString(item.Id);
            string fid = (item.DepartmentId == null) ? "" : item.DepartmentId;
            // A null ParentId attaches to the root item. Otherwise the parent variable is item
            // plus ParentId.
            string pid = (item.ParentId == null) ? "" : item.ParentId;
            // The JS variable is named by DepartmentId. Id, UserId and Remark follow as extra
            // arguments.
            jsText.Append("var item" + fid + " = new WebFXTreeItem('" + TreeText(item.DepartmentName) + "','" + fid + "','" + sid + "','" + TreeValue(item.UserId) + "','" + TreeValue(item.Remark) + "','javascript:itemAction(item" + fid + ")');");

            jsText.Append("item" + pid + ".add(item" + fid + ");");

            for (int n = 0; n < item.Childs.Length; n++)
            {
                this.addTree(item.Childs[n]);
            }


        }
    }
}
