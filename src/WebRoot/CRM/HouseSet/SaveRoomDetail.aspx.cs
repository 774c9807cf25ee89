/*
 * Inserts, updates or deletes CRM_RoomDetail rows according to the Type query parameter ("2", "3"
 * or "4"), with field values posted as one "params" form string. That string is parsed into a
 * Hashtable, and GetValue, GetFields, GetValues and GetUpdateSql turn a fixed list of prefixed
 * field names into SQL. The first letter of each name chooses text or number handling, and the
 * rest is the column name. The result is reported by writing a parent.ExecuteOK or
 * parent.ExecuteError call into jsHolder.
 */
using System;
using System.Data;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using BPM;
using COSystemLib.Base;
using WebRoot.MemberCS;
using System.Collections;
using System.Text;

namespace WebRoot.CRM.HouseSet
{
	/// <summary>
	/// SaveRoomDetail 的摘要说明。
	/// </summary>
	public class SaveRoomDetail : BasePage
	{
		protected System.Web.UI.WebControls.PlaceHolder jsHolder;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// All work happens on the first request; a postback does nothing.
			if (!this.Page.IsPostBack)
			{
				StringBuilder script = new StringBuilder();
				string sType = PublicFuction.CNullToStr(Request.QueryString["Type"]);
				string sParams = PublicFuction.CNullToStr(Request.Form["params"]);
				try
				{
					ReturnCode code = new ReturnCode();
					Hashtable ht = new Hashtable();
					if (sParams.Length > 0 && !sParams.Equals(""))
					{
						// params is expected as "key=value|key=value". A pair without '=' or a
						// repeated key throws and is reported as an error, and any text after a
						// second '=' in a pair is dropped.
						string[] properties = sParams.Split('|');
						for (int i = 0; i < properties.Length; i++)
						{
							string[] property = properties[i].Split('=');
							ht.Add(property[0], property[1]);
						}
					}
					// RowID identifies the CRM_RoomDetail row to update or delete; SqlNumber turns
					// a missing or non-numeric value into NULL.
					string sID = Request.QueryString["RowID"];
					if (sType.Equals("2"))
					{
						string[] fields = new string[]{
						 "sRoomDetailName",
						 "sPatternID",
						 "sTowardID",
						 "iChargeArea",
						 "iBuildingArea",
						 "iUsefulArea"
					};
						string[] values = new string[fields.Length];
						for (int i = 0; i < fields.Length; i++)
						{
							values[i] = GetValue(ht, fields[i]);
						}
						// For example: insert into CRM_RoomDetail (
						// RoomDetailName,PatternID,TowardID,ChargeArea,BuildingArea,UsefulArea )
						// values ( 'A','1','2',12.5,0,0 ).
						string strSql = "insert into CRM_RoomDetail ( "
							+ GetFields(fields)
							+ " ) values ( "
							+ GetValues(fields, values)
							+ " )";
						code = COSystemLib.DataSource.Execute(strSql, null);
					}
					else if (sType.Equals("3"))
					{
						string[] fields = new string[]{
						 "sRoomDetailName",
						 "sPatternID",
						 "sTowardID",
						 "iChargeArea",
						 "iBuildingArea",
						 "iUsefulArea"
					};
						string[] values = new string[fields.Length];
						for (int i = 0; i < fields.Length; i++)
						{
							values[i] = GetValue(ht, fields[i]);
						}
						string strSql = "update CRM_RoomDetail set " + GetUpdateSql(fields, values) + " where ID = " + SqlNumber(sID);
						code = COSystemLib.DataSource.Execute(strSql, null);
					}
					else if (sType.Equals("4"))
					{
						DataTable dtReturnValue = new DataTable();
						// Deletes the row and returns 100 only when no CRM_RoomInfo row uses it as
						// RoomDetailID. Otherwise it returns -1301 and leaves the row in place;
						// the single-row result is checked below.
						string strSql =
							@" declare @ReturnCode int 
 if not exists (select * from CRM_RoomInfo where RoomDetailID=" + SqlNumber(sID) + @") 
 begin 
 delete from CRM_RoomDetail where ID = " + SqlNumber(sID) + @" 
 select @ReturnCode = 100 
 end 
 else 
 begin 
 select @ReturnCode = -1301 
 end 
 select @ReturnCode as ReturnCode";

						code = COSystemLib.DataSource.Query(strSql, null, dtReturnValue);
						if (dtReturnValue.Rows[0]["ReturnCode"].ToString()=="-1301")
						{
							throw new Exception("已有房产设置为该户型,暂不能删除!");
						}
					}
					// A non-positive Code is raised as an exception with its Summary as the
					// message.
					if (code.Code > 0)
					{

					}
					else
					{
						throw new Exception(code.Summary);
					}
					// The same Type value is passed back to the client's ExecuteOK.
					script.Append("parent.ExecuteOK("+sType+");\r\n");
					jsHolder.Controls.Add(new LiteralControl(script.ToString()));
				}
				catch (Exception ex)
				{
                    jsHolder.Controls.Add(new LiteralControl("parent.ExecuteError('" + new MemberPublic().GetReplacedMessage(ex.Message) + "')"));
				}
			}

		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// A missing key yields an empty string, except for 'i' (numeric) keys, which yield "0"
		/// when missing or empty, so numeric columns get 0 rather than NULL.
		/// </summary>
		private string GetValue(Hashtable container, string key)
		{
			string value = string.Empty;
			if (container.ContainsKey(key))
			{
				value = container[key].ToString();
				if (value.Length == 0 && key.StartsWith("i"))
				{
					value = "0";
				}
			}
			else
			{
				if (key.StartsWith("i"))
				{
					value = "0";
				}
			}
			return value;
		}

