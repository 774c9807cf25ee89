using System;
using System.Collections;
using System.Data;
using BPM;
using AjaxPro;
using System.Web.UI;
using COSystemLib.Base;
namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
	/// <summary>
	/// FireApp 摘要说明。
	/// </summary>
	public class FireApp : BasePage
	{
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator2;
		protected System.Web.UI.HtmlControls.HtmlForm myForm;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnSave;
		protected System.Web.UI.WebControls.Button btnBack;
		protected System.Web.UI.WebControls.DropDownList fireType;
		protected System.Web.UI.WebControls.CompareValidator Comparevalidator3;
		protected System.Web.UI.WebControls.Label Label4;
		protected System.Web.UI.WebControls.DropDownList DimissionReasonID;
		protected System.Web.UI.WebControls.TextBox DimissionReason;
		protected System.Web.UI.WebControls.DropDownList issuranceInfo;
		protected System.Web.UI.WebControls.TextBox workEndDate;
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;
		protected System.Web.UI.WebControls.TextBox salaryEndDate;
		protected System.Web.UI.HtmlControls.HtmlGenericControl chksalaryEndDateType;
		protected System.Web.UI.WebControls.CompareValidator salaryEndDateType;
		protected System.Web.UI.WebControls.TextBox remark;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
		COSystemLib.Ado.SystemOperationLog sol = new COSystemLib.Ado.SystemOperationLog();
		/// <summary>
		/// Shared by clearData and getData. Each findByfldName call moves it onto the requested
		/// user, so fieldByName always reads that user's row.
		/// </summary>
		COSystemLib.Ado.SystemUsers su = new COSystemLib.Ado.SystemUsers();
		/// <summary>
		/// 变动类型明细
		/// </summary>
		HumanResourceLib.HumanInfo.ChangeDetail cd = new HumanResourceLib.HumanInfo.ChangeDetail();

        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 此调用是 ASP.NET Web 窗体设计器所必需的。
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
		#region 页面初始化

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
			AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.OfficeManagement.HumanResource.MonthClosing.MonthClosing));
			// Registration runs on every request, postbacks included, so client script can reach
			// Save(string) and the MonthClosing methods.
			AjaxPro.Utility.RegisterTypeForAjax(typeof(FireApp));
			// The target employee comes from the "userid" query string and the operator from the
			// session. Both are kept in ViewState because clearData, getData and later postbacks
			// read them from there.
			if (!IsPostBack) 
			{
				COSystemLib.Base.Authorization auth = new COSystemLib.Base.Authorization("10400510"); //离职管理
				if (!auth.Add) 
				{
					// Hiding the button only affects the page; Save(string) repeats the same Add
					// check on the server.
					btnSave.Visible = false;
				}
				
				this.ViewState["userId"] = PublicFuction.CNullToStr(Request.QueryString["userid"]);
				this.ViewState["registerPerson"] = getSession("userid").ToString();
				clearData();
			}
		}
		#endregion

		#region 清除数据，恢复到初始状态

		/// <summary>
		/// The insurance-type list is bound first, and items "1" and "3" are removed before any
		/// stored value is selected. Employee-specific loading, and the date-type checkbox setting,
		/// happen only when a user id is in ViewState.
		/// </summary>
		override protected void clearData() 
		{
			new COSystemLib.BindData("10405008",issuranceInfo,1,"");//退保类型
			issuranceInfo.Items.Remove(issuranceInfo.Items.FindByValue("1"));
			issuranceInfo.Items.Remove(issuranceInfo.Items.FindByValue("3"));
			if(this.ViewState["userId"] != null && !this.ViewState["userId"].ToString().Equals("")) 
			{
				su.findByfldName("UserID", this.ViewState["userId"].ToString());
				this.ViewState["UserName"] = su.fieldByName("UserName").ToString();
				if(su.fieldByName("FlowStatus").ToString().Equals("61")) 
				{
					// The loaded record's ID goes into ViewState, which marks the form as editing
					// an existing application.
					cd.findLastFireApp(this.ViewState["userId"].ToString());
					if (cd.RowsCount > 0)
					{
						this.ViewState["ID"] = cd.fieldByName("ID").ToString();
						new COSystemLib.BindData("22",fireType,1,cd.fieldByName("isCancleWorkNo").ToString());
						// For type "2", the reason dropdown is left unselected and the free text
						// is shown. Other types preselect the dropdown and clear the text. This
						// mirrors getData, which saves the text for "2" and the dropdown value for
						// the rest.
						if(cd.fieldByName("isCancleWorkNo").ToString() == "2")//非正常
						{
							new COSystemLib.BindData("1040051062",DimissionReasonID,1,"");//离职原因
							DimissionReason.Text = cd.fieldByName("DimissionReason").ToString();//离职原因明细
						}else
						{
							new COSystemLib.BindData("1040051062",DimissionReasonID,1,cd.fieldByName("DimissionReasonID").ToString());//离职原因
							DimissionReason.Text = "";//离职原因明细
						}
						workEndDate.Text = PublicFuction.CNullToDateString(cd.fieldByName("ForceDate"));
						salaryEndDate.Text = PublicFuction.CNullToDateString(cd.fieldByName("salaryEndDate"));
						remark.Text = cd.fieldByName("summary").ToString();
						// The first pipe-separated segment selects the insurance type. For
						// example, "2|A|…" selects item "2", while "|…" leaves the current
						// selection as it is.
						String[] otherInfos = cd.fieldByName("OtherInfo").ToString().Split('|');
						if(otherInfos.Length>0 && !otherInfos[0].Equals(""))
						{
							issuranceInfo.ClearSelection();
							issuranceInfo.Items.FindByValue(otherInfos[0]).Selected = true;
						}
					}else
					{
						// The status says pending but no application exists, so the status is
						// cleared and the form falls back to the empty state with insurance type
						// "0".
						COSystemLib.DataSource.Execute("Update System_Users Set FlowStatus=null Where UserID='"+this.ViewState["userId"].ToString().Replace("'", "''")+"' \n", null);
						new COSystemLib.BindData("22",fireType,1,"");
						new COSystemLib.BindData("1040051062",DimissionReasonID,1,"");//离职原因
						DimissionReason.Text = "";//离职原因明细
						workEndDate.Text = "";
						salaryEndDate.Text = "";
						remark.Text = "";
						issuranceInfo.ClearSelection();
						issuranceInfo.Items.FindByValue("0").Selected=true;
					}

				}else
				{
					new COSystemLib.BindData("22",fireType,1,"");
					new COSystemLib.BindData("1040051062",DimissionReasonID,1,"");//离职原因
					DimissionReason.Text = "";//离职原因明细
					workEndDate.Text = "";
					salaryEndDate.Text = "";
					remark.Text = "";
					issuranceInfo.ClearSelection();
					issuranceInfo.Items.FindByValue("0").Selected=true;
				}
				//是否显示离职日期类型
				DataTable paramValues = new COSystemLib.Ado.SystemParamValue().queryParam(10400510);
				// The date-type control shows only if parameter group 10400510 holds a row with
				// ParamValueID 20 and ParamValue '1'. Any other value, or no row, hides it.
				chksalaryEndDateType.Visible = paramValues.Select("ParamValueID=20 And ParamValue='1'").Length>0;
			}
		}
		#endregion

		#region 取得页面数据并保存入对象中
		/// <summary>
		/// Copies the form into pageData. For fire type "2", the reason ID is blank and the trimmed
		/// free text is used. Otherwise the reason text is the selected item's display text when
		/// its value is a positive number, and empty when it is not. The employee is then reloaded
		/// through su to add their status, certificate, post and department, and their WorkDate is
		/// kept in ViewState.
		/// </summary>
		override protected void getData()
		{   
			pageData.add("workEndDate",workEndDate.Text);
			pageData.add("salaryEndDate",salaryEndDate.Text);
			pageData.add("remark",remark.Text);
			pageData.add("fireType",fireType.SelectedItem.Value);

			if(fireType.SelectedItem.Value == "2")
			{
				pageData.add("DimissionReasonID","");
				pageData.add("DimissionReason",DimissionReason.Text.Trim());//离职原因明细
			}else
			{
				pageData.add("DimissionReasonID",DimissionReasonID.SelectedItem.Value);
				//离职原因
				if(PublicFuction.CNullToInt(DimissionReasonID.SelectedItem.Value)>0)
				{
					pageData.add("DimissionReason",DimissionReasonID.SelectedItem.Text);
				}else
				{
					pageData.add("DimissionReason","");//离职原因明细
				}
			}
			//人员转出信息
			if(!issuranceInfo.SelectedItem.Value.Equals("0")) 
			{
				// Value and text are joined, e.g. value "2" and text "A" give "2|A". Type "0" is
				// stored as a bare "|".
				pageData.add("issuranceInfoType",issuranceInfo.SelectedItem.Value+"|"+issuranceInfo.SelectedItem.Text);
			}else
			{
				pageData.add("issuranceInfoType","|");
			}
			//标题
			pageData.add("title",this.ViewState["userId"].ToString()+"离职申请");
			//被转出人员基本信息
			su.findByfldName("UserID", this.ViewState["userId"].ToString());
			pageData.add("isDifficulty",su.fieldByName("IsDifficulty").ToString());
			pageData.add("certificateName",su.fieldByName("CertificateName").ToString());
			pageData.add("post",su.fieldByName("Post").ToString());
			pageData.add("departmentID",su.fieldByName("departmentID").ToString());

			this.ViewState["workdate"] = su.fieldByName("WorkDate").ToString();
		}
		#endregion

		#region 弹出页面提示框
		/// <summary>
		/// Registers a single alert startup script under the key "PopupScript" for this page type.
		/// A second call in the same request is ignored because the key is already registered. The
		/// message is HTML-encoded before it is placed in the alert.
		/// </summary>
		protected void MsgBox(string message,string url)   
		{   
			ClientScriptManager scriptManager = this.Page.ClientScript;   
			// Get a ClientScriptManager reference from the Page class.   
			string scriptKey = "PopupScript";   
			// The type now creates a unique script block that contains your   
			// client-side script, and checks to see if the script is registered   
			// using the Type/Key pair.   
			System.Type scriptType = this.GetType();   
			if (!scriptManager.IsStartupScriptRegistered(scriptType, scriptKey))   
			{   
				string scriptScr = @"alert('"+Server.HtmlEncode(message)+"');";   
				scriptManager.RegisterStartupScript(scriptType, 
					scriptKey, scriptScr, true);   
			}  
		}   

		#endregion
		
		#region 待办
		/// <summary>
		/// Sets the employee's FlowStatus to '61'; clearData later checks this value to reload the
		/// pending application. userId is a long, so only digits reach the SQL text.
		/// </summary>
		private void todo(long userId,string workEndDate,string cancleCN)
		{
			COSystemLib.DataSource.Execute("Update System_users set FlowStatus='61'  where userId='"+userId+"' ", null);
		}
		#endregion


		#region 判断字符的长度
		/// <summary>
		/// Counts bytes of the trimmed text in the system default encoding, not characters. Under a
		/// code page that uses two bytes per Chinese character, 1000 such characters already reach
		/// the 2000 limit in ChkSave. An empty string returns 0 without encoding.
		/// </summary>
		public int GetLength(string  StrLength) 
		{ 
			if(StrLength!="") 
				return System.Text.Encoding.Default.GetByteCount(StrLength.Trim()); 
			else
				return 0; 
		}
		#endregion

		#region 保存数据的检查工作
		/// <summary>
		/// Runs the checks in order and returns the first failure with Code -100: reason at most
		/// 2000 bytes, remark at most 100, end date not before the hire date. Next it checks the
		/// latest change record, then the insurance date. Only when every check passes is Code 100
		/// returned.
		/// </summary>
		private ReturnCode ChkSave(Hashtable ht,DataRow User) 
		{ 
			ReturnCode rc = new ReturnCode();
			if(GetLength(ht["DimissionReason"].ToString()) > 2000)
			{
				rc.Code = -100;
				rc.Summary = "离职原因内容过长！\n";
				return rc;
			}
			if(GetLength(ht["Remark"].ToString()) > 100)
			{
				rc.Code = -100;
				rc.Summary = "备注内容过长！\n";
				return rc;
			}
			//检查离职日期是否大于入职日期
			if(PublicFuction.CNullToDate(ht["WorkEndDate"])<PublicFuction.CNullToDate(User["workdate"]))
			{
				rc.Code = -100;
				rc.Summary += "离职日期必须大于等于入职日期！\n";
				return rc;
			}
			// A positive ID means an existing application is being edited. That record is excluded
			// from the query so its own date cannot block the change.
			if(PublicFuction.CNullToInt64(ht["ID"]) > 0)
			{
				//检查是否大于最后一次变动日期（不包括本次申请）
				DataTable dt = new HumanResourceLib.HumanInfo.ChangeDetail().QueryLastDetail(" And A.UserID="+PublicFuction.CNullToInt64(ht["UserID"])+" And A.ID !="+PublicFuction.CNullToInt64(ht["ID"])+" ");
				if(dt.Rows.Count > 0 && PublicFuction.CNullToDate(ht["WorkEndDate"])<PublicFuction.CNullToDate(dt.Rows[0]["ForceDate"]))
				{
					rc.Code = -100;
					rc.Summary = "离职日期必须大于等于最后一次变动日期！\n";
					return rc;
				}
			}else
			{
				//检查离职日期是否大于最后一次变动日期
				if(User["IsDifficulty"].ToString().Equals("3"))
				{
					rc.Code = -100;
					rc.Summary = "员工已经离职！\n";
					return rc;
				}
				
				DataTable dt = new HumanResourceLib.HumanInfo.ChangeDetail().QueryLastDetail(" And A.UserID="+PublicFuction.CNullToInt64(ht["UserID"])+" ");
				// Only the first row returned is inspected, both for the TypeID "4" test and for
				// the date comparison below.
				if(dt.Rows.Count > 0 && dt.Rows[0]["TypeID"].ToString().Equals("4"))
				{
					rc.Code = -100;
					rc.Summary = "已经存在离职记录！\n";
					return rc;
				}
				if(dt.Rows.Count > 0 && PublicFuction.CNullToDate(ht["WorkEndDate"])<PublicFuction.CNullToDate(dt.Rows[0]["ForceDate"]))
				{
					rc.Code = -100;
					rc.Summary = "离职日期必须大于等于最后一次变动日期！\n";
					return rc;
				}
			}
			//正在办理退保手续的人员，不可以立刻离职，离职日期需要大于最近一次的参保日期
			if(PublicFuction.CNullToInt64(ht["IssuranceInfo"])>0)
			{
				// This applies only when an insurance type above zero was chosen. The end date may
				// not fall before the latest date UserMaxDate returns for the employee.
				if(new HumanResourceLib.HumanInfo.Insurance().UserMaxDate(PublicFuction.CNullToInt64(ht["UserID"]))>PublicFuction.CNullToDate(ht["WorkEndDate"]))
				{
					rc.Code = -100;
					rc.Summary = "最近一次参保日期大于离职日期，若需要设置当前日期离职请先删除还未发生的参保记录！\n";
					return rc;
				}
			}
			rc.Code = 100;
			rc.Summary = "检查通过！\n";
			return rc;
		}
		#endregion
		
		#region 保存数据
		/// <summary>
		/// First builds IssuranceInfoType as "type|name|workDate|beginWorkDate". For example, type
		/// 2 named A gives "2|A|W|B", and no type gives "||W|B". It then updates when ID is
		/// positive and adds otherwise. When either call returns something other than 100, rc is
		/// returned without its Code being set here.
		/// </summary>
		private ReturnCode Save(Hashtable ht,DataRow User)
		{
			ReturnCode rc = new ReturnCode();
			String issuranceInfoType = String.Empty;
			if(PublicFuction.CNullToInt(ht["IssuranceInfo"])>0)
			{
				issuranceInfoType = ht["IssuranceInfo"].ToString()+"|"+ht["IssuranceInfoName"].ToString();
			}else
			{
				// The string starts empty, so this yields "|", which keeps the segment count the
				// same as the typed case.
				issuranceInfoType+="|";
			}
			issuranceInfoType = issuranceInfoType+"|"+User["workDate"]+"|"+User["beginWorkDate"];
			ht["IssuranceInfoType"] = issuranceInfoType;

			if(PublicFuction.CNullToInt64(ht["ID"])>0)
			{
				#region 修改
				//update
				int iReturn = cd.update(null,User["UserName"].ToString()+"申请离职"+ht["FireTypeName"].ToString(),
					ht["UserID"].ToString(),
					User["DepartmentID"].ToString(),
					User["Post"].ToString(),
					User["Business"].ToString(),
					User["SalaryLevel"].ToString(),
					null,
					null,
					null,
					null,
					ht["Remark"].ToString(),
					null,
					ht["FireType"].ToString(),
					User["certificateName"].ToString(),
					ht["WorkEndDate"].ToString(),
					ht["SalaryEndDate"].ToString()==""?null:ht["SalaryEndDate"].ToString(),
					ht["IssuranceInfoType"].ToString(),
					COSystemLib.Ado.SystemUsers.UserID.ToString(),
					PublicFuction.CNullToInt64(ht["ID"]).ToString(),
					ht["DimissionReasonID"].ToString(),
					ht["DimissionReason"].ToString().Trim());//离职原因明细
				if(iReturn==100)
				{
					todo(PublicFuction.CNullToInt64(ht["UserID"]),"61",null);

					String sLog = "修改员工"+User["UserName"].ToString()+"的离职申请,离职日期:"+ht["WorkEndDate"]+
						(ht["DimissionReason"].ToString().Length>0?"离职原因:"+ht["DimissionReason"].ToString().Trim():"")+
						(ht["SalaryEndDate"].ToString().Length>0?"最后工作日期:"+ht["SalaryEndDate"].ToString():"")+
						(PublicFuction.CNullToInt64(ht["IssuranceInfo"])>0?"退保类型:"+ht["IssuranceInfoName"]:"")+"."; 
					new COSystemLib.Ado.SystemOperationLog().add(sLog,"1040051056", "UserID",PublicFuction.CNullToInt64(ht["UserID"]));
					rc.Code = 100;
					rc.Summary = "处理成功!";
				}
				#endregion
			}else 
			{
				#region 添加
				//add
				int iReturn = cd.add("6", User["UserName"].ToString()+"离职申请"+ht["FireTypeName"].ToString(),
					ht["UserID"].ToString(),
					User["DepartmentID"].ToString(),
					User["Post"].ToString(),
					User["Business"].ToString(),
					User["SalaryLevel"].ToString(),
					null,
					null,
					null,
					null,
					ht["Remark"].ToString(),
					User["IsDifficulty"].ToString(),
					ht["FireType"].ToString(),
					User["CertificateName"].ToString(),
					ht["WorkEndDate"].ToString(),
					ht["SalaryEndDate"].ToString()==""?null:ht["SalaryEndDate"].ToString(),
					ht["IssuranceInfoType"].ToString(),
					COSystemLib.Ado.SystemUsers.UserID.ToString(),
					ht["DimissionReasonID"].ToString(),
					ht["DimissionReason"].ToString().Trim());//离职原因明细
				if(iReturn==100)
				{
					todo(PublicFuction.CNullToInt64(ht["UserID"]),"61",null);

					String sLog = "申请员工"+User["UserName"].ToString()+"离职,离职日期:"+ht["WorkEndDate"].ToString()+
						(ht["DimissionReason"].ToString().Length>0?"离职原因:"+ht["DimissionReason"].ToString().Trim():"")+
						(ht["SalaryEndDate"].ToString().Length>0?",最后工作日期:"+ht["SalaryEndDate"].ToString():"")+
						(PublicFuction.CNullToInt64(ht["IssuranceInfo"])>0?",退保类型:"+ht["IssuranceInfoName"].ToString():"")+"."; 
					new COSystemLib.Ado.SystemOperationLog().add(sLog,"1040051056", "UserID",PublicFuction.CNullToInt64(ht["UserID"]));
					rc.Code = 100;
					rc.Summary = "处理成功!";
				}
				#endregion
			}
			return rc;
		}
		#endregion

		#region 后台方法
		
		/// <summary>
		/// Session access is read-only, which is enough for the Authorization check. The permission
		/// is checked here again because hiding the button in Page_Load does not stop a direct
		/// call.
		/// </summary>
		[AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Save(String SaveString)
        {
			if (!new COSystemLib.Base.Authorization("10400510").Add)
			{
				ReturnCode rcAuth = new ReturnCode();
				rcAuth.Code = -100;
				rcAuth.Summary = "没有操作权限！";
				return PublicFunction.escape(PublicFunction.Code2Json(rcAuth));
			}
			Hashtable ht = PublicFunction.Str2HashTable(SaveString);
			//查询员工基本信息
			DataTable myUsers = new COSystemLib.Ado.SystemUsers().findUser(PublicFuction.CNullToInt64(ht["UserID"]).ToString());
			ReturnCode rc = new ReturnCode();
			rc.Code = 100;
			if(myUsers.Rows.Count<1)
			{
				rc.Code = -100;
				rc.Summary = "没有找到指定员工！";
				return PublicFunction.escape(PublicFunction.Code2Json(rc));
			}
			DataRow row = myUsers.Rows[0];

			// An exception thrown while checking becomes a -100 result carrying its message.
			// Exceptions thrown inside the private Save are not caught here.
			try
			{
				rc = ChkSave(ht,row);
				if(rc.Code < 0)
				{
					return PublicFunction.escape(PublicFunction.Code2Json(rc));
				}
			}catch(Exception e)
			{
				rc.Code = -100;
				rc.Summary = e.Message;
				return PublicFunction.escape(PublicFunction.Code2Json(rc));
			}
			// A ChkSave failure has already returned, so this is reached only with a positive
			// code.
			if(rc.Code>0)
				rc = Save(ht,row);
			return PublicFunction.escape(PublicFunction.Code2Json(rc));
		}
		#endregion 


		protected void btnBack_Click(object sender, System.EventArgs e)
		{
			// Returns to the employee page with the same id kept from the first load.
			Response.Redirect("UserInfo.aspx?userid="+this.ViewState["userId"].ToString());
		}
	}
}
