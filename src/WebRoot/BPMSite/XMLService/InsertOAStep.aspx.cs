/*
 * Inserts a middle step for the stepid given in the query string by calling
 * HandleMinoFenOA.DoMiddleProcess with task -1 and send flag 1, then writes a plain success or
 * error message.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace WebRoot.BPMSite.XMLService
{
    public partial class InsertOAStep : System.Web.UI.Page
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            string stepid = Request.QueryString["stepid"] == null ? "" : Request.QueryString["stepid"].ToString();
            if (stepid.Length == 0)
            {
                Response.Write("参数错误");
                return;
            }

            try
            {
                // int.Parse only checks that stepid is an integer; a non-numeric value throws into
                // the catch, which, like any failure from DoMiddleProcess, reports a generic error
                // without detail.
                int.Parse(stepid);
                Obtelix.Interface.HandleMinoFenOA Handle = new Obtelix.Interface.HandleMinoFenOA();
                Handle.DoMiddleProcess("-1", stepid, 1);
                Response.Write("插入成功！");
            }
            catch
            {
                Response.Write("参数错误或系统错误");
            }
        }
    }
}
