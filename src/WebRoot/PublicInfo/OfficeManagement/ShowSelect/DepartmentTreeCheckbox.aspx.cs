/*
 * Writes inline script that builds a classic-behaviour WebFXTree of departments, whose root action
 * calls checkAll(). Action=Doc takes the department list from DepartmentTreeDoc; anything else
 * uses DepartmentTree. Otherwise the two branches emit identical script. addTree walks each
 * department item depth-first and appends to the shared jsText field, which is finally placed in
 * jsPc.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib.Business;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public class DepartmentTreeCheckbox : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm paramForm;
        protected System.Web.UI.WebControls.PlaceHolder jsPc;
        protected string jsText = "";
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Equals is case-sensitive, so only the exact value "Doc" picks the doc tree.
            if (Request.QueryString["Action"] != null && Request.QueryString["Action"].ToString().Equals("Doc"))
            {
                COSystemLib.Business.DepartmentTreeDoc department_tree = new COSystemLib.Business.DepartmentTreeDoc();
                jsText += "<script language=javascript> ";
                jsText += "var item = new WebFXTree(\"选择部门\",\"javascript:checkAll()\",\"\",\"../../../images/tree/Department.gif\",\"../../../images/tree/Department.gif\"); ";
                jsText += "item.setBehavior('classic'); ";
                for (int i = 0; i < department_tree.Root.Childs.Length; i++)
                {
                    addTree(department_tree.Root.Childs[i]);
                }
                jsText += "document.write(item); ";
                jsText += "</script>";
                jsPc.Controls.Add(new LiteralControl(jsText));
            }
            else
            {
                COSystemLib.Business.DepartmentTree department_tree = new COSystemLib.Business.DepartmentTree();
                jsText += "<script language=javascript> ";
                jsText += "var item = new WebFXTree(\"选择部门\",\"javascript:checkAll()\",\"\",\"../../../images/tree/Department.gif\",\"../../../images/tree/Department.gif\"); ";
                jsText += "item.setBehavior('classic'); ";
                for (int i = 0; i < department_tree.Root.Childs.Length; i++)
                {
                    addTree(department_tree.Root.Childs[i]);
                }
                jsText += "document.write(item); ";
                jsText += "</script>";
                jsPc.Controls.Add(new LiteralControl(jsText));
            }
        }

        /// <summary>
        /// A null item or one with an empty ID is skipped together with its whole subtree. Each
        /// node declares "item&lt;ID&gt;" and adds it to "item&lt;ParentId&gt;", and a null
        /// ParentId attaches it to the root variable "item". For example, ID 12, parent 3 and layer
        /// 2 give the label "DepartmentID_12_3_2" and the call "item3.add(item12)". A parent is
        /// written before its children, so the parent variable exists when the children are added.
        /// </summary>
        private void addTree(COSystemLib.Business.DepartmentItem item)
        {
            if (item == null || item.DepartmentId == null || item.DepartmentId.Equals("")) return;
            string label = item.DepartmentId != null ? "DepartmentID_" + item.DepartmentId + "_" + item.ParentId + "_" + item.Layer : "";
            string pid = item.ParentId == null ? "" : item.ParentId;

            jsText += "var item" + item.DepartmentId + " = new WebFXTreeItem('" + HttpUtility.JavaScriptStringEncode(item.DepartmentName) + "','" + HttpUtility.JavaScriptStringEncode(label) + "','','','');";
            jsText += "item" + pid + ".add(item" + item.DepartmentId + ");";

            for (int i = 0; i < item.Childs.Length; i++)
            {
                addTree(item.Childs[i]);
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

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
