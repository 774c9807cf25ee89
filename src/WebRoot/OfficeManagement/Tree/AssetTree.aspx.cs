/*
 * Renders the asset class tree as an inline script. Page_Load loads every class through
 * Config.Class.queryAll and builds a COSystemLib.Business.Tree from that table. It then opens a
 * script with the WebFXTree root variable item0 and walks the root's children through addTree.
 * addTree recurses depth first and appends to the shared jsText field, so each parent's variable
 * is declared before its children add to it. The closing document.write and script tag follow the
 * walk, and the text is placed in jsPc.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using AssetLib;
using COSystemLib.Business;

namespace WebRoot.OfficeManagement.Tree
{
	// WebRoot.Item(PageData) 与 COSystemLib.Business.Item 同名，这里取分类树的结点
	using Item = COSystemLib.Business.Item;

	/// <summary>
	/// AssetTree 的摘要说明。
	/// </summary>
	public class AssetTree : BasePage
	{
		protected System.Web.UI.WebControls.PlaceHolder jsPc;

		protected string jsText="";

		private void Page_Load(object sender, System.EventArgs e)
		{
            Config.Class AssetClass = new Config.Class();

            DataTable assetClass = AssetClass.queryAll();

            COSystemLib.Business.Tree tree = new COSystemLib.Business.Tree(assetClass);
			
				jsText+="<script language=javascript> ";
				jsText+="var item0 = new WebFXTree('分类'); ";
				jsText+="item0.setBehavior('classic'); ";

                Item item = tree.Root;
				for(int i=0;i<item.Childs.Length;i++)
				{
					addTree(item.Childs[i]);
				}
			
				jsText+="document.write(item0) ";
				jsText+="</script>";
			
			

			jsPc.Controls.Add(new System.Web.UI.LiteralControl(jsText));
		}

		private void addTree(Item item)
		{
			// A negative ID skips the node and everything below it.
			if(item==null || item.ID < 0)
				return;
			
			string zID=item.ID < 0?"":item.ID.ToString();
			// Any FatherID below 1 maps to the root variable item0, so top-level classes attach to
			// the tree root: FatherID 0 with ID 5 gives "item0.add(item5)".
			string fID=item.FatherID < 1?"0":item.FatherID.ToString();
			
			// The name is HTML-encoded and then made fit for the single-quoted literal by
			// JsString. The ID serves both as the variable suffix and as the item's second
			// argument.
			jsText+="var item"+zID+" = new WebFXTreeItem('"+WebRoot.CrmManagement.MemberManagement.SystemSet.ShowGrantedHouse.JsString(HttpUtility.HtmlEncode(item.Name))+"','"+zID+"','','','','javascript:itemAction(item"+zID+")');";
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
