/*
 * Serves a lazily loaded department tree in two modes, chosen by the ParentID query value. With no
 * ParentID, the page writes inline script that builds a WebFXTree of the top-level departments.
 * Each node points back at this page with ParentID and Action=all. With ParentID, the page answers
 * the tree's fetch with an XML document listing that department's active children, filtered by the
 * Action permission mode. When ShowUser=1, the document also lists the department's active users,
 * and then the response ends. Each child's src carries ParentID, Action and ShowUser forward, so
 * deeper levels keep the same mode.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml;
using System.Text;
using COSystemLib.Ado;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    /// <summary>
    /// 部门树，可按需列出部门下的员工供选择
    /// </summary>
    public class DepartmentLoadTreeMono : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.PlaceHolder jsPc;

        protected void Page_Load(object sender, EventArgs e)
        {
            string ParentID = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["ParentID"]);

            // 服务器生成树型结构
            if (string.IsNullOrEmpty(ParentID))
            {
                StringBuilder sb = new StringBuilder();
                // A top-level department has a FatherDepartmentID that is null, empty or '0'.
                string SQLWhere = " And IsNull(A.FatherDepartmentID,'') IN('','0') \n";
                // TeeeQuery takes a WHERE fragment that starts with And, the same form
                // GetDepartmentChildren builds.
                DataTable dt = new SystemDepartment().TeeeQuery(SQLWhere);

                sb.Append("<script language=javascript> ");
                sb.Append("var tree = new WebFXTree('公司部门'); ");
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow dtr = dt.Rows[i];
                    sb.Append(BuildItemJs(dtr));
                }
                sb.Append("document.write(tree); ");
                sb.Append("</script>");

                // The script lands in jsPc, and document.write renders the tree at that spot when
                // the page loads.
                this.jsPc.Controls.Add(new LiteralControl(sb.ToString()));
            }
            else
            {
                GetDepartmentChildren(ParentID);
            }
        }
        /// <summary>
        /// 服务器生成树型结构
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private string BuildItemJs(DataRow dr)
        {
            string result = "";
            string jsIconSurfix = string.Empty;
            // Leaf departments get file.png for both icon slots. Departments with children leave
            // the icon arguments empty.
            if (!dr["HasChild"].ToString().Equals("1")) jsIconSurfix = IPATH + "/images/tree/file.png";

            // Encoded twice because the values sit inside NodeSelect('...') in a javascript: URL,
            // which is itself a double-quoted JS literal. The label and src URL sit in the literal
            // directly and are encoded once.
            string nodeID = HttpUtility.JavaScriptStringEncode(HttpUtility.JavaScriptStringEncode(dr["DepartmentID"].ToString()));
            string nodeName = HttpUtility.JavaScriptStringEncode(HttpUtility.JavaScriptStringEncode(dr["DepartmentName"].ToString()));
            string nodeAncestor = HttpUtility.JavaScriptStringEncode(HttpUtility.JavaScriptStringEncode(dr["AncestorName"].ToString()));
            // Top-level nodes always request Action=all and send no ShowUser, so the second level
            // takes the "all" branch and, with ShowUser defaulting to "0", lists no users.
            result = "tree.add(new WebFXLoadTreeItem(\"" + HttpUtility.JavaScriptStringEncode(dr["DepartmentName"].ToString()) + "\",\"" + IPATH + "/publicInfo/OfficeManagement/ShowSelect/DepartmentLoadTreeMono.aspx?Action=all&ParentID=" + HttpUtility.JavaScriptStringEncode(dr["DepartmentID"].ToString()) + "\", \"javascript:NodeSelect('" + nodeID + "','" + nodeName + "','" + nodeAncestor + "')\",\"\", \"" + jsIconSurfix + "\", \"" + jsIconSurfix + "\"));";
            return result;
        }
        /// <summary>
        /// 动态读取树形
        /// </summary>
        /// <param name="parentID"></param>
        private void GetDepartmentChildren(string parentID)
        {
            string imgPath = string.Concat(IPATH, "/images/tree/");

            // An empty parentID writes nothing.
            if (parentID.Length > 0)
            {
                // XML goes straight to the response stream as UTF-8, bypassing the page's normal
                // rendering.
                System.Xml.XmlTextWriter xmlWriter = new System.Xml.XmlTextWriter(this.Response.OutputStream, System.Text.Encoding.UTF8);

                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement("tree");

                string Action = (Request.QueryString["Action"] != null) ? Request.QueryString["Action"].ToString() : string.Empty;
                string ShowUser = (Request.QueryString["ShowUser"] != null) ? Request.QueryString["ShowUser"].ToString() : "0";

                string strWhere = " And A.FatherDepartmentID = '" + parentID.Replace("'", "''") +
                    "' ";
                DataTable dtData;
                // Action is matched case-insensitively, so "Doc" and "doc" take the same branch.
                // Every branch limits results to departments with Status 1.
                switch (Action.ToLower())
                {
                    // An empty or unknown Action lands here. When ManageDepartmentsID is
                    // non-empty, the subquery keeps only departments whose ID lies on a managed
                    // department's path, that is, the managed department itself or one of its
                    // ancestors.
                    default:
                        //管理权限

                        if (Session["ManageDepartmentsID"].ToString().Length > 0)
                            strWhere += " And A.DepartmentID IN(\n Select b.departmentid from system_department a \n     left join system_department b on a.ancestorid+convert(varchar(20),a.departmentid)+'|' like '%|'+convert(varchar(20),b.departmentid)+'|%' \n     where a.departmentid in (" + Session["ManageDepartmentsID"].ToString() + ") \n) \n";
                        strWhere += " And A.Status IN(1) \n";

                        break;
                    // Same path expansion, but based on the user's doc departments. An empty list
                    // leaves only the status filter.
                    case "doc":
                        //公文权限
                        string strDocDepartment = new SystemUserPermission().getDocDepartmentsID(System.Web.HttpContext.Current.Session["UserID"].ToString()).Trim();
                        if (strDocDepartment.Length > 0) strWhere = strWhere + " And A.DepartmentID IN(\n Select b.departmentid from system_department a \n     left join system_department b on a.ancestorid+convert(varchar(20),a.departmentid)+'|' like '%|'+convert(varchar(20),b.departmentid)+'|%' \n     where a.departmentid in (" + strDocDepartment + ") \n) \n";
                        strWhere += " And A.Status IN(1) \n";
                        break;
                    // Uses the same getDocDepartmentsID list and expansion as "doc".
                    case "account"://账户管理所需
                        string strAccountDepartment = new SystemUserPermission().getDocDepartmentsID(System.Web.HttpContext.Current.Session["UserID"].ToString()).Trim();
                        if (strAccountDepartment.Length > 0) strWhere = strWhere + " And A.DepartmentID IN(\n Select b.departmentid from system_department a \n     left join system_department b on a.ancestorid+convert(varchar(20),a.departmentid)+'|' like '%|'+convert(varchar(20),b.departmentid)+'|%' \n     where a.departmentid in (" + strAccountDepartment + ") \n) \n";
                        strWhere += " And A.Status IN(1) \n";
                        break;
                    case "all":
                        strWhere += " And A.Status IN(1) \n";
                        break;
                }

                dtData = new SystemDepartment().TeeeQuery(strWhere);
                if (dtData != null && dtData.Rows.Count > 0)
                {
                    for (int i = 0; i < dtData.Rows.Count; i++)
                    {
                        DataRow dtr = dtData.Rows[i];
                        string strDepartmentID = dtr["DepartmentID"].ToString();//ID
                        string strDepartmentName = dtr["DepartmentName"].ToString();//Name
                        // With ShowUser=1, every department node uses s.gif. Otherwise nodes with
                        // children get folder icons and leaves get file.png.
                        string icon = ShowUser.Equals("1") ? string.Concat(IPATH, "/images/icon/s.gif") : dtr["HasChild"].ToString().Equals("1") ? string.Concat(imgPath, "foldericon.png") : string.Concat(imgPath, "file.png");
                        string openIcon = ShowUser.Equals("1") ? string.Concat(IPATH, "/images/icon/s.gif") : dtr["HasChild"].ToString().Equals("1") ? string.Concat(imgPath, "openfoldericon.png") : string.Concat(imgPath, "file.png");
                        xmlWriter.WriteStartElement("tree");
                        xmlWriter.WriteAttributeString("id", strDepartmentID);
                        xmlWriter.WriteAttributeString("text", strDepartmentName);
                        xmlWriter.WriteAttributeString("src", IPATH + "/publicInfo/OfficeManagement/ShowSelect/DepartmentLoadTreeMono.aspx?ParentID=" + strDepartmentID + "&Action=" + Action + "&ShowUser="+ShowUser);
                        // Encoded only once here, because the action is an XML attribute value
                        // rather than text nested inside another JS literal.
                        xmlWriter.WriteAttributeString("action", "javascript:NodeSelect('" + HttpUtility.JavaScriptStringEncode(dtr["DepartmentID"].ToString()) + "','" + HttpUtility.JavaScriptStringEncode(strDepartmentName) + "','" + HttpUtility.JavaScriptStringEncode(dtr["AncestorName"].ToString()) + "')");
                        xmlWriter.WriteAttributeString("icon", icon);
                        xmlWriter.WriteAttributeString("openIcon", openIcon);
                        xmlWriter.WriteEndElement();
                    }
                }

                // Users are written after the child departments, so they appear below them under
                // the same parent.
                switch (ShowUser)
                {
                    case "1":
                        string parentIDList = COSystemLib.Base.PublicFuction.FormatIN(parentID.Replace("'", "''"));
                        // The union covers users whose primary department is the parent and users
                        // linked through System_UserDepartment, and a user found both ways is
                        // listed once. Only users with UserStatus 1 are included.
                        string SQL = "  And A.UserID IN(\n  Select A.UserID From System_Users A Where A.DepartmentID IN(" + parentIDList + ") \n  Union \n  Select UserID From System_UserDepartment Where DepartmentID IN(" + parentIDList + ") \n) And A.UserStatus IN(1) ";
                        dtData = new COSystemLib.Ado.SystemUsers().Query(SQL);
                        for (int i = 0; i < dtData.Rows.Count; i++)
                        {
                            DataRow dtr = dtData.Rows[i];
                            string UserID = dtr["UserID"].ToString();
                            string UserName = dtr["UserName"].ToString();
                            // Sex "2" selects w.gif; any other value selects m.gif.
                            string iconUser = string.Concat(IPATH, "/images/icon/", dtr["Sex"].ToString().Equals("2") ? "w" : "m", ".gif");
                            string openIconUser = iconUser;
                            xmlWriter.WriteStartElement("tree");
                            xmlWriter.WriteAttributeString("id", UserID);
                            xmlWriter.WriteAttributeString("text", UserName);
                            // User nodes get the literal text "null" instead of a child URL.
                            xmlWriter.WriteAttributeString("src", "null");
                            // UserSelect receives the numeric UserID unquoted, the path
                            // "AncestorName->UserName", the account, the name, and
                            // "DepartmentID-DepartmentName".
                            xmlWriter.WriteAttributeString("action", "javascript:UserSelect(" + UserID + ",'" + HttpUtility.JavaScriptStringEncode(dtr["AncestorName"].ToString() + "->" + UserName) + "','" + HttpUtility.JavaScriptStringEncode(dtr["Account"].ToString()) + "','" + HttpUtility.JavaScriptStringEncode(UserName) + "','" + HttpUtility.JavaScriptStringEncode(dtr["DepartmentID"].ToString() + "-" + dtr["DepartmentName"].ToString()) + "')");
                            xmlWriter.WriteAttributeString("icon", iconUser);
                            xmlWriter.WriteAttributeString("openIcon", openIconUser);
                            xmlWriter.WriteEndElement();
                        }
                        break;
                }

                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
                // Close writes out the buffered XML before the response is flushed.
                xmlWriter.Close();
                this.Response.ContentType = "text/xml";
                this.Response.Flush();
                // End stops the rest of the page lifecycle, so no page markup follows the XML.
                this.Response.End();
            }
        }
    }
}
