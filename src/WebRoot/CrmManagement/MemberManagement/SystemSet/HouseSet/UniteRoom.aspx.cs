/*
 * Merges other room records into one house record. On the first load, Page_Load reads the house
 * named by the HouseID query value and follows its ParentID chain to the root to show the full
 * path in ObjectLabel. It also loads the house's CRM_RoomInfo detail into protected fields.
 * PrintRoom is exposed through AjaxPro and builds read-only table rows for the rooms the client
 * picks. It returns those rows together with the IDs of the rooms it found. btnSave_ServerClick
 * passes the posted ID list and the stored HouseID to HouseInfo.UniteRoom and then calls client
 * save(). AttrText and ToJsString escape values for HTML attributes and script literals.
 */
using System;
using System.Collections;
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
using Microsoft.JScript;

namespace WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet
{
	/// <summary>
	/// UniteRoom 的摘要说明。
	/// </summary>
	public class UniteRoom : BasePage
	{
		protected System.Web.UI.WebControls.PlaceHolder javaHolder;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnSave;
		protected System.Web.UI.HtmlControls.HtmlGenericControl ObjectLabel;
		
		
		protected string ResKind = string.Empty;
		protected string HouseID = string.Empty;
		protected string BelongFloor = string.Empty;
		protected string ChargeArea = string.Empty;
		protected string RoomDetailID = string.Empty;
		protected string HouseType = string.Empty;
		protected string HelpInput = string.Empty;
		protected string RoomID = string.Empty;
		protected string RoomName = string.Empty;
		protected string AncestorID = string.Empty;
		protected string GettedAncestorID = string.Empty;
      
		private void Page_Load(object sender, System.EventArgs e)
		{
			// This runs on every request, including postbacks, before the IsPostBack check.
			AjaxPro.Utility.RegisterTypeForAjax(typeof(UniteRoom));

			// Data is loaded only on the first request. On postback the protected fields stay
			// empty, and only HouseID survives, through ViewState, for the save handler.
			if(!IsPostBack)
			{
				try
				{
					string CommandText = "";
					string retId	   = "";
					DataTable CommandTable = new DataTable();
					HouseID = PublicFuction.CNullToStr(Request.QueryString["HouseID"]);	
					//得到所有父节点
					GettedAncestorID = new HouseInfo().GetAncestorID(HouseID);
					this.ViewState["HouseID"] = HouseID;
					//登记对象的编号
					CommandText = "select ResKind, ResID, ResName, ParentID,AncestorID from " +
						"CRM_HouseInfo where ID = '" + HouseID.Replace("'", "''") + "'";
					CommandTable = new DataTable();
					DataSource.Query(CommandText, null, CommandTable);
					if(CommandTable != null && CommandTable.Rows.Count > 0)
					{
						ArrayList RegName = new ArrayList();
						string ParentID = CommandTable.Rows[0]["ParentID"].ToString();
						string ResID = CommandTable.Rows[0]["ResID"].ToString();
						string ResName = CommandTable.Rows[0]["ResName"].ToString();
						RoomID = CommandTable.Rows[0]["ResID"].ToString();
						RoomName = CommandTable.Rows[0]["ResName"].ToString();
						AncestorID = CommandTable.Rows[0]["AncestorID"].ToString();
						RegName.Add(ResName);
						
						// Climbs one level per query until ParentID is "0" or a parent row is
						// missing. For a chain C under B under A, RegName ends as [C, B, A].
						while(!ParentID.Equals("0"))
						{
							//得到父节点的名称
							CommandTable = new DataTable();
							// ParentID is placed in the SQL unquoted, unlike HouseID above.
							CommandText = "select ID, ResID, ResName, ParentID from CRM_HouseInfo where ID = " + ParentID;
							DataSource.Query(CommandText, null, CommandTable);
							if(CommandTable != null && CommandTable.Rows.Count > 0)
							{
								ParentID = CommandTable.Rows[0]["ParentID"].ToString();
								retId    = CommandTable.Rows[0]["ID"].ToString();
								RegName.Add(CommandTable.Rows[0]["ResName"].ToString());	//登记父节点名称
							}
							else
							{
								break;
							}
						}
						//将名称反向输出
						for(int i=RegName.Count-1;i>-1;i--)
						{
							ObjectLabel.InnerText += RegName[i].ToString();
							if(i>0)
							{
								ObjectLabel.InnerText += " -> ";
							}
						}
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
								HouseType = CommandTable.Rows[0]["HouseType"].ToString();		//房产类型
								HelpInput = CommandTable.Rows[0]["HelpInput"].ToString();		//助记符
							}
						}
					}
				}
				catch(Exception Err)
				{
					PublicFuction.PopMsg("查询房产信息出错！原因：" + Err.Message);
				}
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
		
