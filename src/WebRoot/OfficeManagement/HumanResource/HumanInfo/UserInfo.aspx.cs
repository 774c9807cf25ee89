/*
 * Renders the employee detail page. On load it reads the userid query value and decides which tabs
 * and action buttons the current user may see. That decision uses per-menu read rights and the
 * employee's IsDifficulty state, and the page also exposes workflow switches as public fields for
 * the markup. A View request value switches to read-only mode, which hides the save and action
 * buttons and skips the right checks. AjaxPro-registered methods let client script check duplicate
 * bank cards and work numbers, ask for modify rights and run a blacklist check, each returning an
 * escaped string, mostly in a "code§message" form.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using NewSeeBPM;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
	public class UserInfo : BasePage
	{
		protected HtmlForm myForm;
		protected HtmlInputButton cmdSave;
		protected Button btnUserInfo;
		protected Button btnContract;
		protected Button btnAssiInfo;
		protected HtmlInputButton transpose;
		protected HtmlInputButton btnDepChange;
		protected HtmlInputButton btnFireApp;
		protected HtmlInputButton btnFire;
		protected HtmlInputButton reback;
		protected Button btnOther;
		protected Button btnPublish;
		protected Button btnTrain;
		protected Button btnAssess;
		protected HtmlInputButton btnLesson;
		protected HtmlInputButton btnClass;
		protected HtmlInputButton btnExam;
		protected DropDownList NewBankType;
		protected HtmlInputText NewBankCode;
		protected TextBox ChangeDate;

		/// <summary>
		/// Filled by juge through findByUser and then read with fieldByName; a new instance is made
		/// with each page request.
		/// </summary>
		private COSystemLib.Ado.SystemUsers su = new COSystemLib.Ado.SystemUsers();		
		/// <summary>
		/// Read from the userid query value on every request, postbacks included, and used in the
		/// save script and the redirect URLs; it is empty when the query value is missing.
		/// </summary>
		protected String userId = string.Empty;
		/// <summary>
		/// Set only by juge, so it stays empty in View mode and on postbacks.
		/// </summary>
		public String UserName = string.Empty;
		/// <summary>
		/// HTML for the tab strip, built by SetRight and written out by the page markup; on
		/// non-View postbacks SetRight does not run, so it stays empty.
		/// </summary>
		public string Tab = string.Empty;
		/// <summary>
		/// Menu id whose Add and Modify rights Page_Load uses for the save and fire buttons; the
		/// Ajax method returnRighter has a parameter of the same name that hides this field.
		/// </summary>
		private string MenuID = "10400510";

        /// <summary>
        /// Each flag is 1 only when IsWorkFlow finds a row for its business code with Status 1, and
        /// 0 otherwise. IsWorkFlow runs only on the first non-View load, so the flags keep 0 in
        /// View mode and on postbacks.
        /// </summary>
        public int BPM1001 = 0;
        public int BPM1002 = 0;
        public int BPM1003 = 0;
        public int BPM1004 = 0;
        public int BPM1005 = 0;
        public int BPM1006 = 0;

		#region Web 窗体设计器生成的代码
		protected override void OnInit(EventArgs e)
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


		protected void Page_Load(object sender, EventArgs e)
		{
            // Registers this page and two other page types so client script can call their
            // AjaxMethod members; this runs on every request, postbacks included.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(UserInfo));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(UserBasicInfoEdit));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.BPMSite.WorkFlow.Business2BPMList));
            
			userId = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["userid"]);
            
			// Any View value selects read-only mode. Save is hidden by style rather than Visible,
			// so the control still renders. SetRight runs before UserView, so UserView's hiding
			// has the final say.
			if(Request["View"] != null)
			{
				cmdSave.Attributes.Add("style","display:none");
				
				SetRight();
				UserView();
				
			}
			else
			{
                // Built on every non-View request, but its Add and Modify rights are only read on
                // the first load.
                COSystemLib.Base.Authorization clsRighter=new COSystemLib.Base.Authorization(MenuID);				
                
                if(!IsPostBack)
				{
					// juge must run first, because it stores isDifficulty in ViewState and the
					// next lines call ToString on that entry, which would fail with a null
					// reference if it were missing.
					juge(clsRighter);
                    // State "-1" wires save with only the Add right; every other state needs
                    // Modify, or save is hidden. Example: Add without Modify shows save for state
                    // "-1" but hides it for state "1".
                    if (ViewState["isDifficulty"].ToString().Equals("-1") && clsRighter.Add)
                    {
                        // ToScriptArgument writes a numeric id as a bare number and other text as
                        // a quoted string; an empty id gives SaveUserInfo().
                        cmdSave.Attributes["onclick"] = "javascript:SaveUserInfo(" + ToScriptArgument(userId) + ");";
                    }
                    else
                    {
                        if (!clsRighter.Modify)
                            cmdSave.Attributes.Add("style", "display:none");
                        else
                        {
                            cmdSave.Attributes["onclick"] = "javascript:SaveUserInfo(" + ToScriptArgument(userId) + ");";
                        }
                    }

                    // For states "1" and "2", a user with Add but without Modify gets the fire
                    // application button instead of the direct fire button that juge just showed.
                    // SetRight below can still hide both if its read right is missing.
                    if ((ViewState["isDifficulty"].ToString().Equals("1") || ViewState["isDifficulty"].ToString().Equals("2")) && clsRighter.Add && !clsRighter.Modify)
                    {
                        btnFireApp.Visible = true;
                        btnFire.Visible = false;
                    }

                    // The order is rights, then workflow flags, then form defaults; none of these
                    // run again on postback, because the controls keep their state through the
                    // postback.
                    SetRight();
                    IsWorkFlow();                    

                    FormInit();                   
				}
			}			
		}

        /// <summary>
        /// 页面载入
        /// </summary>
        private void FormInit()
        {
            // Fills the bank type list through BindData; the change date box defaults to today as
            // yyyy-MM-dd.
            new COSystemLib.BindData("29", NewBankType, 1, "");
            ChangeDate.Text = DateTime.Now.ToString("yyyy-MM-dd");
        }

		//查看模式
		public void UserView()
		{
			// Hides the action buttons whatever the rights are; the tab strip is left to SetRight.
			btnUserInfo.Visible = false;
            btnFire.Visible = false;
            transpose.Visible = false;
			btnDepChange.Visible = false;
            btnFireApp.Visible = false;
            reback.Visible = false;
            btnLesson.Visible = false;
            btnClass.Visible = false;
            btnExam.Visible = false;
        }
		
		public void SetRight()
		{
                // The id list and the name list are parallel, so index i of one pairs with index i
                // of the other; both must keep eight entries in the same order.
                string strMenuIDLev5 = "1040051005,1040051010,1040051013,1040051015,1040051020,1040051025,1040051030,1040051035";//各模块的五级菜单ID
				string[] MenuIDLev5 = strMenuIDLev5.Split(',');//人力资源菜单集

				string strMenuName = "基本信息,个人信息,薪资信息,教育经历,工作经历,培训经历,资格证书,家庭信息";
				string[] MenuName = strMenuName.Split(',');//五级菜单名

				System.Text.StringBuilder TabHtml = new System.Text.StringBuilder();
				// The first tab that is shown gets class "on" and every later one gets "out".
				// Example: without read right on the first id, the second tab becomes the selected
				// one.
				string IsSelModel = "on";
                for (int i = 0; i < MenuIDLev5.Length; i++)
				{
					// In View mode every tab is shown; otherwise the Read right for that tab's own
					// menu id decides.
					bool IsRight = true;
					if(Request["View"] != null)//如果此模块是查看，则不判断权限
					{
					}
					else//如果是修改或添加，则判断是否有查看权限
					{
                        
						COSystemLib.Base.AuthorizationNoMsg clsRigthLev5 = new COSystemLib.Base.AuthorizationNoMsg(MenuIDLev5[i]);
						IsRight = clsRigthLev5.Read;
					}

					if(IsRight)
					{
                        TabHtml.Append("<div id=\"T" + MenuIDLev5[i] + "\" I=\"" + (i + 1) + "\" class=\"" + IsSelModel + "\"  onclick=\"changeUrl(this)\"><div class=\"L\"></div><div class=\"R\"><font id=\"T" + MenuIDLev5[i] + "Font\" >" + MenuName[i] + "</font></div></div>");
						IsSelModel = "out";
					}
				}

				Tab = TabHtml.ToString();

				//-------------------------------------------
				//按钮权限控制
				//-------------------------------------------
				
				if(Request["View"] != null)//查看时不判断
				{
				}
				else//修改或添加时判断
				{
                    // Each button is hidden when Read is missing on its own menu id. These checks
                    // only hide and never show, so visibility set earlier by juge or Page_Load
                    // stays whenever the right exists.
                    COSystemLib.Base.AuthorizationNoMsg clsRigthLev5 = new COSystemLib.Base.AuthorizationNoMsg("1040051005");
                    if (!clsRigthLev5.Read)
                        btnUserInfo.Visible = false;
                    clsRigthLev5 = new COSystemLib.Base.AuthorizationNoMsg("1040051050");
                    if (!clsRigthLev5.Read)
                        btnContract.Visible = false;
                    clsRigthLev5 = new COSystemLib.Base.AuthorizationNoMsg("1040051053");
                    if (!clsRigthLev5.Read)
                        btnAssiInfo.Visible = false;
                    clsRigthLev5 = new COSystemLib.Base.AuthorizationNoMsg("1040051056");
                    if (!clsRigthLev5.Read)
                        btnDepChange.Visible = false;
                    clsRigthLev5 = new COSystemLib.Base.AuthorizationNoMsg("1040051062");
                    // One right covers all three dismissal-related buttons: fire application, fire
                    // and reback.
                    if (!clsRigthLev5.Read)
                    {
                        btnFireApp.Visible = false;
                        btnFire.Visible = false;
                        reback.Visible = false;
                    }
                    clsRigthLev5 = new COSystemLib.Base.AuthorizationNoMsg("1040051065");
					if(!clsRigthLev5.Read)
						btnOther.Visible = false;
                    clsRigthLev5 = new COSystemLib.Base.AuthorizationNoMsg("1040051070");
					if(!clsRigthLev5.Read)
						btnPublish.Visible = false;
                    clsRigthLev5 = new COSystemLib.Base.AuthorizationNoMsg("1040051073");
					if(!clsRigthLev5.Read)
						btnTrain.Visible = false;
                    clsRigthLev5 = new COSystemLib.Base.AuthorizationNoMsg("1040051076");
					if(!clsRigthLev5.Read)
						btnAssess.Visible = false;
                    clsRigthLev5 = new COSystemLib.Base.AuthorizationNoMsg("1040051080");
                    if (!clsRigthLev5.Read)
                        btnLesson.Visible = false;
                    clsRigthLev5 = new COSystemLib.Base.AuthorizationNoMsg("1040051083");
                    if (!clsRigthLev5.Read)
                        btnClass.Visible = false;
                    clsRigthLev5 = new COSystemLib.Base.AuthorizationNoMsg("1040051086");
                    if (!clsRigthLev5.Read)
                        btnExam.Visible = false;

                    
				}
		}

        private void IsWorkFlow()
        {
            
            NewSeeBPM.Business2BPM b2b = new Business2BPM();
            // One query covers all six business codes. Each block below filters it by code, looks
            // only at the first matching row, and yields 0 when no row exists or Status is not 1.
            // Example: a row for 1002 with Status 2 gives BPM1002 = 0.
            DataTable dt = b2b.IsRights("1001,1002,1003,1004,1005,1006");

            DataRow[] dr = dt.Select("BusinessCode=1002");
            if (dr.Length > 0)
            {
                if (COSystemLib.Base.PublicFuction.CNullToInt(dr[0]["Status"]) == 1)
                {
                    BPM1002 = 1;
                }
                else
                {
                    BPM1002 = 0;
                }
            }
            else
            {
                BPM1002 = 0;
            }

            dr = dt.Select("BusinessCode=1001");
            if (dr.Length > 0)
            {
                if (COSystemLib.Base.PublicFuction.CNullToInt(dr[0]["Status"]) == 1)
                {
                    BPM1001 = 1;
                }
                else
                {
                    BPM1001 = 0;
                }
            }
            else
            {
                BPM1001 = 0;
            }

            dr = dt.Select("BusinessCode=1003");
            if (dr.Length > 0)
            {
                if (COSystemLib.Base.PublicFuction.CNullToInt(dr[0]["Status"]) == 1)
                {
                    BPM1003 = 1;
                }
                else
                {
                    BPM1003 = 0;
                }
            }
            else
            {
                BPM1003 = 0;
            }

            dr = dt.Select("BusinessCode=1004");
            if (dr.Length > 0)
            {
                if (COSystemLib.Base.PublicFuction.CNullToInt(dr[0]["Status"]) == 1)
                {
                    BPM1004 = 1;
                }
                else
                {
                    BPM1004 = 0;
                }
            }
            else
            {
                BPM1004 = 0;
            }

            dr = dt.Select("BusinessCode=1005");
            if (dr.Length > 0)
            {
                if (COSystemLib.Base.PublicFuction.CNullToInt(dr[0]["Status"]) == 1)
                {
                    BPM1005 = 1;
                }
                else
                {
                    BPM1005 = 0;
                }
            }
            else
            {
                BPM1005 = 0;
            }

            dr = dt.Select("BusinessCode=1006");
            if (dr.Length > 0)
            {
                if (COSystemLib.Base.PublicFuction.CNullToInt(dr[0]["Status"]) == 1)
                {
                    BPM1006 = 1;
                }
                else
                {
                    BPM1006 = 0;
                }
            }
            else
            { 
                BPM1006 = 0;
            }

        }

		private void juge(COSystemLib.Base.Authorization clsRighter)
		{
			//-------------------根据状态判断------
			this.su.findByUser(userId);
			// The state is kept in ViewState for the checks in Page_Load. Values "1", "2" and "3"
			// each show a different button set, and anything else, "-1" included, falls to the
			// last branch.
			string strIsDifficult = this.su.fieldByName("IsDifficulty").ToString();
			this.UserName = this.su.fieldByName("UserName").ToString();
			this.ViewState["isDifficulty"] = strIsDifficult;

			if(strIsDifficult.Equals("1"))
			{
				if(clsRighter.Modify == true)
				{
					// Transpose is shown only for state "1" and only when the user also has
					// Modify.
					transpose.Visible = true;
				}
				else
				{
					transpose.Visible = false;
				}

                btnFire.Visible = true;
                reback.Visible = false;
			}
            else if (strIsDifficult.Equals("2"))
            {
                transpose.Visible = false;
                btnFire.Visible = true;
                reback.Visible = false;
            }
            else if (strIsDifficult.Equals("3"))
            {
                transpose.Visible = false;
                btnFire.Visible = false;
                reback.Visible = true;
            }
            else
            {
                transpose.Visible = false;
                btnFire.Visible = false;
                reback.Visible = false;                
                // Department change is hidden here only in the fallback branch; the other branches
                // leave it to SetRight.
                btnDepChange.Visible = false;
            }		
		}

		/// <summary>
		/// Redirect sends the browser to the new URL, while the Server.Transfer handlers below run
		/// the target page within the same request, so the address bar keeps this page's URL.
		/// </summary>
		protected void btnUserInfo_Click(object sender, EventArgs e)
		{
			Response.Redirect("UserInfo.aspx?userid="+userId);
		}

		protected void btnContract_Click(object sender, EventArgs e)
		{
			Response.Redirect("ContractList.aspx?userid="+userId);
		}

		protected void btnAssiInfo_Click(object sender, EventArgs e)
		{
			Response.Redirect("InsuranceList.aspx?userid="+userId);
		}		

		protected void btnOther_Click(object sender, EventArgs e)
		{
			Server.Transfer("ProcedureInfo.aspx?userid="+userId);
		}

		protected void btnPublish_Click(object sender, EventArgs e)
		{
			Server.Transfer("PerPunishmentsList.aspx?userid="+userId);
		}

		protected void btnTrain_Click(object sender, EventArgs e)
		{
			Server.Transfer("UserTrainAssess.aspx?userid="+userId);
		}

		protected void btnAssess_Click(object sender, EventArgs e)
		{
			Server.Transfer("UserAssessList.aspx?userid="+userId);
		}

        //SQL 文本值转义
        private static string ToSqlText(string value)
        {
            // Doubles single quotes so the value can sit inside a quoted SQL literal; null becomes
            // an empty string. Example: O'Neil becomes O''Neil.
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        //SQL 数值，非数字时为 NULL
        private static string ToSqlNumber(string value)
        {
            long number;
            // Only text that long.TryParse accepts is printed back as a number; anything else,
            // null and empty included, becomes the literal NULL. Example: "4.5" gives NULL.
            return long.TryParse(value, out number) ? number.ToString() : "NULL";
        }

        //脚本参数：数字原样输出，其他值输出为字符串常量
        private static string ToScriptArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            long number;
            if (long.TryParse(value, out number))
                return number.ToString();
            // JavaScriptStringEncode escapes quotes and backslashes before the value is wrapped in
            // single quotes.
            return "'" + HttpUtility.JavaScriptStringEncode(value) + "'";
        }
        

        //验证 银行卡校验
        [AjaxPro.AjaxMethodAttribute(AjaxPro.HttpSessionStateRequirement.ReadWrite)]//会话
        public string CheckBankCode(string BankType, string BankCode, string UserID)
        {
            string ReturnStr = "";
            try
            {
                System.Data.DataTable ResultTable = new System.Data.DataTable();
                COSystemLib.Base.ReturnCode rc = new COSystemLib.Base.ReturnCode();
                string userIdSql = ToSqlNumber(UserID);
                // Looks for any user with the same non-empty bank type and code. The UserID
                // exclusion is added only when the id is numeric, so for an unsaved user every
                // record is compared. Code above 0 counts as success.
                rc = COSystemLib.DataSource.Query("Select 1 from system_users where BankType is not null and BankCode is not null and BankType<>'0' and BankCode<>'' and  BankType ='" + ToSqlText(BankType) + "' and  BankCode='" + ToSqlText(BankCode) + "'" + (userIdSql == "NULL" ? "" : "   and UserID <> " + userIdSql) + " ", null, ResultTable);
                if (rc.Code > 0)
                {
                    if (ResultTable != null && ResultTable.Rows.Count > 0)
                        ReturnStr = "存在相同的银行卡号，请确认！";
                    else
                        ReturnStr = "";
                }
                else
                    ReturnStr = "银行卡校验失败，错误原因："+rc.Message;
            }
            catch(Exception exc)
            {
                ReturnStr = "银行卡校验失败，错误原因："+exc.Message;
            }
            // The result is passed through escape(), so the client must unescape it; an empty
            // result stays empty and means no duplicate was found.
            return Microsoft.JScript.GlobalObject.escape(ReturnStr);
        }


        //验证
        [AjaxPro.AjaxMethodAttribute(AjaxPro.HttpSessionStateRequirement.ReadWrite)]//会话
        public string returnRighter(string MenuID, string UserID)
        {
            //查询员工的人员类型
            HumanResourceLib.HumanInfo.FindUsers FindUser = new HumanResourceLib.HumanInfo.FindUsers();
            // An active employee (IsDifficulty -1) matching exactly one row always gets "1";
            // otherwise the answer is the Modify right on the MenuID that was passed in.
            System.Data.DataTable dt = FindUser.Query(" and A.UserID='" + ToSqlText(UserID) + "' and A.IsDifficulty=-1"); //-1在职
            if (dt.Rows.Count == 1)
            {
                return "1";
            }
            else
            {
                COSystemLib.Base.AuthorizationNoMsg ar = new COSystemLib.Base.AuthorizationNoMsg(MenuID);
                return ar.Modify ? "1" : "0";
            }           
        }

        [AjaxPro.AjaxMethodAttribute(AjaxPro.HttpSessionStateRequirement.ReadWrite)]//会话
        public string IsSameWorkNo(string WorkNo)
        {
            string ReturnStr = "";
            try
            {               
                // A true result means the work number already exists. Any exception, including one
                // raised by the numbering rule setup, is reported with the same rule-setup
                // message.
                if(new COSystemLib.Ado.SystemUsers().IsWorkNo(WorkNo))
                {
                    ReturnStr = "-100§存在相同的员工编号，请重新输入！";
                }
                else
                {
                    ReturnStr = "100§";
                }
            }
            catch
            {
                ReturnStr = "-100§校验员工编号失败！请检查设置中心中的编码规则设置！";
            }

            return Microsoft.JScript.GlobalObject.escape(ReturnStr);
        }
        [AjaxPro.AjaxMethodAttribute(AjaxPro.HttpSessionStateRequirement.ReadWrite)]//会话
        public string CheckIsBlackList(string UserID)
        {
            COSystemLib.Ado.SystemParamValue ca = new COSystemLib.Ado.SystemParamValue();
            // The check is on only when this setting is "1", and "1" is also the default passed
            // in; otherwise the method always answers "100§".
            string IsCheckBlackList = ca.getParamValue("10400550", "1");    //黑名单校验 开关；
            if (IsCheckBlackList == "1")
            {
                string ReturnStr = "";
                try
                {
                    System.Data.DataTable dtUserBlack = new System.Data.DataTable();
                    COSystemLib.Base.ReturnCode rc = new COSystemLib.Base.ReturnCode();

                    // A non-numeric UserID turns the comparison into "= NULL".
                    rc = COSystemLib.DataSource.Query("Select UserName,IsBlackList from system_users where UserID = " + ToSqlNumber(UserID), null, dtUserBlack);

                    if (rc.Code > 0)
                    {
                        //员工存在
                        if (dtUserBlack != null && dtUserBlack.Rows.Count > 0)
                        {
                            //员工本身是黑名单
                            if (dtUserBlack.Rows[0]["IsBlackList"].ToString() == "1")
                            {
                                // A user flagged with IsBlackList 1 is rejected outright with code
                                // -100.
                                ReturnStr = "-100§【" + dtUserBlack.Rows[0]["UserName"].ToString() + "】为黑名单员工，不予录用！";

                                return Microsoft.JScript.GlobalObject.escape(ReturnStr);
                            }

                            //员工不是黑名单
                            else 
                            {                               
                                //验证是否在黑名单表
                                System.Data.DataTable dtBlackList = new System.Data.DataTable();
                                COSystemLib.Base.ReturnCode rc1 = new COSystemLib.Base.ReturnCode();
                                //职务名为空的记录

                                rc1 = COSystemLib.DataSource.Query("Select * from HR_BlackList where postTitle is null and userName = (Select UserName from system_users where UserID =  " + ToSqlNumber(UserID) + ")", null, dtBlackList);

                                if (rc1.Code > 0)
                                {
                                    //在黑名单表中
                                    if (dtBlackList != null && dtBlackList.Rows.Count > 0)
                                    {
                                        // Code 1 means the user is listed in the blacklist table;
                                        // the message carries only the name, so the client decides
                                        // what follows.
                                        ReturnStr = "1§【" + dtBlackList.Rows[0]["userName"].ToString() + "】";
                                        return Microsoft.JScript.GlobalObject.escape(ReturnStr);
                                    }
                                    //不在黑名单表中 说明原来就不是黑名单
                                    else
                                    {
                                        // Code 100 means the user is neither flagged nor listed.
                                        ReturnStr = "100§【" + dtUserBlack.Rows[0]["UserName"].ToString() + "】可复职，请联系总部！";
                                        return Microsoft.JScript.GlobalObject.escape(ReturnStr);
                                    }
                                }
                                else
                                {
                                    ReturnStr = "-100§黑名单校验失败，错误原因：" + rc1.Message;
                                    return Microsoft.JScript.GlobalObject.escape(ReturnStr);
                                }
                            }
                        }
                        //员工不存在
                        else
                        {
                            // Reached when the query succeeds but returns no row for the id.
                            ReturnStr = "-100§错误的员工信息或该员工已被删除！";
                            return Microsoft.JScript.GlobalObject.escape(ReturnStr);
                        }
                    }
                    else
                    {
                        ReturnStr = "-100§黑名单校验失败，错误原因：" + rc.Message;
                        return Microsoft.JScript.GlobalObject.escape(ReturnStr);
                    }
                }
                catch (Exception exc)
                {
                    // An exception falls through to the shared return below, which escapes the
                    // -100 message.
                    ReturnStr = "-100§黑名单校验失败，错误原因：" + exc.Message;
                }
                return Microsoft.JScript.GlobalObject.escape(ReturnStr);
            }
            else
            {
                return Microsoft.JScript.GlobalObject.escape("100§");
            }
        }

	}
}
