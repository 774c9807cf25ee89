// 附件上传
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using COSystemLib.Tools;

using COSystemLib.Base;

namespace WebRoot.SystemManager.system
{
    public partial class UploadFile : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // FileID is 0 when absent; otherwise it is converted with
                // PublicFuction.CNullToInt64.
                long fileID = Request["FileID"] != null ? PublicFuction.CNullToInt64(Request["FileID"]) : 0;
                COSystemLib.Tools.FileUoload fileUpLoad = new COSystemLib.Tools.FileUoload();
                // Encryption is off only when Encrypt is present and converts to 0; a missing or
                // any other value leaves it on.
                fileUpLoad.EncryptFlag = (Request["Encrypt"] != null && PublicFuction.CNullToInt(Request["Encrypt"]) == 0) ? false : true;
                // A non-empty Path replaces the uploader's save path.
                if (Request["Path"] != null && !string.IsNullOrEmpty(Request["Path"]))
                    fileUpLoad.SetSavePath = Request["Path"].ToString();
                fileUpLoad.Uoload(fileID);

                //向文件上传页返回文件ID
                Response.StatusCode = 200;
                // On success the body is just the file ID, while any exception gives status 500
                // with a fixed message.
                Response.Write(fileID.ToString());
            }
            catch
            {
                Response.StatusCode = 500;
                Response.Write("An error occured");
                Response.End();
            }
            finally
            {
                Response.End();
            }
        }
    }
}
