/*
 * Lists, adds, edits and deletes comments on one document identified by CID. On first load the
 * query string sets the mode: ID with DEL deletes the comment if the session user wrote it, and ID
 * alone loads it into Content for editing. Every mode that does not delete then renders the
 * comment list into DataHolder. btnAdd_Click updates the comment held in ViewState["ID"] or adds a
 * new one, then transfers back to the list for the same CID. CID and ID carry over between
 * requests in view state.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;
using AdministrationLib.Document;
using System.Text;
using System.Data.SqlClient;

namespace WebRoot.OfficeManagement.RoutinelyManager.Document
{
    public partial class DocumentComment : WebRoot.BasePage
    {
        protected System.Web.UI.WebControls.TextBox txtAdvice;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfv;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected System.Web.UI.WebControls.Button btnAdd;
        protected System.Web.UI.WebControls.TextBox Content;
        protected System.Web.UI.WebControls.PlaceHolder DataHolder;
        //公文ID值
        protected string CID;
        /// <summary>
        /// Back-navigation script built from the URL query value, falling back to the document view
        /// for CID. It is URL-encoded into the edit and delete links.
        /// </summary>
        protected string URL = string.Empty;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // A missing CID becomes "0".
                this.ViewState["CID"] = (Request.QueryString["CID"] != null) ? Request.QueryString["CID"].ToString() : "0";
                CID = this.ViewState["CID"].ToString();
                //返回的URL
                URL = DocumentReadLog.BackScript(Request.QueryString["URL"], "window.location='DocumentView.aspx?ID=" + HttpUtility.JavaScriptStringEncode(CID) + "';");

                if (Request.QueryString["ID"] != null)
                {
                    if (Request.QueryString["DEL"] != null) //删除
                    {
                        // The ownership check searches only comments of this CID. An ID belonging
                        // to another document, or written by someone else, is not deleted.
                        if (IsOwnComment(PublicFuction.CNullToInt64(Request.QueryString["ID"])))
                        {
                            new Comment().Delete(PublicFuction.CNullToInt64(Request.QueryString["ID"]));
                            PublicFuction.PopMsg("删除成功！");
                        }
                        // Runs whether or not a delete happened. Server.Transfer ends this
                        // request, so BindData is not reached on the delete path.
                        Server.Transfer("DocumentComment.aspx?CID=" + this.ViewState["CID"].ToString());
                    }
                    else //查询
                    {
                        this.ViewState["ID"] = Request.QueryString["ID"].ToString();
                        // GetDate may replace the CID in view state with the comment's own CID,
                        // because edit links do not carry CID.
                        GetDate();
                    }
                }
                this.BindData();
            }
        }

        /// <summary>
        /// 查询
        /// </summary>
        private void GetDate()
        {
            Comment c = new Comment();
            DataTable dt = c.Find(PublicFuction.CNullToInt64(this.ViewState["ID"].ToString()));
            // If no comment matches, Content and the CID are left as they were.
            if (dt.Rows.Count > 0)
            {
                this.ViewState["CID"] = dt.Rows[0]["CID"].ToString();
                Content.Text = dt.Rows[0]["Content"].ToString();
            }
        }

        /// <summary>
        /// 判断评论是否为当前用户所发
        /// </summary>
        private bool IsOwnComment(long id)
        {
            // Example: with CID 5, an id that exists only under CID 7 never matches and returns
            // false.
            DataTable dt = new Comment().FindList("Office_Document", PublicFuction.CNullToInt64(this.ViewState["CID"]));
            foreach (DataRow r in dt.Rows)
            {
                // The creator is compared as a string against the session UserID.
                if (PublicFuction.CNullToInt64(r["ID"]) == id && r["CreateUserID"].ToString().Equals(getSession("UserID").ToString()))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 查询数据表
        /// </summary>
        private void BindData()
        {
            StringBuilder html = new StringBuilder();
            Comment c = new Comment();
            DataTable dt = c.FindList("Office_Document", PublicFuction.CNullToInt64(this.ViewState["CID"]));
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Backgrounds alternate: even rows #f0f0f0, odd rows #ffffff.
                string bordercolor = i % 2 == 0 ? "#f0f0f0" : "#ffffff";
                html.Append("<div class=M style=\"background:" + bordercolor + ";\">");
                // Decoding first keeps already-encoded text from being encoded twice. For example,
                // "&lt;b&gt;" becomes "<b>" and then "&lt;b&gt;" again.
                html.Append("<div class=M>" + Server.HtmlEncode(Server.HtmlDecode(dt.Rows[i]["Content"].ToString())) + "</div>");
                html.Append("<div class=D><span class=L>");
                // Edit and delete links appear only on the user's own comments. IsOwnComment
                // checks ownership again on the server.
                if (dt.Rows[i]["CreateUserID"].ToString().Equals(getSession("UserID").ToString()))//只有自己的评论才有修改或删除权限
                {
                    // The edit link carries no CID, and GetDate restores it. The delete link
                    // carries CID because deleting skips GetDate.
                    html.Append("<a href=\"?ID=" + dt.Rows[i]["ID"].ToString() + "&URL=" + HttpUtility.UrlEncode(URL) + "\" class=BTN>修改</a> <a href=\"?ID=" + dt.Rows[i]["ID"].ToString() + "&DEL=1&CID=" + this.ViewState["CID"].ToString() + "&URL=" + HttpUtility.UrlEncode(URL) + "\" class=BTN>删除</a>");
                }
                html.Append("</span><span Class=R><span Class=U>" + dt.Rows[i]["UserName"].ToString() + "</span>于<span class=D>" + PublicFuction.CNullToDate(dt.Rows[i]["CreateDate"]).ToString("yyyy-MM-dd HH:mm") + "</span></span></div>");
                html.Append("</div>");
            }
            DataHolder.Controls.Add(new LiteralControl(html.ToString()));
        }

        /// <summary>
        /// 新增
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            try
            {
                // ViewState["ID"] exists only when the page was opened in edit mode.
                if (this.ViewState["ID"] != null)
                {
                    // If the comment is not the user's own, the update is skipped without a
                    // message.
                    if (IsOwnComment(PublicFuction.CNullToInt64(this.ViewState["ID"])))
                    {
                        Comment c = new Comment();
                        c.Update(PublicFuction.CNullToInt64(this.ViewState["ID"]), Content.Text);
                        PublicFuction.PopMsg("更改成功！");
                    }
                }
                else
                {
                    Comment c = new Comment();
                    c.add("Office_Document", PublicFuction.CNullToInt64(this.ViewState["CID"]), Content.Text);
                    PublicFuction.PopMsg("新增成功！");
                }
            }
            catch (Exception eq)
            {
                // The exception message is shown to the user.
                PublicFuction.PopMsg("新增失败！原因：" + eq.Message);
            }
            finally
            {
                
                // The finally block always returns to the list for the current CID, whether the
                // save succeeded, failed or was skipped.
                Server.Transfer("DocumentComment.aspx?CID=" + this.ViewState["CID"].ToString());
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
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
