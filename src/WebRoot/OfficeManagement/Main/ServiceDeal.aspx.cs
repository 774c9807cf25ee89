/*
 * Renders up to eight pending service items for the session user as table rows. Each row calls the
 * client-side ServiceOpen function with a service work view URL for that item's BusinessID. The
 * markup is produced each time the getServiceDeal property is read, and Page_Load does no work. A
 * trailing script passes the full, uncapped row count to setDeal when the window loads.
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
using System.Text;

namespace WebRoot.OfficeManagement.Main
{
    public partial class ServiceDeal : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        public string getServiceDeal
        {
            get{
                StringBuilder sBuilder = new StringBuilder();
                DataTable dt = new DataTable();
                // A DocFlow instance, used here through the WorkFlow type.
                WorkFlowLib.WorkFlow wf= new WorkFlowLib.DocFlow();
                ServiceLib.Service ser = new ServiceLib.Service();
                // Passes the service StyleID and the session user ID. Session["UserID"] must be
                // present, or ToString throws.
                dt = wf.FindServiceDetailByStyleCatalog(ser.StyleID, Session["UserID"].ToString(), "100000","", 0);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Caps the rendered rows at eight. For example, 12 rows render 8.
                    int count = dt.Rows.Count >= 8 ? 8 : dt.Rows.Count;
                    for (int i = 0; i < count; i++)
                    {
                        // One onclick attribute is shared by both cells of the row. BusinessID
                        // becomes the SID value, and the path is prefixed with IPATH.
                        string Click = "OnClick=\"ServiceOpen('" + IPATH + "/CrmManagement/ServiceManagement/ServiceWorkView.aspx?url=CreateComplaints.aspx&url2=ServiceWorkFlowView.aspx&SID=" + dt.Rows[i]["BusinessID"].ToString() + "&command=do&UrlStyle=0')\"";
                        sBuilder.Append("<tr>");
                        sBuilder.Append("<td class=LTD><a href=\"javascript:void(0);\" " + Click + " >" + dt.Rows[i]["ServicesID"].ToString() + "</a></td>");
                        // Title is the HTML-encoded tooltip and TitleName the HTML-encoded visible
                        // text.
                        sBuilder.Append("<td class=RTD><a href=\"javascript:void(0);\" " + Click + "  class=\"CLASS\"  title='" + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[i]["Title"])) + "'>" + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[i]["TitleName"])) + "</a></td>");
                        sBuilder.Append("</tr>");
                    }
                }
                // Reports the full row count, not the capped one, so 12 rows give setDeal(12). A
                // null table gives 0. The script is emitted even when there are no rows.
                sBuilder.Append("<script>window.onload=function(){setDeal(" + (dt != null ? dt.Rows.Count : 0).ToString() + ");}</script>");
                return sBuilder.ToString();
            }
        }
    }
}
