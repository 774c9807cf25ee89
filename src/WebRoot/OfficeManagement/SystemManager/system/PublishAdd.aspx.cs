/*
 * Publishes a resource entry under a chosen kind, with its access rule, dates, display flags,
 * attachments and rich-text content. On the first request clearData pre-fills the dates and uses a
 * system parameter to decide whether the message-send option is shown. When a positive tid is
 * passed, clearData also copies the title and content from that LANSendFile record and keeps the
 * id in hdnTaskID. save_ServerClick gathers the form through getData and checks that the kind
 * exists and has Status 1. It then saves through Resource.Add, links the new resource id back to
 * the task, and writes script that sends messages or reports success to the parent page. GetKind
 * and uploadFile are AjaxPro methods called from client script.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;
using COSystemLib;
using HumanResourceLib.Recruitting;
using System.Web.Configuration;
using COSystemLib.Ado;
using ObteLixBPM.Process;

namespace WebRoot.OfficeManagement.SystemManager.system
{
	/// <summary>
	/// PublishAdd 的摘要说明。
	/// </summary>
	public class PublishAdd : BasePage
	{
		protected System.Web.UI.HtmlControls.HtmlInputButton btnSave1;
		protected System.Web.UI.HtmlControls.HtmlForm myForm;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnSave;
		protected System.Web.UI.HtmlControls.HtmlInputButton btnBack;
		protected System.Web.UI.WebControls.HiddenField hdnTaskID;
		protected System.Web.UI.WebControls.Label titleLab;
		protected System.Web.UI.WebControls.TextBox title;
		protected System.Web.UI.WebControls.RequiredFieldValidator RequiredTitle;
		protected System.Web.UI.WebControls.Label Label5;
		protected System.Web.UI.WebControls.TextBox keyWords;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox TopPoint;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox IsScroll;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox IsBoldRed;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox IsNew;
		protected System.Web.UI.WebControls.TextBox txtNewLastDays;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox IsMessageSend;
		protected System.Web.UI.HtmlControls.HtmlTextArea MessageContent;
		protected System.Web.UI.WebControls.Label Label2;
		protected System.Web.UI.WebControls.TextBox txtRange;
		protected System.Web.UI.HtmlControls.HtmlInputHidden txtRangeID;
		protected System.Web.UI.WebControls.TextBox txtResourceKind;
		protected System.Web.UI.HtmlControls.HtmlInputHidden txtResourceKindID;
		protected System.Web.UI.WebControls.TextBox fromBy;
		protected System.Web.UI.HtmlControls.HtmlInputCheckBox IsUseURL;
		protected System.Web.UI.WebControls.TextBox txtURL;
		protected System.Web.UI.WebControls.Label Label6;
		protected System.Web.UI.WebControls.TextBox shedule;
		protected System.Web.UI.WebControls.TextBox txtPublicDate;
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator11;
		protected System.Web.UI.WebControls.TextBox txtStartDate;
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;
		protected System.Web.UI.WebControls.TextBox txtValidDays;
		protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator2;
		protected System.Web.UI.WebControls.CompareValidator CompareValidator2;
		protected System.Web.UI.WebControls.RangeValidator RangeValidator1;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
		protected System.Web.UI.HtmlControls.HtmlInputHidden FileID;
		protected System.Web.UI.HtmlControls.HtmlInputFile File1;
		protected System.Web.UI.HtmlControls.HtmlInputFile File2;
		protected System.Web.UI.HtmlControls.HtmlInputHidden imgFileID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden iUserID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden iDepartmentID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden iRoleID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden iTrainClassID;
		protected System.Web.UI.HtmlControls.HtmlInputHidden Content;
		protected FredCK.FCKeditorV2.FCKeditor FCKeditor1;
		protected System.Web.UI.HtmlControls.HtmlTextArea Summary;
		protected System.Web.UI.WebControls.PlaceHolder pHolder;

		/// <summary>
		/// Used only in save_ServerClick to supply LinkURL through getMaxShedule when the shedule
		/// box is empty.
		/// </summary>
		HumanResourceLib.Recruitting.Resource rs = new HumanResourceLib.Recruitting.Resource();
        FileInfo[] fileInfos = new FileInfo[20];
        string[] fileExt = new string[2];
        string[] arrUploadFile=new string[4];

        #region fileinfo
        /// <summary>
        /// 文件信息
        /// </summary>
        private class FileInfo
        {
            /// <summary>
            /// ID
            /// </summary>
            public string ID = "";
        }
        #endregion

		/// <summary>
		/// Registers these types with AjaxPro so client script can call their AjaxMethod members.
		/// Rights are checked against PublishQueryList's MenuID, so this page follows the same
		/// permissions as the list page.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			AjaxPro.Utility.RegisterTypeForAjax(typeof(PublishQueryList));
			AjaxPro.Utility.RegisterTypeForAjax(typeof(PublishAdd));
			AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.SystemManager.system.DepartmentTree));
			AjaxPro.Utility.RegisterTypeForAjax(typeof(OfficeManagement.RoutinelyManager.Document.SendDocument));

			COSystemLib.Base.Authorization authorization = new COSystemLib.Base.Authorization(new PublishQueryList().MenuID);
			if (!authorization.Add)
			{
				this.btnSave.Visible = false;
			} 

			// Prefilling happens only on the first request, so later postbacks keep what the user
			// entered.
			if(!IsPostBack)
			{
				ViewState["userID"]=getSession("userid").ToString();
				clearData();
			}
		}

		/// <summary>
		/// Copies the form into pageData. PowerType is read from the raw posted field named
		/// PowerType, not from a server control.
		/// </summary>
		protected override void getData()
		{
			pageData.add("title",title.Text);
			pageData.add("keyWords",keyWords.Text);
			pageData.add("resourceKind",this.txtResourceKindID.Value);
			pageData.add("summary",Summary.Value);
			pageData.add("fromBy",fromBy.Text);

            pageData.add("IsUseURL", IsUseURL.Checked ? "1" : "0");
            pageData.add("URL", txtURL.Text);

			// PowerUser is taken from the hidden field that matches the type: 1 users, 2
			// departments, 3 roles, 51 training classes. An empty field, type 0, or any other type
			// gives "0". For example, type 2 with iDepartmentID "12" stores PowerUser "12" and
			// PowerType "2".
			switch(this.Request.Form["PowerType"].ToString())
			{
				case "0":
                    pageData.add("PowerUser", "0");
                    pageData.add("PowerType", this.Request.Form["PowerType"].ToString());
					break;
				case "1":
					if(this.iUserID.Value.Length>0)
					{
						pageData.add("PowerUser",this.iUserID.Value);
						pageData.add("PowerType",this.Request.Form["PowerType"].ToString());
					}
					else
					{
						pageData.add("PowerUser","0");
						pageData.add("PowerType",this.Request.Form["PowerType"].ToString());
					}
					break;
				case "2":
					if(this.iDepartmentID.Value.Length>0)
					{
						pageData.add("PowerUser",this.iDepartmentID.Value);
						pageData.add("PowerType",this.Request.Form["PowerType"].ToString());
					}
					else
					{
						pageData.add("PowerUser","0");
						pageData.add("PowerType",this.Request.Form["PowerType"].ToString());
					}
					break;
				case "3":
					if(this.iRoleID.Value.Length>0)
					{
						pageData.add("PowerUser",this.iRoleID.Value);
						pageData.add("PowerType",this.Request.Form["PowerType"].ToString());
					}
					else
					{
						pageData.add("PowerUser","0");
						pageData.add("PowerType",this.Request.Form["PowerType"].ToString());
					}
					break;
                case "51":
                    if (this.iTrainClassID.Value.Length > 0)
                    {
                        pageData.add("PowerUser", this.iTrainClassID.Value);
                        pageData.add("PowerType", this.Request.Form["PowerType"].ToString());
                    }
                    else
                    {
                        pageData.add("PowerUser", "0");
                        pageData.add("PowerType", this.Request.Form["PowerType"].ToString());
                    }
                    break;
				default:
					pageData.add("PowerUser","0");
					pageData.add("PowerType",this.Request.Form["PowerType"].ToString());
					break;
			}

            // The editor content is not put in pageData; save_ServerClick reads FCKeditor1.Value
            // directly.
            ViewState["Content"] = FCKeditor1.Value;

			pageData.add("PublicDate",txtPublicDate.Text);
			pageData.add("StartDate",txtStartDate.Text);
			pageData.add("ValidDays",txtValidDays.Text);
			pageData.add("pRange",txtRangeID.Value);
			pageData.add("shedule",shedule.Text);
		}

		/// <summary>
		/// Sets the first-request defaults: the publish date to the current minute and the start
		/// date to today.
		/// </summary>
		protected override void clearData()
		{
			Content.Value = "";
			txtPublicDate.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
			txtStartDate.Text = DateTime.Now.ToString("yyyy-MM-dd");

            System.Data.DataTable dtMsgConfig =
                new COSystemLib.Ado.SystemParamValue().queryParam(70208005);

            // IsMessageStyle holds an empty string when the parameter row's ParamValue is "1", and
            // otherwise holds an inline style that hides the element. The message checkbox is
            // visible only in the first case.
            ViewState["IsMessageStyle"] = (dtMsgConfig.Rows.Count > 0
                && dtMsgConfig.Rows[0]["ParamValue"].ToString().Equals("1")) ? string.Empty : " style=\"display:none;\"";
            IsMessageSend.Visible=(ViewState["IsMessageStyle"].ToString().Equals(string.Empty));

            if (!string.IsNullOrEmpty(Request["tid"]))
            {
                // A tid that converts to zero or less shows an error message, and no prefill is
                // done.
                int FileID = PublicFuction.CStrToInt(Request["tid"]);
                if (FileID > 0)
                {
                    #region 自动赋值 流程传进来的
                    DataTable dt = new LANSendFile(FileID).Query();
                    // The title and content are copied only when exactly one record is returned.
                    // The raw tid is kept in hdnTaskID so the save can update that record
                    // afterwards.
                    if (dt != null && dt.Rows.Count == 1)
                    {
                        title.Text = PublicFuction.CNullToStr(dt.Rows[0]["SendFileName"]);
                        FCKeditor1.Value = PublicFuction.CNullToStr(dt.Rows[0]["Content"]);
                        this.hdnTaskID.Value = Request["tid"];
                    }
                    #endregion
                }
                else
                {
                    PublicFuction.PopMsg("抱歉,工作流编号有误");
                }
            }
            
		}

		#region 绑定查询信息
		/// <summary>
		/// Returns the rows of the given kind as JSON, passed through PublicFunction.escape for the
		/// client script.
		/// </summary>
		[AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
		public string GetKind(string KindID)
		{
			Kind kind = new Kind();
			DataTable dt = kind.QueryKind(KindID);
			return PublicFunction.escape(PublicFunction.Data2Json(dt));
		}
		#endregion

		#region 获取上传文件最大ID
		/// <summary>
		/// Returns the id from SystemFile.getFileId as an escaped string; no file data is handled
		/// in this method.
		/// </summary>
		[AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
		public string uploadFile()
		{
			SystemFile systemFile = new SystemFile();
			long FileId = systemFile.getFileId();
			return PublicFunction.escape(COSystemLib.Base.PublicFuction.CNullToStr(FileId));
		}
		#endregion
        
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

		private void btnBack_Click(object sender, System.EventArgs e)
		{
			Server.Transfer("PublishQueryList.aspx");
		}

		#region callBack 保存资源发布信息 点击保存发布按钮事件处理
        /// <summary>
        /// 点击保存发布按钮事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
		protected void save_ServerClick(object sender, System.EventArgs e)
		{
			// getData must run first, because the kind check and every saved value below read from
			// pageData.
			getData();

			Kind ksql = new Kind();
			// Single quotes in the kind id are doubled before the id is placed inside the quoted
			// filter.
			System.Data.DataTable dtKind = ksql.Query(" And A.KindID='" + pageData.getValue("resourceKind").Replace("'", "''") + "' ");
			// Saving goes ahead only when the kind exists and its Status is "1"; otherwise the
			// user gets one of two messages.
			if (dtKind == null || dtKind.Rows.Count <= 0)
			{
				PublicFuction.PopMsg("此栏目不存在，不能在此栏目下做信息发布！");
			}
			else if (dtKind.Rows.Count > 0 && dtKind.Rows[0]["Status"].ToString() != "1")
			{
				PublicFuction.PopMsg("此栏目已停用，不能在此栏目下做信息发布！");
			}
			else
			{
				// Any exception raised while building, adding or linking the entry is shown to the
				// user as a popup with its message.
				try
				{
					Hashtable hsTable = new Hashtable();

                    hsTable.Add("TypeID", 1);
					hsTable.Add("KindID",pageData.getValue("resourceKind"));
					hsTable.Add("keyWords",pageData.getValue("keyWords"));
					hsTable.Add("Title",pageData.getValue("title"));
					// LinkURL uses the typed shedule value, or the result of rs.getMaxShedule when
					// the box is empty.
					hsTable.Add("LinkURL",(pageData.getValue("shedule").Equals("")?rs.getMaxShedule():pageData.getValue("shedule")));//原来是英文则拷贝过来，不是则计算
					hsTable.Add("Summary",pageData.getValue("summary"));
                    hsTable.Add("Content", FCKeditor1.Value);
					hsTable.Add("CreateBy",HttpContext.Current.Session["UserID"].ToString());
					hsTable.Add("CreateDate",DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
					hsTable.Add("PublicDate",pageData.getValue("PublicDate"));
					hsTable.Add("StartDate",pageData.getValue("StartDate"));
					// ValidDays is stored as an integer through CStrToInt, and pRange is stored as
					// State through CStrToSnt.
					hsTable.Add("LimitDay",PublicFuction.CStrToInt(pageData.getValue("ValidDays")));
					hsTable.Add("State",PublicFuction.CStrToSnt(pageData.getValue("pRange")));
					hsTable.Add("FromBy",pageData.getValue("fromBy"));
					hsTable.Add("Hits",0);
					// This reads the hidden FileID field, not the local integer of the same name
					// in clearData.
					hsTable.Add("FileId",FileID.Value);
					hsTable.Add("ImgFileID",this.imgFileID.Value);
                    hsTable.Add("IsScroll", IsScroll.Checked ? "1" : "0");
                    hsTable.Add("IsNew", IsNew.Checked ? "1" : "0");
                    hsTable.Add("IsBoldRed", IsBoldRed.Checked ? "1" : "0");
                    hsTable.Add("NewLastDays", this.txtNewLastDays.Text);
                    hsTable.Add("TopPoint", TopPoint.Checked ? "1" : "0");
                    
                    hsTable.Add("IsUseURL", pageData.getValue("IsUseURL"));
                    hsTable.Add("URL", pageData.getValue("URL"));

					// The access rule is passed to Resource.Add separately from the entry fields.
					Hashtable hsUser = new Hashtable();
					hsUser.Add("PowerType",pageData.getValue("PowerType"));
					hsUser.Add("PowerUser",pageData.getValue("PowerUser"));
					long resourceID = 0;

                    // Add returns the new entry's id in resourceID, which the task link and the
                    // message step below both use.
                    new HumanResourceLib.Recruitting.Resource().Add(hsTable, hsUser, out resourceID);
                    
				    #region 更新流程
                    // When the page was opened from a task, that LANSendFile record is updated
                    // with the new resource id.
                    if (!string.IsNullOrEmpty(this.hdnTaskID.Value))
                    {
                        new LANSendFile(
                        PublicFuction.CStrToInt(this.hdnTaskID.Value)).UpdateResourceID((int)resourceID);
                    }
                    #endregion
                    

                    //message
                    if (ViewState["IsMessageStyle"] != null && IsMessageSend.Checked)
                    {
                        // The related users' mobile data for the new resource is left in Session
                        // under Document_SendMobile_Table, and the client's Message.Send is called
                        // with the row count after load.
                        System.Data.DataTable dt =
                            new AdministrationLib.Document.RelateUser().getRelateUserMobile(resourceID.ToString(), "WEB_Resource");
                        //发送Message
                        HttpContext.Current.Session["Document_SendMobile_Table"] = dt;

                        Response.Write(
                            "<script>" +
                                "window.addEventListener(\"load\",function(){setTimeout(Message.Send(" + dt.Rows.Count + "),100);});" +
                            "</script>");
                    }
                    else
                    {
                      // With no task, the script alerts, calls parent.back and then refreshes the
                      // parent's list for the saved kind. With a task, it calls
                      // UpdateLanSendFileFlow with the new id once the page loads.
                      if (this.hdnTaskID.Value.Equals(""))
                      {
                          Response.Write(
                              "<script>" +
                                  "alert(\"保存成功！\");parent.back();parent.listInfo('" +
                                  EncodeJsString(pageData.getValue("resourceKind")) + "');" +
                              "</script>");
                      }
                      else
                      {
                          Response.Write(
                              "<script>alert(\"保存成功！\");" +
                                "window.onload=function(){UpdateLanSendFileFlow(" + resourceID + ");};" +
                              "</script>");
                      }
                    }
				}
				catch(Exception ex)
				{
					PublicFuction.PopMsg(ex.Message);
				}
			}
		}
		#endregion

		protected void pRange_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		}

		private static string EncodeJsString(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				return string.Empty;
			}
			StringBuilder sb = new StringBuilder(value.Length);
			foreach (char c in value)
			{
				if (char.IsLetterOrDigit(c) || c == '_' || c == '-' || c == '.' || c == ',' || c == ' ')
				{
					sb.Append(c);
				}
				else
				{
					// Surrogate pairs are escaped one char at a time, and JavaScript joins the two
					// escapes back into a single character.
					sb.Append("\\u").Append(((int)c).ToString("x4"));
				}
			}
			return sb.ToString();
		}
	}
}
