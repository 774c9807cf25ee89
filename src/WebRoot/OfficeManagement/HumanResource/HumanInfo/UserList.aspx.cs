/*
 * Serves an employee list page. Page_Load decides which buttons show from the caller's rights and
 * an "action" query value. AjaxPro-registered methods let client script fetch column definitions,
 * fetch one page of rows and delete a record. Grid and the Excel export both take a condition
 * string made of a formatted filter and, after a separator, an action key that GetCondition turns
 * into an extra SQL clause. Rights come from Authorization objects built from MenuID inside each
 * handler. Page fields are not carried from one request to the next.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;
using COSystemLib.Ado;
using System.Linq;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
	public class UserList : BasePage
	{
		/// <summary>
		/// Assigned only on the first GET and inside DataOperate, so on other requests it stays
		/// null until DataOperate sets it.
		/// </summary>
		private Authorization clsRighter;
		//通过桌面传递过来的需要选择的条件。
		public string SysCondition = string.Empty;

		protected System.Web.UI.HtmlControls.HtmlForm myForm;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnQuery;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnAdd;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnGroupJoin;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnFormal;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnGroupDel;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnBack;
		private HumanResourceLib.HumanInfo.FindUsers fu = new HumanResourceLib.HumanInfo.FindUsers();
		private HumanResourceLib.HumanInfo.ChangeDetail cd = new HumanResourceLib.HumanInfo.ChangeDetail();
		private COSystemLib.Ado.SystemUsers su = new COSystemLib.Ado.SystemUsers();
		private COSystemLib.Ado.SystemOperationLog sol = new SystemOperationLog();
		protected int intCurrentPage = 0;
		private ReportManagerLib.Report rt = new ReportManagerLib.Report();
		protected System.Web.UI.HtmlControls.HtmlInputButton btnExcel;
		protected System.Web.UI.HtmlControls.HtmlInputText txtDepartmentName;
		protected System.Web.UI.HtmlControls.HtmlInputHidden hidDepartmentID;
		protected System.Web.UI.HtmlControls.HtmlInputText BusinessName;
		protected System.Web.UI.HtmlControls.HtmlInputHidden BusinessID;
		protected System.Web.UI.HtmlControls.HtmlInputText CertificateName;
        protected System.Web.UI.WebControls.TextBox userName;
        protected System.Web.UI.HtmlControls.HtmlInputText postTitle;
		protected System.Web.UI.WebControls.TextBox BeginDate;
		protected System.Web.UI.WebControls.TextBox EndDate;
		protected System.Web.UI.HtmlControls.HtmlInputText PostName;
		protected System.Web.UI.HtmlControls.HtmlInputHidden PostID;
		/// <summary>
		/// Filled by clearData on the first GET. The same happens for residenceType below.
		/// </summary>
		protected System.Web.UI.WebControls.DropDownList userType;
		protected System.Web.UI.WebControls.DropDownList residenceType;
		/// <summary>
		/// 菜单代码
		/// </summary>
		public string MenuID = "10400510";
		/// <summary>
		/// 页面代码
		/// </summary>
		public string PageID = "10400510_01";

        /// <summary>
        /// SetCondition sets this to 1 only when the workflow table has a BusinessCode 1001 row
        /// with Status 1, and to 0 otherwise. A value of 1 hides btnGroupJoin.
        /// </summary>
        public int BPM1001 = 0;//离职

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// These registrations run on every request, postbacks included. They let client script
			// call GetColumns, Grid and Del on this page as well as the methods of the other two
			// registered types.
			AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.SystemManager.system.DepartmentTree));
			AjaxPro.Utility.RegisterTypeForAjax(typeof(UserList));
			AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.BPMSite.WorkFlow.Business2BPMList));
			if (!IsPostBack)
			{
				// Add, Delete and Modify rights set the first visibility of the buttons.
				// SetCondition may then narrow or override it per action.
				clsRighter = new Authorization(MenuID);
				btnAdd.Visible = clsRighter.Add;
				btnGroupDel.Visible = clsRighter.Delete;
				btnGroupJoin.Visible = clsRighter.Modify;
				btnFormal.Visible = clsRighter.Modify;
				// Stays hidden unless SetCondition shows it for the FireApp action.
				btnExcel.Visible = false;
				clearData();

				// 在此处放置初始化页面的用户代码
				ViewState["action"] = Request.QueryString["action"] != null ? Request.QueryString["action"] : "";
				SystemParamValue spv = new SystemParamValue();
				// Grid reads the same parameter code again as ShowRecordCode. There it switches
				// the record-code and remark columns.
				string ChkIsVisibleBeizhu = spv.getParamValue("10400527", "1");//备注是否显示
				this.ViewState["ChkIsVisibleBeizhu"] = ChkIsVisibleBeizhu;

				// SetCondition reads ViewState["action"] and, in its "Null" case, clsRighter. Both
				// are set above, so this call must stay after them.
				SetCondition();
				// The export runs during the same first request, and only when jzr_Grid_ToExcel
				// converts to 1.
				if (PublicFuction.CNullToInt(Request["jzr_Grid_ToExcel"]) == 1)
					ToExcel();
			}
		}


		/// <summary>
		/// FormatRequest fills strReferrer and ExcelName through ref parameters. The condition text
		/// is then rebuilt the same way Grid does it, and the whole result is exported through
		/// myForm without paging.
		/// </summary>
		private void ToExcel()
		{
			string strReferrer = string.Empty;
			string ExcelName = "离职申请" + System.DateTime.Now.ToString("yyyy-MM-dd");
			new COSystemLib.Tools.Excel().FormatRequest(ref strReferrer, ref ExcelName);
			// 生成在Excel的查询条件。--格式化条件加入if判断依据查询模块。
			string strWhere = strReferrer;
			// Part 0 is the filter text. Part 1, when present, is an action key passed to
			// GetCondition. Text without the separator yields only the formatted filter.
			string[] whereAction = strWhere.Split(COSystemLib.Base.PublicFunction.ars);
			strWhere = whereAction[0];
			strWhere = COSystemLib.PublicFrame.FormatCondition(strWhere);
			if (whereAction.Length > 1) strWhere += this.GetCondition(whereAction[1]);
			System.Data.DataTable dtSearchResult = fu.Query(strWhere);
			new COSystemLib.Tools.Excel().ToExcel(myForm, dtSearchResult, ExcelName);
		}

		/// <summary>
		/// Returns an SQL fragment that starts with " And " so it can be appended to a WHERE
		/// clause. "Desk7" keeps rows with isDifficulty -1 and a non-null BeginWorkDate. Any other
		/// value, including null, falls to default and gives " And 1=1 ", which filters nothing but
		/// keeps the string appendable.
		/// </summary>
		public string GetAction(string action)
		{
			string gWhere = string.Empty;
			string userID = COSystemLib.Ado.SystemUsers.UserID.ToString();
			switch (action)
			{
				case "Desk7":
					gWhere = " And A.isDifficulty = -1 And  NOT A.BeginWorkDate Is Null \t\n";
					break;
				default:
					gWhere = " And 1=1 ";
					break;
			}
			return gWhere;
		}


		/// <summary>
		/// Loads the column definitions stored under MenuID (converted to Int64), serializes them
		/// to JSON and escapes the result for the client.
		/// </summary>
		[AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
		public string GetColumns()
		{
			System.Data.DataTable dt = new COSystemLib.Tools.Grid().Query(PublicFuction.CNullToInt64(MenuID));
			return PublicFunction.escape(PublicFunction.Data2Json(dt));
		}

		/// <summary>
		/// Adjusts button visibility for the action key stored in ViewState. The workflow checks at
		/// the end can then only hide buttons, never show them.
		/// </summary>
		private void SetCondition()
		{
			string BusinessCode = ViewState["action"].ToString();
			switch (BusinessCode)
			{
				case "FireApp":
					btnExcel.Visible = true;
					break;
				case "Desk7":
					btnFormal.Visible = false;
					break;
				case "Trial":
					btnAdd.Visible = false;
					btnGroupJoin.Visible = false;
					btnGroupDel.Visible = false;
					break;
				// "Null" is a literal action value, not a null reference. It restores the three
				// buttons from the Modify right, which needs clsRighter to be set already.
				case "Null":
					btnGroupJoin.Visible = clsRighter.Modify;
					btnGroupDel.Visible = clsRighter.Modify;
					btnFormal.Visible = clsRighter.Modify;
					break;
				// Any other action, including the empty string stored when the query has no
				// action, hides these three buttons.
				default:
					btnGroupJoin.Visible = 
					btnGroupDel.Visible = 
					btnFormal.Visible = false;
					break;
			}
			// btnBack shows only when the query string has an UrlReferrer entry. Its value is not
			// checked.
			if (Request.QueryString["UrlReferrer"] == null)
			{
				btnBack.Visible = false;
			}

			SysCondition = this.ViewState["action"].ToString();
			// Example: action "Null", Modify granted, and a 1001 row with Status 1. The switch
			// shows btnGroupJoin, BPM1001 becomes 1, and the check below hides it again.
			DataTable dtBPM = new ObteLixBPM.Business2BPM().IsRights("1001,1002");
			DataRow[] drs = dtBPM.Select("BusinessCode=1001");
			this.BPM1001 = drs.Length > 0 && PublicFuction.CNullToInt(drs[0]["Status"]) == 1 ? 1 : 0;//离职启用
			if (btnGroupJoin.Visible)
			{
				btnGroupJoin.Visible = BPM1001 == 0;//离职启用
			}
			if (btnFormal.Visible)
			{
				// Looked up only when btnFormal is still visible. A 1002 row with Status 1 hides
				// it, the same way 1001 controls btnGroupJoin.
				drs = dtBPM.Select("BusinessCode=1002");
				int BPM1002 = drs.Length > 0 && PublicFuction.CNullToInt(drs[0]["Status"]) == 1 ? 1 : 0;//离职启用
				btnFormal.Visible = BPM1002 == 0;
			}
		}

		/// <summary>
		/// Binds userType and residenceType from their bind codes.
		/// </summary>
		protected override void clearData()
		{
			new COSystemLib.BindData("10405009", userType, 1, "");
			new COSystemLib.BindData("10400504", residenceType, 1, "");
		}

		/// <summary>
		/// Handles DataGrid row commands. The "username" command opens the employee page. The
		/// "delete" command removes the record, but only when the caller has the Delete right and
		/// the record's isDifficulty text is exactly "-1".
		/// </summary>
		public void DataOperate(Object source, System.Web.UI.WebControls.DataGridCommandEventArgs e)

		{
			// The hidden inputs are read from fixed control positions 3, 5, 7 and 9 of the first
			// cell. The item template must keep these positions, or the casts fail.
			string ID = ((HtmlInputHidden)e.Item.Cells[0].Controls[3]).Value;
			string userID = ((HtmlInputHidden)e.Item.Cells[0].Controls[5]).Value;
			string recordCode = ((HtmlInputHidden)e.Item.Cells[0].Controls[7]).Value;
			string isDifficulty = ((HtmlInputHidden)e.Item.Cells[0].Controls[9]).Value;
			clsRighter = new Authorization(MenuID);

			if (((LinkButton)e.CommandSource).CommandName == "username")
			{
				// Server.Transfer ends processing of this request, so a "username" command never
				// reaches the delete branch.
				Server.Transfer("UserInfo.aspx?userid=" + userID);
			}

			if (((LinkButton)e.CommandSource).CommandName == "delete")
			{
				if (!clsRighter.Delete)
				{
					COSystemLib.Base.PublicFuction.PopMsg("您没有删除员工的权限!");
				}
				else
				{
					if (isDifficulty.Equals("-1"))
					{
						// The two deletes use different keys: cd gets the userID text, and su gets
						// the row ID. Convert.ToInt64 throws if that hidden value is not numeric.
						cd.delete(userID);
						su.delete(Convert.ToInt64(ID));
						// The log entry records the acting session user, a message naming the
						// deleted userID, the current date and time, and the client address.
						sol.add(
							getSession("userid").ToString(),
							"删除人员操作"
							+ userID
							+ "于"
							+ COSystemLib.Base.PublicFuction.CNullToStr(System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToLongTimeString())
							+ "被"
							+ getSession("userid").ToString()
							+ "删除",
							Request.UserHostAddress
							);
					}
					else
					{
						PublicFuction.PopMsg("该员工不在新进状态不能删除!");
					}
				}

			}
		}
		/// <summary>
		/// 用户删除操作
		/// </summary>
		/// <param name="ID">ID</param>
		/// <returns></returns>
		[AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
		public string Del(long ID)
		{
            // Client-callable delete that always returns an escaped ReturnCode JSON. Code -1 means
            // the request was refused, -100 means an exception, and any other value is the result
            // of su.delete.
            COSystemLib.Base.ReturnCode rc = new COSystemLib.Base.ReturnCode();
			try
			{
                // clsRighter is not set on this path, so a fresh Authorization is built from
                // MenuID.
                if (!new Authorization(MenuID).Delete)
                {
                    rc.Code = -1;
                    rc.Summary = "您没有删除员工的权限!";
                    return Microsoft.JScript.GlobalObject.escape(PublicFunction.Code2Json(rc));
                }
                // 与列表的删除命令一致：只删除新进(IsDifficulty=-1)员工
                DataTable dtDel = su.Query(" And A.ID=" + ID.ToString());
                // A missing row and a row whose IsDifficulty is not "-1" are both refused before
                // anything is deleted.
                if (dtDel.Rows.Count == 0 || !dtDel.Rows[0]["IsDifficulty"].ToString().Equals("-1"))
                {
                    rc.Code = -1;
                    rc.Summary = "该员工不在新进状态不能删除!";
                    return Microsoft.JScript.GlobalObject.escape(PublicFunction.Code2Json(rc));
                }
                rc.Code = su.delete(ID);
                // Any non-negative result from su.delete is reported as success.
                rc.Summary = rc.Code >= 0 ? "删除成功" : "删除失败，当前员工已经启用不能删除!";
			}
			catch (Exception ex)
			{
                // Any exception, including one from the lookup query, is returned as its message
                // with code -100.
                rc.Summary = ex.Message;
                rc.Code = -100;
			}
            return Microsoft.JScript.GlobalObject.escape(PublicFunction.Code2Json(rc));
		}

		/// <summary>
		/// Maps an action key to an SQL fragment that starts with " And ". Keys not listed return
		/// the empty string, which adds no filter.
		/// </summary>
		public string GetCondition(string Action)
		{
			string gWhere = string.Empty;
			switch (Action)
			{
				case "FireApp":
					gWhere = " And A.FlowStatus='61' ";
					break;
				case "Desk7":
					gWhere = "  And A.isdifficulty IN(-1)  ";
					break;
				case "Trial":
					// The session user ID passes through CNullToInt64, so only a number is placed
					// into the query below. Rows must have isDifficulty 1 and a UserID that falls
					// into one of five sets. These are users starting this week or this month, or
					// within BeForeDays days, depending on the TimeType of the wake setup row
					// picked for WakeType 3. The last two sets are users whose BeginWorkDate is
					// today or earlier, and users with no BeginWorkDate. Example: BeForeDays 7
					// with a null or '0' TimeType includes a start 5 days away.
					string sessionUserID = PublicFuction.CNullToInt64(Session["UserID"]).ToString();
					gWhere = " And A.isDifficulty in (1) And A.UserID IN(\n" +
					"      Select UserID FROM System_Users A \n" +
					"      Left Join ( \n" +
					"\t        Select top 1 BeForeDays ,TimeType FROM System_WakeSetup Where ID IN( \n" +
					"\t\t\t    Select Max(ID) From System_WakeSetup Where WakeType='3'  And Roles IN (Select Convert(varchar(20),RoleID) From System_RoleUser Where UserID=" + sessionUserID + " )  \n" +
					"\t\t\t\tUNION\n" +
					"\t\t\t\tSelect Max(ID) From System_WakeSetup Where WakeType='3' \n" +
					"\t\t\t)\n" +
					"\t\t) B On 1=1\t\t\n" +
					"\t\tWhere DATEDIFF(week,GetDate(),A.BeginWorkDate)=0 And B.TimeType='1' \n" +
					"\t\tUNION\n" +
					"\t\tSelect A.UserID FROM System_Users A\n" +
					"\t\tLeft Join (\n" +
					"\t\t\tSelect top 1 BeForeDays ,TimeType FROM System_WakeSetup Where ID IN(\n" +
					"\t\t\t\tSelect Max(ID) From System_WakeSetup Where WakeType='3'  And  Roles IN (Select Convert(varchar(20),RoleID) From System_RoleUser Where UserID=" + sessionUserID + " ) \n" +
					"\t\t\t\tUNION\n" +
					"\t\t\t\tSelect Max(ID) From System_WakeSetup Where WakeType='3' \n" +
					"\t\t\t)\n" +
					"\t\t) B On 1=1\t\n" +
					"\t\tWhere DATEDIFF(month,GetDate(),A.BeginWorkDate)=0 And B.TimeType='2' \n" +
					"\t\tUNION\n" +
					"\t\tSelect A.UserID FROM System_Users A \n" +
					"\t\tLeft Join (\n" +
					"\t\t\tSelect top 1 BeForeDays ,TimeType FROM System_WakeSetup Where ID IN(\n" +
					"\t\t\t\tSelect Max(ID) From System_WakeSetup Where WakeType='3'  And  Roles IN (Select Convert(varchar(20),RoleID) From System_RoleUser Where UserID=" + sessionUserID + " ) \n" +
					"\t\t\t\tUNION\n" +
					"\t\t\t\tSelect Max(ID) From System_WakeSetup Where WakeType='3' \n" +
					"\t\t\t)\n" +
					"\t\t) B On 1=1\t\n" +
					"\t\tWhere DATEDIFF(day,GetDate(),A.BeginWorkDate) <=B.BeForeDays And IsNull(B.TimeType,'0')='0' \n" +
					"\t\tUNION\n" +
					"\t\tSelect A.UserID FROM System_Users A\n" +
					"\t\t    Where DATEDIFF(day,GetDate(),A.BeginWorkDate) <=0  \n" +
					"\t\tUNION\n" +
					"\t\tSelect A.UserID FROM System_Users A\n" +
					"\t\t    Where A.BeginWorkDate Is Null  \n"+
					")\n"
					;
					break;
				case "Null":
					gWhere = " And 1=1 ";
					break;
				case "All":
					// Restricts isdifficulty to -1, 1 and 2.
					gWhere = " And A.isdifficulty IN(-1,1,2) ";
					break;
			}
			return gWhere;
		}

		/// <summary>
		/// Returns one page of rows as escaped XML-like text. Count, PageSize and CurrentPage come
		/// first, then one Item per row with CDATA-wrapped HTML cells. The condition uses the same
		/// filter-plus-action format as ToExcel, split on 'ζ'.
		/// </summary>
		[AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
		public string Grid(int PageSize, int CurrentPage, string Condition)
		{
			string[] whereAction = Condition.Split('ζ');
			Condition = whereAction[0];
			Condition = COSystemLib.PublicFrame.FormatCondition(Condition);
			// The action key also controls the extra FireApp columns further down.
			if (whereAction.Length > 1) Condition += this.GetCondition(whereAction[1]);
			Authorization au = new Authorization(MenuID);
			SystemPageControlRoleRights clsColRighter = new SystemPageControlRoleRights(PageID, "薪资等级");
			SystemParamValue spv = new SystemParamValue();
			string ShowResume = spv.getParamValue("10400551", "1");
			DataTable dtResume = rt.findDefinitionList("10400510");

			String ExcelParam = spv.getParamValue("10400528", "1");//excel中转换部门的参数
			String ShowRecordCode = spv.getParamValue("10400527", "1");
			System.Text.StringBuilder dataString = new System.Text.StringBuilder();
			// PageSize defaults to 20 when zero or negative. CurrentPage arrives 1-based, becomes
			// 0-based and is clamped at 0, and it is echoed back 0-based.
			PageSize = PageSize > 0 ? PageSize : 20;
			CurrentPage--;
			CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
			DataTable dtUser = fu.Query(Condition);
			// A page past the end falls back to the start of the last partial page. Example: 45
			// rows, PageSize 20 and CurrentPage 5 give 100 > 45, so BeginNumber is 45 - 5 = 40 and
			// EndNumber is 45.
			int BeginNumber = CurrentPage * PageSize > dtUser.Rows.Count ? dtUser.Rows.Count - dtUser.Rows.Count % PageSize : CurrentPage * PageSize;
			int EndNumber = BeginNumber + PageSize > dtUser.Rows.Count ? dtUser.Rows.Count : BeginNumber + PageSize;
			dataString.Append("<TABLE>");
			dataString.Append("<Count>" + dtUser.Rows.Count.ToString() + "</Count>");
			dataString.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
			dataString.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
			for (int i = BeginNumber; i < EndNumber; i++)
			{
				DataRow dr = dtUser.Rows[i];
				int isDifficulty = PublicFuction.CNullToInt(dr["IsDifficulty"]);
				dataString.Append("<Item>");
				//checkbox
				dataString.Append("<UserID CLASS=\"Col0\" ><![CDATA[\n");
				dataString.Append("<input type=\"checkbox\" value='" + dr["UserID"] + "' id=\"UserID\" name=\"UserID\" >");
				dataString.Append("\n]]></UserID>");
				dataString.Append("<ID CLASS=\"ColC\" >");
				// The displayed number is the absolute row position across pages, not the position
				// within the page.
				dataString.Append("<![CDATA[\n<span style=\"width:22px;text-align:center;\">" + (i + 1).ToString() + "</span>");
				dataString.Append("\n]]></ID>");
				//查看
				dataString.Append("<UserID CLASS=\"ColC\"><![CDATA[\n <span style=\"white-space: nowrap\">");
				dataString.Append("<a href=\"javascript:glide('" + dr["UserID"] + "');\" >查看</a></span>");
				dataString.Append("\n]]></UserID>");
				//action
				dataString.Append("<Action CLASS=\"ColC\"><![CDATA[\n <span style=\"white-space: nowrap\">");
				// The résumé link needs ShowResume "1" and at least one report definition, and it
				// always uses the first definition's ID.
				if (ShowResume == "1")
				{
					if (dtResume.Rows.Count > 0)
					{
						dataString.Append("<a href=\"javascript:doUserReport('" + dtResume.Rows[0]["ID"].ToString() + "','" + dr["UserID"] + "');\" >简历</a>");
					}
					dataString.Append("<a href=\"javascript:OpenUser('" + dr["UserID"] + "');\" >" + (au.Modify ? "修改" : "查看") + "</a>");
				}
				else
				{
					dataString.Append("<a href=\"javascript:OpenUser('" + dr["UserID"] + "');\" >" + (au.Modify ? "修改" : "查看") + "</a>");
				}
				// The delete and join links appear only for isDifficulty -1, which matches the
				// state Del and DataOperate require.
				if (au.Delete && isDifficulty == -1)
				{
					dataString.Append("<a href=\"javascript:doDel('" + dr["ID"] + "');\" >删除</a>");
				}
				if (au.Modify && isDifficulty == -1)
				{
					dataString.Append("<a href=\"javascript:UserJoin('" + dr["UserID"] + "');\" >入职</a>");
				}
				// The leave link appears for FlowStatus 61, the same value the FireApp action
				// filters on.
				if (au.Modify && COSystemLib.Base.PublicFuction.CNullToInt(dr["FlowStatus"]) == 61)
				{
					dataString.Append("<a href=\"javascript:openFire('" + dr["UserID"] + "');\" >离职</a>");
				}
				dataString.Append("</span>  \n]]></Action>");
				//姓名
				dataString.Append("<UserName><![CDATA[\n <span style=\"white-space: nowrap\">");
				dataString.Append(Server.HtmlEncode(dr["UserName"].ToString()));
				dataString.Append("</span> \n]]></UserName>");
				//身份证号
				dataString.Append("<CertificateName><![CDATA[\n");
				dataString.Append(Server.HtmlEncode(dr["CertificateName"].ToString()));
				dataString.Append("\n]]></CertificateName>");
				// The record-code column, and the remark column further down, appear only when
				// this parameter is "1".
				if (ShowRecordCode == "1")
				{
					dataString.Append("<RecordCode><![CDATA[\n");
					dataString.Append(Server.HtmlEncode(dtUser.Rows[i]["RecordCode"].ToString()));
					dataString.Append("\n]]></RecordCode>");
				}
				dataString.Append("<DepartmentName><![CDATA[\n");
				// When the parameter is "1", the cell text is AncestorName. Otherwise it is
				// DepartmentName, and the tooltip shows AncestorName in both cases.
				if (ExcelParam == "1")
				{
					dataString.Append("<span title=\"" + Server.HtmlEncode(dr["AncestorName"].ToString()) + "\">" + Server.HtmlEncode(dr["AncestorName"].ToString()) + "</span>");
				}
				else
				{
					dataString.Append("<span title=\"" + Server.HtmlEncode(dr["AncestorName"].ToString()) + "\">" + Server.HtmlEncode(dr["DepartmentName"].ToString()) + "</span>");
				}
				dataString.Append("\n]]></DepartmentName>");
				dataString.Append("<PostName><![CDATA[\n");
				dataString.Append(Server.HtmlEncode(dtUser.Rows[i]["PostName"].ToString()));
				dataString.Append("\n]]></PostName>");
				dataString.Append("<WorkDate><![CDATA[\n");
				dataString.Append(PublicFuction.CNullToDate(dr["WorkDate"], "yyyy-MM-dd"));
				dataString.Append("\n]]></WorkDate>");
				dataString.Append("<BusinessName><![CDATA[\n");
				dataString.Append(Server.HtmlEncode(dr["BusinessName"].ToString()));
				dataString.Append("\n]]></BusinessName>");
				if (whereAction.Length > 1)
				{
					if (whereAction[1].ToString() == "FireApp")
					{
						dataString.Append("<userTypeName><![CDATA[\n");
						dataString.Append(Server.HtmlEncode(dtUser.Rows[i]["userTypeName"].ToString()));
						dataString.Append("\n]]></userTypeName>");
					}
				}
				dataString.Append("<SalaryLevelName><![CDATA[\n");
				// Without read rights on the salary-level column for PageID, the value is replaced
				// by "***".
				dataString.Append(clsColRighter.Read ? Server.HtmlEncode(dr["SalaryLevelName"].ToString()) : "***");
				dataString.Append("\n]]></SalaryLevelName>");
				//审批状态
				dataString.Append("<isDifficultyName  CLASS=\"ColC\"><![CDATA[\n <span style=\"white-space: nowrap\">");
				dataString.Append(Server.HtmlEncode(dtUser.Rows[i]["isDifficultyName"].ToString()));
				dataString.Append("</span> \n]]></isDifficultyName>");
				if (whereAction.Length > 1)
				{
					if (whereAction[1].ToString() == "FireApp")
					{
						//离职原因
						dataString.Append("<DimissionReason><![CDATA[\n");
						// Text over 30 bytes under Encoding.Default is cut to 27 bytes plus "...",
						// which keeps the cell at 30 bytes. The full text goes into the tooltip.
						if (System.Text.Encoding.Default.GetByteCount(dtUser.Rows[i]["DimissionReason"].ToString().Trim()) > 30)
						{
							dataString.Append("<span title=\"" + Server.HtmlEncode(dtUser.Rows[i]["DimissionReason"].ToString()) + "\">" + SubstringB(Server.HtmlEncode(dtUser.Rows[i]["DimissionReason"].ToString()), 27) + "...</span>");
						}
						else
						{
							dataString.Append(Server.HtmlEncode(dtUser.Rows[i]["DimissionReason"].ToString()));
						}
						dataString.Append("\n]]></DimissionReason>");
					}
				}
				//备注sys_users
				if (ShowRecordCode == "1")
				{
					dataString.Append("<remark><![CDATA[\n");
					if (System.Text.Encoding.Default.GetByteCount(dtUser.Rows[i]["remark"].ToString().Trim()) > 30)
					{
						dataString.Append("<span title=\"" + Server.HtmlEncode(dtUser.Rows[i]["remark"].ToString()) + "\">" + SubstringB(Server.HtmlEncode(dtUser.Rows[i]["remark"].ToString()), 27) + "...</span>");
					}
					else
					{
						dataString.Append(Server.HtmlEncode(dtUser.Rows[i]["remark"].ToString()));
					}
					dataString.Append("\n]]></remark>");
				}
				dataString.Append("</Item>");
			}
			dataString.Append("</TABLE>");
			// The whole markup is escaped with the JScript escape function, so the client must
			// unescape it before parsing.
			return Microsoft.JScript.GlobalObject.escape(dataString.ToString());
		}

		/// <summary>
		/// Builds the longest prefix whose Encoding.Default byte count is at most Length.
		/// Characters are added one at a time while a running byte total is kept.
		/// </summary>
		private string SubstringB(string Str, int Length)
		{
			//截取指定字节长度的字符串，中文字符串当两个字节处理.
			string tempStr = Str.Substring(0, 1);
			string pubStr = "";
			int j = 0;
			for (int i = 0; i < Str.Length; i++)
			{
				tempStr = Str.Substring(i, 1);
				j += System.Text.Encoding.Default.GetByteCount(tempStr);
				// Example: Length 27 with two-byte characters. Thirteen characters take 26 bytes,
				// the fourteenth would bring the total to 28, so thirteen are returned.
				if (j < Length + 1)
				{
					pubStr += tempStr;
				}
				else
				{
					return pubStr;
				}
			}
			return pubStr;
		}

		override protected void OnInit(EventArgs e)
		{
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			InitializeComponent();
			// InitializeComponent runs before base.OnInit, so designer wiring is in place before
			// the base page's Init handling.
			base.OnInit(e);
		}

		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{

		}

	}

	/// <summary>
	/// A page whose Page_Load is empty, so it adds no behavior of its own.
	/// </summary>
	public class UserListIndex : System.Web.UI.Page
	{
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
