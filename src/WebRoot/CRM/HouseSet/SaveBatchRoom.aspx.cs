/*
 * Batch-creates a property tree under one parent node from query-string ranges: an optional run of
 * buildings, then floors under each new building or under the parent, then a grid of rooms under
 * each resulting node. Every node is written to CRM_HouseInfo through InsertHouseInfo, which
 * returns an "id/ancestors/resID" string that the next level splits to get its parent ID and
 * ancestor path. InsertRoomInfo adds a matching CRM_RoomInfo row for each room, using the room
 * detail, house type and charge area that Page_Load stores in page fields beforehand. The outcome
 * is reported by writing an ExecuteSuccess or ExecuteError script call into jsHolder.
 */
namespace WebRoot.CRM.HouseSet
{
	using System;
	using System.Data;
	using System.Globalization;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using BPM;
	using COSystemLib.Base;
	using System.Collections;
	/// <summary>
	/// SaveBatchRoom 的摘要说明。
	/// </summary>
	public class SaveBatchRoom : BasePage
	{
		protected System.Web.UI.WebControls.PlaceHolder jsHolder;
		#region 变量定义
		/// <summary>
		/// Set by Page_Load before any InsertRoomInfo call; these three values are copied unchanged
		/// into every CRM_RoomInfo row of the batch.
		/// </summary>
		protected string sRoomDetailID = string.Empty;	
		protected string sHouseType = string.Empty; //户型
		protected string sChargeArea = string.Empty;
		#endregion
		#region 插入楼宇(楼栋,楼层,楼层/户)
		/// <summary>
		/// Inserts one CRM_HouseInfo node and returns "newID/ancestors/resID", e.g. "57/|1|5|/3",
		/// which callers split on '/' to use the new ID as the next parent and its ancestor path.
		/// The display name comes from HouseInfo.GetHouseName before the insert.
		/// </summary>
		private string InsertHouseInfo(
			string pResKind,
			string pResID,
			string pResName,
			string pParentID,
			string pAncestorID,
			string pResIcon,
			string pOrderID)
		{
			string sHouseName = new WyglClass.House.HouseInfo().GetHouseName(pResKind, pParentID, pResName);
			// 生成优先级
			string sql = @"declare @OrderStr varchar(100) 
 select @OrderStr=OrderStr from CRM_HouseInfo where ID=" + SqlNumber(pParentID) + @" 
 select @OrderStr=isnull(@OrderStr+right('0000'+'" + SqlText(pOrderID) + @"',5)+'|','|'+right('0000'+'" + SqlText(pOrderID) + @"',5)+'|') 
insert into CRM_HouseInfo (ResKind, ResID, ResName, ParentID, AncestorID,ResIcon,OrderID,OrderStr,HouseName,DepartMentID) values ('" + SqlText(pResKind) + @"','" + SqlText(pResID) + @"','" + SqlText(pResName) + @"'," + SqlNumber(pParentID) + @",'" + SqlText(pAncestorID) + @"','" + SqlText(pResIcon) + @"','" + SqlText(pOrderID) + @"',@OrderStr,'" + SqlText(sHouseName) + @"','')
 select SCOPE_IDENTITY()";
			DataTable tb = new DataTable();
			COSystemLib.DataSource.Query(sql, null, tb);
			// Row 0, column 0 is the SCOPE_IDENTITY value selected at the end of the batch.
			return tb.Rows[0][0].ToString() + "/" + pAncestorID + "/" + pResID;
		}
		#endregion

