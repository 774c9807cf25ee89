/*
 * Streams the direct children of one house node as an XML tree fragment, for a tree control that
 * loads each level on demand. Page_Load reads ParentID from the query string, picks one of two SQL
 * queries depending on whether the session operator is a super operator, and writes one child
 * element per result row. Each child's src points back to this page with its own ID, so expanding
 * a node repeats the same request one level down. The icon comes from HouseInfo.GetIcon using the
 * node kind and room status, and the title combines the current owner and renter names.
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
using WyglClass.House;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect.Houset
{
	/// <summary>
	/// QueryChildren 的摘要说明。
	/// </summary>
	public class QueryChildren : BasePage
	{
		/// <summary>
		/// Relative folder for house icons; the file name returned by HouseInfo.GetIcon is appended
		/// to it.
		/// </summary>
		protected string ImgPathPrefix = "../../../images/CrmManagement/MemberManagement/house/" ;

		private void Page_Load(object sender, System.EventArgs e)
		{
			string ParentID = PublicFuction.CNullToStr ( Request.QueryString ["ParentID"] ) ;
			
			// When ParentID is empty nothing at all is written, not even an empty tree element.
			if ( ParentID.Length > 0 )
			{
                // The XML goes straight into the response stream as UTF-8, so anything else
                // written to the response would end up inside the document.
                XmlTextWriter xw = new XmlTextWriter(Response.OutputStream, System.Text.Encoding.UTF8);// 向客户端输出
				xw.WriteStartDocument();
				// The outer tree element is closed after the loop, so a parent with no children
				// still yields a well-formed, empty tree.
				xw.WriteStartElement("tree");

				string strSql = string.Empty ;
				COSystemLib.PublicFrame pb = new COSystemLib.PublicFrame( Session);

				// Super operators get every child of ParentID. Other operators get only children
				// that match one of their CRM_OperatorHouse rows: the node is the assigned house,
				// an ancestor of it, or a descendant of it, tested against the pipe-delimited
				// AncestorID paths. That branch uses distinct because one node can match several
				// assignments.
				if (pb.IsSuperOperator())
				{//超级管理员
                    // The left joins keep houses with no room row, sale or rent; isnull supplies a
                    // fixed status string and blank names in those cases. Only sales with
                    // TenementStatus '1' and rent records with IsCeased 1 contribute names. A
                    // house with several matching sale or rent rows comes back once per
                    // combination.
                    strSql = "select a.ID, a.ResName,a.ResKind,a.AncestorID,a.ResIcon,isnull(b.RoomStatus,'0000000000') RoomStatus \n\t,ISNULL(f.[CustomerName],'') Owner, ISNULL(h.[CustomerName],'') Renter from CRM_HouseInfo  a \n left join CRM_RoomInfo b on a.ID=b.HouseID \n LEFT JOIN [Wygl_Tenement_Sales] e ON a.ID = e.[HouseID] AND e.[TenementStatus]='1'\n LEFT JOIN [Wygl_Tenement_CustomerInfo] f ON e.[CustomerID] = f.[ID] \n LEFT JOIN [Wygl_Tenement_RentMaster] g ON a.id = g.[HouseID] AND g.[IsCeased]=1 \n LEFT JOIN [Wygl_Tenement_CustomerInfo] h ON g.[RentCustomerID] = h.[ID] \n where a.ParentID = '" + ParentID.Replace("'", "''") + "' order by a.OrderID";
				}
				else
				{
					//普通操作员
                    strSql = " select distinct a.ID,a.ResName,a.ResKind,a.AncestorID,a.ResIcon,a.OrderID,isnull(c.RoomStatus,'0000000000') RoomStatus \n\t,ISNULL(f.[CustomerName],'') Owner, ISNULL(h.[CustomerName],'') Renter from CRM_HouseInfo a \n inner join CRM_OperatorHouse b \n on b.AncestorID like '%|'+convert(varchar(20),a.id)+'|%' \n or (a.id=b.HouseID) \n or a.AncestorID like +'%|'+convert(varchar(20),b.HouseID)+'|%' \n left join CRM_RoomInfo c on a.ID=c.HouseID \n LEFT JOIN [Wygl_Tenement_Sales] e ON a.ID = e.[HouseID] AND e.[TenementStatus]='1'\n LEFT JOIN [Wygl_Tenement_CustomerInfo] f ON e.[CustomerID] = f.[ID] \n LEFT JOIN [Wygl_Tenement_RentMaster] g ON a.id = g.[HouseID] AND g.[IsCeased]=1 \n LEFT JOIN [Wygl_Tenement_CustomerInfo] h ON g.[RentCustomerID] = h.[ID] \n where b.OperatorCode = '" + PublicFuction.CNullToStr(Session["UserID"].ToString()) + "' and a.ParentID='" + ParentID.Replace("'", "''") + "' order by a.OrderID ";
				}

				DataTable dt = new DataTable () ;
                // The return value of Query is not checked here; the loop reads whatever rows dt
                // holds afterwards.
                COSystemLib.DataSource.Query(strSql, null, dt);
				
				if (dt != null && dt.Rows.Count > 0 )
				{
					for (int i = 0; i < dt.Rows.Count ; i ++)
					{
						string ID = dt.Rows[i]["ID"].ToString();
						string ResName = dt.Rows[i]["ResName"].ToString() ;
						string ResKind = dt.Rows[i]["ResKind"].ToString();
						string AcsID=dt.Rows[i]["AncestorID"].ToString();
						string RoomStatus=dt.Rows[i]["RoomStatus"].ToString();
                        // The owner gets the suffix (业) and the renter a leading space plus (租).
                        // For example, owner A and renter B give the title "A(业) B(租)", and either
                        // part is empty when no name was found.
                        string Owner = dt.Rows[i]["Owner"].ToString().Length==0?"":dt.Rows[i]["Owner"].ToString()+"(业)";
                        string Renter = dt.Rows[i]["Renter"].ToString().Length == 0 ? "" : " " + dt.Rows[i]["Renter"].ToString() + "(租)";
                        string titleText = Owner + Renter;

						// The same image is used for the closed and open states.
						string Img = ImgPathPrefix + HouseInfo.GetIcon(ResKind,RoomStatus); 
						xw.WriteStartElement("tree");
						xw.WriteAttributeString("id", ID );
						xw.WriteAttributeString("text", ResName );
						// The src makes every child expandable by pointing back to this page with
						// the child's ID as the new ParentID.
						xw.WriteAttributeString("src", "QueryChildren.aspx?ParentID="+ ID );
						// listInfo receives the numeric ID unquoted and the kind as a
						// single-quoted string.
						xw.WriteAttributeString("action", "javascript:listInfo("+ ID +",'"+ ResKind +"')");
						xw.WriteAttributeString("icon", Img ) ;
						xw.WriteAttributeString("openIcon", Img ) ;
                        xw.WriteAttributeString("title", titleText);
						xw.WriteEndElement();
					}
				}
				xw.WriteEndElement();
				xw.WriteEndDocument();
				// Close flushes the writer into the response after the outer element and document
				// are ended.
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
