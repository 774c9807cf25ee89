/*
 * Builds client script that adds one tree entry for each CRM_HouseInfo node granted to the
 * operator named by the UserID query value. For each granted node it reads its ancestors' names to
 * show a full path and picks an icon by kind. It then emits a tree.add call whose loader URL
 * fetches the node's children and whose action calls listInfo with the node's ID, kind and dashed
 * ancestry.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;
    

namespace WebRoot.CrmManagement.MemberManagement.SystemSet
{
    public class ShowGrantedHouse  : BasePage 
    {
        protected int PrecinctsCount = 0;
        protected System.Web.UI.WebControls.PlaceHolder jsHolder;
        protected string ImgPathPrefix = "../../../../images/CrmManagement/MemberManagement/house/";

        private void Page_Load(object sender, System.EventArgs e)
        {
            string strsql = string.Empty;
            //构建树形目录的树
            WebRoot.MemberCS.MemberTools tools = new WebRoot.MemberCS.MemberTools(Session);

            // The left join with the "Is Not Null" filter keeps only grants whose house row still
            // exists; quotes in UserID are doubled for the literal.
            strsql = " select b.ID, b.ResName, b.ResKind, b.AncestorID  "
                      + " from CRM_OperatorHouse a "
                      + " left join CRM_HouseInfo b on a.HouseID = b.ID "
                      + " where a.OperatorCode = '" + COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["UserID"]).Replace("'", "''") + "' "
                      + " And B.id Is Not Null \n";
            DataTable dt = new DataTable();

            COSystemLib.DataSource.Query(strsql, null, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                // The count equals the number of tree entries emitted, one per granted node.
                PrecinctsCount = dt.Rows.Count;
                for (int i = 0; i < PrecinctsCount; i++)
                {
                    string id = dt.Rows[i]["ID"].ToString();
                    string resName = dt.Rows[i]["ResName"].ToString();
                    string resKind = dt.Rows[i]["ResKind"].ToString();
                    string ancestorid = dt.Rows[i]["AncestorID"].ToString();
                    // Root-level nodes, whose AncestorID is "|0|", show just their own name.
                    if (!ancestorid.Equals("|0|"))
                    {
                        // "|0|12|57|" becomes ",0,12,57," and cutting one character from each end
                        // leaves "0,12,57" for the IN list.
                        string housecontent = ancestorid.Replace("|", ",");
                        housecontent = housecontent.Substring(1, housecontent.Length - 2);
                        DataTable dtcopy = new DataTable();
                        // The query has no ORDER BY, so the path segments follow whatever order
                        // the server returns the ancestor rows in.
                        COSystemLib.DataSource.Query("select ResName from CRM_HouseInfo where ID in (" + housecontent + ")", null, dtcopy);
                        string housecontentARR = string.Empty;
                        for (int j = 0; j < dtcopy.Rows.Count; j++)
                        {
                            // Each ancestor name is followed by "->", giving e.g. "X->Y->" before
                            // the node's own name.
                            housecontentARR += dtcopy.Rows[j]["ResName"] + "->";
                        }
                        resName = housecontentARR + resName;
                    }
                    string img = string.Empty;

                    // Kinds 1 to 5 each have their own image, and every other kind uses other.gif.
                    if (resKind.Equals("1")) //小区
                    {
                        img = ImgPathPrefix + "precinct.gif";
                    }
                    else if (resKind.Equals("2")) //小子
                    {
                        img = ImgPathPrefix + "blocking.gif";
                    }
                    else if (resKind.Equals("3")) //楼栋
                    {
                        img = ImgPathPrefix + "building.gif";
                    }
                    else if (resKind.Equals("4")) //楼层
                    {
                        img = ImgPathPrefix + "floor.gif";
                    }
                    else if (resKind.Equals("5")) //房间
                    {
                        img = ImgPathPrefix + "room.gif";
                    }
                    else
                    {
                        img = ImgPathPrefix + "other.gif";
                    }

                    string tempAr = string.Empty;
                    // The ancestry passed to listInfo includes the node itself: "|0|12|" with ID
                    // 57 gives "|0|12|57|" and a root node gives "|57|"; pipes then become dashes,
                    // e.g. "-0-12-57-".
                    if (!ancestorid.Equals("|0|"))
                    {
                        tempAr = ancestorid + id + "|";
                    }
                    else
                    {
                        tempAr = "|" + id + "|";
                    }
                    tempAr = tempAr.Replace("|", "-");
                    jsHolder.Controls.Add(new LiteralControl("tree.add(new WebFXLoadTreeItem(\"" + JsString(resName) + "\", \""
                                        + "../HouseSet/QueryChildren.aspx?ParentID=" + id + "\", "
                                        + "\"javascript:listInfo(" + id + ",'" + resKind + "','" + tempAr + "')\", \"\", \"" + img + "\", \"" + img + "\"));"
                                        ));
                }
            }
        }

        internal static string JsString(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            StringBuilder sb = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                if (c < 0x20 || c == '"' || c == '\'' || c == '\\' || c == '<' || c == '>' || c == '&' || c == '\u2028' || c == '\u2029')
                {
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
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
