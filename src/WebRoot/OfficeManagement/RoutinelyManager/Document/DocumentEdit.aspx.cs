/*
 * Edits an existing document record and either saves it as a draft or sends it. On the first
 * request Page_Load stores the query-string ID in ViewState and setData fills the form, the hidden
 * recipient fields and ViewState["fileID"] from the single matching row. On postback LinkSave1
 * (status 0) and LinkSave2 (status 1) both go through EditDoc. EditDoc reads the form through
 * getData and pageData, uploads new attachments into the record's existing file group and links
 * any IDs listed in Session["UploadFileID"]. It then calls Document.Edit with the stored ID. The
 * client-side result is reported by writing script into the response.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Tools;
using COSystemLib.Ado;
using AdministrationLib.Document;

namespace WebRoot.OfficeManagement.RoutinelyManager.Document
{
    public class DocumentEdit : BasePage
    {
        protected HtmlForm Form1;
        protected HtmlInputButton btnDoSave;
        protected HtmlInputButton btnSave;
        protected HtmlInputButton Button1;
        protected LinkButton LinkSave1;
        protected LinkButton LinkSave2;
        protected HtmlInputText DocCode;
        protected HtmlInputText Title;
        protected HtmlTextArea ChiefRelateUserName;
        protected HtmlInputHidden hidCUserID;
        protected HtmlInputHidden hidCUserName;
        protected HtmlInputHidden hidCDepartmentID;
        protected HtmlInputHidden hidCDepartmentName;
        protected HtmlTextArea MinorRelateUserName;
        protected HtmlInputHidden hidMUserID;
        protected HtmlInputHidden hidMUserName;
        protected HtmlInputHidden hidMDepartmentID;
        protected HtmlInputHidden hidMDepartmentName;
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
        protected FredCK.FCKeditorV2.FCKeditor FCKeditor1;

        /// <summary>
        /// 附件列表数组类
        /// </summary>
        private FileInfo[] fileInfos = new FileInfo[20];
        /// <summary>
        /// 上传附件文件的地址数组
        /// </summary>
        private string[] arrUploadFile = new string[20];
        /// <summary>
        /// 文件类型
        /// </summary>
        private string[] fileExt = new string[20];
        public string DID = string.Empty;
        /// <summary>
        /// Set on every request in Page_Load: empty when SMS sending is enabled, otherwise an
        /// inline display:none style attribute.
        /// </summary>
        protected string IsMessageStyle = string.Empty;

        /// <summary>
        /// 事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // The AjaxPro registrations run on every request, postbacks included, so the client
            // proxies for SendDocument and downLoad are always available.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(SendDocument));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.SystemManager.system.downLoad));
            if (!IsPostBack)
            {
                try
                {

                    // The form is only filled when an ID is given; the try/catch turns any load
                    // failure into a popup message instead of an error page.
                    if (Request.QueryString["ID"] != null)
                    {
                        // The ID is converted to Int64 before it is stored, so setData builds its
                        // filter from a number: a query of ?ID=42 gives " And A.ID IN(42)".
                        ViewState["ID"] = PublicFuction.CNullToInt64(Request.QueryString["ID"]);
                        this.setData();
                    }
                }
                catch { PublicFuction.PopMsg("出错了，请重新从正常途径进入操作！"); }
            }
            //判断短信是否启用
            DataTable dtPar = new SystemParamValue().queryParam(70208005);
            // SMS counts as enabled only when the parameter row exists and its ParamValue is
            // exactly "1"; a missing row hides the option.
            IsMessageStyle = (dtPar.Rows.Count > 0 && dtPar.Rows[0]["ParamValue"].ToString().Equals("1")) ? "" : " style=\"display:none;\"";
            // A control with Visible false is not rendered, so IsMessageSend.Checked stays false
            // on postback and LinkSave2 skips the SMS path.
            this.IsMessageSend.Visible = IsMessageStyle.Equals("") ? true : false;
        }

        /// <summary>
        /// 显示数据
        /// </summary>
        protected override void setData()
        {
            // Clears the list of uploaded file IDs so that IDs left in the session by an earlier
            // page are not attached to this record in EditDoc.
            System.Web.HttpContext.Current.Session["UploadFileID"] = null;
            DataTable dt = new AdministrationLib.Document.Document().query(" And A.ID IN(" + ViewState["ID"] + ")");

            // Zero rows or more than one row is treated as a bad parameter, and the form is left
            // empty.
            if (dt.Rows.Count != 1)
            {
                COSystemLib.Base.PublicFuction.PopMsg("传入的参数有误！");
            }
            else
            {
                DataRow dr = dt.Rows[0];

                // Fills the ClassID drop-down and preselects the record's current class; the
                // arguments are passed to BindData as they stand.
                new BindData("10052001", ClassID, 7, dr["ClassID"].ToString());

                this.DocCode.Value = dr["DocCode"].ToString();
                this.Title.Value = dr["Title"].ToString();
                this.ChiefRelateUserName.Value = dr["ChiefRelateUserName"].ToString();
                this.MinorRelateUserName.Value = dr["MinorRelateUserName"].ToString();
                this.SendOrg.Value = dr["SendOrg"].ToString();
                // An empty ValidData stays empty; any other value is reformatted as yyyy-MM-dd so
                // the date input carries no time part.
                this.ValidData.Value = dr["ValidData"].ToString().Equals("") ? "" : PublicFuction.CNullToDate(dr["ValidData"]).ToString("yyyy-MM-dd");
                this.FCKeditor1.Value = dr["Content"].ToString();

                this.ViewState["CRelaterID"] = dr["ChiefRelateUser"].ToString();
                this.ViewState["MRelaterID"] = dr["MinorRelateUser"].ToString();
                this.IsTimeMsg.Checked = dr["TimeMsg"].ToString().Equals("1") ? true : false;
                string name = string.Empty;

                // Both "" and "0" mean there is no chief recipient set. getRelateID is called once
                // with "1" for user IDs and once with "2" for department IDs. Because the shared
                // name variable is overwritten by each call, each Name field must be assigned
                // right after its own call.
                if (!dr["ChiefRelateUser"].ToString().Equals("") && !dr["ChiefRelateUser"].ToString().Equals("0"))
                {
                    this.hidCUserID.Value = new RelateUser().getRelateID(dr["ChiefRelateUser"].ToString(), "Office_Document_C", "1", out name);
                    this.hidCUserName.Value = name;
                    this.hidCDepartmentID.Value = new RelateUser().getRelateID(dr["ChiefRelateUser"].ToString(), "Office_Document_C", "2", out name);
                    this.hidCDepartmentName.Value = name;
                }
                // Same lookup for the copied recipients, against "Office_Document_M" instead of
                // "Office_Document_C".
                if (!dr["MinorRelateUser"].ToString().Equals("") && !dr["MinorRelateUser"].ToString().Equals("0")) 
                {
                    this.hidMUserID.Value = new RelateUser().getRelateID(dr["MinorRelateUser"].ToString(), "Office_Document_M", "1", out name);
                    this.hidMUserName.Value = name;
                    this.hidMDepartmentID.Value = new RelateUser().getRelateID(dr["MinorRelateUser"].ToString(), "Office_Document_M", "2", out name);
                    this.hidMDepartmentName.Value = name;
                }
                //显示附件列表
                this.ViewState["fileID"] = dr["FileID"].ToString();

                // A non-empty, non-zero Status means the document was already sent, so the draft
                // options are hidden and the send button is relabelled "resend".
                if (!dr["Status"].ToString().Equals("") && !dr["Status"].ToString().Equals("0"))
                {
                    btnDoSave.Visible = false;
                    LinkSave1.Visible = false;
                    btnSave.Value = "重新发送";
                }
            }
        }

        /// <summary>
        /// 绑定文件列表
        /// </summary>
        public string BindAffix
        {
            get
            {
                // Returns the editable attachment list produced by SystemFile for the group in
                // ViewState["fileID"].
                return new SystemFile().GetEditList(PublicFuction.CNullToInt64(ViewState["fileID"]));
            }
        }
        #region Web 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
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
        /// 获得数据
        /// 刷新Hash表；pageData
        /// </summary>
        protected override void getData()
        {
            // Copies the form values into pageData; EditDoc calls this first and reads the values
            // back with getValue.
            pageData.add("DocCode", DocCode.Value);
            pageData.add("Title", this.Title.Value);
            pageData.add("ClassID", this.ClassID.SelectedValue);
            pageData.add("SendOrg", this.SendOrg.Value);
            pageData.add("ValidData", this.ValidData.Value);
            pageData.add("ChiefRelateUserName", this.ChiefRelateUserName.Value);
            pageData.add("MinorRelateUserName", this.MinorRelateUserName.Value);

        }

        /// <summary>
        /// Status is 0 for a draft and 1 for a send. Returns the record ID on success, -10 when the
        /// upload reports a negative state, or Document.Edit's own non-positive code.
        /// </summary>
        private int EditDoc( int Status)
        {
            getData();            
            long diskID=PublicFuction.CNullToInt64(ViewState["fileID"]);//文件id
            // New files go into the record's existing group (diskID), so files already attached
            // stay in the same list.
            long state = new FileUoload().Uoload(diskID);
            if (Session["UploadFileID"] != null && !Session["UploadFileID"].ToString().Equals(string.Empty))
            {
                // ToIdList keeps only numeric parts, so "12, 7,x" becomes " And ID IN(12,7) "; the
                // linking happens before the upload state is checked.
                string uploadIds = ToIdList(Session["UploadFileID"].ToString());
                if (uploadIds.Length > 0)
                {
                    new SystemFile().SetFileID(diskID, " And ID IN(" + uploadIds + ") ");
                }
            }

            // Returning -10 separates an upload failure from an edit failure (rc.Code).
            if (state < 0) return -10;

            Hashtable ht = new Hashtable();
            ht.Add("DocCode", pageData.getValue("DocCode"));
            ht.Add("Title", pageData.getValue("Title"));
            // The body is taken directly from the editor rather than from pageData.
            ht.Add("Content", this.FCKeditor1.Value);
            ht.Add("ClassID", pageData.getValue("ClassID"));
            ht.Add("FileID", diskID);
            ht.Add("ChiefRelateUserName", pageData.getValue("ChiefRelateUserName"));
            ht.Add("MinorRelateUserName", pageData.getValue("MinorRelateUserName"));

            ht.Add("SendOrg", pageData.getValue("SendOrg"));
            // SendDate is reset to the current server time on every save, drafts included.
            ht.Add("SendDate", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            ht.Add("ValidData", pageData.getValue("ValidData"));
            ht.Add("Status", Status);
            // The TimeMsg key is added only when the box is checked; otherwise the key is absent
            // from the table.
            if (this.IsTimeMsg.Checked)
                ht.Add("TimeMsg", 1);
            // The hidden fields carry the recipient user and department ID lists chosen on the
            // client; the record to update is the ID kept in ViewState.
            ReturnCode rc = new AdministrationLib.Document.Document().Edit(ht, hidCUserID.Value, hidCDepartmentID.Value,
                hidMUserID.Value, hidMDepartmentID.Value, PublicFuction.CNullToInt64(ViewState["ID"]));
            ht.Clear();
            if (rc.Code > 0)
            {
                // On success the record's own ID is returned, so callers test ID > 0.
                return PublicFuction.CNullToInt(ViewState["ID"]);
            }
            else
            {
                return rc.Code;//发送失败
            }
        }

        /// <summary>
        /// 存草稿
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LinkSave1_Click(object sender, System.EventArgs e)
        {
            int ID = EditDoc( 0);
            if (ID > 0)
            {
                // Shows a confirmation, then reloads the page and calls the client back() once it
                // loads.
                Response.Write("<script>alert(\"暂存成功！\");window.onload=function(){window.location=window.location;back();};</script>");
            }
            else
            {
                Response.Write("<script>alert(\"暂存失败！\");</script>");
            }
        }

        protected void LinkSave2_Click(object sender, EventArgs e)
        {
            int ID = EditDoc( 1);
            if (ID > 0)
            {//发送成功
                if (this.IsMessageSend != null && this.IsMessageSend.Checked)
                {
                    // The recipients' mobile table is kept in
                    // Session["Document_SendMobile_Table"]; its row count is passed to the client
                    // Message.Send after the page loads.
                    DataTable dt = new RelateUser().getRelateUserMobile(ID.ToString(), "Office_Document");
                    Session["Document_SendMobile_Table"] = dt;
                    Response.Write("<script>window.addEventListener(\"load\",function(){setTimeout(Message.Send(" + dt.Rows.Count + "),100);});</script>");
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
        /// Splits on commas, trims each part, and keeps only parts that parse as long, written back
        /// in canonical form. For example, "3, 05,abc,,-1" becomes "3,5,-1", and empty input gives
        /// "".
        /// </summary>
        private static string ToIdList(string value)
        {
            System.Collections.Generic.List<string> ids = new System.Collections.Generic.List<string>();
            foreach (string part in value.Split(','))
            {
                long id;
                if (long.TryParse(part.Trim(), out id))
                {
                    ids.Add(id.ToString());
                }
            }
            return string.Join(",", ids.ToArray());
        }

        /// <summary>
        /// Holds an attachment's ID and URL; it is the element type of fileInfos.
        /// </summary>
        private class FileInfo
        {
            public string ID = "";
            public string URL = "";
        }
    }
}