		/// <summary>
		/// Strips the one-letter prefix and comma-joins the names: "sRoomDetailName" and
		/// "iChargeArea" give "RoomDetailName,ChargeArea".
		/// </summary>
		private string GetFields(string[] values)
		{
			string sqlFields = string.Empty;
			for (int i = 0; i < values.Length; i++)
			{
				sqlFields += values[i].Substring(1) + ",";
			}
			if (sqlFields.Length > 0)
			{
				sqlFields = sqlFields.Substring(0, sqlFields.Length - 1);
			}
			return sqlFields;
		}

		/// <summary>
		/// Quotes 's' values and passes 'i' values through SqlNumber, in field order: "A'B" and
		/// "12.5" give "'A''B',12.5".
		/// </summary>
		private string GetValues(string[] fields, string[] values)
		{
			string sqlValues = string.Empty;
			for (int i = 0; i < values.Length; i++)
			{
				if (fields[i][0] == 's')
				{
					sqlValues += "'" + SqlText(values[i]) + "',";
				}
				else if (fields[i][0] == 'i')
				{
					sqlValues += SqlNumber(values[i]) + ",";
				}
			}
			if (sqlValues.Length > 0)
			{
				sqlValues = sqlValues.Substring(0, sqlValues.Length - 1);
			}
			return sqlValues;
		}

		/// <summary>
		/// Builds "Column = value" pairs; values go through SqlNumber by default and are quoted as
		/// text only for 's' fields, e.g. "RoomDetailName = 'A',ChargeArea = 12.5".
		/// </summary>
		private string GetUpdateSql(string[] fields, string[] values)
		{
			string sqlUpdate = string.Empty;
			for (int i = 0; i < values.Length; i++)
			{
				string field = fields[i].Substring(1);
				string value = SqlNumber(values[i]);
				if (fields[i][0] == 's')
				{
					value = "'" + SqlText(values[i]) + "'";
				}
				sqlUpdate += field + " = " + value + ",";
			}
			if (sqlUpdate.Length > 0)
			{
				sqlUpdate = sqlUpdate.Substring(0, sqlUpdate.Length - 1);
			}
			return sqlUpdate;
		}

		private static string SqlText(string value)
		{
			return value == null ? string.Empty : value.Replace("'", "''");
		}

		/// <summary>
		/// Non-numeric input becomes the SQL literal NULL: "abc" gives NULL and "7" gives 7.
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
	}
}
