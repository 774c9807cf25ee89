/*
 * Shows one salon's path from the root down, plus a checkbox for each house resource that is
 * either free or already linked to that salon. Page_Load first follows ParentID links upward
 * through CRM_SalonInfo, collecting names, and prints them root first with arrows. It then runs a
 * left join against CRM_SalonHouse to decide which checkboxes start checked. All checkboxes share
 * the name "precincts" and have the id "cb" plus the house ID, so one form post sends every
 * checked house together.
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
using COSystemLib;
using COSystemLib.Base;


namespace WebRoot.CrmManagement.MemberManagement.SystemSet
{
    public class SalonHouse : BasePage
    {
        protected System.Web.UI.WebControls.PlaceHolder PrecinctsHolder;
        protected System.Web.UI.HtmlControls.HtmlGenericControl ObjectLabel;

        /// <summary>
        /// SelfID keeps the query value only if it parses as a long, otherwise it is empty;
        /// ParentID and AncestorID are reset to empty on each load and never filled here.
        /// </summary>
        protected string SelfID = string.Empty;
        protected string ParentID = string.Empty;
        protected string AncestorID = string.Empty;

        private void Page_Load(object sender, System.EventArgs e)
        {
            SelfID = PublicFuction.CNullToStr(Request.QueryString["SelfID"]);
            long selfIDValue;
            if (!long.TryParse(SelfID, out selfIDValue))
            {
                SelfID = string.Empty;
            }
            ParentID = String.Empty;
            AncestorID = String.Empty;

            //显示对象路径
            string sql = "select * from CRM_SalonInfo where ID = " + SelfID;
            DataTable dt = new DataTable();
            DataSource.Query(sql, null, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                ArrayList paths = new ArrayList();

                string parentID = dt.Rows[0]["ParentID"].ToString();
                string objName = dt.Rows[0]["SalonName"].ToString();

                paths.Add(objName);

                // The walk stops at a row whose ParentID is "0" or when a parent row is missing;
                // for example, salon 7 with parent 3, whose parent is 0, yields paths [name7,
                // name3].
                while (!parentID.Equals("0"))
                {
                    dt = new DataTable();
                    sql = "select * from CRM_SalonInfo where ID = " + parentID;
                    DataSource.Query(sql, null, dt);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        parentID = dt.Rows[0]["ParentID"].ToString();
                        paths.Add(dt.Rows[0]["SalonName"].ToString());
                    }
                    else
                    {
                        break;
                    }
                }

                // Reading the list backwards puts the root first, so [name7, name3] is shown as
                // "name3 -> name7".
                for (int j = paths.Count - 1; j > -1; j--)
                {
                    ObjectLabel.InnerText += paths[j].ToString();

                    if (j > 0)
                    {
                        ObjectLabel.InnerText += " -> ";
                    }
                }

            }

            //面向对象的操作SQL
            dt = new DataTable();
            // IsRelation is the link row's ID, or 0 when there is no link, so a nonzero value
            // means this salon already holds the house; the not-in clause hides houses linked to
            // any other salon, so each house is offered to at most one salon.
            sql = "select a.ID HouseID, a.ResName, isnull(b.ID,0) IsRelation"
                + "\r\n"
                + "from CRM_HouseInfo a"
                + "\r\n"
                + "left join CRM_SalonHouse b on b.SalonID = " + SelfID + " and a.ID = b.HouseID"
                + "\r\n"
                + "where a.ResKind = '1' and a.ID not in (select HouseID from CRM_SalonHouse where SalonID <> " + SelfID + ")";

            DataSource.Query(sql, null, dt);
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    string houseID = dr["HouseID"].ToString();
                    string ResName = dr["ResName"].ToString();
                    string IsRelation = dr["IsRelation"].ToString();
                    string checkbox = string.Empty;
                    // int.Parse cannot meet a null here because isnull turns a missing link into
                    // 0.
                    if (int.Parse(IsRelation) > 0)
                    {
                        checkbox = "checked";
                    }

                    // Only the resource name is HTML-encoded; the ID goes into the id and for
                    // attributes as read from the database.
                    string tdStr = "<input type=checkbox id=cb" + houseID + " name=precincts " + checkbox + "><label for=cb" + houseID + ">&nbsp;" + HttpUtility.HtmlEncode(ResName) + "</label>&nbsp;&nbsp;";
                    PrecinctsHolder.Controls.Add(new LiteralControl(tdStr));
                }

            }
            else
            {
                // When no eligible house exists, a link to the house setup page, opened in the
                // ResultFrame frame, replaces the checkbox list.
                string tdStr = "<a href=../HouseSet/HouseSet.aspx target=ResultFrame><font color=red><u>请首先设置房产...</u></font></a>";
                PrecinctsHolder.Controls.Add(new LiteralControl(tdStr));
            }

        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit so that Page_Load is attached to Load before
        /// the page raises that event.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
