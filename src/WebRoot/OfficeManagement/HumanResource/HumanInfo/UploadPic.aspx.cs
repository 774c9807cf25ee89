/*
 * Uploads, shows and deletes an employee photo. On the first request, Page_Load stores userId in
 * ViewState, shows the current photo, and sets button visibility from the rights for key 10400510.
 * ImageShow reads EmployeePicPath and renders either the image or a "no picture" label. It records
 * the file name in ViewState PicName, which btnDel_Click requires. btnSave_Click writes the posted
 * file as userPic_<id><ext> under upload/user, stores that name and logs the change. btnDel_Click
 * clears the column, deletes the file and logs the deletion. Each handler ends by redrawing or
 * replacing the picture cell.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;

using COSystemLib;
using COSystemLib.Ado;//引用Ado模型
using COSystemLib.Base;


namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public class UploadPic : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlTableCell TdShow;
        protected System.Web.UI.HtmlControls.HtmlForm myForm;
        protected System.Web.UI.WebControls.Button btnSave;
        protected System.Web.UI.WebControls.Button btnDel;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.HtmlControls.HtmlInputFile fileImage;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected System.Web.UI.HtmlControls.HtmlTable PicShow;

        /// <summary>
        /// Shared by ImageShow: findByUser must run before fieldByName reads the loaded row.
        /// </summary>
        private SystemUsers su = new SystemUsers();
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (Request.QueryString["userId"] != null && Request.QueryString["userId"].ToString() != "")
                {
                    this.ViewState["userId"] = Request.QueryString["userId"].ToString();
                    ImageShow();
                }

                this.ViewState["Action"] = Request.QueryString["Action"] != null ? Request.QueryString["Action"].ToString() : "";

                Authorization Modle = new Authorization("10400510");
                // Save shows with Modify or Add rights; Delete also shows with Delete rights
                // alone.
                btnSave.Visible = Modle.Modify || Modle.Add;
                btnDel.Visible = Modle.Modify || Modle.Add || Modle.Delete;
            }
        }

        private void ImageShow()
        {
            // PicName is reset first, so a missing path or an exception leaves btnDel_Click with
            // nothing to delete.
            this.ViewState["PicName"] = "";
            try
            {
                su.findByUser(this.ViewState["userId"].ToString());
                string path = PublicFuction.CNullToStr(su.fieldByName("EmployeePicPath"));
                if (path != "" && path.Length >0)
                {
                    System.Web.UI.WebControls.Image imgInfo = new System.Web.UI.WebControls.Image();
                    // The URL is relative to this page, three levels up, matching the folder that
                    // btnSave_Click writes to.
                    imgInfo.ImageUrl = "..\\..\\..\\upload\\user\\" + path;//绑定Image控件
                    TdShow.Controls.Clear();
                    TdShow.Controls.Add(imgInfo);
                    btnDel.Enabled = true;
                    this.ViewState["PicName"] = path;
                }
                else
                {
                    Label lab = new Label();
                    lab.Text = "没有图片！";
                    TdShow.Controls.Add(lab);
                    btnDel.Enabled = false;
                }
            }
            catch
            {
                Response.Write("<script language=javascript>alert('系统提示：图片被意外删除!');</script>");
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
        }
        #endregion

        /// <summary>
        /// 保存图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnSave_Click(object sender, EventArgs e)
        {
            // Lower-casing lets "Photo.JPG" match ".jpg" in IsImageExtension; an extension-less
            // name yields "" and is rejected.
            string extName = System.IO.Path.GetExtension(fileImage.PostedFile.FileName).ToString().ToLower();	//得到文件扩展名
            // Example: userId 42 and ".png" give "userPic_42.png", so a new upload with the same
            // extension replaces that file.
            string picName = "userPic_" + PublicFuction.CNullToInt64(this.ViewState["userId"]).ToString();

            if (!IsImageExtension(extName))
            {
                Response.Write("<script language=javascript>alert('系统警告：上传雇员照片失败!');</script>");
                ImageShow();
                return;
            }

            try
            {
                // The file is written only when the upload has content; the column update below
                // runs either way.
                if (fileImage.PostedFile.ContentLength != 0)
                {
                    fileImage.PostedFile.SaveAs(Server.MapPath("..\\..\\..\\upload\\user\\" + picName + extName));
                }

                // Single quotes in the file name are doubled before it is placed in the SQL text.
                DataSource.Execute(" update system_users set EmployeePicPath = '" + (picName + extName).Replace("'", "''") + "' where userId = '" + PublicFuction.CNullToInt64(this.ViewState["userId"]) + "' ");

                SystemOperationLog _Model = new SystemOperationLog();
                _Model.add("UserID=[" + this.ViewState["userId"].ToString() + "]的照片被修改", null, "UserID", PublicFuction.CStrToInt64(PublicFuction.CNullToStr(this.ViewState["userId"].ToString())));

                Response.Write("<script language=javascript>alert('系统提示：上传雇员照片成功!');</script>");
            }
            catch
            {
                Response.Write("<script language=javascript>alert('系统警告：上传雇员照片失败!');</script>");
            }
            // Runs after both success and failure, so the cell and PicName reflect what the
            // database now holds.
            ImageShow();
        }

        /// <summary>
        /// Expects a lower-case extension with its leading dot, as produced by btnSave_Click.
        /// </summary>
        private static bool IsImageExtension(string ext)
        {
            switch (ext)
            {
                case ".jpg":
                case ".jpeg":
                case ".gif":
                case ".bmp":
                case ".png":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// 删除图片
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnDel_Click(object sender, EventArgs e)
        {
            // PicName is set by ImageShow on an earlier request, so delete works only after a
            // photo was shown.
            if (this.ViewState["PicName"] != null && this.ViewState["PicName"].ToString() != "")
            {
                try
                {
                    // The column is cleared before the file is deleted; if Delete throws, the
                    // column stays blank and the failure alert is shown.
                    DataSource.Execute(" update system_users set EmployeePicPath = '' where userId = '" + PublicFuction.CNullToInt64(this.ViewState["userId"]) + "' ");
                    FileInfo aa = new FileInfo(Server.MapPath("../../../upload/user/" + this.ViewState["PicName"].ToString()));
                    aa.Delete();

                    SystemOperationLog _Model = new SystemOperationLog();
                    _Model.add("UserID=[" + this.ViewState["userId"].ToString() + "]的照片被删除", null, "UserID", PublicFuction.CStrToInt64(PublicFuction.CNullToStr(this.ViewState["userId"].ToString())));

                    Response.Write("<script language=javascript>alert('系统提示：删除操作成功!');</script>");

                    // The cell is replaced and PicName is emptied, so a second click reports that
                    // there is nothing to delete.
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
    }
}
