/*
 * Shows one received document and handles its comments. On the first request it stores the numeric
 * ID from the query string in ViewState, loads the row, fills the `doc` holder, binds the
 * attachment list, adds a read-log entry and increments the hit count. On postbacks it only
 * rebinds the attachments from the fileID kept in ViewState. The AjaxPro methods list, fetch,
 * submit and delete comments filed under "Office_Document". Editing and deleting are allowed only
 * when the comment's CreateUserID matches the session UserID.
 */
using System;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data;
using System.Text;
using AjaxPro;
using AdministrationLib.Document;
using COSystemLib.Base;
using COSystemLib.Ado;
using Microsoft.JScript;

namespace WebRoot.OfficeManagement.RoutinelyManager.Document
{
    public class DocumentView : BasePage
    {
        protected HtmlForm Form1;
        protected HtmlInputButton btnSave;
        protected HtmlInputButton btnPrint;
        protected FredCK.FCKeditorV2.FCKeditor Content;

        /// <summary>
        /// A new DOC is made on every request, so its fields hold values only after setData or
        /// BindAffix has run during that request.
        /// </summary>
        protected DOC doc = new DOC();

        public class DOC
        {
            public string ID;
            public string DocCode;
            public string Title;
            public string ClassName;
            public string ChiefRelateUserName;
            public string MinorRelateUserName;
            public string SendOrg;
            public string SendUserName;
            public string SendDate;
            public string ValidData;
            public string Content;
            /// <summary>
            /// FileLink starts empty and stays so when the document has no FileID.
            /// </summary>
            public string FileLink = string.Empty;
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(DocumentView));
            if (!IsPostBack)
            {

                try
                {
                    if (Request.QueryString["ID"] != null)
                    {

                        // The query ID is converted to Int64 before it is stored, and setData
                        // later inserts it into the SQL condition. Any exception from here or from
                        // setData falls to the catch and shows a generic message.
                        this.ViewState["ID"] = PublicFuction.CNullToInt64(Request.QueryString["ID"]);

                        setData();

                    }
                }
                catch
                {
                    PublicFuction.PopMsg("出错了，请重新从正常途径进入操作！");
                }
            }
            else
            {
                // Postbacks skip setData, so the read log and hit count are not touched again;
                // only FileLink is rebuilt from ViewState.
                BindAffix();
            }




        }

        protected override void OnInit(System.EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
        }

        protected override void setData()
        {


            // This looks up the single ID through the current user's received-documents query. The
            // value was converted to a number in Page_Load before it was inserted here.
            DataTable tb = new AdministrationLib.Document.Document().queryMyReceive(" And A.ID IN(" + this.ViewState["ID"].ToString() + ")");
            // Exactly one row is required. With zero rows (or several), the page shows a message,
            // writes a script that closes the window and ends the response.
            if (tb.Rows.Count != 1)
            {
                PublicFuction.PopMsg("没有找到要查看的文件，文件可能被删除！");
                Response.Write("<script>window.close();</script>");
                Response.End();
                return;
            }
            DataRow DR = tb.Rows[0];
            doc.ID = DR["ID"].ToString();

            doc.DocCode = DR["DocCode"].ToString();
            doc.Title = DR["Title"].ToString();

            doc.ChiefRelateUserName = DR["ChiefRelateUserName"].ToString();
            doc.MinorRelateUserName = DR["MinorRelateUserName"].ToString();

            doc.SendOrg = DR["SendOrg"].ToString();
            doc.SendUserName = DR["SendUserName"].ToString();

            // Empty dates stay empty strings instead of being converted; SendDate keeps the time
            // of day, ValidData does not.
            doc.SendDate = DR["SendDate"].ToString().Equals("") ? "" : PublicFuction.CNullToDate(DR["SendDate"]).ToString("yyyy-MM-dd HH:mm");
            doc.ValidData = DR["ValidData"].ToString().Equals("") ? "" : PublicFuction.CNullToDate(DR["ValidData"]).ToString("yyyy-MM-dd");
            doc.Content = DR["Content"].ToString();


            // The FileID is kept in ViewState because postbacks do not reload the row; BindAffix
            // reads it back then.
            this.ViewState["fileID"] = DR["FileID"].ToString();
            BindAffix();

            //添加阅读记录
            new ReadLog().add("Office_Document", this.ViewState["ID"].ToString());
            // The read record and the hit count are updated on every fresh, non-postback view that
            // reaches this point.
            new AdministrationLib.Document.Document().Hits(PublicFuction.CNullToInt64(this.ViewState["ID"]));
        }

