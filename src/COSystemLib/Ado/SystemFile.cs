/*
 * Manages attachment records in System_File and the files on disk that belong to them. Records
 * share a FileID group number that comes from getFileId. A file sits at SavePath plus URL, and it
 * may have .enf and .key companions, which Copy and DeleteFiles handle together. Uploads resume
 * through System_FilePoint rows; SaveFile then registers the finished file without a group (FileID
 * 0) and keeps its record number in the session for later grouping through SetFileID. FileList
 * renders a group as HTML links for download and, when editing, for deletion.
 */
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 附件(System_File)：FileID 为附件组(一条业务记录的全部附件)，文件在 SavePath+URL(URL 相对网站根目录)，
    /// 加密存放时为其后加 .enf/.key 的两个文件
    /// </summary>
    public class SystemFile : BusinessBase
    {
        public SystemFile()
            : base("System_File", "ID", "FileID")
        {
        }

        /// <summary>
        /// 新的附件组编号
        /// </summary>
        public long getFileId()
        {
            // The Insert and SCOPE_IDENTITY run in one batch, so the identity of the new
            // System_FileID row becomes the group number.
            DataTable dt = GetTable("Insert Into System_FileID(CreateDate) Values(GetDate())\nSelect SCOPE_IDENTITY()", null);
            return PublicFuction.CNullToInt64(dt.Rows[0][0]);
        }

        /// <summary>
        /// 登记附件(url 相对网站根目录)，返回记录号
        /// </summary>
        public long add(string fileId, string fileName, string url)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@FileID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(fileId));
            p.addParameter("@FileName", SqlDbType.NVarChar, 200, fileName);
            p.addParameter("@URL", SqlDbType.NVarChar, 500, url);
            // The application root at the time of registration is stored with the row, and
            // PhysicalPath later adds URL to it.
            p.addParameter("@SavePath", SqlDbType.NVarChar, 500, HttpRuntime.AppDomainAppPath);
            p.addParameter("@CreateUserID", SqlDbType.BigInt, 0, SystemUsers.UserID);
            // Returns the new record number from SCOPE_IDENTITY in the same batch.
            DataTable dt = GetTable(@"Insert Into System_File(FileID,FileName,URL,SavePath,CreateUserID,CreateDate) Values(@FileID,@FileName,@URL,@SavePath,@CreateUserID,GetDate())
Select SCOPE_IDENTITY()", p);
            return PublicFuction.CNullToInt64(dt.Rows[0][0]);
        }

        /// <summary>
        /// 把条件(以 " And ..." 开头)选中的附件归入附件组
        /// </summary>
        public void SetFileID(long fileId, string condition)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@FileID", SqlDbType.BigInt, 0, fileId);
            Exec("Update System_File Set FileID=@FileID Where 1=1 " + condition, p);
        }

        /// <summary>
        /// 按条件(SQL 表达式，如 fileID=5)读取附件
        /// </summary>
        public ReturnCode find(string condition)
        {
            // Unlike Query, this condition follows "Where" directly, so it must be a complete
            // expression.
            return Fill("Select * From System_File Where " + condition + " Order By ID", null);
        }

        /// <summary>
        /// 按条件(以 " And ..." 开头)查询附件
        /// </summary>
        public DataTable Query(string condition)
        {
            return GetTable("Select * From System_File Where 1=1 " + condition + " Order By ID", null);
        }

        /// <summary>
        /// 一个附件(按记录号)
        /// </summary>
        public DataTable getFile(long id)
        {
            return GetTable("Select * From System_File Where ID=@ID", IdParam("@ID", id));
        }

        /// <summary>
        /// 附件组的附件，最新的在前
        /// </summary>
        public DataTable QueryFile(long fileId)
        {
            return GetTable("Select ID,FileID,FileName,URL From System_File Where FileID=@FileID Order By ID Desc", IdParam("@FileID", fileId));
        }

        /// <summary>
        /// 附件组的可编辑列表(下载、删除)
        /// </summary>
        public string GetEditList(long fileId)
        {
            // A group number of 0 or less returns an empty string without querying; the same holds
            // for GetDowloadList.
            return fileId > 0 ? FileList(QueryGroup(fileId), true) : string.Empty;
        }

        /// <summary>
        /// 附件组的下载列表
        /// </summary>
        public string GetDowloadList(long fileId)
        {
            return fileId > 0 ? FileList(QueryGroup(fileId), false) : string.Empty;
        }

        /// <summary>
        /// 按条件(以 " And ..." 开头)选中的附件的可编辑列表
        /// </summary>
        public string GetUploadList(string condition)
        {
            return FileList(Query(condition), true);
        }

        /// <summary>
        /// 复制附件(ids 为逗号分隔的记录号)及其文件到附件组 fileId
        /// </summary>
        public void Copy(string ids, long fileId)
        {
            foreach (long id in IdList(ids))
            {
                DataTable dt = getFile(id);
                if (dt.Rows.Count == 0)
                    continue;
                string url = dt.Rows[0]["URL"].ToString();
                // The copy goes into the same folder, with the target group number put in front of
                // the file name. For example, URL "upload\a.doc" and fileId 7 give
                // "upload\7_a.doc".
                string copy = Path.GetDirectoryName(url.Replace('\\', '/')).Replace('/', '\\') + @"\" + fileId + "_" + Path.GetFileName(url.Replace('\\', '/'));
                string from = PhysicalPath(dt.Rows[0]), to = HttpRuntime.AppDomainAppPath + copy;
                // The plain file and the .enf and .key variants are each copied only if they
                // exist, and an existing target is overwritten.
                foreach (string ext in new string[] { "", ".enf", ".key" })
                    if (File.Exists(from + ext))
                        File.Copy(from + ext, to + ext, true);
                // The copy is registered under the target group with the original display name.
                add(fileId.ToString(), dt.Rows[0]["FileName"].ToString(), copy);
            }
        }

        /// <summary>
        /// 删除附件组的全部附件及其文件
        /// </summary>
        public void Del(long fileId)
        {
            // Each Del overload only supplies a condition beginning with " And" and its
            // parameters; DeleteFiles does the work.
            DeleteFiles(" And FileID=@FileID", IdParam("@FileID", fileId));
        }

        /// <summary>
        /// 删除附件组中名为 fileName 的附件及其文件
        /// </summary>
        public void Del(string fileName, long fileId)
        {
            ParameterList p = IdParam("@FileID", fileId);
            p.addParameter("@FileName", SqlDbType.NVarChar, 200, fileName);
            DeleteFiles(" And FileID=@FileID And FileName=@FileName", p);
        }

        /// <summary>
        /// 删除一个附件(按记录号)及其文件
        /// </summary>
        public void del(long id)
        {
            DeleteFiles(" And ID=@ID", IdParam("@ID", id));
        }

        /// <summary>
        /// 只删除附件记录(按记录号)
        /// </summary>
        public int delete(long id)
        {
            // Removes only the row, and files on disk stay where they are.
            return DataSource.Execute("Delete From System_File Where ID=@ID", IdParam("@ID", id)).Code < 0 ? -1 : 100;
        }

        /// <summary>
        /// 断点续传：当前用户上传中的同名同大小文件已保存到的块号，没有为 -1
        /// </summary>
        public int GetFilePoint(string fileName, string fileSize)
        {
            DataTable dt = GetTable("Select FilePoint From System_FilePoint Where UserID=@UserID And FileName=@FileName And FileSize=@FileSize", PointParam(fileName, fileSize));
            // -1 means there is no saved point, so the upload starts from the beginning.
            return dt.Rows.Count > 0 ? PublicFuction.CNullToInt(dt.Rows[0][0]) : -1;
        }

        /// <summary>
        /// 断点续传：记下已保存到的块号
        /// </summary>
        public void SetFilePoint(int point, string fileName, string fileSize)
        {
            ParameterList p = PointParam(fileName, fileSize);
            p.addParameter("@FilePoint", SqlDbType.Int, 0, point);
            // Delete followed by Insert keeps at most one point per user, name and size.
            Exec(@"Delete From System_FilePoint Where UserID=@UserID And FileName=@FileName And FileSize=@FileSize
Insert Into System_FilePoint(UserID,FileName,FileSize,FilePoint) Values(@UserID,@FileName,@FileSize,@FilePoint)", p);
        }

        /// <summary>
        /// 断点续传完成：登记上传目录中的文件 serverName(暂不归组，记录号记入 Session["UploadFileID"])，清除续传记录
        /// </summary>
        public void SaveFile(string fileName, string serverName, string fileSize)
        {
            // The name is stripped of any client path: "C:\docs\a.txt" becomes "a.txt". The file
            // is registered under upload\ with group 0, while the resume row is still removed
            // using the full fileName it was saved with.
            KeepUpload(add("0", Path.GetFileName(fileName.Replace('\\', '/')), @"upload\" + serverName));
            Exec("Delete From System_FilePoint Where UserID=@UserID And FileName=@FileName And FileSize=@FileSize", PointParam(fileName, fileSize));
        }

        /// <summary>
        /// 暂不归组的附件：记录号记入 Session["UploadFileID"](逗号分隔)，保存业务时再归组
        /// </summary>
        internal static void KeepUpload(long id)
        {
            HttpContext context = HttpContext.Current;
            // Without a request or a session, the record number is not kept.
            if (context == null || context.Session == null)
                return;
            string ids = PublicFuction.CNullToStr(context.Session["UploadFileID"]);
            // Numbers are appended with commas; for example, "12" followed by 15 becomes "12,15".
            context.Session["UploadFileID"] = (ids.Length > 0 ? ids + "," : "") + id;
        }

        /// <summary>
        /// 附件的物理路径(加密存放时不含 .enf/.key)
        /// </summary>
        private static string PhysicalPath(DataRow dr)
        {
            return dr["SavePath"].ToString() + dr["URL"].ToString();
        }

        private DataTable QueryGroup(long fileId)
        {
            return GetTable("Select * From System_File Where FileID=@FileID Order By ID", IdParam("@FileID", fileId));
        }

        private void DeleteFiles(string condition, ParameterList p)
        {
            // Rows are read first to learn the file paths, then files are deleted, then the rows
            // are deleted with the same condition and parameters.
            DataTable dt = GetTable("Select * From System_File Where 1=1" + condition, p);
            foreach (DataRow dr in dt.Rows)
            {
                string path = PhysicalPath(dr);
                // An empty path or a missing variant is skipped, so partly removed attachments do
                // not stop the loop.
                foreach (string ext in new string[] { "", ".enf", ".key" })
                    if (path.Length > 0 && File.Exists(path + ext))
                        File.Delete(path + ext);
            }
            Exec("Delete From System_File Where 1=1" + condition, p);
        }

        /// <summary>
        /// 附件列表：点名称下载(_File.Download 加密的记录号)，可编辑时带删除(_File.Del 记录号)
        /// </summary>
        private static string FileList(DataTable dt, bool edit)
        {
            StringBuilder sb = new StringBuilder();
            foreach (DataRow dr in dt.Rows)
            {
                string id = dr["ID"].ToString();
                // The download link carries the encrypted record number, while the delete link
                // below uses the plain number. The file name is HTML-encoded before it is shown.
                sb.Append("<div class=\"File\"><a href=\"javascript:_File.Download('" + PublicFuction.Encrypt(id) + "')\">"
                    + HttpUtility.HtmlEncode(dr["FileName"].ToString()) + "</a>");
                if (edit)
                    sb.Append(" <a href=\"javascript:_File.Del(" + id + ")\">删除</a>");
                sb.Append("</div>");
            }
            return sb.ToString();
        }

        private static ParameterList IdParam(string name, long id)
        {
            ParameterList p = new ParameterList();
            p.addParameter(name, SqlDbType.BigInt, 0, id);
            return p;
        }

        private static ParameterList PointParam(string fileName, string fileSize)
        {
            ParameterList p = UserParam();
            p.addParameter("@FileName", SqlDbType.NVarChar, 200, fileName);
            p.addParameter("@FileSize", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(fileSize));
            return p;
        }

        /// <summary>
        /// 登记附件：键 FileID、FileName、URL(相对网站根目录)、DateTime、FileSize
        /// </summary>
        public void Add(System.Collections.Hashtable ht)
        {
            long id;
            Add(ht, out id);
        }

        public void Add(System.Collections.Hashtable ht, out long id)
        {
            // Only FileID, FileName and URL are read from ht; the new record number is returned
            // through id.
            id = add(PublicFuction.CNullToStr(ht["FileID"]), PublicFuction.CNullToStr(ht["FileName"]), PublicFuction.CNullToStr(ht["URL"]));
        }

        /// <summary>
        /// 文件类型图标(images/file/ 下)的文件名
        /// </summary>
        public string GetFileType(string fileName)
        {
            // A null name counts as empty. For example, "Report.PDF" gives "pdf.gif", and a name
            // without an extension gives "file.gif".
            string ext = Path.GetExtension(fileName ?? string.Empty).TrimStart('.').ToLower();
            return (ext.Length > 0 ? ext : "file") + ".gif";
        }
    }
}
