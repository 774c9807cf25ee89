/*
 * Renders the information directory hierarchy as a WebFXTree script. Page_Load picks a DirTree
 * constructor from the F query value and passes the root's children to addTree. addTree recurses
 * and appends a declaration and an attach statement per directory to jsText. The completed script
 * is placed in jsPc.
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
    /// DirectoryTree 的摘要说明。
    /// </summary>
    public class DirectoryTree : BasePage
    {
        protected System.Web.UI.WebControls.PlaceHolder jsPc;

        /// <summary>
        /// Encodes directory names first as HTML and then as a JavaScript string, for use inside
        /// single quotes.
        /// </summary>
        private static string TreeText(object value)
        {
            return HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(Convert.ToString(value)));
        }
        protected string jsText = "";

        private void Page_Load(object sender, System.EventArgs e)
        {
            DirTree dirTeee;
            // F selects the DirTree variant: "View" and "Edit" are passed to the constructor. Any
            // other value, including a missing F (null), falls to the parameterless constructor.
            string f = Request.QueryString["F"];
            switch (f)
            {
                case "View":
                    dirTeee = new DirTree("View");
                    break;
                case "Edit":
                    dirTeee = new DirTree("Edit");
                    break;
                default:
                    dirTeee = new DirTree();
                    break;
            }

            jsText += "<script language=javascript> ";
            // The root variable is item2, so a directory whose ParentId is 2 attaches to the root
            // through item2.add.
            jsText += "var item2 = new WebFXTree('信息中心'); ";
            jsText += "item2.setBehavior('classic'); ";

            DirItem dirRoot = dirTeee.Root;
            for (int n = 0; n < dirRoot.Childs.Length; n++)
            {
                this.addTree(dirRoot.Childs[n]);
            }
            jsText += "document.write(item2) ";
            jsText += "</script>";

            jsPc.Controls.Add(new LiteralControl(jsText));
        }

        /// <summary>
        /// Declares a directory, attaches it to its parent, then recurses into its children. This
        /// order puts parent declarations ahead of child add calls. A null item or a negative DirId
        /// ends that branch.
        /// </summary>
        private void addTree(DirItem item)
        {
            if (item == null || item.DirId < 0)
            {
                return;
            }
            string sid = (item.DirId < 0) ? "" : item.DirId.ToString();
            // A negative ParentId leaves fid empty, so the attach statement then targets a
            // variable named just item.
            string fid = (item.ParentId < 0) ? "" : item.ParentId.ToString();
            // The directory ID names the JS variable and is passed as the second argument.
            jsText += "var item" + sid + " = new WebFXTreeItem('" + TreeText(item.DirName) + "','" + sid + "','','','','javascript:itemAction(item" + sid + ")');";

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
