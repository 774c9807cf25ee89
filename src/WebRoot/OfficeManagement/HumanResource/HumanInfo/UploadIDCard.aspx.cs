/*
 * Shows an employee's ID-card image as a file attachment and saves ID-card fields through AjaxPro
 * calls. On the first request, Page_Load copies the userId query value into ViewState and calls
 * ImageShow. ImageShow finds that user. If an IDCardPic file name still points at a file under
 * upload/user, it registers that file as a SystemFile row, links it through IDCardFileID and
 * blanks IDCardPic. The chosen file id goes into the hidden FileID field. Client script then calls
 * BandFile to render the attachment table for that id, and calls Update to save fields. Both
 * methods use MenuID as their permission key.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Text;
using Microsoft.JScript;
using COSystemLib;
using COSystemLib.Ado;//引用Ado模型
using COSystemLib.Base;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    /// <summary>身份证样本</summary>
    public class UploadIDCard : BasePage
    {
        protected System.Web.UI.WebControls.Button btnSave;
        protected System.Web.UI.WebControls.Button btnDel;
        protected System.Web.UI.HtmlControls.HtmlTableCell TdShow;
        protected System.Web.UI.HtmlControls.HtmlForm myForm;
        protected System.Web.UI.HtmlControls.HtmlGenericControl Upload;
        protected System.Web.UI.HtmlControls.HtmlInputHidden FileID;
        protected System.Web.UI.HtmlControls.HtmlGenericControl picShow;

        /// <summary>
        /// Passed to Authorization by both Page_Load and Update, so one value governs both
        /// permission checks.
        /// </summary>
        public string MenuID = "10400510";
        protected void Page_Load(object sender, EventArgs e)
        {
            // Registering on every request, postbacks included, keeps Update and BandFile callable
            // from the page's script.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(UploadIDCard));
            if (!IsPostBack)
            {
                if (Request.QueryString["userId"] != null && Request.QueryString["userId"].ToString() != "")
                {
                    this.ViewState["userId"] = Request.QueryString["userId"].ToString();
                    ImageShow();
                }
                Authorization Modle = new Authorization(MenuID);
                if (!Modle.Modify)
                {
                }
            }
        }

        /// <summary>图片显示</summary>
        private void ImageShow()
        {
            // The id is wrapped in an IN list, and only the first returned row is used.
            DataTable dt = new SystemUsers().Query(" And A.UserID IN(" + PublicFuction.FormatIN(this.ViewState["userId"].ToString()) + ")");
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                // Both checks must pass: the name must be non-empty and the file must exist on
                // disk, or the stored IDCardFileID is used unchanged.
                if (dr["IDCardPic"].ToString().Length > 0 && File.Exists(Server.MapPath("~\\upload\\user\\" + dr["IDCardPic"].ToString())))
                {
                    // An IDCardFileID that converts to more than zero is reused; otherwise
                    // SystemFile supplies a new id, so the file row and the user link share one
                    // id.
                    long tempid = (PublicFuction.CNullToInt64(dt.Rows[0]["IDCardFileID"]) > 0 ? PublicFuction.CNullToInt64(dt.Rows[0]["IDCardFileID"]) : new SystemFile().getFileId());
                    Hashtable _insertTable = new Hashtable();
                    _insertTable.Add("FileID", tempid);
                    _insertTable.Add("FileName", dr["IDCardPic"].ToString());
                    // The URL is stored relative with backslashes; IsShow later prefixes IPATH and
                    // a leading backslash.
                    _insertTable.Add("URL", "upload\\user\\" + dr["IDCardPic"].ToString());
                    _insertTable.Add("DateTime", DateTime.Now.ToString());
                    _insertTable.Add("FileSize", "1");
                    new SystemFile().Add(_insertTable);

                    Hashtable _Table = new Hashtable();
                    _Table.Add("IDCardFileID", tempid);
                    // Blanking IDCardPic makes the next load take the else branch, so the file is
                    // registered only once per user.
                    _Table.Add("IDCardPic", "");
                    new SystemUsers().upInfo(_Table, PublicFuction.CNullToInt64(this.ViewState["userId"]).ToString());
                    FileID.Value = tempid.ToString();
                }
                else
                {
                    FileID.Value = PublicFuction.CNullToInt64(dt.Rows[0]["IDCardFileID"]).ToString();
                }
            }
            else
            {
                // With no matching user, FileID becomes "0", and BandFile then queries FileID=0.
                FileID.Value = "0";
            }
        }

        /// <summary>删除按钮事件</summary>
        private void btnDel_Click(object sender, EventArgs e)
        {
            // Acts only when PicName holds a value in ViewState; otherwise it reports that there
            // is nothing to delete.
            if (this.ViewState["PicName"] != null && this.ViewState["PicName"].ToString() != "")
            {
                try
                {
                    DataSource.Execute(" update system_users set IDCardPic = '' where userId = '" + PublicFuction.CNullToInt64(this.ViewState["userId"]) + "' ");
                    FileInfo aa = new FileInfo(Server.MapPath("../../../upload/user/" + this.ViewState["PicName"].ToString()));
                    aa.Delete();

                    Response.Write("<script language=javascript>alert('系统提示：删除操作成功!');</script>");

                    this.TdShow.Controls.Clear();
                    Label lab = new Label();
                    lab.Text = "没有图片！";
                    this.TdShow.Controls.Add(lab);
                    this.ViewState["PicName"] = "";
                }
                catch
                {
                    Response.Write("<script language=javascript>alert('系统提示：删除操作失败!');</script>");
                }
            }
            else
            {
                Response.Write("<script language=javascript>alert('系统提示：没有图片可删除!');</script>");
            }
        }

        /// <summary>身份证信息保存</summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Update(string SaveString, long UserID)
        {
            // Without Modify rights the caller gets an empty string and nothing is written; "100"
            // is returned only after upInfo runs.
            Authorization Modle = new Authorization(MenuID);
            if (!Modle.Modify)
                return string.Empty;
            // SaveString is turned into a field table by Str2HashTable and applied to the user
            // given by UserID.
            Hashtable _HashUser = PublicFunction.Str2HashTable(SaveString);
            new SystemUsers().upInfo(_HashUser, UserID.ToString());
            return "100";
        }

        /// <summary>身份证附件上传显示</summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string BandFile(long FileID)
        {
            // The query is filtered by the numeric FileID, so at most the rows for that file id
            // are listed.
            string strWhere = " And FileID=" + FileID + "";
            DataTable DTab = new SystemFile().Query(strWhere);
            if (DTab.Rows.Count < 1)
                return string.Empty;
            else
            {
                Authorization Modle = new Authorization(MenuID);
                StringBuilder strHtml = new StringBuilder();
                strHtml.Append("<table class=\"Grid\" cellspacing=\"1\" cellpadding=\"1\" border=\"0\">");
                strHtml.Append("<tr class=\"Head\">");
                strHtml.Append("<td width=70>操作</td>");
                strHtml.Append("<td class=\"ColC\">图片预览</td><td width=200>文件名称</td>");
                strHtml.Append("</tr>");
                for (int i = 0; i < DTab.Rows.Count; i++)
                {

                    // The download link and element id use the encrypted ID, while the delete call
                    // and the F-prefixed anchor id use the raw ID.
                    string ID = PublicFuction.Encrypt(DTab.Rows[i]["ID"].ToString());

                    strHtml.Append("<tr>");
                    // After _File.Del, the onclick calls BandFile() in script to redraw the table.
                    strHtml.Append("<td><a href=\"#\" id=F" + DTab.Rows[i]["ID"].ToString() + " onclick=\"_File.Del('" + DTab.Rows[i]["ID"].ToString() + "');BandFile();\">删除</a></td>");
                    strHtml.Append("<td class=\"ColC\">" + IsShow(DTab.Rows[i]) + "</td>");
                    strHtml.Append("<td><a href=\"#\" class=\"File\" oncontextmenu=\"return _File.Mousedown();\" onmouseover=\"_File.onmouseover()\" id=\"" + ID + "\" url=\"" + HttpUtility.HtmlEncode(DTab.Rows[i]["url"].ToString()) + "\" onclick=\"_File.Download('" + ID + "')\"><span style=\"background-image:url(" + IPATH + "/images/file/" + new SystemFile().GetFileType(DTab.Rows[i]["FileName"].ToString()) + ");\"></span>" + HttpUtility.HtmlEncode(DTab.Rows[i]["FileName"].ToString()) + "</a></td>");
                    strHtml.Append("</tr>");
                }
                strHtml.Append("</table>");

                // The HTML is passed through JScript escape, so the client must unescape it before
                // inserting it.
                return GlobalObject.escape(strHtml.ToString());
            }
        }

        /// <summary>图片预览</summary>
        private string IsShow(DataRow dr)
        {
            string Str = string.Empty;
            // Takes the text after the last dot. With no dot, LastIndexOf gives -1 and
            // Substring(0) returns the whole name, which falls to the default branch.
            int iPlace = dr["FileName"].ToString().LastIndexOf(".");
            string ext = dr["FileName"].ToString().Substring(iPlace + 1);
            switch (ext.ToUpper())
            {
                case "JPG":
                case "GIF":
                case "BMP":
                case "JPEG":
                case "PNG":
                    Str = "<span class=\"Pic\"><img src=\"" + HttpUtility.HtmlEncode(IPATH + (dr["URL"].ToString().Length > 0 && dr["URL"].ToString().Substring(0, 1).Equals("\\") ? dr["URL"].ToString() : "\\" + dr["URL"].ToString())) + "\"/></span>";
                    break;
                default:
                    Str = "<span>此文件不能直接预览</span>";
                    break;
            }
            return Str;
        }
    }
}
