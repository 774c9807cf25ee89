/*
 * Replaces the set of houses linked to one salon in CRM_SalonHouse. Page_Load deletes every
 * existing link for the SalonID query value. It then inserts one row for each '|'-separated house
 * ID in Relations. Finally it writes an ExecuteSuccess or ExecuteError call into jsHolder.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;

namespace WebRoot.CrmManagement.MemberManagement.SystemSet
{
	/// <summary>
	/// OperateSalonHouseRelation 的摘要说明。
	/// </summary>
	public class OperateSalonHouseRelation : BasePage
	{
		protected System.Web.UI.WebControls.PlaceHolder jsHolder;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			try
			{
				string SalonID = Request.QueryString["SalonID"];
				string strRelations = Request.QueryString["Relations"];		//关系
				// The delete runs first, so an empty Relations value clears every link, and "3|8"
				// leaves exactly two rows. A missing query value throws and is reported through
				// ExecuteError.
				string SQL = "delete from CRM_SalonHouse where SalonID = '" + SalonID.Replace("'", "''") + "'";
				DataSource.Execute(SQL, null);		//删除相关关系
				if(strRelations.Length>0)
				{
					string[] RelationArray = strRelations.Split('|');
					for(int i=0; i<RelationArray.Length; i++)
					{
						SQL = "insert into CRM_SalonHouse (SalonID, HouseID) values('" + SalonID.Replace("'", "''") + "','" + RelationArray[i].Replace("'", "''") + "')";
						DataSource.Execute(SQL, null);
					}
				}
				jsHolder.Controls.Add(new LiteralControl("ExecuteSuccess(); \r\n"));	
			}
			catch(Exception Err)
			{
				// Line breaks, quotes and periods are stripped so the message fits inside the
				// single-quoted argument.
				string exErrMsg = Err.Message.Replace("\r\n","").Replace("\"","").Replace("'","").Replace(".","");	
				jsHolder.Controls.Add(new LiteralControl("ExecuteError('" + exErrMsg + "'); \r\n"));	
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
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
