/*
 * Sends a workflow attachment to the browser, and holds a hook for removing business links when a
 * task is deleted; that hook does nothing. The download finds the file's ID in BPM_SysFiles by
 * task, store path and file name, then sends upload/BPM/<ID> under the application root.
 */
using System.Data;
using System.IO;
using System.Web;
using COSystemLib;
using COSystemLib.Base;

namespace NewSeeBPM
{
    /// <summary>
    /// 工作流附件的下载：附件登记在 BPM_SysFiles(任务号、存放目录、文件名)，文件为 upload/BPM/编号
    /// </summary>
    public class BPMUpDownFile
    {
        public static void DownFile(string taskID, string fileName, string storePath)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@TaskID", SqlDbType.Int, 0, taskID);
            // A null store path is matched as an empty string.
            p.addParameter("@StorePath", SqlDbType.NVarChar, 0, storePath ?? string.Empty);
            p.addParameter("@FileName", SqlDbType.NVarChar, 0, fileName);
            DataTable dt = BusinessBase.GetTable("Select ID From BPM_SysFiles Where TaskID=@TaskID And StorePath=@StorePath And FileName=@FileName", p);
            HttpResponse response = HttpContext.Current.Response;
            // A missing record and a record whose file is gone from disk both end in the same
            // not-found message.
            string path = dt.Rows.Count == 0 ? null : Path.Combine(HttpRuntime.AppDomainAppPath, "upload", "BPM", dt.Rows[0][0].ToString());
            if (path == null || !File.Exists(path))
            {
                response.Write("抱歉,文件不存在!文件名:" + HttpUtility.HtmlEncode(fileName));
                return;
            }
            response.Clear();
            response.ContentType = "application/octet-stream";
            // The name is URL-encoded as UTF-8 so that non-ASCII file names can go in the header.
            response.AddHeader("Content-Disposition", "attachment;filename=" + HttpUtility.UrlEncode(fileName, System.Text.Encoding.UTF8));
            response.WriteFile(path);
            // End stops the request after the file, so nothing else is written after the file
            // bytes.
            response.End();
        }
    }

    namespace BPMGlobal
    {
        /// <summary>
        /// 业务与工作流任务的关联
        /// </summary>
        public class Business2BPM
        {
            /// <summary>
            /// 删除任务时去掉其业务关联：本系统的业务单据没有登记到任务上，无可去掉
            /// </summary>
            public void DelBusiness(int taskID)
            {
            }
        }
    }
}
