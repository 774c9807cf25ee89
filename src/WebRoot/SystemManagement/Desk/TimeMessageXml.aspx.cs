/*
 * Answers client polling for timed wake messages with hand-built XML declared as GB2312, chosen by
 * the "action" query value. COUNT reports the unread count and whether the viewer holds the read
 * right. WAKE lists message details, either for one ID or for the current set. READ takes an XML
 * body and passes one message ID to ReadWakeMessage. All three share the page's single
 * SystemTimeMessage instance.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Ado;
using COSystemLib.Base;
using System.Text;
using System.Xml;
using System.IO;

namespace WebRoot.SystemManagement.Desk
{
	/// <summary>
	/// 唤醒消息 获取XML文档的摘要说明.
	/// </summary>
	public class TimeMessageXml : BasePage
	{
		SystemTimeMessage stm = new SystemTimeMessage();

		private void Page_Load(object sender, System.EventArgs e)
		{
			string strType = Request.QueryString["action"];
			// The match is case-sensitive; a missing or unknown action falls to default and writes
			// no XML.
			switch(strType)
			{
				case "COUNT":
					this.WriteTimeMessageCount();
					break;
					case "WAKE":
					this.WriteTimeMessageWake();
					break;
					case "READ":
					this.WriteTimeMessageRead();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// 输出消息数
		/// </summary>
		private void WriteTimeMessageCount()
		{
			StringBuilder stb = new StringBuilder();
			stb.Append("<?xml version=\"1.0\" encoding=\"GB2312\"?>\n");
			stb.Append("<MessageCount>\n");
			stb.Append("<item>\n");
			stb.Append("<userid>" + getSession("UserID").ToString() + "</userid>\n");
			string count = stm.getNoReadCount().ToString();
			stb.Append("<ReadCount>" + count + "</ReadCount>\n");
			// WakeShow is 1 when AuthorizationNoMsg grants Read for this permission code, and 0
			// otherwise.
			if(new AuthorizationNoMsg("100580").Read)
			{
				stb.Append("<WakeShow>1</WakeShow>\n");
			}
			else
			{
				stb.Append("<WakeShow>0</WakeShow>\n");
			}
			stb.Append("</item>\n");
			stb.Append("</MessageCount>");

			// Clear drops anything already buffered so the XML starts the response.
			Response.Clear();
			Response.Write(stb.ToString());
		}
		/// <summary>
		/// 输出消息内容
		/// </summary>
		private void WriteTimeMessageWake()
		{
			

			StringBuilder stb = new StringBuilder();
			stb.Append("<?xml version=\"1.0\" encoding=\"GB2312\"?>\n");
			stb.Append("<WakeMessage>\n");
			DataTable dt = new DataTable();
			// With an ID the value is normalised through CNullToInt64 and that message is fetched;
			// without one, the no-argument ReadWakeMessage supplies the rows.
			if(Request.QueryString["ID"] != null)
			{
				string id = PublicFuction.CNullToInt64(Request.QueryString["ID"]).ToString();
				dt = stm.GetWakeMessage(id);
			}
			else
			{
				dt = stm.ReadWakeMessage();
			}
			for(int i=0;i<dt.Rows.Count;i++)
			{
				stb.Append("<item>\n");
				stb.Append("<userid>" + getSession("UserID").ToString() + "</userid>\n");
				stb.Append("<ID>" + dt.Rows[i]["ID"].ToString() + "</ID>\n");
				stb.Append("<SendUserName>" + dt.Rows[i]["SendUserName"].ToString() + "</SendUserName>\n");
				// Title and Content go into CDATA unencoded, Location is HTML-encoded, and the
				// other fields are written as plain text.
				stb.Append("<Title><![CDATA[\n" + dt.Rows[i]["Title"].ToString() + "\n]]></Title>\n");
				stb.Append("<Content><![CDATA[\n" + dt.Rows[i]["Content"].ToString() + "\n]]></Content>\n");
				stb.Append("<Location>" + Server.HtmlEncode(dt.Rows[i]["Location"].ToString()) + "</Location>\n");
				// The date columns use the default DateTime text for the server culture.
				stb.Append("<WakeDateTime>" + dt.Rows[i]["WakeDateTime"].ToString() + "</WakeDateTime>\n");
				stb.Append("<BusinessDateTime>" + dt.Rows[i]["BusinessDateTime"].ToString() + "</BusinessDateTime>\n");

				stb.Append("</item>\n");
			}
			stb.Append("</WakeMessage>");

			Response.Clear();
			Response.Write(stb.ToString());
		}
		/// <summary>
		/// 阅读 消息
		/// </summary>
		private void WriteTimeMessageRead()
		{
			//xml数据  .ReadToEnd()将信息转成一个字符串
			Stream stream = this.Page.Request.InputStream;
			//定义一个BinaryReader 用于读取流
			BinaryReader sR = new BinaryReader(stream,Encoding.UTF8);
			//声明一个byte 数组感纳读取流
			byte[] b = sR.ReadBytes((int)stream.Length);
			//将byte转变为字符串
			string sXml = System.Text.Encoding.UTF8.GetString(b);
			//声明一个装载XML的变量
			XmlDocument doc = new XmlDocument();
			// With no resolver, loading never fetches external DTDs or entities named in the
			// posted body.
			doc.XmlResolver = null;
			//导入XML
			doc.LoadXml(sXml);
			//获取根节点
			XmlElement EleRoot = doc.DocumentElement;
			// A root element with no children means there is nothing to mark, so the method
			// returns.
			if(EleRoot.ChildNodes.Count<1) return;
			
			// The ID is taken by position, as the first child's text, whatever that element is
			// named.
			string id = EleRoot.ChildNodes[0].InnerText;//消息ID

			// The ID is normalised to Int64 text before it reaches the one-argument
			// ReadWakeMessage.
			id = PublicFuction.CStrToInt64(id).ToString();

			stm.ReadWakeMessage(id);
		} 
		#region Web 窗体设计器生成的代码
		/// <summary>
		/// InitializeComponent attaches Page_Load to Load before base.OnInit runs.
		/// </summary>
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
		#endregion//
	}

}
