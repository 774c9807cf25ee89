/*
 * Renders the company department hierarchy from DepartmentTree as a WebFXTree script, in a page
 * that derives from System.Web.UI.Page rather than BasePage. Page_Load walks the root's children
 * through the recursive addTree, which appends a declaration and an attach statement per
 * department to jsText. The script is then added to jsPc.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using COSystemLib.Business;

namespace WebRoot_integrate.script.OfficeManagement.Tree
{
    public class DepartmentUserTree2 : System.Web.UI.Page
    {
        protected System.Web.UI.WebControls.PlaceHolder jsPc;

        private static string TreeText(object value)
        {
            // Display encoding: HTML first, then JavaScript, so markup in a name shows as text.
            return HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(Convert.ToString(value)));
        }

        private static string TreeValue(object value)
        {
            // JavaScript encoding only, so the literal evaluates to the exact source value.
            return HttpUtility.JavaScriptStringEncode(Convert.ToString(value));
        }
        protected string jsText = "";

        private void Page_Load(object sender, System.EventArgs e)
        {
            DepartmentTree tree = new DepartmentTree();

            jsText += "<script language=javascript> ";
            // The root is the bare variable item, which departments with a null ParentId attach
            // to.
            jsText += "var item = new WebFXTree('公司部门'); ";
            jsText += "item.setBehavior('classic'); ";


            for (int n = 0; n < tree.Root.Childs.Length; n++)
            {
                this.addTree(tree.Root.Childs[n]);
            }

            jsText += "document.write(item); ";
            jsText += "</script>";

            this.jsPc.Controls.Add(new LiteralControl(jsText));
        }

        /// <summary>
        /// Emits a department and attaches it before recursing, so parent variables exist before
        /// child add calls. A null or empty DepartmentId is skipped, along with its subtree,
        /// because it would declare "var item" over the root.
        /// </summary>
        private void addTree(DepartmentItem item)
        {
            if (item == null || item.DepartmentId == null || item.DepartmentId.Equals(""))
            {
                return;
            }
            string sid = Convert.ToString(item.Id);
            string fid = (item.DepartmentId == null) ? "" : item.DepartmentId;
            // A null ParentId gives "" and thus item.add, attaching the department to the root.
            string pid = (item.ParentId == null) ? "" : item.ParentId;
            // The JS variable is named from DepartmentId. Id, UserId and Remark follow as extra
            // arguments.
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
