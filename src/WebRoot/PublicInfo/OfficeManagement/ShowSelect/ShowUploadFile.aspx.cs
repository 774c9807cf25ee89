/*
 * Uploads or clears one picture for a record in a table the caller names. On the first request,
 * the ImageURL, strWhere, TableName and ColumnName query values are copied into view state,
 * because the save and delete handlers run on postback and read them only from there. Saving
 * stores the file under an upload folder, registers it through SystemFile and, when strWhere is
 * set, writes the new file id into the given column. Deleting writes 0 into that column. Each
 * handler then emits a script that updates the picture cell and swaps which button is visible.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;
using COSystemLib.Business;
using COSystemLib.Ado;
using System.IO;
using WyglClass.Tenement;


namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public class ShowUploadFile : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlInputFile uploadfile;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnsave;
        protected System.Web.UI.WebControls.PlaceHolder javaHolder;
        protected System.Web.UI.HtmlControls.HtmlInputButton btndelete;
        //文件URL
        protected string ImageURL = string.Empty;
        //查询条件
        protected string strWhere = string.Empty;
        //表名
        protected string TableName  = string.Empty;
        //列名
        protected string ColumnName = string.Empty;
        /// <summary>
        /// Set from the query string on the first request only. It is not kept in view state, so on
        /// postback it reads 0 again.
        /// </summary>
        protected string FileID = "0";

        //控件初始化,加载事件
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Registration runs on every request, postbacks included.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ShowUploadFile));
            if (!this.IsPostBack)
            {
                ImageURL = Request.QueryString["ImageURL"];
                this.ViewState["ImageURL"] = ImageURL;

                strWhere = Request.QueryString["strWhere"];
                this.ViewState["strWhere"] = strWhere;

                TableName = Request.QueryString["TableName"];
                this.ViewState["TableName"] = TableName;

                ColumnName = Request.QueryString["ColumnName"];
                this.ViewState["ColumnName"] = ColumnName;

                FileID = Request.QueryString["FileID"];
            }
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.btndelete.ServerClick += new System.EventHandler(this.btndelete_ServerClick);
            this.btnsave.ServerClick += new System.EventHandler(this.btnsave_ServerClick);
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion

        /// <summary>
        /// 保存方法
        /// </summary>
        private void btnsave_ServerClick(object sender, System.EventArgs e)
        {
            string uploadFileDir = string.Empty;
            // Files for the Wygl_Equip_Equip table go under upload/equip; every other table uses
            // upload/customer.
            if (this.ViewState["TableName"] != null && this.ViewState["TableName"].ToString().Equals("Wygl_Equip_Equip"))
            {
                uploadFileDir = "equip";
            }
            else
            {
                uploadFileDir = "customer";
            }

            try
            {
                // An empty upload shows a message and saves nothing.
                if (uploadfile.PostedFile.ContentLength > 0)
                {
                    //得到主键值
                    Int64 fileID = (new SystemFile()).getFileId();
                    // The extension and the stored original name are both lower-cased.
                    string extension = System.IO.Path.GetExtension(uploadfile.PostedFile.FileName).ToString().ToLower();
                    string fileName = System.IO.Path.GetFileName(uploadfile.PostedFile.FileName).ToString().ToLower();
                    // The stored name is a yyyyMMddHHmmss timestamp, then the file id, then the
                    // extension. For example, id 57 with .jpg gives the timestamp followed by
                    // 57.jpg.
                    string saveUri = System.DateTime.Now.ToString("yyyyMMddHHmmss") + fileID.ToString() + extension;
                    // The path is mapped three folders up from this page, into upload and the
                    // chosen subfolder.
                    uploadfile.PostedFile.SaveAs(Server.MapPath("..\\..\\..\\upload\\" + uploadFileDir + "\\" + saveUri));
                    //保存文件
                    (new SystemFile()).add(fileID.ToString(), fileName, "upload\\" + uploadFileDir + "\\" + saveUri);
                    //相应表更新图片字段
                    if (this.ViewState["strWhere"].ToString().Length > 0)
                    {
                        // Writes the new file id into ColumnName of the rows that strWhere matches
                        // in TableName.
                        new CustomerInfo().UpdateColumn(this.ViewState["TableName"].ToString(), this.ViewState["ColumnName"].ToString(), this.ViewState["strWhere"].ToString(), fileID.ToString());
                    }

                    PublicFuction.PopMsg(@"上传图片文件成功！");

                    // The script sets the page's FileID and ImageURL variables and shows the
                    // picture under IPATH. It then shows the delete button and hides save.
                    javaHolder.Controls.Add(new LiteralControl("<script language='javascript'>FileID='" + fileID.ToString() + "';ImageURL = 'upload/" + uploadFileDir + "/" + saveUri + "';tdfile.innerHTML = \"<img src='\"+IPATH+\"/\"+ImageURL+\"' width='180px' height='300px' border='0'>\";document.paramForm.btndelete.style.display = '';document.paramForm.btnsave.style.display = 'none';</script>"));


                }
                else
                {
                    PublicFuction.PopMsg(@"图片文件大小为零！");
                }

            }
            catch (Exception)
            {
                // Any exception in the save, register or update steps ends here with the same
                // message.
                PublicFuction.PopMsg(@"上传图片文件失败！");
            }

        }
        /// <summary>
        /// 删除方法
        /// </summary>
        private void btndelete_ServerClick(object sender, System.EventArgs e)
        {
            try
            {
                //相应表更新图片字段
                new CustomerInfo().UpdateColumn(this.ViewState["TableName"].ToString(), this.ViewState["ColumnName"].ToString(), this.ViewState["strWhere"].ToString(), "0");
                	PublicFuction.PopMsg(@"删除客户图片文件成功！");
                    // Resets the client variables, clears the picture cell and shows save again.
                    // Only the column is reset by this handler; the file on disk is left in place.
                    javaHolder.Controls.Add(new LiteralControl("<script language='javascript'>FileID='0';ImageURL = '';tdfile.innerHTML = '';document.paramForm.btndelete.style.display = 'none';document.paramForm.btnsave.style.display = '';</script>"));
             }
            catch (Exception)
            {
                PublicFuction.PopMsg(@"删除客户图片文件失败！");
            }

        }

    }
}