        /// <summary>
        /// 文件评论
        /// </summary>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string Comment(Int64 DocumentID, int F)
        {
            StringBuilder strXML = new StringBuilder();

            DataTable tb = new Comment().FindList("Office_Document", DocumentID);
            for (int i = 0; i < tb.Rows.Count; i++)
            {
                // Rows alternate their background: even indexes get #f0f0f0, odd ones #ffffff.
                string BG = i % 2 == 0 ? "#f0f0f0" : "#ffffff";
                strXML.Append("<div class=Comment style=\"background:" + BG + ";\">");
                // Decoding first and then encoding avoids double-encoding content that was stored
                // already encoded, while any raw markup is still shown as text.
                strXML.Append("<div class=M>" + Server.HtmlEncode(Server.HtmlDecode(tb.Rows[i]["Content"].ToString())) + "</div>");
                strXML.Append("<div class=C><span class=L>");


                // Edit and delete links appear only on the current user's own comments, and never
                // when F is 1. Session["UserID"] is read here without a null check.
                if (tb.Rows[i]["CreateUserID"].ToString().Equals(Session["UserID"].ToString()) && F != 1)
                {
                    strXML.Append("<a href=\"javascript:void(0);\" onclick=\"Comment.Edit(" + tb.Rows[i]["ID"].ToString() + ")\" >修改</a> <a href=\"javascript:void(0);\" onclick=\"Comment.Del(" + tb.Rows[i]["ID"].ToString() + ")\" >删除</a>");
                }



                // Each comment's footer shows the author's organisation and name and the creation
                // time to the minute.
                strXML.Append("</span><span Class=R><span Class=U>" + tb.Rows[i]["AncestorName"].ToString() + "  " + tb.Rows[i]["UserName"].ToString() + "</span> 于 <span class=D>" + PublicFuction.CNullToDate(tb.Rows[i]["CreateDate"]).ToString("yyyy-MM-dd HH:mm") + "</span></span></div>");
                strXML.Append("</div>");
            }
            return GlobalObject.escape(strXML.ToString());
        }

        /// <summary>
        ///  绑定附件
        /// </summary>
        private void BindAffix()
        {

            // This expects ViewState["fileID"] to have been set by setData on the first request;
            // if it was never set, the ToString call throws.
            string strFileID = this.ViewState["fileID"].ToString();
            if (strFileID != null && strFileID != "")
            {
                doc.FileLink = new SystemFile().GetDowloadList(PublicFuction.CNullToInt64(strFileID));
            }
        }

        /// <summary>
        /// 获取单条评论信息
        /// </summary>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetComment(Int64 ID)
        {
            DataTable tb = new Comment().Find(ID);
            if (tb.Rows.Count > 0)
            {
                // An unknown comment ID returns an escaped empty string instead of an error.
                return GlobalObject.escape(tb.Rows[0]["Content"].ToString());
            }
            else
                return GlobalObject.escape("");
        }

        private bool IsCommentOwner(Int64 ID)
        {
            DataTable tb = new Comment().Find(ID);
            // Ownership requires that the comment exists, that a session UserID is present, and
            // that its CreateUserID matches that UserID as a string.
            return tb.Rows.Count > 0 && Session["UserID"] != null && tb.Rows[0]["CreateUserID"].ToString().Equals(Session["UserID"].ToString());
        }

        /// <summary>
        /// 提交评论
        /// </summary>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string CommentSubmit(Int64 ID, Int64 DocumentID, string Content)
        {
            int i = 0;
            // An ID above 0 updates an existing comment, and only its owner may do so; otherwise a
            // new comment is added to DocumentID under "Office_Document".
            if (ID > 0)
            {
                if (!IsCommentOwner(ID))
                {
                    return "-100";//存贮失败
                }
                i = new Comment().Update(ID, Content);
            }
            else
            {
                i = new Comment().add("Office_Document", DocumentID, Content);
            }


            // Only a negative result from Update or add counts as failure; the client gets the
            // status strings "100" or "-100".
            if (i >= 0)
            {
                return "100";//存贮成功
            }
            else
            {
                return "-100";//存贮失败
            }
        }



        /// <summary>
        /// 删除评论
        /// </summary>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string CommentDel(Int64 ID)
        {
            int i = 0;
            // For an ID of 0 or below, nothing is deleted and `i` stays 0, so the method still
            // returns "100".
            if (ID > 0)
            {
                if (!IsCommentOwner(ID))
                {
                    return "-100";//删除失败
                }
                i = new Comment().Delete(ID);

            }


            if (i >= 0)
            {
                return "100";//删除成功
            }
            else
            {
                return "-100";//删除失败
            }
        }
    }
}
