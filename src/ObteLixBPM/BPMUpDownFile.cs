/*
 * Sends a stored workflow attachment to the browser as a download. It looks under the upload
 * server path first for a plain file, then for an encrypted .enf file with its .key. An encrypted
 * file is decrypted into a temp file, which is read and then deleted. When neither form exists, a
 * not-found message is written instead.
 */
using System.IO;
using System.Web;
using COSystemLib.Tools;

namespace ObteLixBPM
{
    /// <summary>
    /// 工作流附件的下载：文件在上传目录的 userPath 子目录中，加密存放时(.enf/.key)解密后输出
    /// </summary>
    public class BPMUpDownFile
    {
        /// <summary>
        /// 把文件 fileName 输出给浏览器；isRecord 为录音文件(wav)
        /// </summary>
        public static void DownloadFile(string fileName, string userPath, bool isRecord)
        {
            HttpResponse response = HttpContext.Current.Response;
            // Only the last segment of fileName and of userPath is kept: userPath "a/b/" with
            // fileName "x\\y.doc" gives ServerPath + "b\\y.doc".
            string name = Path.GetFileName(fileName.Replace('\\', '/'));
            string sub = Path.GetFileName((userPath ?? string.Empty).Replace('\\', '/').TrimEnd('/'));
            string path = FileUoload.ServerPath + (sub.Length > 0 ? sub + @"\" : string.Empty) + name;
            byte[] data;
            if (File.Exists(path))
                data = File.ReadAllBytes(path);
            else if (File.Exists(path + ".enf") && File.Exists(path + ".key"))
            {
                string plain = Path.GetTempFileName();
                new FileUoload().DecryptFile(path + ".enf", path + ".key", plain);
                data = File.ReadAllBytes(plain);
                File.Delete(plain);
            }
            else
            {
                response.Write("抱歉,文件不存在!文件名:" + HttpUtility.HtmlEncode(name));
                return;
            }
            response.Clear();
            response.ContentType = isRecord ? "audio/wav" : "application/octet-stream";
            response.AddHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(name, System.Text.Encoding.UTF8));
            response.BinaryWrite(data);
            // End stops anything else on the page from being written after the file bytes.
            response.End();
        }
    }
}
