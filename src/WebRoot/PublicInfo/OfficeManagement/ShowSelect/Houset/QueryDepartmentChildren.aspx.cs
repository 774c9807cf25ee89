/*
 * Serves one level of a department tree as XML, loaded on demand. Given a ParentID in the query
 * string, it writes a root tree element that holds one child tree element per sub-department. When
 * ShowUser is 1 it also adds one per active user attached to that parent. Action chooses how
 * departments are narrowed: by the user's permitted departments for doc and account, by the
 * session's managed departments by default, or not at all for all. Each department node's src
 * points back to a QueryDepartmentChildren page with the same Action and ShowUser, so expanding a
 * node repeats the request one level deeper.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data;
using System.Data.OleDb;
using System.Xml;
using System.Text;
using System.Web.Profile;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect.Houset
{
	/// <summary>
	/// QueryDepartmentChildren 的摘要说明
	/// </summary>
	public class QueryDepartmentChildren : BasePage
	{
        /// <summary>
        /// Base URL for tree icons, built from the IPATH prefix inherited from BasePage. Department
        /// nodes pick foldericon, openfoldericon or file images under it.
        /// </summary>
        protected string ImgPathPrefix = IPATH + "/images/tree/";

		private void Page_Load(object sender, System.EventArgs e)
		{
            string ParentID = PublicFuction.CNullToStr(Request.QueryString["ParentID"]);
			// This length check is the only gate: with an empty ParentID the method writes nothing
			// to the response at all.
			if (ParentID.Length>0)
			{
                // The XML goes straight into the response stream in UTF-8. The root element must
                // be ended and the writer closed at the bottom for the document to be complete.
                XmlTextWriter xw = new XmlTextWriter(Response.OutputStream, Encoding.UTF8);
                xw.WriteStartDocument();
                xw.WriteStartElement("tree");
                // An absent Action becomes empty and falls into the default branch of the switch.
                // An absent ShowUser becomes 0, so user leaves are added only when the caller
                // passes 1.
                string Action = Request.QueryString["Action"] != null ? Request.QueryString["Action"].ToString() : string.Empty;
                string ShowUser = Request.QueryString["ShowUser"] != null ? Request.QueryString["ShowUser"].ToString() : "0";


                // The base filter keeps direct children of ParentID. Single quotes are doubled, so
                // a value such as a'b becomes a''b inside the SQL literal.
                string strWhere = " And A.FatherDepartmentID = '" + ParentID.Replace("'", "''") + @"' ";

                string DepartmentIDs = string.Empty;
                // Lower-casing makes the match ignore case, so Doc and DOC both take the doc
                // branch.
                switch (Action.ToLower())
                {
                    case "doc": //文件管理需要根据权限过滤部门
                        // Reads the user id from session; a missing UserID entry throws here.
                        DepartmentIDs = (new SystemUserPermission()).getDocDepartmentsID(HttpContext.Current.Session["UserID"].ToString()).Trim();
                        // The subquery keeps every department whose id appears as a pipe-delimited
                        // segment in a permitted department's ancestor path plus its own id. That
                        // is the permitted departments and all their ancestors, so the path down
                        // to them stays visible. An empty list adds no department restriction.
                        if (DepartmentIDs.Length > 0)
                            strWhere = strWhere + @" And A.DepartmentID IN(
 Select b.departmentid from system_department a 
     left join system_department b on a.ancestorid+convert(varchar(20),a.departmentid)+'|' like '%|'+convert(varchar(20),b.departmentid)+'|%' 
     where a.departmentid in (" + DepartmentIDs + @") 
) 
";
                        // In this branch only departments with Status 1 are listed.
                        strWhere += " And A.Status IN(1) \n";
                        break;
                    case "account": //关联账户
                        // Uses the same permission lookup and ancestor filter as the doc branch.
                        DepartmentIDs = (new SystemUserPermission()).getDocDepartmentsID(HttpContext.Current.Session["UserID"].ToString()).Trim();
                        if (DepartmentIDs.Length > 0)
                            strWhere = strWhere + @" And A.DepartmentID IN(
 Select b.departmentid from system_department a 
     left join system_department b on a.ancestorid+convert(varchar(20),a.departmentid)+'|' like '%|'+convert(varchar(20),b.departmentid)+'|%' 
     where a.departmentid in (" + DepartmentIDs + @") 
) 
";
                        strWhere += " And A.Status IN(1) \n";
                        break;
                    // No extra restriction: every child department is returned, whatever its
                    // Status.
                    case "all":
                        break;
                    default:
                        // Uses the session's ManageDepartmentsID list instead of the permission
                        // lookup, under the same ancestor-path subquery. A missing session entry
                        // throws.
                        if (HttpContext.Current.Session["ManageDepartmentsID"].ToString().Length > 0)
                            strWhere = strWhere + @" And A.DepartmentID IN(
 Select b.departmentid from system_department a 
     left join system_department b on a.ancestorid+convert(varchar(20),a.departmentid)+'|' like '%|'+convert(varchar(20),b.departmentid)+'|%' 
     where a.departmentid in (" + HttpContext.Current.Session["ManageDepartmentsID"].ToString() + @") 
) 
";
                        strWhere += " And A.Status IN(1) \n";
                        break;
                }

                // The rows must carry DepartmentID, DepartmentName and HasChild, which the loop
                // reads by name.
                DataTable dt = (new SystemDepartment())
                                   .TeeeQuery(strWhere);

                string childID = string.Empty;
                string childName = string.Empty;
                string childSrc = string.Empty;
                string childIcon = string.Empty;
                string childOpenIcon = string.Empty;
				
				if (dt!=null && dt.Rows.Count>0)
				{
					for (int i=0;i<dt.Rows.Count;i++)
					{
                        childID = dt.Rows[i]["DepartmentID"].ToString();
                        childName = dt.Rows[i]["DepartmentName"].ToString();

                        // With ShowUser 1 every department uses s.gif. Otherwise HasChild 1 gives
                        // foldericon.png, or openfoldericon.png when the node is open, and any
                        // other value gives file.png in both states.
                        childIcon = ShowUser.Equals("1") ? IPATH + "/images/icon/s.gif" : (dt.Rows[i]["HasChild"].ToString().Equals("1") ? (ImgPathPrefix + "foldericon.png") : (ImgPathPrefix + "file.png"));
                        childOpenIcon = ShowUser.Equals("1") ? IPATH + "/images/icon/s.gif" : (dt.Rows[i]["HasChild"].ToString().Equals("1") ? (ImgPathPrefix + "openfoldericon.png") : (ImgPathPrefix + "file.png"));


                        xw.WriteStartElement("tree");//开始writer子节点
                        xw.WriteAttributeString("id", childID);
                        xw.WriteAttributeString("text", childName);
                        // src lets the client tree fetch this node's children when it is expanded.
                        // Action and ShowUser are carried forward so the whole tree keeps one
                        // filter mode.
                        xw.WriteAttributeString("src", IPATH + "/publicInfo/OfficeManagement/ShowSelect/QueryDepartmentChildren.aspx?ParentID=" + childID + "&Action=" + Action + "&ShowUser=" + ShowUser);
                        // The click handler passes the department id to listInfo as a bare
                        // argument.
                        xw.WriteAttributeString("action", "javascript:listInfo(" + childID + ")");
                        xw.WriteAttributeString("icon", childIcon);
                        xw.WriteAttributeString("openIcon", childOpenIcon);
                        xw.WriteEndElement();//end
					}
				}


                // Only ShowUser 1 adds user leaves; any other value ends the tree after the
                // departments.
                switch (ShowUser)
                {
                    case "1":
                        // A user belongs to ParentID through their own DepartmentID or through a
                        // row in System_UserDepartment. The UNION drops duplicates, so a user
                        // linked both ways appears once. Only users with UserStatus 1 are kept.
                        DataTable userdt = (new SystemUsers()).Query(@"  And A.UserID IN(
  Select A.UserID From System_Users A Where A.DepartmentID IN(" + PublicFuction.FormatIN(ParentID) + @") 
  Union 
  Select UserID From System_UserDepartment Where DepartmentID IN(" + PublicFuction.FormatIN(ParentID) + @") 
) And A.UserStatus IN(1) ");

                        for (int i = 0; i < userdt.Rows.Count; i++)
                        {
                            DataRow dr = userdt.Rows[i];

                            childID = dr["UserID"].ToString();
                            childName = dr["UserName"].ToString();

                            // Sex 2 picks w.gif and any other value picks m.gif. The open icon is
                            // the same because users have no children.
                            childIcon = IPATH + "/images/icon/" + (dr["Sex"].ToString().Equals("2") ? "w" : "m") + ".gif";
                            childOpenIcon = childIcon;


                            xw.WriteStartElement("tree");//开始writer子节点
                            xw.WriteAttributeString("id", childID);
                            xw.WriteAttributeString("text", childName);
                            // src holds the literal text null, so the node has nothing to load.
                            xw.WriteAttributeString("src", "null");
                            // Every string argument goes through QueryCompanyChildren.JsEscape
                            // before being put inside single quotes. The second argument joins
                            // AncestorName and the user name with ->. The fifth joins DepartmentID
                            // and DepartmentName with a hyphen.
                            xw.WriteAttributeString("action", "javascript:UserSelect(" + childID + ",'" + QueryCompanyChildren.JsEscape(dr["AncestorName"].ToString() + "->" + childName) + "','" + QueryCompanyChildren.JsEscape(dr["Account"].ToString()) + "','" + QueryCompanyChildren.JsEscape(childName)
                                                                 + "','" + QueryCompanyChildren.JsEscape(dr["DepartmentID"].ToString() + "-" + dr["DepartmentName"].ToString()) + "')");
                            xw.WriteAttributeString("icon", childIcon);
                            xw.WriteAttributeString("openIcon", childOpenIcon);
                            xw.WriteEndElement();//end
                        }
                        break;
                }
                

                // Closes the root tree element opened before the queries. The writer is closed
                // last so all buffered output reaches the response.
                xw.WriteEndElement();
                xw.WriteEndDocument();
                xw.Close(); 
			}
		}

		#region Web Form 设计器生成的代码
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
