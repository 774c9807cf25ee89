/*
 * Serves the form for composing and sending an office document. On first load it resets the upload
 * state and fills the category list. On every load it shows or hides the SMS option according to a
 * system parameter. LinkSave1 stores a draft (Status 0) and LinkSave2 sends it (Status 1); both go
 * through SendDoc, which uploads the attached files under one new file ID and then writes the
 * document record. When SMS is chosen, the recipients' phone table is kept in
 * Session["Document_SendMobile_Table"], and the AJAX method Send is called once per row until the
 * table is removed.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using FredCK.FCKeditorV2;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;
using COSystemLib.Tools;
using AjaxPro;
using AdministrationLib;
using AdministrationLib.Document;

namespace WebRoot.OfficeManagement.RoutinelyManager.Document
{
	public class SendDocument : BasePage
	{
        protected HtmlTextArea ChiefRelateUser;
        protected HtmlTextArea MinorRelateUser;
        protected HtmlForm Form1;
        protected HtmlInputButton btnSave;
        protected LinkButton LinkSave1;
        protected LinkButton LinkSave2;
        protected HtmlInputText DocCode;
        protected HtmlInputText Title;
        protected HtmlTextArea ChiefRelateUserName;
        protected HtmlInputHidden hidCUserID;
        protected HtmlInputHidden hidCDepartmentID;
        protected HtmlTextArea MinorRelateUserName;
        protected HtmlInputHidden hidMUserID;
        protected HtmlInputHidden hidMDepartmentID;
        protected HtmlInputCheckBox IsTimeMsg;
        protected HtmlInputCheckBox IsMessageSend;
        protected HtmlTextArea MessageContent;
        protected DropDownList ClassID;
        protected HtmlInputText SendOrg;
        protected HtmlInputText ValidData;
        protected HtmlInputFile File1;
        protected HtmlInputFile File2;
        protected HtmlInputFile File3;
        protected HtmlInputFile File4;
        protected HtmlInputFile File5;
        protected HtmlInputFile File6;
        protected HtmlInputFile File7;
        protected HtmlInputFile File8;
        protected HtmlInputFile File9;
        protected HtmlInputFile File10;
        protected HtmlInputHidden Content;
        protected FCKeditor FCKeditor1;
        /// <summary>
        /// Holds an inline style attribute for the page markup. It is empty when SMS notification
        /// is enabled, and otherwise a display:none style that hides the SMS block.
        /// </summary>
        protected string IsMessageStyle = string.Empty;

        protected void Page_Load(object sender, System.EventArgs e)
		{
            // Registered on every request, postbacks included, so the client script can call the
            // AjaxMethod members below.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(SendDocument));
            if (!IsPostBack)
            {
                // Only the first request resets state. On a postback the user's inputs and the
                // uploads recorded in session must survive until SendDoc reads them.
                clearData();
            }
            //获取是否开启短信通知字段
            DataTable dtParam = new SystemParamValue().queryParam(70208005);
            // SMS counts as enabled only when the parameter has a row whose ParamValue is exactly
            // "1". No row, or any other value, yields the hiding style.
            IsMessageStyle = (dtParam.Rows.Count > 0 && dtParam.Rows[0]["ParamValue"].ToString().Equals("1") ? "" : " style=\"display:none;\"");
            // The checkbox follows the same decision, so when SMS is disabled it is not rendered.
            IsMessageSend.Visible = IsMessageStyle.Equals("");
        }

        protected override void clearData()
        {
            // Dropping the session upload list keeps files uploaded for an earlier document from
            // being picked up for this one by BandFile and SendDoc.
            Session["UploadFileID"] = null;
            new BindData("10052001", ClassID, 7, "");

            IsTimeMsg.Checked = new SystemParamValue().getParamValue("10052003", "1").Equals("1") ? true : false;       //设置邮件默认选中
        }

        protected override void getData()
        {
            // Values are stored in pageData so SendDoc can read them back by key. The body text is
            // not copied here because SendDoc reads FCKeditor1 directly.
            pageData.add("DocCode", DocCode.Value);
            pageData.add("Title", Title.Value);
            pageData.add("ClassID", ClassID.SelectedValue);
            pageData.add("SendOrg", SendOrg.Value);
            pageData.add("ValidData", ValidData.Value);
            pageData.add("ChiefRelateUserName", ChiefRelateUserName.Value);
            pageData.add("MinorRelateUserName", MinorRelateUserName.Value);
        }

        //定时器方法（单线程多进程级发送）
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Send(int iBar,string MessageContent)
        {
            // Each call handles at most one recipient: iBar = n sends to row n-1 of the session
            // table, and iBar = 0 sends nothing. The parameter MessageContent hides the page field
            // of the same name, so the text always comes from the caller. Empty text is rejected
            // before the table is read.
            if (MessageContent.Trim().Equals(""))
                return "发送内容不能为空";
            if (HttpContext.Current.Session["Document_SendMobile_Table"] == null)
                return "没有手机需要发送";

            DataTable dt = HttpContext.Current.Session["Document_SendMobile_Table"] as DataTable;
            // With 3 rows, calls with iBar 1, 2 and 3 send to rows 0, 1 and 2. The call with iBar
            // 3 also fails the iBar < Count test, so the table is removed and any later call
            // returns the no-phones message.
            if(iBar > 0)
                new SystemSendMobile().SysSend(dt.Rows[iBar - 1]["MobilePhone"].ToString(), MessageContent);        //发送短信

            if(!(iBar < dt.Rows.Count))
                HttpContext.Current.Session.Remove("Document_SendMobile_Table");
            
            // "100" is returned whether or not a message went out on this call.
            return "100";
        }

        //获取关注人列表
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string FormatUserList(string UserID)
        {
            DataTable dt = new DataTable();
            // An empty ID string returns an object with empty UserID and UserName, so the client
            // always receives the same shape.
            if (!UserID.Equals(string.Empty))
            {
                // The incoming list is rebuilt by SafeIdList, so only integer tokens are placed in
                // the IN clause.
                dt = new SystemUsers().Query(" And A.UserID IN(" + SafeIdList(UserID) + ") \n");
            }
            else
            {
                return Microsoft.JScript.GlobalObject.escape("({UserID:\"\",UserName:\"\"})");
            }
            
            return Microsoft.JScript.GlobalObject.escape(FormatUser(dt));
        }

        private static string SafeIdList(string ids)
        {
            // Splits on commas, trims each part, keeps only the parts that parse as a long and
            // joins them again without spaces. For example, "12, x ,7" gives "12,7", and input
            // with no numeric part gives an empty string.
            StringBuilder sb = new StringBuilder();
            foreach (string part in ids.Split(','))
            {
                long id;
                if (long.TryParse(part.Trim(), out id))
                    sb.Append((sb.Length == 0 ? "" : ",") + id.ToString());
            }
            return sb.ToString();
        }

        private string FormatUser(DataTable dt)
        {
            StringBuilder SbUserID = new StringBuilder();
            StringBuilder SbUserName = new StringBuilder();

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // IDs and names are appended in the same row order, so position k in each list
                // refers to the same user. Double quotes are stripped from names so they cannot
                // end the quoted string. For example, rows (3,"N1") and (8,"N2") give
                // ({UserID:"3,8",UserName:"N1,N2"}).
                SbUserID.Append((i == 0 ? "" : ",") + dt.Rows[i]["UserID"].ToString());
                SbUserName.Append((i == 0 ? "" : ",") + dt.Rows[i]["UserName"].ToString().Replace("\"", ""));
            }
            return "({UserID:\"" + SbUserID.ToString() + "\",UserName:\"" + SbUserName.ToString() + "\"})";
        }

        //第一次保存文件后加载的文件列表
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string BandFile(string Condition)
        {
            // The Condition argument is always overwritten. With upload IDs in session it becomes
            // an IN filter on those IDs; otherwise the method returns an empty string without
            // querying.
            if (HttpContext.Current.Session["UploadFileID"] != null && !HttpContext.Current.Session["UploadFileID"].ToString().Equals(string.Empty))
            {
                Condition = " And ID IN(" + HttpContext.Current.Session["UploadFileID"].ToString() + ")";
            }
            else
            {
                return string.Empty;
            }

            return Microsoft.JScript.GlobalObject.escape(new SystemFile().GetUploadList(Condition));
        }

		#region Web 窗体设计器生成的代码

        /// <summary>
        /// 引发 Init 事件。
        /// </summary>
        /// <param name="e">包含事件数据的 System.EventArgs</param>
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

        /// <summary>
        /// Saves a draft. SendDoc(0) returns the new document ID on success and -10 or -100 on
        /// failure, so only a positive value counts as saved.
        /// </summary>
        protected void LinkSave1_Click(object sender, EventArgs e)
        {
            //暂存
            long DocID = SendDoc(0);

            if (DocID > 0)
            {
                // The alert runs as soon as the script is parsed, while back() waits for the
                // window load event.
                Response.Write("<script>alert(\"暂存成功！\");window.onload=function(){back();}</script>");
            }
            else
            {
                Response.Write("<script>alert(\"暂存失败！\");</script>");
            }
        }

        protected void LinkSave2_Click(object sender, EventArgs e)
        {
            //发送
            long DocID = SendDoc(1);

            if (DocID > 0)
            {
                // Only when SMS was ticked does the flow switch to the per-recipient sending loop
                // instead of the plain success alert.
                if (IsMessageSend != null && IsMessageSend.Checked)
                {
                    //获取数据集表名
                    DataTable dt = new RelateUser().getRelateUserMobile(DocID.ToString(), "Office_Document");
                    // The table must be in session before the page renders, because Send reads it
                    // from there on every AJAX call.
                    Session["Document_SendMobile_Table"] = dt;
                    // The recipient row count is passed to the client-side Message.Send after the
                    // page loads.
                    Response.Write("<script>" +
                        "window.addEventListener(\"load\",function(){" +
                            "setTimeout(Message.Send(" + dt.Rows.Count + "),100);" +
                        "});</script>");
                }
                else
                {
                    Response.Write("<script>alert(\"发送成功！\");window.onload=function(){window.location=window.location;back();}</script>");
                }
            }
            else
            {
                Response.Write("<script>alert(\"发送失败！\");</script>");
            }
        }

        /// <summary>
        /// 保存或发送文件
        /// </summary>
        /// <param name="Status">0－暂存，1－发送</param>
        /// <returns></returns>
        private long SendDoc(int Status)
        {
            // getData must run first, because every document field below is read back from
            // pageData.
            getData();
            #region 文件上传
            //上传文件(编号为公文编号 如果没有生成 则重新生成)
            //FileID
            long ID = new SystemFile().getFileId();
            long LstRt = new FileUoload().Uoload(ID);

            // Earlier uploads listed in Session["UploadFileID"] are re-tagged with the new ID.
            // This happens before the upload result is checked, so it is done even when the method
            // then returns -10.
            if (Session["UploadFileID"] != null && !Session["UploadFileID"].ToString().Equals(string.Empty))
            {
                new SystemFile().SetFileID(ID, " And ID IN(" + Session["UploadFileID"].ToString() + ") ");
            }

            // A negative upload result ends the method with -10, and no document record is
            // written.
            if (LstRt < 0)
                return -10;
            #endregion
            #region 发送至公文记录
            //Document
            Hashtable ht = new Hashtable();

            ht.Add("DocCode", pageData.getValue("DocCode"));
            ht.Add("Title", pageData.getValue("Title"));
            ht.Add("Content", FCKeditor1.Value);
            ht.Add("ClassID", pageData.getValue("ClassID"));
            ht.Add("FileID", ID);
            ht.Add("ChiefRelateUserName", pageData.getValue("ChiefRelateUserName"));
            ht.Add("MinorRelateUserName", pageData.getValue("MinorRelateUserName"));
            ht.Add("SendOrg", pageData.getValue("SendOrg"));
            // The send time comes from the web server clock, as yyyy-MM-dd HH:mm:ss text.
            ht.Add("SendDate", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            ht.Add("ValidData", pageData.getValue("ValidData"));
            ht.Add("Status", Status);

            // TimeMsg is added only when the box is checked, so an unchecked box leaves the key
            // absent rather than set to 0.
            if (IsTimeMsg.Checked)
                ht.Add("TimeMsg", 1);

            long lngDocID = 0;              //返回参数为发送成功时公文的ID
            // Chief and minor recipients are passed as separate user and department ID strings
            // taken from hidden fields. On success the new document's ID comes back through
            // lngDocID.
            ReturnCode rc = new AdministrationLib.Document.Document().Send(ht, hidCUserID.Value, hidCDepartmentID.Value, hidMUserID.Value, hidMDepartmentID.Value, out lngDocID);
            ht.Clear();
            #endregion

            // Any non-positive return code maps to -100, which keeps it distinct from the -10
            // upload failure and from valid positive IDs.
            if (rc.Code > 0)
            {
                return lngDocID;
            }
            else
            {
                return -100;
            }
        }
	}
}