		#region 插入房屋(房/铺,停车位)
		/// <summary>
		/// Creates a layer-by-room grid under ParentID, writing a CRM_HouseInfo node and a
		/// CRM_RoomInfo row for each room. The HelpInputPrefix argument is always replaced by a
		/// prefix built from the parent's ancestor chain, so the caller's value has no effect.
		/// </summary>
		private void InsertRoomInfo(
			int iLayerBegin,
			int iLayerCount,
			int iRoomBegin,
			int iRoomCount,
			string ParentID,    // 楼层
			string AncestorID,  // 楼层的所有祖先
			string HelpInputPrefix)  // 停车位的特殊编号前缀
		{
			int iLayerEnd = iLayerBegin + iLayerCount - 1;
			int iLayerBit = iLayerEnd.ToString().Length;
			int iRoomEnd = iRoomBegin + iRoomCount - 1;
			// Room numbers are padded to the digit count of the highest room, never fewer than
			// two: rooms 1–12 end at 12 and pad to 2 digits, rooms 1–5 end at 5 and are raised to
			// 2, and rooms 1–120 pad to 3.
			int iRoomBit = iRoomEnd.ToString().Length;

			if ( iRoomBit == 1 ) // 如果只有1位数(避免投诉里键入1看到全部的合同)
			{
				iRoomBit = 2;
			}
			// 按ParentID查询出它的祖先以得出特殊编号前缀
			string sParentResID = string.Empty;
			// Selects the parent itself plus every node whose ID appears as |ID| in the parent's
			// AncestorID, ordered by ID, so their ResIDs can be joined into a path.
			string sql = @" select a.* from CRM_HouseInfo a 
 left join CRM_HouseInfo b on b.AncestorID like '%|'+convert(varchar(20),a.ID)+'|%' or a.ID=b.ID 
 where b.ID=" + SqlNumber(ParentID) + @" order by a.ID 
";
			DataTable tbParent = new DataTable();
			COSystemLib.DataSource.Query(sql, null, tbParent);
			if ( tbParent != null && tbParent.Rows.Count > 0 )
			{
				for ( int j = 0; j < tbParent.Rows.Count; j++ )
				{
					sParentResID = sParentResID + tbParent.Rows[j]["ResID"].ToString() + "-";
				}
			}

			// Joins the ResIDs with '-' and drops the trailing dash: ResIDs A, 3 and 5 give
			// "A-3-5". If the query returned no rows, the string is empty, Substring throws, and
			// Page_Load's catch reports the error through ExecuteError.
			HelpInputPrefix = sParentResID.Substring(0,sParentResID.Length-1);  // 停车位的特殊编号前缀

			for ( int j = iLayerBegin; j < iLayerBegin + iLayerCount; j++ )
			{
				// 楼层 
				for ( int k = iRoomBegin; k < iRoomBegin + iRoomCount; k++)
				{
					// 户
					string sHouseTypeValue = "5"; // 房间
					string sBelongFloor = j.ToString();  // 楼层号码  1
					string sRName = k.ToString();  // 户号码     02
					// Example: room 3 with iRoomBit 2 becomes "03".
					for ( ; sRName.Length < iRoomBit ; sRName = "0" + sRName ) ; // 补齐前面的0(最后得到1和2位数)
					// Floor 1 and room "02" give ResID and name "102"; the same ResID also ends
					// the HelpInput value.
					string sResID = sBelongFloor + sRName;   // 楼层ID  102
					string sResName = sBelongFloor + sRName; // 楼层名称 102
					string sResIcon = WyglClass.House.HouseInfo.GetIcon(sHouseTypeValue,"0000000000");					
					// 插入时把RoomDetail也插进去(根据选中的户型)
					string sHouseString = InsertHouseInfo(sHouseTypeValue, sResID, sResName, ParentID, AncestorID,sResIcon,Convert.ToString(j*100+k));					
					// The order ID passed in the call above is j*100+k, so floor 1, room 2 sorts
					// as 102. Element 0 of the returned string is the new CRM_HouseInfo ID that
					// the RoomInfo row links to.
					string [] aHouseValue = sHouseString.Split('/');  // 0 -> id; 1 -> ancestorid; 2 -> resid
					// HelpInput combines the ancestor path and ResID, e.g. "A-3-5-102", so a room
					// carries its full path and not only its number.
					string tempHelpInput = HelpInputPrefix + "-" + sResID;
					sql = "insert into CRM_RoomInfo (HouseID, BelongFloor, RoomDetailID, HouseType, HelpInput, ChargeArea) values (" + SqlNumber(aHouseValue[0]) + ",'"+ j.ToString() +"','"+ SqlText(sRoomDetailID) +"','"+ SqlText(sHouseType) +"','"+ SqlText(tempHelpInput) +"','"+ SqlText(sChargeArea) +"')";
					COSystemLib.DataSource.Execute(sql, null);
				}
			}
		}
		#endregion

