/*
 * Builds a list of report links for the current user. It picks a parameter type from the C query
 * value and queries menu rows whose IDs are listed as values of that parameter type, whose
 * role-right string contains a '1', and which belong to one of the session user's roles. Each row
 * is written into the jsPc placeholder as a link that opens in the ResultFrame frame. The list is
 * built on every request, postbacks included, because Page_Load calls BandDate unconditionally.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace WebRoot.OfficeManagement.Main
{
    public partial class ReportList : BasePage
    {
        /// <summary>
        /// Receives one block of literal markup per menu row in BandDate.
        /// </summary>
        protected System.Web.UI.WebControls.PlaceHolder jsPc;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Dynamically added controls are not kept between requests, so the list is rebuilt
            // here on each load.
            BandDate();
        }

        /// <summary>
        /// 数据绑定
        /// </summary>
        private void BandDate()
        {
            // A missing C parameter becomes the empty string, which falls through to the default
            // case.
            string C = Request.QueryString["C"] != null ? Request.QueryString["C"].ToString() : "";
            long MenuRight = 0;
            // Only "2" selects the second parameter type. "1", an empty value or anything else
            // such as "3" all use the first.
            switch (C)
            {
                case "1":
                    MenuRight = 90104015;
                    break;
                case "2":
                    MenuRight = 90104016;
                    break;
                default:
                    MenuRight = 90104015;
                    break;
            }
            // The charindex test keeps role-right rows with a '1' anywhere in MenuRight. The inner
            // subquery limits menus to those granted to any role of the session user.
            // Session["UserID"] must be set, or ToString throws. Rows are ordered by the
            // parameter's OrderID, then by MenuID.
            string sql = "select b.MenuID, b.MenuName, b.FatherMenuID, b.URL, b.Layer, b.IsLeaf from \n"
                     + " system_paramvalue P   Left Join System_RoleRight a On P.ParamValue=A.MenuID \n"
                     + " left join System_Menu b on b.MenuID = a.MenuID \n"
                     + " where P.ParamTypeID='" + MenuRight + "'"
                     + " And charindex('1',a.MenuRight) <> 0 \n"
                     + " And B.MenuID IN( \n"
                      + "      Select MenuID From System_RoleRight Where RoleID IN (\n"
                      + "            Select RoleID From System_RoleUser Where UserID='" + System.Web.HttpContext.Current.Session["UserID"].ToString() + "' \n"
                      + "          )\n"
                      + "      )\n"
                     + " order by P.OrderID,b.MenuID ";
            DataTable tb = new DataTable();
            // No parameter list is passed because both values are already written into the SQL
            // text.
            COSystemLib.DataSource.Query(sql, null, tb);
            for (int i = 0; i < tb.Rows.Count; i++)
            {

                // Each link is wrapped in an RT div holding an Li element.
                jsPc.Controls.Add(new LiteralControl("<div class=RT>\r\n<Li>"));
                // The target attribute loads the linked page into the frame named ResultFrame
                // instead of this one.
                jsPc.Controls.Add(new LiteralControl("<a href='" + tb.Rows[i]["URL"].ToString() + "' target=\"ResultFrame\"  class=Class>"));
                jsPc.Controls.Add(new LiteralControl(tb.Rows[i]["MenuName"].ToString()));
                jsPc.Controls.Add(new LiteralControl("</a>"));
                jsPc.Controls.Add(new LiteralControl("</div>\r\n"));
            }
        }
    }
}
