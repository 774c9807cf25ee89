using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using COSystemLib.Ado;

namespace WebRoot.OfficeManagement.Main
{
    public partial class TrainingToMe : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        public string getTrainingTome
        {
            get
            {
                StringBuilder sBuilder = new StringBuilder();
                string sWhere = " And A.TypeID IN(10053505,10053705,104030,104032) And (A.IsRead IN(0) OR A.IsFinish IN(0)) \n";
                DataTable tb = new SystemTimeMessage().findIMessage(sWhere) ;
                if (tb != null && tb.Rows.Count > 0)
                {
                    int count = tb.Rows.Count >= 8 ? 8 : tb.Rows.Count;
                    for (int i = 0; i < count; i++)
                    {
                        sBuilder.Append("<tr>");
                        string bclass = tb.Rows[i]["IsRead"].ToString().Trim().Equals("已阅读")?"":" B";

                        sBuilder.Append("<td ><a href=\"" + tb.Rows[i]["Location"].ToString() + ";void(0);\" onclick=\"try{top.ReadWakeMessage(" + tb.Rows[i]["ID"].ToString() + ");}catch(e){parent.ReadWakeMessage(" + tb.Rows[i]["ID"].ToString() + ");}\"  class=\"Class"+bclass+"\">" + tb.Rows[i]["Content"].ToString() + "</a><span class=D>" + COSystemLib.Base.PublicFuction.CNullToDate(tb.Rows[i]["WakeDateTime"], "MM-dd") + "</span></td>");
                        sBuilder.Append("</tr>");
                    }
                    sBuilder.Append("<script>window.onload=function(){setTome(" + tb.Rows.Count.ToString() + ");}</script>");
                }


                return sBuilder.ToString();
            }


        }
    }
}
