/*
 * Serves a meter picker page: the first request copies ChargeID and IsSelectDummyMeter from the
 * query string into protected fields, and two AjaxPro methods return the meter rows the client
 * lists. Each method formats its condition string with PublicFrame.FormatCondition, queries by a
 * numeric house ID, and packs every row as four fields joined by "|", with rows joined by "$". The
 * packed string goes through JScript escape before it is returned.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;
using AjaxPro;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
	/// <summary>
	/// MeterSelect 的摘要说明。
	/// </summary>
	public class MeterSelect : BasePage
	{
		protected System.Web.UI.WebControls.Label Label1;
		protected System.Web.UI.WebControls.ListBox lstAllUser;
		protected System.Web.UI.WebControls.TextBox tmpValue;
		protected System.Web.UI.WebControls.TextBox frmName;
		protected System.Web.UI.WebControls.LinkButton LinkButtonHidden;
		protected string ChargeID = "";
		protected string IsSelectDummyMeter = string.Empty;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Registration runs on every request, postbacks included, so the client proxy for the
			// Ajax methods is always emitted.
			Utility.RegisterTypeForAjax( typeof(MeterSelect) );
			if (!this.Page.IsPostBack)
			{
				// A missing query value becomes an empty string rather than null.
				this.ChargeID = Request.QueryString["ChargeID"] == null ? "" : Request.QueryString["ChargeID"].ToString();
				this.IsSelectDummyMeter = Request.QueryString["IsSelectDummyMeter"] == null ? "" : Request.QueryString["IsSelectDummyMeter"].ToString();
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

		[AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
		public string QueryMeterList(string Condition, string HouseID)
		{
			string sAry="";
			// An empty condition is passed to the query without formatting.
			if(Condition!="")
			{
				Condition=COSystemLib.PublicFrame.FormatCondition(Condition);
			}

			WyglClass.Charge.HouseMeter houseMeter=new WyglClass.Charge.HouseMeter();
			// int.Parse throws when HouseID is empty or not numeric.
			System.Data.DataTable tb=houseMeter.queryHouseMeter(Condition,int.Parse(HouseID));
			if(tb!=null&&tb.Rows.Count>0)
			{
				for(int i=0;i<tb.Rows.Count;i++)
				{
					sAry=sAry+tb.Rows[i]["ID"].ToString()+"|";
					sAry=sAry+tb.Rows[i]["MeterID"].ToString()+"|";
					sAry=sAry+tb.Rows[i]["HouseName"].ToString()+"|";
					sAry=sAry+tb.Rows[i]["Dynameter"].ToString();
					// "$" goes only between rows, so two rows give "a|b|c|d$e|f|g|h" and no rows
					// give an empty string.
					if(i!=tb.Rows.Count-1)
						sAry+="$";
				}
			}
			return Microsoft.JScript.GlobalObject.escape(sAry);
		}

		[AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
		public string QueryDummyMeterList(string Condition, string HouseID)
		{
			string sAry = "";
			// The fixed clause is appended before formatting, so formatting runs even when the
			// incoming condition is empty.
			Condition += "A_MeterKind_I_=_1§";
			Condition = PublicFrame.FormatCondition(Condition);

			WyglClass.Charge.DummyMeter meter = new WyglClass.Charge.DummyMeter();
			System.Data.DataTable tb = meter.DummyMeterQuery(Condition, int.Parse(HouseID));
			if (tb != null && tb.Rows.Count > 0)
			{
				for(int i=0;i<tb.Rows.Count;i++)
				{
					sAry += tb.Rows[i]["ID"].ToString() + "|";
					// The second field joins name and ID; name "A" and ID "7" give "A(7)".
					sAry += tb.Rows[i]["DummyMeterName"].ToString() + "(" + tb.Rows[i]["DummyMeterID"].ToString() + ")|";
					sAry += tb.Rows[i]["HouseName"].ToString() + "|";
					// The fourth field is always the constant "1" here, unlike the Dynameter
					// column used in QueryMeterList.
					sAry += "1";
					if(i != tb.Rows.Count - 1) sAry += "$";
				}
			}
			return Microsoft.JScript.GlobalObject.escape(sAry);
		}
	}
}
