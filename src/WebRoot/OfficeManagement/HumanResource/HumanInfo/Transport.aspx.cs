using System;
using System.Collections;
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
	/// Transport 的摘要说明。
	/// </summary>
	public class Transport : NewBasePage
	{
		/// <summary>
		/// Loaded again in btnSave_Click before its fields are read, since the page instance from
		/// the first request does not survive the postback.
		/// </summary>
		private COSystemLib.Ado.SystemUsers su=new COSystemLib.Ado.SystemUsers();	//员工信息
		private HumanResourceLib.HumanInfo.ChangeDetail cd=new HumanResourceLib.HumanInfo.ChangeDetail();	//异动信息
		private HumanResourceLib.HumanInfo.FixSalary fs=new HumanResourceLib.HumanInfo.FixSalary();	//修订工资
		protected System.Web.UI.HtmlControls.HtmlForm myForm;
		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.HtmlControls.HtmlInputHidden workDate;
		protected System.Web.UI.WebControls.TextBox beginWorkDate;
		protected System.Web.UI.WebControls.RequiredFieldValidator checkWorkDate;
		protected System.Web.UI.WebControls.DropDownList perLevel;
		protected System.Web.UI.WebControls.DropDownList nowLevel;
		protected System.Web.UI.WebControls.CheckBox isToContract;
		protected System.Web.UI.WebControls.TextBox remark;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
		protected System.Web.UI.WebControls.PlaceHolder jsPc;
		protected void Page_Load(object sender, System.EventArgs e)
		{
			
			// Registers the MonthClosing page class, not this one, with AjaxPro, so script on this
			// page can call that class's Ajax methods.
			AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.OfficeManagement.HumanResource.MonthClosing.MonthClosing));
			
			if(!IsPostBack)
			{

				this.ViewState["userId"]=Request.QueryString["userid"].ToString();

				setData();

				
				// Without Modify rights on menu 10400510 the save button is hidden, leaving the
				// form no way to save.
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
			// Doubles single quotes so a value stays inside the quoted literals of the
			// concatenated SQL, for example a'b becomes a''b; null is returned unchanged.
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// 显示信息
		/// </summary>
		protected override void setData()
		{
			su.findByUser(this.ViewState["userId"].ToString());
			this.ViewState["UserName"]=su.fieldByName("UserName").ToString();
			
			this.ViewState["sperLevel"]=su.fieldByName("SalaryLevel").ToString();
			this.ViewState["WorkDate"]=su.fieldByName("WorkDate").ToString();
			workDate.Value=PublicFuction.CNullToDate(su.fieldByName("WorkDate").ToString(),"yyyy-MM-dd");
			// The current-level list is preselected from SalaryLevel, while the new-level list
			// gets no preselected value.
			new BindData("27",perLevel,1,this.ViewState["sperLevel"].ToString());
			new BindData("27",nowLevel,1,"");
			if(!su.fieldByName("BeginWorkDate").ToString().Equals(""))
				beginWorkDate.Text=PublicFuction.CNullToDate(su.fieldByName("BeginWorkDate")).ToShortDateString();
			else
				beginWorkDate.Text=DateTime.Now.ToShortDateString();
			isToContract.Checked=(su.fieldByName("IsContract").ToString().Equals("1")?true:false);
			remark.Text="";
		}

		/// <summary>
		/// 送去在页面修改的各值
		/// </summary>
		protected override void getData()
		{
			pageData.add("nowLevel",nowLevel.SelectedItem.Value);
			pageData.add("beginWorkDate",beginWorkDate.Text);
			pageData.add("remark",remark.Text);
			string isToContract_="";
			isToContract_=(this.isToContract.Checked==true?"1":"0");
			pageData.add("isToContract",isToContract_);
			
		}
		/// <summary>
		/// 如果转正日期比当前日期早,则更新数据库,否则只保存,添加,删除产生提醒.
		/// 若异动员工信息表中转正日期是今天之前的日期,则直接改变相应信息,否则定时器改变
		/// </summary>
		/// <param name="beginWorkDate"></param>
		private void todo(string beginWorkDate,string nowLevel)
		{
				// A date up to now also sets isDifficulty to 2; a future date stores only the date
				// and the contract flag.
				if( PublicFuction.CStrToDate(beginWorkDate)<=DateTime.Now )
				{
					DataSource.Execute(" update system_users set isDifficulty='2',beginWorkDate='"+SqlText(beginWorkDate)+@"',IsContract='"+SqlText(pageData.getValue("isToContract"))+@"'  where userid='"+SqlText(this.ViewState["userId"].ToString())+@"'   ");
				}
				else
				{
					DataSource.Execute(" update system_users set beginWorkDate='"+SqlText(beginWorkDate)+@"',IsContract='"+SqlText(pageData.getValue("isToContract"))+@"'  where userid='"+SqlText(this.ViewState["userId"].ToString())+@"'   ");
				}

				//修改级别
				if(!nowLevel.Equals("0"))
				{
					// This compares against today's date with no time part, so salaryLevel and
					// fixSalaryDate change only for a date not after today; a future date leaves
					// the level untouched here.
					if( PublicFuction.CStrToDate(beginWorkDate)<=PublicFuction.CStrToDate(DateTime.Now.ToShortDateString()) )
					{
						DataSource.Execute(@" update system_users set salaryLevel='"+SqlText(nowLevel)+@"',fixSalaryDate='"+SqlText(beginWorkDate)+@"' where userid='"+SqlText(this.ViewState["userId"].ToString())+@"'   ");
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

		}
		#endregion

		protected void btnSave_Click(object sender, System.EventArgs e)
		{
			// getData must run first, since every check below reads pageData; the next check
			// rejects a date before the hire date kept in ViewState, and an equal date passes.
			getData();
			
			//转正日期应大于入职日期
			if(PublicFuction.CStrToDate(pageData.getValue("beginWorkDate"))<PublicFuction.CStrToDate(this.ViewState["WorkDate"].ToString()))
			{
				PublicFuction.PopMsg("转正日期必须大于等于入职日期！");
				return;
			}

			string nowLevel=""; string  nowLevelName="";
			// For level 0, nowLevel stays empty, which is what NewSalaryLevel receives and what
			// keeps the level out of the log text.
			if(!pageData.getValue("nowLevel").Equals("0"))
			{
				nowLevel=pageData.getValue("nowLevel");
				nowLevelName=this.nowLevel.SelectedItem.Text;
			}

			//取得员工信息
			su.findByfldName("UserID",this.ViewState["userId"].ToString());

			//判断是试用员工
			if(!su.fieldByName("isDifficulty").ToString().Equals("1"))
			{
				// Any isDifficulty other than 1 stops the save here, before anything is written.
				PublicFuction.PopMsg("不是试用中员工不能转正!");
				return;
			}			


			int i;
			//转正，添加异动表
			System.Data.DataTable dt=new System.Data.DataTable();
			// Newest change-detail row for the user; when it is already type 2 it is rewritten,
			// otherwise a new type 2 record is added, so repeated saves for a still-pending
			// confirmation keep updating one record.
			DataSource.Query(" select * from HR_ChangeDetail where UserID ='"+SqlText(this.ViewState["userId"].ToString())+@"' Order By ID Desc  ",null,dt);
			if (dt.Rows.Count>0 && dt.Rows[0]["TypeID"].ToString().Equals("2"))
			{
				Hashtable ht = new Hashtable();
				ht.Add("NowDep",su.fieldByName("DepartmentID").ToString());
				ht.Add("NowPost",su.fieldByName("Post").ToString());
				ht.Add("NowBusiness",su.fieldByName("Business").ToString());
				ht.Add("NowSalaryLevel",su.fieldByName("SalaryLevel").ToString());
				ht.Add("NewSalaryLevel",nowLevel);
				ht.Add("Summary",pageData.getValue("remark"));
				ht.Add("userStatus",su.fieldByName("IsDifficulty").ToString());
				ht.Add("IsCancleWorkNo",pageData.getValue("isToContract"));
                ht.Add("ForceDate", pageData.getValue("beginWorkDate"));
                ht.Add("OperatorUser", Session["UserID"].ToString());
                ht.Add("OperatorDate", DateTime.Now.ToString());
                ht.Add("TypeID", "2");
                ht.Add("Title", su.fieldByName("UserName").ToString() + "转正");
				if(PublicFuction.CNullToDate(pageData.getValue("beginWorkDate"))>DateTime.Now)
				{
					ht.Add("IsRun", "0");
				}
				else
				{
					ht.Add("IsRun", "1");
				}
				i=cd.Update(ht, dt.Rows[0]["ID"].ToString());
			}
			else
			{
				// Adds a type 2 record carrying the same user snapshot, new level, remark,
				// contract flag, date and operator as the update branch.
				i=cd.add("2",su.fieldByName("UserName").ToString()+"转正",this.ViewState["userId"].ToString(),su.fieldByName("DepartmentID").ToString(),su.fieldByName("Post").ToString(),su.fieldByName("Business").ToString(),su.fieldByName("SalaryLevel").ToString(),null,null,null,nowLevel,pageData.getValue("remark"),su.fieldByName("IsDifficulty").ToString()
					,pageData.getValue("isToContract"),pageData.getValue("beginWorkDate"),getSession("UserID").ToString());
			}
			// Only a positive result from the change-detail write leads to the user update, log,
			// reminder and closing script; otherwise nothing more happens and no message is shown.
			if(i>0)
			{
		

				// The raw dropdown value is passed, so 0 here means no level change.
				todo(pageData.getValue("beginWorkDate"),pageData.getValue("nowLevel"));
				string operating="员工"+su.fieldByName("UserName").ToString()+"转正,转正日期:"+pageData.getValue("beginWorkDate")+(nowLevelName.Length> 0?"转正后薪资级别:" +nowLevelName:string.Empty)+".";
				
				new COSystemLib.Ado.SystemOperationLog().add(operating,"1040051056","UserID",PublicFuction.CNullToInt64(this.ViewState["userId"]));
				//发送消息提醒
				messagewake("3",pageData.getValue("beginWorkDate"),this.ViewState["userId"].ToString());
				PublicFuction.PopMsg("处理成功！");
				//关闭当前窗口
				jsPc.Controls.Add(new LiteralControl("<script language=javascript>Location();</script>"));
			}
		}
	}
}