		/// <summary>
		/// nodesnum1 carries the IDs to merge, and the value "0" means none were selected. Any
		/// other value, including an empty one, goes on to UniteRoom.
		/// </summary>
		private void btnSave_ServerClick(object sender, System.EventArgs e)
		{
			try
			{
				string queryString = PublicFuction.CNullToStr(Request.Form["nodesnum1"]); //检索字符串
				string totalID = queryString;
				if(totalID!="0")
				{
					new HouseInfo().UniteRoom(totalID,this.ViewState["HouseID"].ToString());
					PublicFuction.PopMsg("合并房产成功！");
					// The success message comes before the save() script, and the ID list is
					// escaped with ToJsString.
					javaHolder.Controls.Add(new LiteralControl("<script language='javascript'>save('"+ToJsString(totalID)+"');</script>"));
				}
				else
				{
					PublicFuction.PopMsg("请至少选择一个合并的房产！");
				}
			}
			catch(Exception Err)
			{
				PublicFuction.PopMsg("合并房产出错！原因：" + Err.Message);
			}
		}

		//属性值文本：只用命名实体，不产生 '#'(客户端按 '#' 切分 PrintRoom 的结果)
		private static string AttrText(string value)
		{
			return value.Replace("&","&amp;").Replace("<","&lt;").Replace(">","&gt;").Replace("\"","&quot;").Replace("'","&apos;");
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
		
		//打印房间组合
		[AjaxPro.AjaxMethod]
		public string PrintRoom(string queryString,string HouseID)
		{
			string CommandText;			//SQL语句
			DataTable CommandTable;		//SQL执行结果
			StringBuilder
				rowsHtml;				//HTML行表达式
		
			//检索该房间属性 
			CommandText="select a.ResID,ResName,a.ID,a.AncestorID,b.BelongFloor,b.RoomDetailID,b.HouseType,b.HelpInput,b.ChargeArea \n"+
						" from CRM_HouseInfo a \n"+
						" left join CRM_RoomInfo b on a.ID=b.HouseID \n"+
						" where a.ResKind in ('5','6','7','8','9') and a.id<>'"+HouseID.Replace("'","''")+"' and a.id in ('"+queryString.Replace("'","''").Replace(",","','")+"') \n";
			// The query above quotes each comma-separated ID, so "12,15" becomes in ('12','15').
			// The target HouseID is excluded, and the left join keeps rooms that have no
			// CRM_RoomInfo row, with empty detail columns.
			CommandTable = new DataTable();
			DataSource.Query(CommandText, null, CommandTable);
			if(CommandTable!=null && CommandTable.Rows.Count>0)
			{
				//检索房间明细信息
				CommandText = "select ID, RoomDetailName from CRM_RoomDetail";
				DataTable runTable = new DataTable();
				DataSource.Query(CommandText, null, runTable);

				//检索房产类型
				CommandText = "select * from System_ParamValue where ParamTypeID='1017'";
				DataTable typeTable = new DataTable();
				DataSource.Query(CommandText, null, typeTable);

				//构建表头
				CommandTable.Columns.Add("RoomName");//表头增加房间明细

				// The added RoomName column holds each row's ancestor names. They are shown ahead
				// of the row's own ResName in the second cell.
				rowsHtml = new StringBuilder();
				string totalID=string.Empty;

				for(int i=0; i<CommandTable.Rows.Count; i++)
				{
					string selecetNull = string.Empty;
					// This issues one extra query per row.
					CommandTable.Rows[i]["RoomName"] = getRoomName(CommandTable.Rows[i]["AncestorID"].ToString());//得到上级名称
					rowsHtml.Append(
						"<tr>"+
						"\t<td><input type='hidden' name='hid_"+i+"_ID' value='"+CommandTable.Rows[i]["ID"]+"'><input type='text' value='"+(i+1)+"' disabled style='width:99%' class='input'></td>" +
						"\t<td><input type='text' name='txt_"+i+"_RoomName' value='"+AttrText(CommandTable.Rows[i]["RoomName"].ToString()+CommandTable.Rows[i]["ResName"])+"' disabled style='width:99%' class='input'></td>" +
						"\t<td><input type='text' name='txt+"+i+"+_ChargeArea' value='"+CommandTable.Rows[i]["ChargeArea"].ToString()+"' disabled style='width:99%' class='input'></td>" +
						"\t<td><input type='text' name='txt+"+i+"+_BelongFloor' value='"+CommandTable.Rows[i]["BelongFloor"].ToString()+"' disabled style='width:99%' class='input'></td>" +
						"");
			
					//写入房产类型
					rowsHtml.Append("\t<td><select name='sel_"+i+"_HouseType' style='width:99%' disabled><option value='' selected>--请选择--</option>");
					// The option whose ParamValueID equals the row's HouseType is marked selected.
					// An empty or unmatched value leaves the leading blank option selected.
					for(int j=0; j<typeTable.Rows.Count; j++)
					{
						selecetNull = string.Empty;
						//求出原记录项
						if(CommandTable.Rows[i]["HouseType"].ToString()==typeTable.Rows[j]["ParamValueID"].ToString())
						{
							selecetNull = "selected";
						}
						rowsHtml.Append(
								   "\t<option value='"+typeTable.Rows[j]["ParamValueID"]+"' "+selecetNull+">"+typeTable.Rows[j]["ParamValueName"]+"</option>");
					}
					rowsHtml.Append("\t</select></td>");


					//写入房产明细
					rowsHtml.Append("\t<td><select name='sel_"+i+"_RoomDetail' style='width:99%' disabled><option value='' selected>--请选择--</option>");
					// This works the same way as the type list, matching the row's RoomDetailID
					// against CRM_RoomDetail IDs.
					for(int j=0; j<runTable.Rows.Count; j++)
					{
						selecetNull = string.Empty;
						//求出原记录项
						if(CommandTable.Rows[i]["RoomDetailID"].ToString()==runTable.Rows[j]["ID"].ToString())
						{
							selecetNull = "selected";
						}
						rowsHtml.Append(
								"\t<option value='"+runTable.Rows[j]["ID"]+"' "+selecetNull+">"+runTable.Rows[j]["RoomDetailName"]+"</option>");
					}
					rowsHtml.Append("\t</select></td>");

					rowsHtml.Append("</tr>");


					//得到要扬弃的房产id
					if(totalID==string.Empty)
					{
						totalID=CommandTable.Rows[i]["ID"].ToString();
					}
					else
					{
						totalID=totalID+","+CommandTable.Rows[i]["ID"].ToString();
					}
				}
				// '#' separates the HTML from the ID list, which is why AttrText never writes
				// numeric entities. The whole string is escaped for transport.
				return GlobalObject.escape(rowsHtml.ToString()+"#"+totalID);
			}
			else
			{
				// Splitting on '#' gives a blank HTML part and a blank ID list.
				return " # ";
			}
		}

		/// <summary>
		/// 求出父节点对象
		/// </summary>
		/// <param name="AncestorID"></param>
		/// <returns></returns>
		private string getRoomName(string AncestorID)
		{
			AncestorID = AncestorID.Replace("|",",");
			AncestorID = AncestorID.Substring(1,AncestorID.Length-2);
			string SQL = "select * from CRM_HouseInfo where ID in ("+AncestorID+") order by ID";
			DataTable dt = new DataTable();
			DataSource.Query(SQL,null,dt);
			string retstr = "";
			for(int i=0;i<dt.Rows.Count;i++)
			{
				retstr += PublicFuction.CNullToStr(dt.Rows[i]["ResName"]);			
			}
			return retstr;
		}
	}
}
