/*
 * Turns the rows that queryParam returns for 100802 into a list of links. Each link shows the
 * row's ParamValueName, and clicking it calls the client function goList with the row's
 * ParamValueID.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data;
using COSystemLib.Ado;
using COSystemLib;

namespace WebRoot.BPMSite.WorkFlow
{
    public class StyleList : BasePage
    {
        protected HtmlForm form1;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
             
            }
        }
        public string GetList
        {
            get
            {
                SystemParamValue spv = new SystemParamValue();
                DataTable tb = spv.queryParam(100802L);
                StringBuilder sb = new StringBuilder();
                // An empty table produces an empty string, so no div is written.
                for (int i = 0; i < tb.Rows.Count; i++)
                {
                    DataRow row = tb.Rows[i];
                    sb.Append(@"<div><a href=""javascript:void(0);"" onclick=""goList(" + row["ParamValueID"] + @")"">" + row["ParamValueName"] + "</a></div>");
	
                }
                return sb.ToString() ;
            }

        }
    }
}
