/*
 * Prepares the form for adding or editing a CRM_SalonInfo node. Page_Load takes the record from
 * SelfID when editing or from ParentID when adding. It fills the name and area code inputs only
 * when editing. It then builds the node's path by following ParentID links up to the root. The
 * query values and SelfOrParentTip stay in protected fields for the page markup.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;

namespace WebRoot.CrmManagement.MemberManagement.SystemSet
{
	/// <summary>
	/// NewObject 的摘要说明。
	/// </summary>
	public class NewObject : BasePage
	{
		protected System.Web.UI.HtmlControls.HtmlGenericControl ObjectLabel;
		protected System.Web.UI.HtmlControls.HtmlInputText sSalonName;
		protected System.Web.UI.HtmlControls.HtmlInputText sAreaCode;
		
		protected string SelfID = string.Empty;
		protected string ParentID = string.Empty;
		protected string AncestorID = string.Empty;
		protected string SelfOrParentTip = string.Empty;
		
		private void Page_Load(object sender, System.EventArgs e)
		{
			string CommandText = "";
			DataTable CommandTable = new DataTable();
			SelfID = PublicFuction.CNullToStr(Request.QueryString["SelfID"]);
			ParentID = PublicFuction.CNullToStr(Request.QueryString["ParentID"]);
			AncestorID = PublicFuction.CNullToStr(Request.QueryString["AncestorID"]);
			string ID = string.Empty;
			// SelfID takes precedence when both are given. SelfOrParentTip is set only in the
			// ParentID case and stays empty when editing.
			if(SelfID.Length>0)
			{
				ID = SelfID;
			}
			else if(ParentID.Length>0)
			{
				ID = ParentID;
				SelfOrParentTip = "父";
			}
			CommandText = "select * from CRM_SalonInfo where ID = '" + ID.Replace("'", "''") + "'";
			CommandTable = new DataTable();
			DataSource.Query(CommandText, null, CommandTable);
			if(CommandTable != null && CommandTable.Rows.Count > 0)
			{
				ArrayList RegName = new ArrayList();
				string tem_ParentID = CommandTable.Rows[0]["ParentID"].ToString();
				string SalonName = CommandTable.Rows[0]["SalonName"].ToString();
				string AreaCode = CommandTable.Rows[0]["AreaCode"].ToString();
				// When adding, the inputs stay blank and only the parent's path is shown.
				if(SelfID.Length>0)
				{
					sSalonName.Value = SalonName;
					sAreaCode.Value = AreaCode;
				}
				RegName.Add(SalonName);
				// Climbs one level per query until ParentID is "0" or a row is missing, collecting
				// names from the node upward.
				while(!tem_ParentID.Equals("0"))
				{
					//得到父节点的名称
					CommandTable = new DataTable();
					CommandText = "select * from CRM_SalonInfo where ID = " + tem_ParentID;
					DataSource.Query(CommandText, null, CommandTable);
					if(CommandTable != null && CommandTable.Rows.Count > 0)
					{
						tem_ParentID = CommandTable.Rows[0]["ParentID"].ToString();
						RegName.Add(CommandTable.Rows[0]["SalonName"].ToString());	//登记父节点名称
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
