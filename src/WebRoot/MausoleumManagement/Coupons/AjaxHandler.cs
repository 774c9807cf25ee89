/*
 * Serves one level of a channel tree as XML for lazy loading. ProcessRequest reads the ID query
 * parameter. WriteNodes streams a tree element carrying that id, with one item per child channel
 * from CouponsBll.GetChannels. Each item carries the channel's id, name and HasChildren value, so
 * the client can request deeper levels with further calls. The handler asks for session state and
 * is not reused between requests.
 */
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.Text;

namespace webroot.MausoleumManagement.Coupons
{
    /// <summary>
    /// 异步处理生成TreeView XML节点数据文件
    /// </summary>
    public class AjaxHandler : IHttpHandler, System.Web.SessionState.IRequiresSessionState
    {

        public void ProcessRequest(HttpContext context)
        {
            context.Response.ContentType = "text/xml";
            // The ID becomes the parent whose direct children are listed in the response.
            int ID = COSystemLib.Base.PublicFuction.CNullToInt(context.Request.QueryString["ID"]);
            WriteNodes(context, ID);
        }

        /// <summary> 子节点数据XML写出 </summary>
        /// <param name="context"></param>
        /// <param name="pId"></param>
        private void WriteNodes(HttpContext context, int pId)
        {
            LmglClass.Coupons.CouponsBll cb = new LmglClass.Coupons.CouponsBll();
            // Writes straight to the response stream; the Close call at the end flushes the writer
            // and closes the stream, so nothing may be written after it.
            XmlTextWriter xtw = new XmlTextWriter(context.Response.OutputStream, System.Text.Encoding.UTF8);
            xtw.WriteStartDocument();
            xtw.WriteStartElement("tree");
            // The root echoes the requested parent id so the client can attach the items to the
            // right node.
            xtw.WriteAttributeString("id", pId.ToString());
            DataTable dt = cb.GetChannels(pId);
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string subId = dt.Rows[i]["ID"].ToString();
                string subLabel = dt.Rows[i]["ChannelsName"].ToString();
                xtw.WriteStartElement("item");
                xtw.WriteAttributeString("id", subId);
                xtw.WriteAttributeString("text", subLabel);
                // The child flag is the HasChildren column as stored, converted to text without
                // change.
                xtw.WriteAttributeString("child", dt.Rows[i]["HasChildren"].ToString());
                xtw.WriteEndElement();
            }
            xtw.WriteEndElement();
            xtw.WriteEndDocument();
            xtw.Close();
        }

        public bool IsReusable
        {
            get
            {
                // Returning false makes ASP.NET create a new handler instance for each request.
                return false;
            }
        }
    }
}
