/*
 * Lets a user assign each meter of a house to one of the houses it was split into, and set each
 * meter's position. On first load, BindMeter renders one table row per meter of HouseID, each with
 * a drop-down of the houses whose IDs arrive pipe-separated in ReturnValue, and records the row
 * count in ViewState. btnSave_ServerClick reads the indexed form fields for that many rows and
 * passes each row to HouseInfo.UpdateMeter. For a house with no meters, the page shows a message
 * and runs the client back() script instead.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
namespace WebRoot.CrmManagement.MemberManagement.SystemSet.HouseSet
{
	/// <summary>
	/// SplitMeter 的摘要说明。
	/// </summary>
	public class SplitMeter : BasePage
	{
		/// <summary>
		/// The house whose meters are listed. It is assigned from the query string on first load,
		/// before BindMeter, whose meter query filters on it.
		/// </summary>
		protected string HouseID=string.Empty;
		protected System.Web.UI.WebControls.PlaceHolder MeterHolder;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnSave;
		protected System.Web.UI.HtmlControls.HtmlGenericControl ObjectLabel;
		protected System.Web.UI.WebControls.PlaceHolder jsHolder;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			if(!IsPostBack)
			{
				try
				{
					string sql="";
					DataTable dt=new DataTable();
					HouseID=COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["HouseID"]);
					string ReturnValue=COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["ReturnValue"]);
					// BindMeter returns false when the house has no meters; in that case nothing
					// else is loaded and the page sends the user back.
					bool bTemp=BindMeter(ReturnValue);
					if(!bTemp)
					{
						COSystemLib.Base.PublicFuction.PopMsg("该拆分房产没有仪表！");
						
						jsHolder.Controls.Add(new System.Web.UI.LiteralControl("<script language='javascript'>back();</script>"));
						return;
					}
					// Only HouseName is used, as the label above the meter table.
					sql="select ResKind, ResID, ResName, ParentID,HouseName from CRM_HouseInfo where ID = " + SqlNumber(HouseID) ;
					dt=new DataTable();
					COSystemLib.DataSource.Query(sql,null,dt);
					if(dt!=null && dt.Rows.Count>0)
					{
						ArrayList arrTempValue=new ArrayList();
						string HousePID=dt.Rows[0]["ParentID"].ToString();
						string HouseResID=dt.Rows[0]["ResID"].ToString();
						string HouseResName=dt.Rows[0]["ResName"].ToString();
						ObjectLabel.InnerText=dt.Rows[0]["HouseName"].ToString();
					
					}
				}
				catch(Exception ex)
				{
					COSystemLib.Base.PublicFuction.PopMsg("房产仪表信息查询出错！原因："+ex.Message);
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
		///		设计器支持所需的方法 - 不要使用代码编辑器修改
		///		此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.btnSave.ServerClick += new System.EventHandler(this.btnSave_ServerClick);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
		#region 绑定明细
		/// <summary>
		/// Renders the meter rows and returns whether there were any. The row index i ties together
		/// the hid_i_ID, sel_i_ResID and txt_i_Position fields that are read back on save.
		/// </summary>
		private bool BindMeter(string ReturnValue)
		{
			System.Text.StringBuilder strHTML=new System.Text.StringBuilder();
			// ToSqlIdList keeps only the integer parts of ReturnValue, so the drop-downs list only
			// those houses.
			string sql="select ID,ResName from CRM_HouseInfo where ID in ("+ToSqlIdList(ReturnValue)+") order by ID";
			DataTable dt=new DataTable();
			COSystemLib.DataSource.Query(sql,null,dt);
            sql = @"select a.*,b.ParamValueName MeterTypeName from Wygl_Charge_HouseMeter a 
 left join System_ParamValue b on a.MeterTypeID=b.ParamValueID and b.ParamTypeID='30350001' 
 where a.HouseID=" + SqlNumber(HouseID) + @" order by a.ID 
";
			DataTable dtMeterDetail=new DataTable();
			COSystemLib.DataSource.Query(sql,null,dtMeterDetail);
			// The meter count is kept in ViewState because the save handler uses it to know how
			// many indexed rows to read; it is stored even when it is zero.
			ViewState["intCount"]=dtMeterDetail.Rows.Count;
			if(dtMeterDetail.Rows.Count>0)
			{
				for(int i=0;i<dtMeterDetail.Rows.Count;i++)
				{
					strHTML.Append("<tr>");
					strHTML.Append("	<td align='center'>"+(i+1)+"<input type='hidden' name='hid_"+i+"_ID' value='"+dtMeterDetail.Rows[i]["ID"].ToString()+"'></td>");
					strHTML.Append("	<td><input type='text' name='txt_"+i+"_MeterID' value='"+dtMeterDetail.Rows[i]["MeterID"].ToString()+"' disabled style='width=99%'></td>");
					strHTML.Append("	<td><input type='text' name='txt_"+i+"_MeterTypeName' value='"+dtMeterDetail.Rows[i]["MeterTypeName"].ToString()+"' disabled style='width=99%'></td>");
					strHTML.Append("	<td>");
					// No option is marked selected, so each drop-down starts on the first house by
					// ID.
					strHTML.Append("		<select name='sel_"+i+"_ResID' style='width=99%'>");
					for(int j=0;j<dt.Rows.Count;j++)
					{
						strHTML.Append("	<option value='"+dt.Rows[j]["ID"].ToString()+"'>"+dt.Rows[j]["ResName"].ToString()+"</option>");
					}
					strHTML.Append("		</select>");
					strHTML.Append("	</td>");
					// Position is HTML-encoded, and single quotes become &#39; because the value
					// attribute is single-quoted.
					strHTML.Append("	<td><input type='text' name='txt_"+i+"_Position' value='"+System.Web.HttpUtility.HtmlEncode(dtMeterDetail.Rows[i]["Position"].ToString()).Replace("'","&#39;")+"' style='width=99%'></td>");
					strHTML.Append("</tr>");
				}
				this.MeterHolder.Controls.Add(new System.Web.UI.LiteralControl(strHTML.ToString()));
				return true;
			}
			else
			{
				return false;
			}
						
		}
		#endregion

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
		/// Splits on '|' and keeps the parts that parse as long integers, joined by commas:
		/// "12|x|15" gives "12,15". Null or no valid part gives "NULL", so "in (NULL)" matches no
		/// row.
		/// </summary>
		private static string ToSqlIdList(string value)
		{
			ArrayList ids = new ArrayList();
			if (value != null)
			{
				foreach (string part in value.Split('|'))
				{
					long id;
					if (long.TryParse(part, NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
					{
						ids.Add(id.ToString(CultureInfo.InvariantCulture));
					}
				}
			}
			return ids.Count > 0 ? string.Join(",", (string[])ids.ToArray(typeof(string))) : "NULL";
		}

		/// <summary>
		/// Reads back each indexed row and updates its meter; MeterID here is the value of the
		/// hidden hid_i_ID field, and the disabled text boxes are not read. A missing form field
		/// makes ToString throw, and like any UpdateMeter failure it ends the loop and shows the
		/// error message.
		/// </summary>
		private void btnSave_ServerClick(object sender, System.EventArgs e)
		{
			try
			{
				int iCount=COSystemLib.Base.PublicFuction.CNullToInt(ViewState["intCount"]);
				for(int i=0;i<iCount;i++)
				{
					string MeterID=Request.Form["hid_"+COSystemLib.Base.PublicFuction.CNullToStr(i)+"_ID"].ToString();
					string ResID=Request.Form["sel_"+ COSystemLib.Base.PublicFuction.CNullToStr(i)+"_ResID"].ToString();
					string Position=Request.Form["txt_"+ COSystemLib.Base.PublicFuction.CNullToStr(i)+"_Position"].ToString();
					new WyglClass.House.HouseInfo().UpdateMeter(MeterID,ResID,Position);
                   
				}
				COSystemLib.Base.PublicFuction.PopMsg("拆分房产设置仪表成功！");
				jsHolder.Controls.Add(new System.Web.UI.LiteralControl("<script language='javascript'>back();</script>"));
			}
			catch(Exception ex)
			{
				COSystemLib.Base.PublicFuction.PopMsg("拆分房产设置仪表出错！原因："+ex.Message);
				return;
			}
		}
	}
}
