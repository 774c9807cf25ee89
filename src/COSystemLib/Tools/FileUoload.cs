/*
 * Saves every file posted with the current request into a folder below the site root, optionally
 * AES-encrypting it, and records each in System_File through SystemFile. Every stored file gets a
 * server-made name from a timestamp and index, so the client's name contributes only its extension
 * and is otherwise kept in the record. An encrypted file lives as a ciphertext plus a key file
 * beside it, and DecryptFile reverses EncryptFile using that pair. A failure stops the loop, is
 * logged and is reported through Error and a -1 result.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Web;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace COSystemLib.Tools
{
    /// <summary>
    /// 附件上传：把请求中的文件存入上传目录并登记到 System_File。
    /// 加密存放时文件存为 名称.enf(AES 密文) 与 名称.key(密钥与初始向量)，下载时再解密
    /// </summary>
    public class FileUoload
    {
        /// <summary>
        /// 加密存放的文件不超过此大小
        /// </summary>
        private const long MaxEncryptSize = 102400000;

        /// <summary>
        /// Relative to the application root and always ending in a backslash, because folder and
        /// record paths are built by plain concatenation.
        /// </summary>
        private string savePath = @"upload\";
        private bool encryptFlag = true;
        private string error = string.Empty;

        public FileUoload()
        {
        }

        /// <summary>
        /// savePath 为相对网站根目录的保存目录，如 upload\office\
        /// </summary>
        public FileUoload(string savePath)
        {
            SetSavePath = savePath;
        }

        /// <summary>
        /// 上传文件的物理目录(以目录分隔符结尾)
        /// </summary>
        public static string ServerPath
        {
            // Always the default upload folder, whatever SetSavePath chose.
            get { return HttpRuntime.AppDomainAppPath + @"upload\"; }
        }

        /// <summary>
        /// 是否加密存放(默认加密)
        /// </summary>
        public bool EncryptFlag
        {
            set { encryptFlag = value; }
        }

        /// <summary>
        /// 保存目录(相对网站根目录)
        /// </summary>
        public string SetSavePath
        {
            set
            {
                // Slashes are normalized and outer separators trimmed, so /upload/office/ becomes
                // upload\office\; an empty value or one containing .. is ignored and the previous
                // path stays.
                string path = (value ?? string.Empty).Replace('/', '\\').Trim('\\');
                if (path.Length > 0 && path.IndexOf("..", StringComparison.Ordinal) < 0)
                    savePath = path + @"\";
            }
        }

        /// <summary>
        /// 出错信息
        /// </summary>
        public string Error
        {
            get { return error; }
        }

        /// <summary>
        /// 保存请求中的全部文件到附件组 fileId；返回最后一个文件的记录号，没有文件为 0，出错为 -1。
        /// fileId 不大于 0 时文件暂不归组，其记录号记入 Session["UploadFileID"](逗号分隔)，保存业务时再归组
        /// </summary>
        public long Uoload(long fileId)
        {
            HttpContext context = HttpContext.Current;
            long lastId = 0;
            try
            {
                // Created on demand, including any missing parent folders.
                string folder = HttpRuntime.AppDomainAppPath + savePath;
                if (!Directory.Exists(folder))
                    Directory.CreateDirectory(folder);
                for (int i = 0; i < context.Request.Files.Count; i++)
                {
                    HttpPostedFile posted = context.Request.Files[i];
                    // Empty file inputs are skipped and do not change the result.
                    if (posted == null || posted.ContentLength == 0)
                        continue;
                    // Backslashes become slashes first so a full client-side path reduces to its
                    // last name part.
                    string fileName = Path.GetFileName(posted.FileName.Replace('\\', '/'));
                    // The index i keeps names distinct when several files of one request fall in
                    // the same millisecond.
                    string serverName = DateTime.Now.ToString("yyyyMMddHHmmssfff") + i + Path.GetExtension(fileName);
                    string dest = folder + serverName;
                    // Files of MaxEncryptSize bytes or more are stored in plain form even with
                    // encryption on; only the absence of a .key file marks them.
                    if (encryptFlag && posted.ContentLength < MaxEncryptSize)
                    {
                        // The upload goes to a .tmp file first because EncryptFile reads from a
                        // path; the temporary copy is removed afterwards.
                        string temp = dest + ".tmp";
                        posted.SaveAs(temp);
                        EncryptFile(temp, dest + ".enf", dest + ".key");
                        File.Delete(temp);
                    }
                    else
                    {
                        posted.SaveAs(dest);
                    }
                    // The record holds the save path and server name without .enf or .key, so
                    // readers of encrypted files must add those suffixes.
                    lastId = new SystemFile().add(fileId.ToString(), fileName, savePath + serverName);
                    if (fileId <= 0)
                        SystemFile.KeepUpload(lastId);
                }
            }
            catch (Exception ex)
            {
                // Files saved before the failure stay on disk and in System_File.
                error = ex.Message;
                new COSystemLib.Log.Logger().LogException("附件上传", ex);
                return -1;
            }
            return lastId;
        }

        /// <summary>
        /// 加密文件：密文写入 enf，随机密钥与初始向量写入 key
        /// </summary>
        public void EncryptFile(string source, string enf, string key)
        {
            // Aes.Create makes a fresh random key and IV, so each file needs its own key file.
            using (Aes aes = Aes.Create())
            {
                // Key file layout is key bytes then IV bytes, e.g. 32 + 16 = 48 bytes with the
                // default 256-bit key.
                byte[] keyAndIv = new byte[aes.Key.Length + aes.IV.Length];
                Buffer.BlockCopy(aes.Key, 0, keyAndIv, 0, aes.Key.Length);
                Buffer.BlockCopy(aes.IV, 0, keyAndIv, aes.Key.Length, aes.IV.Length);
                File.WriteAllBytes(key, keyAndIv);
                // The CryptoStream is disposed first, which writes the final padded block before
                // the output file closes.
                using (FileStream input = File.OpenRead(source))
                using (FileStream output = File.Create(enf))
                using (CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    input.CopyTo(crypto);
            }
        }

        /// <summary>
        /// 用 key 中的密钥解密 enf，明文写入 dest
        /// </summary>
        public void DecryptFile(string enf, string key, string dest)
        {
            byte[] keyAndIv = File.ReadAllBytes(key);
            using (Aes aes = Aes.Create())
            {
                // The key length is whatever remains after the IV, matching the layout EncryptFile
                // writes.
                byte[] keyBytes = new byte[keyAndIv.Length - aes.IV.Length];
                byte[] iv = new byte[aes.IV.Length];
                Buffer.BlockCopy(keyAndIv, 0, keyBytes, 0, keyBytes.Length);
                Buffer.BlockCopy(keyAndIv, keyBytes.Length, iv, 0, iv.Length);
                using (FileStream input = File.OpenRead(enf))
                using (CryptoStream crypto = new CryptoStream(input, aes.CreateDecryptor(keyBytes, iv), CryptoStreamMode.Read))
                using (FileStream output = File.Create(dest))
                    crypto.CopyTo(output);
            }
        }
    }
}
