/*
 * Serves one level of the house tree as XML for a client tree that loads lazily. Page_Load reads
 * ParentID and picks a query based on operator rights. It writes a root tree element whose child
 * tree elements carry each node's id, name, click action and icons. Each child also carries a src
 * URL that points back to this page with the node's ID, so expanding a node fetches its own
 * children. An empty ParentID writes nothing at all.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using COSystemLib;
using COSystemLib.Base;
using WebRoot.MemberCS;

namespace WebRoot.CrmManagement.MemberManagement.SystemSet.Houset
{
    public class QueryChildren : BasePage
    {
        protected string ImgPathPrefix = "../../../../images/CrmManagement/MemberManagement/house/";

        private void Page_Load(object sender, System.EventArgs e)
        {
            string ParentID = PublicFuction.CNullToStr(Request.QueryString["ParentID"]);
            if (ParentID.Length > 0)
            {
                long parentId;
                // A non-numeric ParentID becomes 0.
                long.TryParse(ParentID, out parentId);
                // The XML goes straight to the response stream as UTF-8, and Close at the end
                // flushes it.
                XmlTextWriter xmlOut = new XmlTextWriter(Response.OutputStream, System.Text.Encoding.UTF8);
                xmlOut.WriteStartDocument();
                xmlOut.WriteStartElement("tree");
                //获取当前节点下面所并且该操作员有权限查看的子节点
                string strSql = string.Empty;
                MemberCS.MemberTools memberTool = new MemberTools(Session);
                //如果是超级管理员
                if (memberTool.IsSuperOperator())
                {
                    // Super operators see all children; a child with no CRM_RoomInfo row gets the
                    // default RoomStatus from isnull.
                    strSql = "select a.ID, a.ResName,a.ResKind,a.AncestorID,a.ResIcon,isnull(b.RoomStatus,'0000000000') RoomStatus \n from CRM_HouseInfo  a \n left join CRM_RoomInfo b on a.ID=b.HouseID \n where a.ParentID = " + parentId + " order by a.OrderID";
                }
                else
                {
                    // Other operators see a child when it is an ancestor of a house assigned to
                    // them in CRM_OperatorHouse, that house itself, or one of its descendants,
                    // matched through the pipe-delimited ancestor paths. distinct drops the
                    // duplicates that several assignments produce, and OrderID is selected because
                    // SQL Server requires ordered columns in a distinct select list.
                    strSql = " select distinct a.ID,a.ResName,a.ResKind,a.AncestorID,a.ResIcon,a.OrderID,isnull(c.RoomStatus,'0000000000') RoomStatus \n from CRM_HouseInfo a \n inner join CRM_OperatorHouse b \n on b.AncestorID like '%|'+convert(varchar(20),a.id)+'|%' \n or (a.id=b.HouseID) \n or a.AncestorID like +'%|'+convert(varchar(20),b.HouseID)+'|%' \n left join CRM_RoomInfo c on a.ID=c.HouseID \n where b.OperatorCode = '" + PublicFuction.CNullToStr(Session["UserID"].ToString()).Replace("'", "''") + "' and a.ParentID=" + parentId + " order by a.OrderID ";
                }
                DataTable dt = new DataTable();
                DataSource.Query(strSql, null, dt);
                if (dt != null && dt.Rows.Count > 0)
                {
                    string id, name, resKind, ancestor, roomStatus;
                    string img = string.Empty;
                    string tempPath = string.Empty;
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        id = dt.Rows[i]["ID"].ToString();
                        name = dt.Rows[i]["ResName"].ToString();
                        resKind = dt.Rows[i]["ResKind"].ToString();
                        ancestor = dt.Rows[i]["AncestorID"].ToString();
                        roomStatus = dt.Rows[i]["RoomStatus"].ToString();
                        img = string.Empty;
                        img = ImgPathPrefix + dt.Rows[i]["ResIcon"].ToString();
                        tempPath = string.Empty;
                        // When AncestorID is |0| the path is just |id|; otherwise the id is
                        // appended. For example, |1|5| and id 9 give |1|5|9|, which becomes
                        // -1-5-9- after the replace.
                        if (!ancestor.Equals("|0|")) { tempPath = ancestor + id + "|"; } else { tempPath = "|" + id + "|"; }
                        tempPath = tempPath.Replace("|", "-");
                        xmlOut.WriteStartElement("tree");
                        xmlOut.WriteAttributeString("id", id);
                        xmlOut.WriteAttributeString("text", name);
                        xmlOut.WriteAttributeString("src", "../../SystemSet/HouseSet/QueryChildren.aspx?ParentID=" + id);
                        // listInfo receives the id, the resource kind and the dash-separated path.
                        xmlOut.WriteAttributeString("action", "javascript:listInfo(" + id + ",'" + resKind + "','" + tempPath + "')");
                        xmlOut.WriteAttributeString("icon", img);
                        xmlOut.WriteAttributeString("openIcon", img);
                        xmlOut.WriteEndElement();
                    }
                }
                xmlOut.WriteEndElement();
                xmlOut.WriteEndDocument();
                xmlOut.Close();
            }
        }

        protected override void OnInit(System.EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(Page_Load);
        }
    }
}
