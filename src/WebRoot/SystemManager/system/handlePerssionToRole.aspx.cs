/*
 * Saves menu permissions for a role from a GET request. When menu=submit and roleID are present,
 * every node of the MenuTree takes its MenuRight from the query value named by its MenuId, and the
 * tree is then saved for the role. Every request ends with a transfer back to the PermissionToRole
 * page for that role.
 */
using System;
using COSystemLib.Ado; 
using COSystemLib.Business;
using COSystemLib;
using System.Web.UI;

namespace WebRoot.SystemManager.system
{
	/// <summary>
	/// handlePerssionToRole 的摘要说明。
	/// </summary>
	public class handlePerssionToRole : System.Web.UI.Page
	{
		private MenuTree menuTree=new MenuTree();
		private String roleID="";
		private SystemRoleRight sRight;
		//为角色保存权限
		private void Page_Load(object sender, System.EventArgs e)
		{
			String flag=Request.QueryString["menu"];
			roleID=Request.QueryString["roleID"];
			if(flag!=null && flag=="submit" && roleID!=null){
				sRight = new SystemRoleRight();
				for(int i = 0; i < menuTree.Root.Childs.Length; i++)
				{
					MenuItem item = menuTree.Root.Childs[i];
					if(item!= null)
					{
						addItem(item);
					}
				}
				this.menuTree.saveRight(roleID);

			}
			
			// A missing roleID adds nothing after roleID=, because concatenating null gives an
			// empty string.
			this.Server.Transfer("../../OfficeManagement/SystemManager/system/PermissionToRole.aspx?roleID="+roleID);
		}

		/// <summary>
		/// Recursive walk over the tree. A node whose MenuId is absent from the query gets a null
		/// MenuRight, and each node's Childs array must be non-null.
		/// </summary>
		private void addItem(MenuItem item)
	    {
			if( item!= null)
			{
				String rightid;
				rightid = Request.QueryString[item.MenuId];
				item.MenuRight=rightid;
				for(int i = 0; i < item.Childs.Length; i++)
					addItem(item.Childs[i]);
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
