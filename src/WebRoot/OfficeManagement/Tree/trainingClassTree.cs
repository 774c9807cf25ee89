/*
 * Writes a script that builds a WebFXTree of training course classes into the jsPc placeholder.
 * Page_Load opens the script with root variable item and walks the root's children from
 * TrainingClassTree. addTree names each node variable after its ClassID and attaches it to the
 * variable named after its ParentId. It then recurses, so parents are declared before children.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Hr.Training;

namespace WebRoot.OfficeManagement.Tree
{
    /// <summary>
    /// TrainingClassTree 的摘要说明。
    /// </summary>
    public partial class trainingClassTree : BasePage
    {
        protected System.Web.UI.WebControls.PlaceHolder jsPc;
        protected string jsText = "";
        private void Page_Load(object sender, System.EventArgs e)
        {
            Hr.Training.TrainingClassTree methodTree = new Hr.Training.TrainingClassTree();

            jsText += "<script language=javascript> ";
            jsText += "var item = new WebFXTree('课程分类'); ";
            jsText += "item.setBehavior('classic'); ";

            TrainingClassItem item = methodTree.Root;
            for (int i = 0; i < item.Childs.Length; i++)
            {
                addTree(item.Childs[i]);
            }

            jsText += "document.write(item); ";
            jsText += "</script>";

            jsPc.Controls.Add(new System.Web.UI.LiteralControl(jsText));
        }
        private void addTree(Hr.Training.TrainingClassItem item)
        {
            // A node with a null or empty ClassID is skipped with its whole subtree, since its
            // variable name would be missing.
            if (item == null || item.ClassID == null || item.ClassID.Equals("")) return;

            string iddesc = Convert.ToString(item.Id);
            string id = item.ClassID == null ? "" : item.ClassID;
            // A null ParentId becomes an empty string, so a top-level node attaches to the root;
            // for example, ClassID "A1" gives "item.add(itemA1);".
            string pId = item.ParentId == null ? "" : item.ParentId;

            // The arguments are the encoded class name, ClassID, the numeric Id as text, ClassID
            // again, and Depict, each JavaScript-string-encoded. The variable name uses the raw
            // ClassID.
            this.jsText += "var item" + id +
                " = new WebFXTreeItem('" + HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(item.ClassName)) + "','" + HttpUtility.JavaScriptStringEncode(id) + "','" + HttpUtility.JavaScriptStringEncode(iddesc) + "','" + HttpUtility.JavaScriptStringEncode(item.ClassID) + "','" + HttpUtility.JavaScriptStringEncode(item.Depict) + "','javascript:itemAction(item" + id + ")');";

            this.jsText += "item" + pId + ".add(item" + id + ");";

            for (int i = 0; i < item.Childs.Length; i++)
            {
                addTree(item.Childs[i]);
            }
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Page_Load is private and runs only through the Load handler attached here.
        /// </summary>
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
