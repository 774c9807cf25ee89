/*
 * Renders a category tree as an inline script. Page_Load opens a script that creates the WebFXTree
 * root variable item2, walks the root's children through addTree, then closes with document.write
 * and puts the text into jsPc. addTree appends to the shared jsText field, so the opening must be
 * written before the walk and the closing after it.
 */
using System;

namespace WebRoot.OfficeManagement.Tree
{
	/// <summary>
	/// ACatalogTree 的摘要说明。
	/// </summary>
	public class ACatalogTree : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.PlaceHolder jsPc;

		protected string jsText="";

		private void Page_Load(object sender, System.EventArgs e)
		{
			COSystemLib.Business.ACatologTree tree=new COSystemLib.Business.ACatologTree();
			
				jsText+="<script language=javascript> ";
				jsText+="var item2 = new WebFXTree('档案类别'); ";
				jsText+="item2.setBehavior('classic'); ";

				COSystemLib.Business.ACatologItem item=tree.Root;
				for(int i=0;i<item.Childs.Length;i++)
				{
					addTree(item.Childs[i]);
				}
			
				jsText+="document.write(item2) ";
				jsText+="</script>";

			jsPc.Controls.Add(new System.Web.UI.LiteralControl(jsText));
		}

		private void addTree(COSystemLib.Business.ACatologItem item)
		{
			// A node with a negative ArchivesId is skipped together with its whole subtree.
			if(item==null || item.ArchivesId<0)
				return;
			
			string zID=item.ArchivesId<0?"":item.ArchivesId.ToString();
			string fID=item.ParentId<0?"":item.ParentId.ToString();
			
			// The name is HTML-encoded and then made fit for the single-quoted script literal by
			// JsString.
			jsText+="var item"+zID+" = new WebFXTreeItem('"+WebRoot.CrmManagement.MemberManagement.SystemSet.ShowGrantedHouse.JsString(System.Web.HttpUtility.HtmlEncode(item.ArchivesName))+"','"+zID+"','','','','javascript:itemAction(item"+zID+")');";
			// The node attaches to the variable named item plus its ParentId, so that variable
			// must already be declared. It is either the root item2 or an ancestor emitted earlier
			// in this depth-first walk.
			jsText+="item"+fID+".add(item"+zID+");";

			for(int i=0;i<item.Childs.Length;i++)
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
