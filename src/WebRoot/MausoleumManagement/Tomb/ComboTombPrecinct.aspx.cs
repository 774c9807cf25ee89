/*
 * Writes the precincts available to the signed-in user as an XML <complete> document of <option>
 * elements for a client-side dropdown, then ends the response. When the session has no UserID,
 * nothing is written here and the normal page output is left as it is.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


using System.Text;
using TombManagementLib;

/// <summary>
/// 下拉列表控件call 客户端
/// </summary>
namespace WebRoot.MausoleumManagement.Tomb
{
    public class ComboTombPrecinct : Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["UserID"] != null)
            {
                ComboPrecinct(Convert.ToInt32(Session["UserID"]));
            }
        }

        /// <summary>
        /// 下拉列表控件call 客户端
        /// </summary>
        /// <param name="userID"></param>
        private void ComboPrecinct(long userID)
        {
            string mask = Request["mask"] != null ? Request["mask"].ToString() : "";

            TombArea tomb = new TombArea();
            System.Data.DataTable dt = tomb.GetPrecinctList(userID);
            

            StringBuilder sb = new StringBuilder();

            sb.Append("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");

            //可用
            sb.Append("<complete>");
            if (dt != null && dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Each option carries the precinct ID as its value and ResName inside a CDATA
                    // section as its text.
                    sb.Append("<option value=\"" + dt.Rows[i]["ID"].ToString() + "\"><![CDATA[" + dt.Rows[i]["ResName"].ToString() + "]]></option>");
                }
            }

            // With showother=1 an extra option of value 0 is appended after the list, even when
            // the list is empty.
            if(Request["showother"] != null && Request["showother"].ToString().Equals("1"))
                sb.Append("<option value=\"0\">QT_其他</option>");

            sb.Append("</complete>");
            // Clearing first and ending after the write leaves only this XML in the response;
            // Response.End stops the rest of the page from running.
            Response.Clear();
            Response.Write(sb.ToString());
            Response.End();

        }
    }
}
