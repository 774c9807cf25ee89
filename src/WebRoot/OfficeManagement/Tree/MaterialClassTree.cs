/*
 * Writes a client-side script that builds a WebFXTree of material classes into the jsPc
 * placeholder. Page_Load opens the script with root item0 and walks the root's children. addTree
 * appends, for each node, a variable declaration followed by an add call to its parent. It then
 * recurses, so parent variables are always declared before their children.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WyglClass.StoreHouse;

namespace WebRoot.OfficeManagement.Tree
{
	/// <summary>
	/// MaterialClassTree 的摘要说明。
	/// </summary>
	public partial class MaterialClassTree : BasePage
	{
		protected System.Web.UI.WebControls.PlaceHolder jsPc;
		/// <summary>
		/// Collects the whole script during a single request before it is added to jsPc.
		/// </summary>
		protected string jsText="";

		private void Page_Load(object sender, System.EventArgs e)
		{
			WyglClass.StoreHouse.MaterialClassTree methodTree = new WyglClass.StoreHouse.MaterialClassTree();

			jsText+="<script language=javascript> ";
			jsText+="var item0 = new WebFXTree('物料分类'); ";
			jsText+="item0.setBehavior('classic'); ";

			WyglClass.StoreHouse.MaterialClassItem item=methodTree.Root;
			for(int i=0;i<item.Childs.Length;i++)
			{
				addTree(item.Childs[i]);
			}

			jsText+="document.write(item0) ";
			jsText += "</script>";

			jsPc.Controls.Add(new System.Web.UI.LiteralControl(jsText));
        }
		private void addTree(WyglClass.StoreHouse.MaterialClassItem item)
		{
			if(item==null)return;
			// A negative ID skips the node and its whole subtree.
			if(item.ID<0)return;
			
			string Id=(item.ID<0)?"":item.ID.ToString();
			// A ParentID below 1 attaches the node to the root, e.g. ParentID 0 and ID 7 give
			// "item0.add(item7);".
			string ParentId=(item.ParentID<1)?"0":item.ParentID.ToString();
			
			// The class name is HTML-encoded, then passed through JsString before it goes inside
			// the single-quoted JavaScript argument.
			this.jsText+="var item"+Id+" = new WebFXTreeItem('"+WebRoot.CrmManagement.MemberManagement.SystemSet.ShowGrantedHouse.JsString(HttpUtility.HtmlEncode(item.ClassName))+"','"+Id+"','','','','javascript:itemAction(item"+Id+")');";
			this.jsText+="item"+ParentId+".add(item"+Id+");";

			for (int i = 0; i < item.Childs.Length; i++)
			{
				addTree(item.Childs[i]);
			}
        }
        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Page_Load is private, so it runs only because InitializeComponent attaches it to Load
        /// before base.OnInit.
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
