/*
 * Writes one level of a charge tree as XML. Given a charge item ID in ParentID, it lists the
 * charge standards under that item whose house falls within the current operator's assigned
 * houses, one leaf element per standard. Nothing is written when ParentID is empty.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;
using COSystemLib;
using System.Xml;
using System.Web.Security ;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
	/// <summary>
	/// QueryChargeChildren 的摘要说明。
	/// </summary>
	public class QueryChargeChildren : BasePage
	{
		protected string ImgPathPrefix = "../../../images/" ;

		private void Page_Load(object sender, System.EventArgs e)
		{
			string ParentID = PublicFuction.CNullToStr ( Request.QueryString ["ParentID"] ) ;
			
			if ( ParentID.Length > 0 )
			{
				XmlTextWriter xw = new XmlTextWriter(Response.OutputStream,System.Text.Encoding.UTF8);// 向客户端输出
				xw.WriteStartDocument();
				xw.WriteStartElement("tree");

				// A standard is kept when its house is an ancestor of an assigned house, or when
				// the house's own path (AncestorID plus its ID and a pipe) contains the assigned
				// house ID, i.e. the house is or lies below it. Session["UserID"] is inserted as a
				// bare value and throws if absent.
				string strSql = "select a.ID ChargeID, a.ChargeName\r\nfrom Wygl_Charge_ChargeStandard a\r\nleft join CRM_HouseInfo c on c.ID = a.HouseID\r\nleft join CRM_OperatorHouse x on x.AncestorID like '%|' + convert(varchar(20),c.ID) + '|%' or c.AncestorID + convert(varchar(20),c.ID) + '|'  like + '%|' + convert(varchar(20),x.HouseID) + '|%'\r\nwhere x.OperatorCode = " + Session["UserID"].ToString() + "\r\nand ChargeItemID = '" + ParentID.Replace("'", "''") + "'";

				DataTable dt = new DataTable () ;
				COSystemLib.DataSource.Query(strSql,null,dt);

				// An empty result still produces an empty outer tree element.
				foreach ( DataRow dr in dt.Rows )
				{
					string ID = dr["ChargeID"].ToString();
					string Name = dr["ChargeName"].ToString();
					string Img = ImgPathPrefix + "menu_icon_03.gif" ;

					xw.WriteStartElement("tree");
					xw.WriteAttributeString("id", ID );
					xw.WriteAttributeString("text", Name );
					// Every item's src asks this page for ParentID=0.
					xw.WriteAttributeString("src", "QueryChargeChildren.aspx?ParentID=0" );
					// listInfo receives the ID, the single-quoted name and a fixed third argument
					// of 1.
					xw.WriteAttributeString("action", "javascript:listInfo("+ ID +",'"+ Name +"',1)");
					xw.WriteAttributeString("icon", Img ) ;
					xw.WriteAttributeString("openIcon", Img ) ;
					xw.WriteEndElement();
				}

				xw.WriteEndElement();
				xw.WriteEndDocument();
				xw.Close();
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
