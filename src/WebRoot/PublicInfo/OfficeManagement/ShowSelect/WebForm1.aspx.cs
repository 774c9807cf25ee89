/*
 * Material picker page. On the first GET, it walks MaterialClassTree recursively and emits inline
 * script that builds a WebFXTree of material classes. Each class becomes a variable item<ID>
 * attached to item<ParentID>, and top-level classes attach to item0, the tree root. Two Ajax
 * methods return materials filtered by class, or by code and name, optionally limited to one
 * storehouse, as escaped strings.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;
using AjaxPro;
using COSystemLib;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
	/// <summary>
	/// WebForm1 的摘要说明。
	/// </summary>
	public class WebForm1 : BasePage
	{
		protected System.Web.UI.WebControls.PlaceHolder jsPc;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.DropDownList dorr;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox UserName;
		protected System.Web.UI.WebControls.Label Label3;
		protected System.Web.UI.WebControls.DropDownList States;
		protected System.Web.UI.WebControls.ListBox lstAllUser;
		protected System.Web.UI.WebControls.ListBox lstSUser;
		protected System.Web.UI.WebControls.TextBox tmpValue;
		protected System.Web.UI.WebControls.TextBox frmName;
		protected System.Web.UI.WebControls.LinkButton LinkButtonHidden;
		protected System.Web.UI.WebControls.TextBox MaterialCode;
		protected System.Web.UI.WebControls.TextBox MaterialName;
		/// <summary>
		/// Appended to by both Page_Load and addTree; the order matters because a parent's variable
		/// must be declared before a child calls add on it.
		/// </summary>
		protected string jsText = "";

		private void Page_Load(object sender, System.EventArgs e)
		{
			Utility.RegisterTypeForAjax(typeof(WebForm1));
			if(!this.Page.IsPostBack)
			{
				WyglClass.StoreHouse.MaterialClassTree tree = new WyglClass.StoreHouse.MaterialClassTree();
				jsText += "<script language=javascript> ";
				jsText += "var item0 = new WebFXTree('物料分类'); ";
				jsText += "item0.setBehavior('classic'); ";
				// Only the root's children are emitted; the root itself is represented by item0.
				WyglClass.StoreHouse.MaterialClassItem root = tree.Root;
				for(int i=0;i<root.Childs.Length;i++)
				{
					addTree(root.Childs[i]);
				}
				jsText += "document.write(item0) ";
				jsText += "</script>";
				jsPc.Controls.Add(new LiteralControl(jsText));
			}
		}
		private void addTree(WyglClass.StoreHouse.MaterialClassItem item)
		{
			// A null node or one with a negative ID is skipped together with its whole subtree.
			if( item == null || item.ID < 0 ) return;
			string pid = item.ID<0? "":item.ID.ToString();
			// A ParentID below 1 maps to item0, so a top-level class 12 emits "item0.add(item12)".
			string parentid = item.ParentID<1? "0" : item.ParentID.ToString();
			// The class name is escaped for a single-quoted JS string. Backslashes are doubled
			// first so later escapes are not doubled again; then quotes, CR and LF are escaped,
			// and "</" is split so it cannot close the script element. For example, O'Neil becomes
			// O\'Neil.
			jsText += "var item" + pid + " = new WebFXTreeItem('" + (item.ClassName ?? "").Replace("\\", "\\\\").Replace("'", "\\'").Replace("\r", "\\r").Replace("\n", "\\n").Replace("</", "<\\/") + "','" + pid + "','','','','javascript:itemAction(item" + pid + ")');";
			jsText += "item" + parentid + ".add(item" + pid + ");";
			// Children are visited after their own declaration, so depth-first order always has
			// the parent variable in place.
			for(int i=0;i<item.Childs.Length;i++)
			{
				addTree(item.Childs[i]);
			}
		}
		[AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
		public string GetMaterialNames(string CID, string StoreHouseID)
		{
			string strTmp="";
			if (CID!=null && CID.Length>0)
			{
				// Builds each class path as ancestorid + id + '|' and matches it against
				// '%|CID|%', so materials in class CID or any class below it match. For example,
				// CID 7 matches the path "|1|7|12|".
				strTmp = " And (b.ancestorid + convert(varchar(20),B.id ) + '|'  like  '%|"+ CID.Replace("'", "''") +"|%' ) \n";
			}
			DataTable tb = null;
			// Without a StoreHouseID the one-argument QueryMaterial is used; otherwise the
			// storehouse overload is used.
			if (string.IsNullOrEmpty(StoreHouseID))
				tb=(new WyglClass.StoreHouse.Material()).QueryMaterial(strTmp);
			else tb=(new WyglClass.StoreHouse.Material()).QueryMaterial(strTmp, StoreHouseID);
			string reStr ="";
			for(int i=0;i<=tb.Rows.Count-1;i++)
			{
				// Each record is code:name followed directly by the left amount with no separator,
				// then :spec; records are joined by &. For example, "M01:Bolt25:M6&M02:Nut40:M6".
				reStr =reStr+ (tb.Rows[i]["MaterialCode"])+":"+(tb.Rows[i]["MaterialName"])+(tb.Rows[i]["MaterialLeftAmount"])+":"+(tb.Rows[i]["Spec"]) +"&";
			}
			if (reStr.Length>0)
			{
				// Removes the trailing & after the last record.
				reStr = reStr.Substring(0,reStr.Length-1);
			}
			return Microsoft.JScript.GlobalObject.escape(reStr);
		}

		[AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
		public string GetMaterialNamesByMaterial( string MaterialCode, string MaterialName, string StoreHouseID)
		{
			string strTmp="";
			// A null code passes this test and becomes LIKE '%%' through ?? "", which matches
			// every code; the name filter below behaves the same way.
			if (MaterialCode!="")
			{
				strTmp=strTmp+" AND a.MaterialCode LIKE '%"+(MaterialCode ?? "").Replace("'", "''")+"%'";
			}
			if (MaterialName!="")
			{
				strTmp=strTmp+" AND a.MaterialName LIKE '%"+(MaterialName ?? "").Replace("'", "''")+"%'";
			}
			DataTable tb = null;
			if (string.IsNullOrEmpty(StoreHouseID))
				tb=(new WyglClass.StoreHouse.Material()).QueryMaterial(strTmp);
			else tb=(new WyglClass.StoreHouse.Material()).QueryMaterial(strTmp, StoreHouseID);
			string reStr ="";
			for(int i=0;i<=tb.Rows.Count-1;i++)
			{
				// Same record layout as GetMaterialNames, but without the spec field.
				reStr =reStr+ (tb.Rows[i]["MaterialCode"])+":"+(tb.Rows[i]["MaterialName"])+(tb.Rows[i]["MaterialLeftAmount"])+"&";
			}
			if (reStr.Length>0)
			{
				reStr = reStr.Substring(0,reStr.Length-1);
			}
			return Microsoft.JScript.GlobalObject.escape(reStr);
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