		/// <summary>
		/// Doubles each single quote so the value can sit inside a quoted SQL literal; null becomes
		/// an empty string.
		/// </summary>
		private static string SqlText(string value)
		{
			return value == null ? string.Empty : value.Replace("'", "''");
		}

		/// <summary>
		/// Returns the invariant-culture text of a decimal parse, or the literal NULL when parsing
		/// fails. NumberStyles.Number accepts a sign, thousands separators and a decimal point, so
		/// "1,200.50" gives "1200.50", while "" or "abc" gives NULL.
		/// </summary>
		private static string SqlNumber(string value)
		{
			decimal number;
			if (decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
			{
				return number.ToString(CultureInfo.InvariantCulture);
			}
			return "NULL";
		}

		/// <summary>
		/// Reads all ranges and flags from the query string, then creates buildings, floors and
		/// rooms in that order and reports the result through jsHolder. Any exception, including
		/// int.Parse on a missing count, lands in the catch below. Only layer begin and count
		/// default to 1; room begin and count have no default.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{				
				// 取参数
				string sBuildingBegin = PublicFuction.CNullToStr(Request.QueryString["iBuildingBegin"]);
				string sBuildingCount = PublicFuction.CNullToStr(Request.QueryString["iBuildingCount"]);
				string sBuildingPrefix = PublicFuction.CNullToStr(Request.QueryString["sBuildingPrefix"]);
				string sBuildingPostfix = PublicFuction.CNullToStr(Request.QueryString["sBuildingPostfix"]);
				string sFloorBegin = PublicFuction.CNullToStr(Request.QueryString["iFloorBegin"]);
				string sFloorCount = PublicFuction.CNullToStr(Request.QueryString["iFloorCount"]);
				string sFloorPrefix = PublicFuction.CNullToStr(Request.QueryString["sFloorPrefix"]);
				string sFloorPostfix = PublicFuction.CNullToStr(Request.QueryString["sFloorPostfix"]);
				string sLayerBegin = PublicFuction.CNullToStr(Request.QueryString["iLayerBegin"]);
				if (sLayerBegin.Length==0)
				{ sLayerBegin = "1";}
				string sLayerCount = PublicFuction.CNullToStr(Request.QueryString["iLayerCount"]);
				if (sLayerCount.Length==0)
				{sLayerCount = "1";}
				string sRoomBegin = PublicFuction.CNullToStr(Request.QueryString["iRoomBegin"]);
				string sRoomCount = PublicFuction.CNullToStr(Request.QueryString["iRoomCount"]);
				sRoomDetailID = PublicFuction.CNullToStr(Request.QueryString["sRoomDetailID"]);
				// The charge area is looked up once from the chosen room detail and reused for
				// every room inserted.
				this.sChargeArea = new WyglClass.House.HouseInfo().GetChargeArea(sRoomDetailID);
				sHouseType = PublicFuction.CNullToStr(Request.QueryString["sHouseType"]);
				
				// 如果是 插入的时父楼栋,父楼层就等于是一个项目的节点
				string sIsBuilding = PublicFuction.CNullToStr(Request.QueryString["IsBuilding"]);  // 1 表示要插入楼栋
				string sIsFloor = PublicFuction.CNullToStr(Request.QueryString["IsFloor"]);
				string sIsLayer = PublicFuction.CNullToStr(Request.QueryString["IsLayer"]);
				string sParentIDOfBuilding = PublicFuction.CNullToStr(Request.QueryString["ParentID"]);
				string sParentResIDs = PublicFuction.CNullToStr(Request.QueryString["ParentResIDs"]);
				string sAncestorID = string.Empty; // 楼栋的祖先
				string sHouseTypeValue = string.Empty;
				string sResIcon = string.Empty;
				string sResIDOfBuilding = string.Empty; // 楼栋
				string sResIDOfFloor = string.Empty; // 楼层
				string sResNameOfBuilding = string.Empty;
				string sResNameOfFloor = string.Empty;
				ArrayList arrBuilding = new ArrayList();
				ArrayList arrFloor = new ArrayList();

				// 查出楼栋的祖先(是楼栋的上级的祖先列表加上它的上级)
				string sql = "select AncestorID from CRM_HouseInfo where ID = " + SqlNumber(sParentIDOfBuilding);
				DataTable tbCodeParent = new DataTable();
				COSystemLib.DataSource.Query(sql, null, tbCodeParent);
				if (tbCodeParent != null && tbCodeParent.Rows.Count > 0)
				{
					// The new nodes' ancestor path is the parent's AncestorID plus the parent ID
					// and '|': parent 5 with AncestorID "|1|" gives "|1|5|". If the parent row is
					// not found, the path stays empty.
					sAncestorID = tbCodeParent.Rows[0][0].ToString() + sParentIDOfBuilding + "|"; 
				}

				if ( sIsBuilding.Equals("1")) // 表示需要新增楼栋
				{					
					// 插入楼栋
					int iBuildingBegin = int.Parse(sBuildingBegin);
					int iBuildingCount = int.Parse(sBuildingCount);
					// Buildings use ResKind "3", a ResID equal to the running number and OrderID
					// "0". Each result string is kept in arrBuilding for the floor or room stage.
					for ( int j = iBuildingBegin; j < iBuildingBegin + iBuildingCount; j++ )
					{
						sHouseTypeValue = "3";
						sResIDOfBuilding = j.ToString();
						sResNameOfBuilding = sBuildingPrefix + j.ToString() + sBuildingPostfix;						
						sResIcon = WyglClass.House.HouseInfo.GetIcon(sHouseTypeValue,"0000000000");
						string sHouseString = InsertHouseInfo(sHouseTypeValue,sResIDOfBuilding,sResNameOfBuilding,sParentIDOfBuilding,sAncestorID,sResIcon,"0");
						arrBuilding.Add(sHouseString);
					}					
				} 
				
				if ( sIsFloor.Equals("1")) // 表示需要新增楼层
				{
					// 插入楼层
					int iFloorBegin = int.Parse(sFloorBegin);
					int iFloorCount = int.Parse(sFloorCount);
										
					// 录入楼层时,要判断是否有新增楼栋(以确定楼层的上级是楼栋还是前面设置的项目),否则没有上级编码工具生成的编码是错误的
					if (arrBuilding.Count>0)
					{
						foreach(object item in arrBuilding)
						{
							string sHouseString = (string)item;
							// 5, 5001|5002, 3
							string [] aHouseString = sHouseString.Split('/');//用split parse报错
							// Each new building becomes the floor parent, and its own ID is
							// appended to the ancestor path.
							sParentIDOfBuilding = aHouseString[0];
							sAncestorID = aHouseString[1] + sParentIDOfBuilding + "|";
							// 插入楼层
							for ( int j=iFloorBegin; j<iFloorBegin+iFloorCount; j++ )
							{
								sHouseTypeValue = "4";
								sResIDOfFloor = j.ToString();
								sResNameOfFloor = sFloorPrefix + j.ToString() + sFloorPostfix;
								sResIcon = WyglClass.House.HouseInfo.GetIcon(sHouseTypeValue,"0000000000");								
								string sHouseStringOfFloor = InsertHouseInfo(sHouseTypeValue,sResIDOfFloor,sResNameOfFloor,sParentIDOfBuilding,sAncestorID,sResIcon,"0");
								// 把楼层+楼栋保存起来
								string [] arrTempHouseString = sHouseStringOfFloor.Split('/');
								// Stored as "floorID/floorAncestors/buildingResID-floorResID"; the
								// room stage reads only the first two parts.
								arrFloor.Add(arrTempHouseString[0] + @"/" + arrTempHouseString[1] + @"/" + aHouseString[2] + "-" + arrTempHouseString[2]);
							}
						}
						// Clearing arrBuilding keeps the room stage from also placing rooms
						// directly under the buildings, since the floors now take their place.
						arrBuilding = new ArrayList();
					} 
					else 
					{
						// 如果没有新增楼栋
						// 插入楼层
						for ( int j=iFloorBegin; j<iFloorBegin+iFloorCount; j++ )
						{
							sHouseTypeValue = "4";
							sResIDOfFloor = j.ToString();
							sResNameOfFloor = sFloorPrefix + j.ToString() + sFloorPostfix;
							sResIcon = WyglClass.House.HouseInfo.GetIcon(sHouseTypeValue,"0000000000");							
							string sHouseStringOfFloor = InsertHouseInfo(sHouseTypeValue,sResIDOfFloor,sResNameOfFloor,sParentIDOfBuilding,sAncestorID,sResIcon,"0");

							// Without new buildings, floors hang off the original parent, and
							// their InsertHouseInfo strings go straight into arrFloor.
							arrFloor.Add(sHouseStringOfFloor);
						}
					}
				}
								
				// Begin 插入层户
				int iLayerBegin = int.Parse(sLayerBegin);
				int iLayerCount = int.Parse(sLayerCount);
				int iRoomBegin = int.Parse(sRoomBegin);
				int iRoomCount = int.Parse(sRoomCount);
				
				string HelpInputPrefix = string.Empty; // 停车位的特殊编号前缀				
				// 录入楼层、房间或停车位，需要提取所有上级的编码，拼接出特殊编码，主要是为了解决，只写号，不知道是几楼几号的问题
				// 如果有楼栋，则每个楼栋都生成一个房间（若选择只生成楼层的情况，则20个楼层，生成20组房间，若选择生成2个楼栋，则共产生40组房间）
				if (arrFloor.Count>0)  
				{
					foreach(object item in arrFloor)
					{
						string sHouseString = (string)item;
						string [] aHouseString = sHouseString.Split('/');
						// The stored node's ID becomes the rooms' parent, and that ID is appended
						// to its ancestor path.
						sParentIDOfBuilding = aHouseString[0];
						sAncestorID = aHouseString[1] + sParentIDOfBuilding + "|" ; //祖先array[1]
						HelpInputPrefix = string.Empty; // 停车位的特殊编号前缀
						InsertRoomInfo(iLayerBegin,iLayerCount,iRoomBegin,iRoomCount,sParentIDOfBuilding,sAncestorID,HelpInputPrefix);
					}
				}
				else
				{
					// 只有楼栋
					if (arrBuilding.Count>0)
					{
						foreach(object item in arrBuilding)
						{
							string sHouseString = (string)item;
							string [] aHouseString = sHouseString.Split('/');
							sParentIDOfBuilding = aHouseString[0];
							sAncestorID = aHouseString[1] + sParentIDOfBuilding + "|";
							HelpInputPrefix = string.Empty; // 停车位的特殊编号前缀							
							InsertRoomInfo(iLayerBegin,iLayerCount,iRoomBegin,iRoomCount,sParentIDOfBuilding,sAncestorID,HelpInputPrefix);
						}
					}
					else 
					{
						// 上面选择楼栋和楼层的录入都没有,则认为从项目层的根下开始添加系列房间
						HelpInputPrefix = string.Empty; // 停车位的特殊编号前缀						
						// Here sParentIDOfBuilding and sAncestorID still hold the values read from
						// the query string and CRM_HouseInfo above.
						InsertRoomInfo(iLayerBegin,iLayerCount,iRoomBegin,iRoomCount,sParentIDOfBuilding,sAncestorID,HelpInputPrefix);
					}
				}

				// End 插入层户

				// 取得父节点的祖先,通知页面刷新
				string HouseAncestor = new WyglClass.House.HouseInfo().GetAncestorID(sParentIDOfBuilding);
				// sParentIDOfBuilding now holds the last node that received rooms: the last floor,
				// the last building or the original parent. Its ancestor list is what the
				// client-side ExecuteSuccess receives.
				jsHolder.Controls.Add(new LiteralControl("ExecuteSuccess('" + HouseAncestor + "'); \r\n"));
			}
			catch(Exception ex)
			{
				// Quotes are stripped so the message cannot end the single-quoted JavaScript
				// string it is placed in.
				string msg = ex.Message.Replace("'","").Replace("\"","");
				jsHolder.Controls.Add(new LiteralControl("ExecuteError('" + msg + "'); \r\n"));
			}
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
		#endregion
	}
}
