/*
 * Changes the confirmation date and contract flag of an employee whose confirmation is already
 * recorded. The first request stores the userid query value, and setData loads the user's hire
 * date and isDifficulty into ViewState, fills the date box, and remembers the newest type 2
 * change-detail record and its contract flag. btnSave_Click validates the date and writes it to
 * system_users. It updates that record when one was found, then logs the change and runs the
 * closing script.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI; 
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using AjaxPro;
using System.Linq;

using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Ado;

using LmglClass;
using WorkFlowLib;
using HumanResourceLib;
using System.Data.OleDb;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
	/// <summary>
	/// TransportEdit 的摘要说明。
	/// </summary>
	public class TransportEdit : BasePage
	{
		private COSystemLib.Ado.SystemUsers su=new COSystemLib.Ado.SystemUsers();	//员工信息
		private HumanResourceLib.HumanInfo.ChangeDetail cd=new HumanResourceLib.HumanInfo.ChangeDetail();	//异动信息
		private HumanResourceLib.HumanInfo.FixSalary fs=new HumanResourceLib.HumanInfo.FixSalary();	//修订工资
		protected System.Web.UI.HtmlControls.HtmlForm myForm;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.HtmlControls.HtmlInputHidden workDate;
		protected System.Web.UI.WebControls.TextBox beginWorkDate;
		protected System.Web.UI.WebControls.RequiredFieldValidator checkWorkDate;
		protected System.Web.UI.WebControls.CheckBox isToContract;
		protected System.Web.UI.WebControls.TextBox remark;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
		protected System.Web.UI.WebControls.PlaceHolder jsPc;
		private COSystemLib.Ado.SystemOperationLog sol = new COSystemLib.Ado.SystemOperationLog();
		protected void Page_Load(object sender, System.EventArgs e)
		{
			
			AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.OfficeManagement.HumanResource.MonthClosing.MonthClosing));
			
			if(!IsPostBack)
			{

				// Everything later reads the user ID from ViewState.
				this.ViewState["userId"]=Request.QueryString["userid"].ToString();

				setData();

				
				Authorization p = new Authorization("10400510");
				if(!p.Modify)
				{
					btnSave.Visible=false;
				}
			}
		}

		/// <summary>
		/// SQL 字符串中的单引号转义
		/// </summary>
		private static string SqlText(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// 显示信息
		/// </summary>
		protected override void setData()
		{
			su.findByUser(this.ViewState["userId"].ToString());
			this.ViewState["UserName"]=su.fieldByName("UserName").ToString();
			this.ViewState["WorkDate"]=su.fieldByName("WorkDate").ToString();
			// Kept for btnSave_Click, which blocks future dates once this value is 2 or more.
			this.ViewState["IsDifficulty"]=su.fieldByName("isDifficulty").ToString();
			
			workDate.Value=PublicFuction.CNullToDate(su.fieldByName("WorkDate").ToString(),"yyyy-MM-dd");

			if(!su.fieldByName("BeginWorkDate").ToString().Equals(""))
				beginWorkDate.Text=PublicFuction.CNullToDate(su.fieldByName("BeginWorkDate")).ToShortDateString();
			else
				beginWorkDate.Text=DateTime.Now.ToShortDateString();

			DataTable dt=new DataTable();
			// Only type 2 rows, newest first; the first row's ID is what btnSave_Click later
			// updates.
			DataSource.Query(" select * from HR_ChangeDetail where UserID ='"+SqlText(this.ViewState["userId"].ToString())+@"' And TypeID='2' Order By ID Desc  ",null,dt);
			if(dt!=null && dt.Rows.Count>0)
			{
				this.ViewState["ChangeDetailID"]=dt.Rows[0]["ID"].ToString();

				// Both 1 and True tick the box, covering either way the flag may come back as
				// text.
				if(dt.Rows[0]["isCancleWorkNo"].ToString().Equals("1") || dt.Rows[0]["isCancleWorkNo"].ToString().Equals("True"))
				{
					this.isToContract.Checked=true;
				}
				else
				{
					this.isToContract.Checked=false;
				}
			}
			else
			{
				// No type 2 record leaves the box clear and ChangeDetailID unset.
				this.isToContract.Checked=false;
			}

			remark.Text="";
		}

		/// <summary>
		/// 送去在页面修改的各值
		/// </summary>
		protected override void getData()
		{

			// No salary level here; only the date, remark and contract flag are collected.
			pageData.add("beginWorkDate",beginWorkDate.Text);
			pageData.add("remark",remark.Text);
			string isToContract_="";
			isToContract_=(this.isToContract.Checked==true?"1":"0");
			pageData.add("isToContract",isToContract_);
			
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

		}
		#endregion

		protected void btnSave_Click(object sender, System.EventArgs e)
		{
			// The first check rejects a date before the hire date, the same rule as on the
			// confirmation page.
			getData();
			
			//转正日期应大于入职日期
			if(PublicFuction.CStrToDate(pageData.getValue("beginWorkDate"))<PublicFuction.CStrToDate(this.ViewState["WorkDate"].ToString()))
			{
				PublicFuction.PopMsg("转正日期必须大于等于入职日期！");
				return;
			}
			// For example, with isDifficulty 2 a date later than now is refused, while a user
			// below 2 may take any date not before hire.
			if (PublicFuction.CNullToInt(this.ViewState["IsDifficulty"]) >= 2 && PublicFuction.CStrToDate(pageData.getValue("beginWorkDate")) > DateTime.Now)
			{
				PublicFuction.PopMsg("已转正人员不能把转正日期修改为未来日期！");
				return;
			}

			//更新入职转正日期
			DataSource.Execute(" update system_users set beginWorkDate='"+SqlText(pageData.getValue("beginWorkDate"))+@"' where userid='"+SqlText(this.ViewState["userId"].ToString())+@"'   ");

			//更新异动单转正日期
			int i;
			// The user's date above is written regardless; without a stored ChangeDetailID the
			// record update is skipped, yet the log and success message still follow.
			if(this.ViewState["ChangeDetailID"]!=null && !this.ViewState["ChangeDetailID"].ToString().Equals(""))
			{
				i=cd.update(null,null,null,null,null,pageData.getValue("beginWorkDate"),pageData.getValue("remark"),null,null,pageData.getValue("isToContract"),getSession("UserID").ToString(),this.ViewState["ChangeDetailID"].ToString());
			}
			// The log text carries only the new date, not the contract flag or the remark.
			string operating="修改员工"+this.ViewState["UserName"].ToString()+"转正,转正日期:"+pageData.getValue("beginWorkDate")+".";
			
			new COSystemLib.Ado.SystemOperationLog().add(operating,"1040051056","UserID",PublicFuction.CNullToInt64(this.ViewState["userId"]));

			PublicFuction.PopMsg("修改成功！");
			//关闭当前窗口
			jsPc.Controls.Add(new LiteralControl("<script language=javascript>Location();</script>"));
		}
	}
}
