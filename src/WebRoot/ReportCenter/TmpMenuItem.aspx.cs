/*
 * Keeps menu rows in an in-memory tree. TmpMenuTree runs a system_menu query and wraps each row in
 * a TmpMenuItem. Layer 0 rows go under an empty root. Deeper rows go under the item whose MenuId
 * equals their FatherMenuID, found by a depth-first search from the root. getItem then flattens
 * the tree into a list in pre-order, root first.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;
using COSystemLib;

namespace WebRoot.ReportCenter
{
	/// <summary>
	/// One menu row plus its child list. Only the DataRow constructor sets fields, so an item built
	/// with the parameterless constructor, as the tree root is, has null MenuName, Url and isLeaf
	/// and a MenuId of 0.
	/// </summary>
	public  class TmpMenuItem
	{
		public TmpMenuItem()
		{
		}
		/// <summary>
		/// The row needs the ID, MenuId, MenuName, URL, Layer, IsLeaf, IconIndex, OrderID, HotKey
		/// and FatherMenuID columns. DataRow lookup by name falls back to a case-insensitive match,
		/// so the query's Url and Isleaf columns are found.
		/// </summary>
		public TmpMenuItem(DataRow dr)
		{
			id = PublicFuction.CNullToInt(dr["ID"]);
            menuId = PublicFuction.CNullToInt64(dr["MenuId"]);
			menuName = PublicFuction.CNullToStr(dr["MenuName"]);
            url = PublicFuction.CNullToStr(dr["URL"]);
            layer = PublicFuction.CNullToInt(dr["Layer"]);
            isLeaf = PublicFuction.CNullToStr(dr["IsLeaf"]);
            iconIndex = PublicFuction.CNullToStr(dr["IconIndex"]);
            orderId = PublicFuction.CNullToStr(dr["OrderID"]);
            hotKey = PublicFuction.CNullToInt(dr["HotKey"]);
            parentId = PublicFuction.CNullToInt64(dr["FatherMenuID"]);
		}
		
		private int id;

        private long menuId;
		private string menuName;
		private string url;
		private int layer;
		private string isLeaf;
		private string iconIndex;
		private string orderId;
		private int hotKey;
		private long parentId;		
		private System.Collections.ArrayList childs=new System.Collections.ArrayList();

        public long MenuId
		{
			get { return menuId; }
		}
		public string MenuName
		{
			get { return menuName; }
		}
		public string Url
		{
			get { return url; }
		}
		public int Layer
		{
			get { return layer; }
		}
		public bool IsLeaf
		{
			// True only when the stored text is exactly 1.
			get { return isLeaf.Equals("1"); }
		}
		public string IconIndex
		{
			get { return iconIndex; }
		}
		public string OrderId
		{
			get { return orderId; }
		}
		public int HotKey
		{
			get { return hotKey; }
		}
        public long ParentId
		{
			get { return parentId; }
		}		
		#region childs
		public TmpMenuItem[] Childs
		{
			get
			{
				// Returns a fresh array, so changing it does not touch the item; addChild is the
				// only way to add children.
				TmpMenuItem[] childs=new TmpMenuItem[this.childs.Count];
				this.childs.CopyTo(childs);
				return childs;
			}
		}
		public void addChild(TmpMenuItem item)
		{
			childs.Add(item);
		}
        /// <summary>
        /// Searches this item and then its descendants in pre-order and returns the first item with
        /// the given MenuId, or null. Because the root's MenuId is 0, searching the tree for 0
        /// returns the root itself.
        /// </summary>
        public TmpMenuItem getById(long menuId)
		{
			TmpMenuItem tm= null; 
			if(this.MenuId.Equals(menuId))
				return this;
			foreach(TmpMenuItem item in this.Childs)
			{
				tm=item.getById(menuId);		
				if(tm != null)
				{
					return tm;
				}
			}
			return tm;
			
		}
		#endregion childs
	}

	public class TmpMenuTree
	{
		/// <summary>
		/// Passing null makes load fall back to its built-in query.
		/// </summary>
		public TmpMenuTree():this(null)
		{}
		private TmpMenuItem root=new TmpMenuItem();
		public TmpMenuTree(String sql)
		{
			load(sql);
		}

		public TmpMenuItem Root
		{
			get { return root; }
		}
		
		public void load()
		{
			this.load(null);
		}
		public void load(String tempSql)
		{
			TmpMenuItem item;
			String Sql;
			
			// A null or empty argument selects the built-in query.
			if(tempSql==null||tempSql.Equals(""))
				Sql=" select Id,MenuId,MenuName,FatherMenuId,Url,Layer-3 as Layer,Isleaf,IconInDex,OrderId,HotKey from system_menu where menuid like '%8005%' and layer>2  order by menuId  ";
			else
				Sql=tempSql;
			DataTable dt=new DataTable();
			DataSource.Query(Sql,null,dt);
			if(dt==null)
				return;
			foreach (DataRow dr in dt.Rows)
			{
				item= new TmpMenuItem(dr);
				// Layer below 1 goes straight under the root. Any other row needs its parent
				// already in the tree; a row whose parent was not read earlier, or does not exist,
				// is dropped, and so are any rows that would have hung under it.
				if(item.Layer<1)
				{
					root.addChild(item);
				}
				else
				{
					
					TmpMenuItem parent=root.getById(item.ParentId);
					if(parent!=null)
					{
						parent.addChild(item);
					}
				}				
			}			
		}
		/// <summary>
		/// Appends item before its children, recursing through the whole subtree; the list is added
		/// to, never cleared.
		/// </summary>
		public void getItem(TmpMenuItem item,ArrayList list)
		{
			list.Add(item);
			foreach(TmpMenuItem x in item.Childs)
			{	
				getItem(x,list);
			}			
		}
	}
}
