/*
 * Builds a reply to, or forward of, a received document as a new record. On the first request the
 * query-string ID and Action are stored in ViewState; Action "Re" means reply and anything else
 * means forward. setData then prefills the title, the quoted original text and, for a reply, the
 * original sender. For a forward, the original attachments are loaded into a FileInfo array kept
 * in Session["fileInfos"]. BindAffix rebuilds the attachment table from that array on every
 * request, and btnRemove blanks entries in it. SendDoc creates a new file group, uploads new
 * files, copies the remaining original attachments and creates the record through Document.Send.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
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
    [Serializable]
    public class DocumentFw : BasePage
    {
        protected HtmlForm Form1;
        protected HtmlInputButton btnDoSave;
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
        protected Panel affix;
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
        /// <summary>
        /// Empty when SMS sending is enabled, otherwise an inline display:none style attribute; it
        /// is recomputed on every request.
        /// </summary>
        protected string IsMessageStyle = string.Empty;

        /// <summary>
        /// 事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Registers SendDocument for AjaxPro on every request so its client proxy is always
            // emitted.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(SendDocument));
            if (!IsPostBack)
            {
                try
                {

                    if (Request.QueryString["ID"] != null)
                    {
                        // The ID is converted to Int64 before it is stored, so setData's filter is
                        // built from a number, for example " And A.ID IN(42)".
                        ViewState["ID"] = PublicFuction.CNullToInt64(Request.QueryString["ID"]);
                        // A missing Action becomes "", which is handled as a forward.
                        ViewState["Action"] = (Request.QueryString["Action"] != null ? Request.QueryString["Action"] : "");
                        // For a reply, ViewState["Style"] holds a display:none attribute; for a
                        // forward it is empty.
                        ViewState["Style"] = (ViewState["Action"].ToString().Equals("Re") ? " Style=\"display:none;\" " : "");
                        // The prefix chosen here is placed before the original title in setData.
                        ViewState["Title"] = (ViewState["Action"].ToString().Equals("Re") ? "回复" : "转发");
                        this.setData();
                    }
                }
                catch { PublicFuction.PopMsg("出错了，请重新从正常途径进入操作！"); }
            }
            // Runs on every request, postbacks included. The delete buttons are dynamic controls
            // and must exist with the same IDs before postback events fire, or btnRemove is never
            // raised.
            BindAffix();
            // Shows the SMS checkbox only when the parameter value equals "1".
            IsMessageStyle = new SystemParamValue().getParamValue("70208005", "1").Equals("1") ? "" : " style=\"display:none;\"";
            this.IsMessageSend.Visible = IsMessageStyle.Equals("") ? true : false;
        }

        /// <summary>
        /// 显示数据
        /// </summary>
        protected override void setData()
        {
            // Clears the uploaded-file IDs so files left in the session by an earlier page are not
            // attached to the new record.
            System.Web.HttpContext.Current.Session["UploadFileID"] = null;
            // Reads from the received-document query, which supplies SendUserName and CreateUserID
            // for the quote and the reply target.
            DataTable dt = new AdministrationLib.Document.Document().queryMyReceive(" And A.ID IN(" + ViewState["ID"] + ")");

            // Zero rows or more than one row is treated as a bad parameter, and the form stays
            // empty.
            if (dt.Rows.Count != 1)
            {
                COSystemLib.Base.PublicFuction.PopMsg("传入的参数有误！");
            }
            else
            {
                DataRow dr = dt.Rows[0];
                new BindData("10052001", ClassID, 7, dr["ClassID"].ToString());

                DocCode.Value = dr["DocCode"].ToString();
                // For example, replying to a document titled "X" gives "回复：X", and forwarding it
                // gives "转发：X".
                Title.Value = ViewState["Title"].ToString() + "：" + dr["Title"].ToString();
                // For a reply, the chief recipient is preset to the original creator. Only the
                // user ID is set, so hidCDepartmentID keeps its posted value.
                if (ViewState["Action"].ToString().Equals("Re"))
                {
                    this.hidCUserID.Value = dr["CreateUserID"].ToString();
                    ChiefRelateUserName.Value = dr["SendUserName"].ToString();
                }
                SendOrg.Value = dr["SendOrg"].ToString();
                ValidData.Value = dr["ValidData"].ToString().Equals("") ? "" : PublicFuction.CNullToDate(dr["ValidData"]).ToString("yyyy-MM-dd");                
                // The editor starts with a quoted header (sender, main recipients, copies, title)
                // followed by the original content, so the user writes above the quote.
                FCKeditor1.Value = "<br>------------原件------------\n<br><b>发件人：</b>"+dr["SendUserName"].ToString()
                    + "<br><b>主送：</b>" + dr["ChiefRelateUserName"].ToString()
                    + "<br><b>抄送：</b>" + dr["MinorRelateUserName"].ToString()
                    + "<br><b>标题：</b>" + dr["Title"].ToString()
                    + "<br><b>概要：</b><br>" + dr["Content"].ToString();
                //显示附件列表
                ViewState["fileID"] = dr["FileID"].ToString();
                // The timed-message box starts checked only when the parameter value equals "1".
                IsTimeMsg.Checked = new SystemParamValue().getParamValue("10052003", "1").Equals("1") ? true : false;
                // A forward carries the original attachments over; a reply sets the session list
                // to null, so BindAffix falls back to the empty field array and shows no
                // attachments.
                if (!ViewState["Action"].ToString().Equals("Re"))
                {
                    clearFileInfo();
                }
                else
                {
                    Session["fileInfos"] = null;
                }
            }
        }

        /// <summary>
        /// 清除附件信息 
        /// </summary>
        private void clearFileInfo()
        {
            // Loads the attachment rows of the original group into fileInfos. Row i goes into slot
            // i, and that slot index later becomes the delete button's ID.
            SystemFile fileAdo = new SystemFile();
            fileAdo.find("fileID=" + ViewState["fileID"].ToString());
            DataTable dt = fileAdo.Datatable;
            if (dt != null)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    fileInfos[i] = new FileInfo();
                    fileInfos[i].ID = dt.Rows[i]["ID"].ToString();
                    fileInfos[i].FileName = dt.Rows[i]["FileName"].ToString();
                    fileInfos[i].URL = dt.Rows[i]["url"].ToString();
                }
            }
            // The array is stored in Session even when no table came back, in which case it holds
            // only null slots.
            Session["fileInfos"] = fileInfos;
        }
        /// <summary>
        /// 绑定文件列表
        /// </summary>
        private void BindAffix()
        {
            // The panel is emptied first, so calling BindAffix again from btnRemove does not stack
            // a second table.
            affix.Controls.Clear();
            Table table = new Table();
            table.BorderWidth = 0;
            table.HorizontalAlign = HorizontalAlign.Left;
            affix.Controls.Add(table);

            // The session array takes priority; without it the field array, which is all null on a
            // new page instance, is used.
            fileInfos = Session["fileInfos"] != null ? (FileInfo[])Session["fileInfos"] : fileInfos;
            for (int i = 0; i < fileInfos.Length; i++)
            {
                // Null slots and slots blanked by btnRemove (ID "") are skipped, so removed files
                // disappear while the other slot indices stay unchanged.
                if (fileInfos[i] != null && fileInfos[i].ID != null && fileInfos[i].ID != "")
                {
                    HyperLink hyper = new HyperLink();
                    // The file ID is passed through PublicFuction.Encrypt before it goes into the
                    // client _File.Download call.
                    hyper.NavigateUrl = "javascript:_File.Download('" + PublicFuction.Encrypt(fileInfos[i].ID) + "')";
                    hyper.Text = fileInfos[i].FileName;
                    hyper.ForeColor = System.Drawing.Color.Blue;
                    // A delete button is added only while btnSave is visible; otherwise each row
                    // holds just the link.
                    if (btnSave.Visible)
                    {
                        Button del = new Button();
                        del.Text = "删除";
                        del.Click += new EventHandler(this.btnRemove);
                        // The button ID is the slot index, which btnRemove parses back; stable IDs
                        // across postbacks are also what route the click to its handler.
                        del.ID = i.ToString();
                        TableCell tc = new TableCell();
                        tc.Controls.Add(hyper);
                        TableCell tc1 = new TableCell();
                        tc1.Controls.Add(del);
                        TableRow tr = new TableRow();
                        tr.ID = "tr" + i.ToString();
                        tr.Controls.Add(tc);
                        tr.Controls.Add(tc1);
                        table.Rows.Add(tr);
                    }
                    else {
                        TableCell tc = new TableCell();
                        tc.Controls.Add(hyper);
                        TableRow tr = new TableRow();
                        tr.ID = "tr" + i.ToString();
                        tr.Controls.Add(tc);
                        table.Rows.Add(tr);
                    }
                }
            }
        }
        /// <summary>
        /// 点击删除按钮执行，删除附件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRemove(object sender, EventArgs e)
        {
            // Blanks the ID in the clicked slot, writes the array back to Session and rebuilds the
            // table. Any exception, such as a missing session array, is written to the console,
            // and the table is still rebuilt.
            Button del = (Button)sender;
            try
            {
                fileInfos = (FileInfo[])Session["fileInfos"];
                fileInfos[long.Parse(del.ID)].ID = "";
                Session["fileInfos"] = fileInfos;
            }
            catch (Exception eee)
            {
                Console.WriteLine(eee.ToString());
            }

            BindAffix();
            // After the reload, the client File.GetFile is called from the page's load event.
            Response.Write("<script>window.attachEvent(\"onload\",function(e){File.GetFile();});</script>");
        }

        /// <summary>
        /// 获得数据
        /// 刷新Hash表；pageData
        /// </summary>
        protected override void getData()
        {
            pageData.add("DocCode", DocCode.Value);
            pageData.add("Title", this.Title.Value);
            pageData.add("ClassID", this.ClassID.SelectedValue);
            pageData.add("SendOrg", this.SendOrg.Value);
            pageData.add("ValidData", this.ValidData.Value);
            pageData.add("ChiefRelateUserName", this.ChiefRelateUserName.Value);
            pageData.add("MinorRelateUserName", this.MinorRelateUserName.Value);
        }

        /// <summary>
        /// 存草稿
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void LinkSave1_Click(object sender, System.EventArgs e)
        {
            // Status 0 saves a draft; SendDoc returns the new record ID or a negative code.
            long docid = SendDoc( 0);
            if (docid > 0)
            {
                Response.Write("<script>alert(\"暂存成功！\");window.onload=function(){window.location=window.location;back();};</script>");
            }
            else
            {
                Response.Write("<script>alert(\"暂存失败！\");</script>");
            }
        }

        /// <summary>
        /// 复制关联附件
        /// </summary>
        /// <param name="FileID"></param>
        private void FileCopy(long FileID)
        {
            // Joins the IDs of the non-blank slots and copies those files into the new group. For
            // example, slots "5", "" and "9" give Copy("5,9", FileID). Nothing is copied when the
            // session array is null or every slot is blank.
            if (Session["fileInfos"] != null)
            {
                fileInfos = (FileInfo[])Session["fileInfos"];
                string id = string.Empty;
                for (int i = 0; i < fileInfos.Length; i++)
                {
                    if (fileInfos[i] != null && fileInfos[i].ID != null &&  !fileInfos[i].ID.Equals(""))
                    {
                        id = id + fileInfos[i].ID + ",";
                    }
                }
                if (!id.Equals(string.Empty))
                {
                    // Removes the trailing comma left by the loop.
                    id = id.Length > 0 ? id.Substring(0, id.Length - 1) : "";
                    new SystemFile().Copy(id, FileID);
                }
            }
        }

        /// <summary>
        /// Returns the new record ID on success, -10 when the upload state is negative, or -100
        /// when Document.Send fails. Every call starts a new file group, so the new record never
        /// shares the original's group.
        /// </summary>
        private long SendDoc(int Status)
        {
            getData();
            long diskID = new SystemFile().getFileId();
            long state = new FileUoload().Uoload(diskID);
            //保存文件
            FileCopy(diskID);
            if (Session["UploadFileID"] != null && !Session["UploadFileID"].ToString().Equals(string.Empty))
            {
                // ToIdList keeps only numeric parts, so "12, 7,x" becomes " And ID IN(12,7) ".
                string uploadIds = ToIdList(Session["UploadFileID"].ToString());
                if (uploadIds.Length > 0)
                {
                    new SystemFile().SetFileID(diskID, " And ID IN(" + uploadIds + ") ");
                }
            }

            if (state < 0) return -10;

            Hashtable ht = new Hashtable();
            ht.Add("DocCode", pageData.getValue("DocCode"));
            ht.Add("Title", pageData.getValue("Title"));
            // The body comes directly from the editor, quote included.
            ht.Add("Content", this.FCKeditor1.Value);
            ht.Add("ClassID", pageData.getValue("ClassID"));
            ht.Add("FileID", diskID);
            ht.Add("ChiefRelateUserName", pageData.getValue("ChiefRelateUserName"));
            ht.Add("MinorRelateUserName", pageData.getValue("MinorRelateUserName"));

            ht.Add("SendOrg", pageData.getValue("SendOrg"));
            // SendDate is the current server time at the moment of saving.
            ht.Add("SendDate", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            ht.Add("ValidData", pageData.getValue("ValidData"));
            ht.Add("Status", Status);
            // The TimeMsg key is added only when the box is checked.
            if (this.IsTimeMsg.Checked)
                ht.Add("TimeMsg", 1);
            long ID = 0;
            
            // Document.Send creates a new record and returns its ID through the out parameter; ID
            // stays 0 unless Send sets it.
            ReturnCode rc = new AdministrationLib.Document.Document().Send(ht, hidCUserID.Value, hidCDepartmentID.Value,
                hidMUserID.Value, hidMDepartmentID.Value, out ID);
            ht.Clear();
            if (rc.Code > 0)
            {
                return ID;
            }
            else
            {
                // Every failure code from Send is collapsed to -100.
                return -100;
            }
        }
        protected void LinkSave2_Click(object sender, EventArgs e)
        {
            // Status 1 sends the document; only a positive new ID counts as success.
            long ID = SendDoc( 1);
            if (ID > 0)
            {//发送成功
                if (this.IsMessageSend != null && this.IsMessageSend.Checked)
                {
                    // The mobile table is looked up by the new record's ID and kept in
                    // Session["Document_SendMobile_Table"] for the client Message.Send, which
                    // receives the row count.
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
        /// Keeps only comma-separated parts that parse as long; for example, "3, 05,abc" becomes
        /// "3,5", and input with no valid parts gives "".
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
        /// The FileInfo array is stored in Session, and session modes other than in-process require
        /// stored objects to be serializable.
        /// </summary>
        [Serializable]
        private class FileInfo
        {
            public string ID = "";
            public string FileName = "";
            public string URL = "";
        }
    }
}
