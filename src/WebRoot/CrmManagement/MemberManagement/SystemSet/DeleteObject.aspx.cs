/*
 * Deletes the CRM_SalonInfo node named by the SelfID query value, together with all of its
 * descendants, and reports the result to client script. Page_Load first finds the node's direct
 * children with queryChildren and passes each one to deleteTreeItem, which removes the subtree
 * under it. Only after that is the selected row deleted. The page then counts the rows left in the
 * table and writes a DeleteSuccess call with that count into jsHolder. If any step throws, it
 * writes a DeleteError call with the exception message instead.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;

namespace WebRoot.CrmManagement.MemberManagement.SystemSet
{
	/// <summary>
	/// DeleteObject 的摘要说明。
	/// </summary>
	public class DeleteObject : BasePage
	{
		protected System.Web.UI.WebControls.PlaceHolder jsHolder;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				string SelfID = PublicFuction.CNullToStr(Request.QueryString["SelfID"]);
				// A missing or empty SelfID does nothing and writes no script, so the client gets
				// neither callback.
				if(SelfID.Length>0)
				{
					DataTable childTable = queryChildren(SelfID);		//查询子节点
					if(childTable!=null && childTable.Rows.Count>0)
					{
						for(int i=0;i<childTable.Rows.Count;i++)
						{
							string childID = childTable.Rows[i]["ID"].ToString();
							deleteTreeItem(childID);
						}
					}
					// This runs after every descendant has been removed. Single quotes in SelfID
					// are doubled before it is placed inside the quoted literal.
					DataSource.Execute("delete from CRM_SalonInfo where ID = '" + SelfID.Replace("'", "''") + "'",null);		//删除对象
					DataTable checkTable = new DataTable();
					// The count covers the whole table, not just the deleted subtree. For example,
					// with 12 rows left, the client receives DeleteSuccess(12).
					DataSource.Query("select count(*) from CRM_SalonInfo ", null, checkTable);
					jsHolder.Controls.Add(new LiteralControl("DeleteSuccess(" + checkTable.Rows[0][0].ToString() + "); \r\n"));	
				}
			}
			catch(Exception Err)
			{
				// Quotes, commas and line breaks are stripped so the message fits inside the
				// single-quoted argument of DeleteError.
				string errMsg = Err.Message.Replace("'","").Replace("\"","").Replace(",","").Replace("\r\n","");
				jsHolder.Controls.Add(new LiteralControl("DeleteError('" + errMsg + "'); \r\n"));
			}
		}
		/// <summary>
		/// Deletes one row, then looks up its children and recurses into each one, depth-first.
		/// Children are found by their ParentID value, so the lookup does not depend on the parent
		/// row still existing. The recursion stops at nodes with no children.
		/// </summary>
		private void deleteTreeItem(string ItemId)
		{
			//执行删除动作
			DataSource.Execute("delete from CRM_SalonInfo where ID = " + ItemId, null);
			//查询子节点
			DataTable SonTable = queryChildren(ItemId);
			//判断没有子节点的情形
			if(SonTable==null || SonTable.Rows==null || SonTable.Rows.Count==0)
				return;
			else
			{
				for(int i=0; i<SonTable.Rows.Count; i++)
				{
					string SelfID = SonTable.Rows[i]["ID"].ToString();
					//执行删除的递归调用
					deleteTreeItem(SelfID);
				}
			}
		}
		//查询节点信息
		private DataTable queryItemInfo(string ItemId)
		{
			DataTable temTable = new DataTable();
			string SQL = "select * from CRM_SalonInfo where ID = " + ItemId;
			DataSource.Query(SQL, null, temTable);
			return temTable;
		}
		//查询子节点
		private DataTable queryChildren(string ItemId)
		{
			DataTable temTable = new DataTable();
			string SQL = "select * from CRM_SalonInfo where ParentID = '" + ItemId.Replace("'", "''") + "'";
			DataSource.Query(SQL, null, temTable);
			return temTable;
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
