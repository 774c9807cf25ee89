/*
 * Stores a posted chat message. Page_Load reads the request body as UTF-8 XML, takes content,
 * recipient and a third value by the position of the root's children, and saves them with the
 * session user as sender. Then, under the application lock, it flags the recipient and calls
 * SetMessage. The public helpers edit ゅ-separated or comma-separated lists of user IDs and states.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml;
using System.IO;
using System.Text;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace WebRoot.SystemManagement.Message
{
	/// <summary>
	/// Receive 的摘要说明。
	/// </summary>
	public class Receive : BasePage
	{
		SystemMessage msg = new SystemMessage();
		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			
			Stream stream = this.Page.Request.InputStream;
			//定义一个BinaryReader 用于读取流
			BinaryReader sR = new BinaryReader(stream,Encoding.UTF8);
			//声明一个byte 数组感纳读取流
			byte[] b = sR.ReadBytes((int)stream.Length);
			//将byte转变为字符串
			string sXml = Encoding.UTF8.GetString(b);
			//声明一个装载XML的变量
			XmlDocument doc = new XmlDocument();
			// With no resolver, loading never fetches external DTDs or entities named in the
			// posted body.
			doc.XmlResolver = null;
			//导入XML
			doc.LoadXml(sXml);
			//获取根节点
			XmlElement EleRoot = doc.DocumentElement;
			// More than three children are required although only the first three are read. Any
			// shorter body is silently ignored.
			if(EleRoot.ChildNodes.Count>3)
			{
				string SendUserID,ToUserID;
				string Content = EleRoot.ChildNodes[0].InnerText;
				ToUserID = EleRoot.ChildNodes[1].InnerText;
				string ByValName = EleRoot.ChildNodes[2].InnerText;
				// The sender always comes from the session, never from the posted body.
				SendUserID = getSession("UserID").ToString();

				long id;
				msg.add(SendUserID,Content,ToUserID,ByValName,out id);
				// The recipient flag and SetMessage are updated inside the same lock.
				Application.Lock();
				Application["UserMessageUserID"+ToUserID] = "1";
				new SystemMessage().SetMessage(ToUserID);
				Application.UnLock();
			}
		}

		/// <summary>
		/// AppUserID, AppUserMessageState and AppUserMessageUserID are parallel ゅ-separated lists.
		/// At ToUserID's index, the state becomes "1" and SendUserID moves to the end of that
		/// slot's comma list. For example, with IDs "3ゅ8", states "0ゅ0", lists " ゅ5,2", recipient
		/// "8" and sender "5", the result is "0ゅ1" with " ゅ2,5". If ToUserID is not found, both
		/// inputs come back unchanged.
		/// </summary>
		public string SendMessage(string SendUserID,string ToUserID,string AppUserID,string AppUserMessageState,string AppUserMessageUserID,out string UserMessageUserID )
		{
			string[] AppUserID_ = AppUserID.Split('ゅ');
			for(int i=0;i<AppUserID_.Length;i++)
			{
				if(AppUserID_[i] == ToUserID)
				{
					string[] States_ =  AppUserMessageState.Split('ゅ');
					string States="";
					States_[i] ="1";
					for(int j=0;j<States_.Length;j++)
					{
						if(j == 0)
						{
							States = States_[j];
						}
						else
						{
							States = States + "ゅ" + States_[j];
						}
					}

					string[] AppUserMessageUserID_ = AppUserMessageUserID.Split('ゅ');
					string AppUserID_Str ="";
					// A slot holding a single space counts as empty and is replaced by the sender
					// alone.
					if(AppUserMessageUserID_[i].Equals(" "))
					{
						AppUserMessageUserID_[i] = SendUserID;
					}
					else
					{
						// Any earlier copy of the sender is removed before it is appended: ",5,2,"
						// becomes ",2,", which trims to "2" and then gives "2,5".
						string rest = (","+AppUserMessageUserID_[i]+",").Replace(","+SendUserID+",",",").Trim(',');
						AppUserMessageUserID_[i] = (rest.Length == 0 ? "" : rest+",")+SendUserID;
					}

					for(int j=0;j<AppUserMessageUserID_.Length;j++)
					{
						if(j == 0)
						{
							AppUserID_Str = AppUserMessageUserID_[j];
						}
						else
						{
							AppUserID_Str = AppUserID_Str + "ゅ" + AppUserMessageUserID_[j];
						}
					}
					UserMessageUserID = AppUserID_Str;
					return States;
				}
			}
			UserMessageUserID = AppUserMessageUserID;
			return AppUserMessageState;
		}

		/// <summary>
		/// Joins the SendUserID column from getMessageGroundSendUser with commas; an empty table
		/// gives "".
		/// </summary>
		public string UserReadMessage(string UserID)
		{
			DataTable dt;

			dt = msg.getMessageGroundSendUser(UserID);
			StringBuilder stb = new StringBuilder();
			for(int i=0;i<dt.Rows.Count;i++)
			{
				if(i == 0)
				{
					stb.Append(dt.Rows[i]["SendUserID"].ToString());
				}
				else
				{
					stb.Append(","+dt.Rows[i]["SendUserID"].ToString());
				}
			}
			return stb.ToString();
		}

		/// <summary>
		/// Appends the sender when it is absent: ("4","1,2") gives "1,2,4", while ("2","1,2") is
		/// returned as it is. An empty list gives ",4".
		/// </summary>
		public string UserMessageSendUserID(string SendUserID,string UserMessageUserID_SendUserID)
		{
			string[] UserMessageUserID_SendUserID_ = UserMessageUserID_SendUserID.Split(',');
			for(int i=0;i<UserMessageUserID_SendUserID_.Length;i++)
			{
				if(SendUserID == UserMessageUserID_SendUserID_[i])
				{
					return UserMessageUserID_SendUserID;
				}
			}
			StringBuilder stb = new StringBuilder(UserMessageUserID_SendUserID);
			stb.Append(","+SendUserID);
			return stb.ToString();
		}

		/// <summary>
		/// Builds 100000 comma-joined numbers and times Split, a loop lookup, a direct index and a
		/// Replace. It writes only the Millisecond component of each of the five timestamps, joined
		/// by "|".
		/// </summary>
		public void test()
		{
			StringBuilder stb = new StringBuilder();
			for(int i=0;i<100000;i++)
			{
				stb.Append(i.ToString()+",");
			}
			string str = stb.ToString();
			DateTime start = DateTime.Now;
			string[] temp = str.Split(',');

			DateTime end1 = DateTime.Now;
			string valueByLoop ="";
			string valueByIndex="";
			for(int i=0;i<100000;i++)
			{
				if(i == 99000)
				{
					valueByLoop = temp[i];
					break;
				}
			}
			DateTime end = DateTime.Now;
			valueByIndex = temp[99000];
			DateTime end2 = DateTime.Now;
			str = str.Replace("99000,","0,");
			DateTime end3 = DateTime.Now;
			Response.Write(start.Millisecond.ToString()+"|"+end1.Millisecond.ToString()+"|"+end.Millisecond.ToString()+"|"+end2.Millisecond.ToString()+"|"+end3.Millisecond.ToString());	
		}


		#region Web 窗体设计器生成的代码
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
		#endregion
	}
}
