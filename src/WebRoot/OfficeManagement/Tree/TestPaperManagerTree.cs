/*
 * Writes a script for a fixed tree of exam status nodes under a root titled from the query string.
 * When an exam ID is given, addTree may drop the first two statuses. Each remaining status becomes
 * a child node whose ID is its index in ItemNames.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace WebRoot.OfficeManagement.Tree
{
    public partial class TestPaperManagerTree : BasePage
    {
        protected System.Web.UI.WebControls.PlaceHolder jsPc;
        protected string jsText = "";

        /// <summary>
        /// Each index from 0 to 5 becomes both a variable suffix (item0 to item5) and the node ID
        /// passed to itemAction.
        /// </summary>
        string[] ItemNames = { "待安排", "已安排", "考试中", "待批改", "有成绩", "缺考的" };

        private void Page_Load(object sender, System.EventArgs e)
        {
            // Without TestPaperName, the root is titled with the default string; a supplied title
            // is HTML-encoded and then JavaScript-string-encoded.
            string title = Request.QueryString["TestPaperName"] != null ? Request.QueryString["TestPaperName"].ToString() : "考试管理";
            jsText += "<script language=javascript> ";
            // The root variable is named item, not item0, so children are attached with
            // "item.add".
            jsText += "var item = new WebFXTree('" + HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(title)) + "'); ";
            jsText += "item.setBehavior('classic'); ";

			addTree();

			jsText+="document.write(item); ";
			jsText += "</script>";

			jsPc.Controls.Add(new System.Web.UI.LiteralControl(jsText));
        }

        private void addTree()
        {

            int startIdx = 0;
            string id = "";
            if (Request.QueryString["ID"] != null)
            {
                id = Request.QueryString["ID"].ToString();
                ExamManagerLib.TestPaper tp = new ExamManagerLib.TestPaper();
                // When IsTestee is false for the given ID, startIdx becomes 2 and only nodes 2 to
                // 5 are written.
                if (!tp.IsTestee(id)) startIdx = 2;
            }
            for (int i = startIdx; i < ItemNames.Length; i++)
            {
                this.jsText += "var item" + i +
                " = new WebFXTreeItem('" + ItemNames[i] + "','" + i + "','','','','javascript:itemAction(item" + i + ")');\r\n";
                this.jsText += "item.add(item" + i + ");\r\n";
            }
        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent attaches the private Page_Load to Load before base.OnInit runs.
        /// </summary>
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
            this.Load += new System.EventHandler(Page_Load);
        }
        #endregion
    }
}
