/*
 * Splits one house record into several new room records. Page_Load reads the house named by the
 * HouseID query value from CRM_HouseInfo and its detail row from CRM_RoomInfo into protected
 * fields. It also stores HouseID, RoomName and ResKind in ViewState for the save postback.
 * btnSave_ServerClick reads a row count and that many numbered groups of form fields and checks
 * all of them first. It then calls HouseInfo.SplitRoom once per row, joins the results and names
 * with '|', stops the source house and hands everything to client script save() through
 * javaHolder. ToJsString escapes each value written into that script.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;
using WyglClass;
using WyglClass.House;
using AjaxPro;

namespace WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet
{
	/// <summary>
	/// SplitRoom 的摘要说明。
	/// </summary>
	public class SplitRoom : BasePage
	{
		protected System.Web.UI.HtmlControls.HtmlGenericControl ObjectLabel;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnSave;
		protected System.Web.UI.WebControls.PlaceHolder javaHolder;
		
		/// <summary>
		/// These are protected so the page markup can read them. They stay empty when the house or
		/// its CRM_RoomInfo row is not found.
		/// </summary>
		protected string ResKind = string.Empty;
		protected string HouseID = string.Empty;
		protected string BelongFloor = string.Empty;
		protected string ChargeArea = string.Empty;
		protected string RoomDetailID = string.Empty;
		protected string HouseType = string.Empty;
		protected string HelpInput = string.Empty;
		protected string RoomID = string.Empty;
		protected string RoomName = string.Empty;	
		protected string GettedAncestorID = string.Empty;
      
		private void Page_Load(object sender, System.EventArgs e)
		{
			// There is no IsPostBack check, so this also runs before btnSave_ServerClick on the
			// save postback and refreshes the ViewState values that the handler reads.
			try
			{
				string CommandText = "";
				DataTable CommandTable = new DataTable();
				HouseID = PublicFuction.CNullToStr(Request.QueryString["HouseID"]);	
				//得到所有父节点
				GettedAncestorID = new HouseInfo().GetAncestorID(HouseID);
				this.ViewState["HouseID"] = HouseID;
				//登记对象的编号
				CommandText = "select ResKind, ResID, ResName, ParentID,HouseName from CRM_HouseInfo where ID = '" + HouseID.Replace("'", "''") + "'";
				CommandTable = new DataTable();
				DataSource.Query(CommandText, null, CommandTable);
				if(CommandTable != null && CommandTable.Rows.Count > 0)
				{
					string ParentID = CommandTable.Rows[0]["ParentID"].ToString();
					string ResID = CommandTable.Rows[0]["ResID"].ToString();
					string ResName = CommandTable.Rows[0]["ResName"].ToString();
					string ResKind = CommandTable.Rows[0]["ResKind"].ToString();
					RoomID = CommandTable.Rows[0]["ResID"].ToString();
					RoomName = CommandTable.Rows[0]["ResName"].ToString();
					this.ViewState["RoomName"] = CommandTable.Rows[0]["ResName"].ToString();
					this.ViewState["ResKind"] = CommandTable.Rows[0]["ResKind"].ToString();
					ObjectLabel.InnerText = CommandTable.Rows[0]["HouseName"].ToString();
					//如果是房产，则检索房产片区属性表的相关信息
					if(HouseID.Length>0)
					{
						CommandText = "select * from CRM_RoomInfo where HouseID = '" + HouseID.Replace("'", "''") + "'";
						CommandTable = new DataTable();
						DataSource.Query(CommandText, null, CommandTable);
						if(CommandTable != null && CommandTable.Rows.Count > 0)
						{
							BelongFloor = CommandTable.Rows[0]["BelongFloor"].ToString();
							ChargeArea = CommandTable.Rows[0]["ChargeArea"].ToString();
							RoomDetailID = CommandTable.Rows[0]["RoomDetailID"].ToString();	//房产明细编号
							HouseType = CommandTable.Rows[0]["HouseType"].ToString();		//房产类型(住宅)
							HelpInput = CommandTable.Rows[0]["HelpInput"].ToString();		//助记符
						}
					}
				}
			}
			catch(Exception Err)
			{
				// Any failure in loading is shown through PopMsg, and the fields keep whatever
				// values they had reached.
				PublicFuction.PopMsg("查询房产信息出错！原因：" + Err.Message);
			}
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
			this.btnSave.ServerClick += new System.EventHandler(this.btnSave_ServerClick);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		private void btnSave_ServerClick(object sender, System.EventArgs e)
		{
			try
			{
				// nodesnum1 gives the number of rows, and the rows are posted as type1_0_*,
				// type1_1_* and so on. A missing field makes ToString throw, which the catch
				// reports as a split error.
				int totalNumber = PublicFuction.CNullToInt(Request.Form["nodesnum1"].ToString());
				string SQL = string.Empty;
				string retRoomName = string.Empty;
				// The first pass only validates. One blank ResID or ResName anywhere stops the
				// save before any SplitRoom call, so nothing is written.
				for(int i=0; i<totalNumber; i++)
				{
					string ResID = Request.Form["type1_"+PublicFuction.CNullToStr(i)+"_ResID"].ToString();
					string ResName = Request.Form["type1_"+PublicFuction.CNullToStr(i)+"_ResName"].ToString();
					string RoomDetail = Request.Form["type1_"+PublicFuction.CNullToStr(i)+"_RoomDetail"].ToString();
					//房产编号不能为空
					if(ResID=="")
					{
						PublicFuction.PopMsg("请输入房产编号！");
						// After the message, a call to the client's window_onload function is
						// written out.
						javaHolder.Controls.Add(new LiteralControl("<script language='javascript'>window_onload();</script>"));
						return;
					}
					//房产名称不能为空
					if(ResName=="")
					{
						PublicFuction.PopMsg("请输入房产名称！");
						javaHolder.Controls.Add(new LiteralControl("<script language='javascript'>window_onload();</script>"));
						return;
					}
				}
				for(int i=0; i<totalNumber; i++)
				{
					string ResID = Request.Form["type1_"+PublicFuction.CNullToStr(i)+"_ResID"].ToString();
					string ResName = Request.Form["type1_"+PublicFuction.CNullToStr(i)+"_ResName"].ToString();
					string ChargeArea = Request.Form["type1_"+PublicFuction.CNullToStr(i)+"_ChargeArea"].ToString();
					string BelongFloor = Request.Form["type1_"+PublicFuction.CNullToStr(i)+"_BelongFloor"].ToString();
					string RoomDetail = Request.Form["type1_"+PublicFuction.CNullToStr(i)+"_RoomDetail"].ToString();
					string HouseType = Request.Form["type1_"+PublicFuction.CNullToStr(i)+"_HouseType"].ToString();
					string HelpInput = Request.Form["type1_"+PublicFuction.CNullToStr(i)+"_HelpInput"].ToString();
					// Every row already passed validation, so this condition holds for each row
					// here.
					if(ResID!="" && ResName!="")
					{
						// The first row starts both lists and later rows are prefixed with '|'.
						// For example, rows named A, B and C give retRoomName "A|B|C", and SQL
						// holds the three SplitRoom results joined the same way.
						if(i==0)
						{	
							// ChargeArea is converted to a decimal and BelongFloor to an int.
							// Every call also receives the source house ID and room name kept in
							// ViewState.
							SQL += new HouseInfo().SplitRoom(ResID,ResName,PublicFuction.CStrToDec(ChargeArea),
								PublicFuction.CStrToInt(BelongFloor),RoomDetail,HouseType,HelpInput,this.ViewState["HouseID"].ToString(),this.ViewState["RoomName"].ToString());
							retRoomName += ResName;
						}
						else
						{
							SQL = SQL + "|" + new HouseInfo().SplitRoom(ResID,ResName,PublicFuction.CStrToDec(ChargeArea),
								PublicFuction.CStrToInt(BelongFloor),RoomDetail,HouseType,HelpInput,this.ViewState["HouseID"].ToString(),this.ViewState["RoomName"].ToString());
							retRoomName = retRoomName + "|" + ResName;
						}
					}
				}
				// StopRoom is reached only after every row has been split. If any SplitRoom call
				// throws, the source house is not stopped.
				new HouseInfo().StopRoom(this.ViewState["HouseID"].ToString());
				javaHolder.Controls.Add(new LiteralControl("<script language='javascript'>save('"+ToJsString(SQL)+"','"+ToJsString(retRoomName)+"','"+ToJsString(this.ViewState["HouseID"].ToString())+"','"+ToJsString(this.ViewState["ResKind"].ToString())+"')</script>"));
			}
			catch(Exception Err)
			{
				// The message is shown through PopMsg and no save() script is written.
				PublicFuction.PopMsg("拆分房产出错！原因：" + Err.Message);
			}
		}

		//转换为脚本字符串内容
		private static string ToJsString(string value)
		{
			StringBuilder sb = new StringBuilder();
			foreach(char c in value)
			{
				if(c < 128 && char.IsLetterOrDigit(c))
					sb.Append(c);
				else
					sb.Append("\\u" + ((int)c).ToString("x4"));
			}
			return sb.ToString();
		}

	}
}
