/*
 * Writes the direct children of one CRM_SalonInfo node as XML for a client tree. For the ParentID
 * query value it writes a tree root with one tree element per child. Each element carries the
 * child's name, a URL that loads that child's own children, a listInfo action carrying its
 * ancestor path, and icons. Nothing is written when ParentID is empty.
 */
using System;
using System.Data;
using System.Web;
using System.Xml;
using System.Text;
using COSystemLib;
using COSystemLib.Base;

namespace WebRoot.CrmManagement.MemberManagement.SystemSet
{
	/// <summary>
	/// QueryChildren 的摘要说明。
	/// </summary>
	public class QueryChildren : BasePage
	{
		/// <summary>
		/// This path is relative to the page and is used for both the closed and open icons.
		/// </summary>
		protected string ImgPathPrefix = "../../../../images/CrmManagement/MemberManagement/";
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			string ParentID = PublicFuction.CNullToStr(Request.QueryString["ParentID"]);
			if(ParentID.Length > 0)
			{
				// The XML is written straight to the response stream in UTF-8.
				XmlTextWriter XmlWriter = new XmlTextWriter(Response.OutputStream,Encoding.UTF8);
				XmlWriter.WriteStartDocument();
				XmlWriter.WriteStartElement("tree");
				string CommandText = "select * from CRM_SalonInfo where ParentID = '" + ParentID.Replace("'", "''") + "'";
				DataTable CommandTable = new DataTable();
				DataSource.Query(CommandText, null, CommandTable);
				if(CommandTable != null && CommandTable.Rows.Count > 0)
				{
					for(int i=0;i<CommandTable.Rows.Count;i++)
					{
						string ObjectID = CommandTable.Rows[i]["ID"].ToString();
						string ObjectName = CommandTable.Rows[i]["SalonName"].ToString();
						string ObjectAncestorID = CommandTable.Rows[i]["AncestorID"].ToString();
						string Icon = ImgPathPrefix + "home.gif";
						string QueryAncestorID = "";
						// "|0|" marks a top-level node, whose path is just its own ID. Otherwise
						// the ID is appended to the stored path, so ancestors "|2|" and ID 7 give
						// "|2|7|", sent as "-2-7-".
						if(!ObjectAncestorID.Equals("|0|"))
						{
							QueryAncestorID = ObjectAncestorID + ObjectID + "|";
						}
						else
						{
							QueryAncestorID = "|" + ObjectID + "|";
						}
						QueryAncestorID = QueryAncestorID.Replace("|","-");//两层处理，为了服务器端的截取方便
						XmlWriter.WriteStartElement("tree");
						XmlWriter.WriteAttributeString("text",ObjectName);
						// The child's ID goes into the src URL, so each expanded node requests its
						// own children one level at a time.
						XmlWriter.WriteAttributeString("src","../MemberSalonSet/QueryChildren.aspx?ParentID=" + ObjectID);
						// The ID is passed unquoted as the first argument, an empty string as the
						// second, and the dash-separated path as the third.
						XmlWriter.WriteAttributeString("action","javascript:listInfo(" + ObjectID + ",\'\',\'" + QueryAncestorID + "\')");
						XmlWriter.WriteAttributeString("icon",Icon);
						XmlWriter.WriteAttributeString("openIcon",Icon);	
						XmlWriter.WriteEndElement();	
					}
				}
				XmlWriter.WriteEndElement();	
				XmlWriter.WriteEndDocument();
				// Closing the writer ends the document and flushes it to the response.
				XmlWriter.Close();			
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
