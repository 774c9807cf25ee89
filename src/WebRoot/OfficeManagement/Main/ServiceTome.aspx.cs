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
using ServiceLib;


namespace WebRoot.OfficeManagement.Main
{
    public partial class ServiceTome : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        public string getServiceTome
        {           
            get
            {
                StringBuilder sBuilder = new StringBuilder();
                DataTable dt = new DataTable();
                ServiceLib.Service ser = new ServiceLib.Service();
                dt = ser.FindMyServices(Session["UserID"].ToString());
                if (dt != null && dt.Rows.Count > 0)
                {
                    int count = dt.Rows.Count >= 8 ? 8 : dt.Rows.Count;
                    for (int i = 0; i < count; i++)
                    {
                        string Click = "OnClick=\"ServiceOpen('" + IPATH + "/CrmManagement/ServiceManagement/ServiceWorkView.aspx?url=CreateComplaints.aspx&url2=ServiceWorkFlowView.aspx&SID=" + dt.Rows[i]["BusinessID"].ToString() + "&command=do&UrlStyle=0')\"";
                        sBuilder.Append("<tr>");
                        sBuilder.Append("<td class=LTD><a href=\"javascript:void(0);\" " + Click + " >" + dt.Rows[i]["ServicesID"].ToString() + "</a></td>");
                        string val_s = dt.Rows[i]["IsRead"].ToString().Equals("0") ? "<a href=\"javascript:void(0);this.style.display=\"none\";\" " + Click + "  title=\"未阅读的新事务\" class=\"New\"></a>" : ""; //添加未读标识
                        val_s += dt.Rows[i]["IsPi"].ToString().Equals("1") ? "<a href=\"javascript:void(0);\" onclick='fPopUpTransferList(" + dt.Rows[i]["ProgressID"].ToString() + ");'  title=\"有批阅信息\" class=\"Pi\"></a>" : ""; //添加批阅标识
                        val_s += dt.Rows[i]["IsChargePay"].ToString().Equals("1") ? "<a  href=\"javascript:void(0);\" " + Click + "   title=\"含收费信息\" class=\"Fei\"></a>" : ""; //添加收费标识

                        sBuilder.Append("<td nowarp class=CTD width=\"25\">" + val_s + "</td>");

                        string IsBao = dt.Rows[i]["IsBao"].ToString().Equals("1") ? "[报送]" : "";
                        sBuilder.Append("<td class=RTD><a href=\"javascript:void(0);\" " + Click + "  class=\"CLASS\"  title='" + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[i]["Title"])) + "'>" + IsBao + HttpUtility.HtmlEncode(Convert.ToString(dt.Rows[i]["TitleName"])) + "</a></td>");
                        sBuilder.Append("</tr>");
                    }
                }
                sBuilder.Append("<script>window.onload=function(){setTome(" + dt.Rows.Count.ToString() + ");}</script>");
                return sBuilder.ToString();
            }
        }
    }
}
