/*
 * These tests drive the running site over HTTP through Site sessions, then check the System_File
 * row, the files on disk and a Lucene index directory next to them. Upload builds a multipart body
 * by hand and posts it the way a browser form would. File looks up the newest row for a file name.
 * The office tests post DBstep.iMsgServer2000 messages and decode the replies. Within a test the
 * calls depend on each other: each later check uses the row and paths from the upload before it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using COSystemLib.Base;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Store;
using Lucene.Net.Util;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>Attachments: upload (stored encrypted), download decrypted, delete with the full-text index entry,
    /// the hot-link guard and the office-document endpoint.</summary>
    public class AttachmentTests
    {
        /// <summary>
        /// The Random is seeded with n, so a given length always gives the same bytes (Bytes(5000)
        /// is identical on every call), and the content has no structure that storage could leave
        /// unchanged.
        /// </summary>
        static byte[] Bytes(int n)
        {
            byte[] b = new byte[n];
            new Random(n).NextBytes(b);
            return b;
        }

        /// <summary>Posts a file as the page's uploader does and returns the answer.</summary>
        public static string Upload(Site site, string path, string field, string fileName, byte[] data, Dictionary<string, string> form = null, params string[] emptyFiles)
        {
            // as a browser sends it: the file name in UTF-8, not RFC 2047 encoded
            var body = new MemoryStream();
            // Plain form fields go first, one UTF-8 part each, with no escaping of keys or values.
            foreach (var f in form ?? new Dictionary<string, string>())
            {
                byte[] part = System.Text.Encoding.UTF8.GetBytes("--b0undary\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\n\r\n" + f.Value + "\r\n");
                body.Write(part, 0, part.Length);
            }
            // Each name in emptyFiles becomes a file part with filename="" and an empty body, as a
            // browser sends an unfilled file input.
            foreach (string f in emptyFiles)
            {
                byte[] part = System.Text.Encoding.ASCII.GetBytes("--b0undary\r\nContent-Disposition: form-data; name=\"" + f + "\"; filename=\"\"\r\nContent-Type: application/octet-stream\r\n\r\n\r\n");
                body.Write(part, 0, part.Length);
            }
            // The real file part always comes last; its raw bytes are followed by the closing
            // "--b0undary--" delimiter.
            byte[] head = System.Text.Encoding.UTF8.GetBytes("--b0undary\r\nContent-Disposition: form-data; name=\"" + field + "\"; filename=\"" + fileName
                + "\"\r\nContent-Type: application/octet-stream\r\n\r\n"), tail = System.Text.Encoding.ASCII.GetBytes("\r\n--b0undary--\r\n");
            body.Write(head, 0, head.Length);
            body.Write(data, 0, data.Length);
            body.Write(tail, 0, tail.Length);
            var content = new ByteArrayContent(body.ToArray());
            // The boundary here must match the "--b0undary" delimiters written above, or the
            // server cannot split the parts.
            content.Headers.TryAddWithoutValidation("Content-Type", "multipart/form-data; boundary=b0undary");
            // Blocks on the request and returns the body text whatever the status code, so callers
            // assert on the page's own answer.
            return site.Client.PostAsync(Site.Url + path, content).Result.Content.ReadAsStringAsync().Result;
        }

        static DataRow File(string fileName)
        {
            // "order by ID desc" picks the newest row when a name repeats; Rows[0] throws when no
            // row matches, which fails the test at this point.
            return Site.Query("select * from System_File where FileName=@Name order by ID desc", "@Name", fileName).Rows[0];
        }

        [Fact]
        public void UploadedFileIsStoredEncryptedDownloadsIntactAndDeletesWithItsIndexEntry()
        {
            byte[] data = Bytes(5000);
            // The name has non-ASCII characters, which Upload sends as raw UTF-8 in the filename.
            string name = Site.Unique("附件") + ".bin";
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Equal("0", Upload(site, "/SystemManager/system/UploadFile.aspx?FileID=0", "file0", name, data));
                DataRow row = File(name);
                // The stored file's disk path is SavePath joined with URL; only path + ".enf" may
                // exist, and no plain copy.
                string path = row["SavePath"].ToString() + row["URL"].ToString();
                Assert.True(System.IO.File.Exists(path + ".enf") && !System.IO.File.Exists(path));
                // The first 5000 bytes of the .enf file must differ from the upload, so the data
                // is not stored as it was sent.
                Assert.NotEqual(data, System.IO.File.ReadAllBytes(path + ".enf").Take(data.Length).ToArray());

                // Downloads take the ID through PublicFuction.Encrypt; the answer must be the
                // original bytes, and no decrypted file may be left at path afterwards.
                var answer = site.Get("/SystemManager/system/downLoad.aspx?ID=" + PublicFuction.Encrypt(row["ID"].ToString()));
                Assert.Equal(data, answer.Content.ReadAsByteArrayAsync().Result);
                Assert.False(System.IO.File.Exists(path));

                // Adds an index entry by hand, keyed by the file's full path, so the delete below
                // has one to remove; StringField is not analyzed, so no analyzer is given.
                string key = new FileInfo(path).FullName;
                using (var dir = FSDirectory.Open(new DirectoryInfo(row["SavePath"] + "index")))
                using (var writer = new IndexWriter(dir, new IndexWriterConfig(LuceneVersion.LUCENE_48, null)))
                {
                    var doc = new Document();
                    doc.Add(new StringField("ID", key, Field.Store.YES));
                    writer.AddDocument(doc);
                    writer.Commit();
                }
                // The delete action takes the plain ID, unlike the download, and answers script
                // that calls _File.Reload.
                Assert.Contains("_File.Reload", site.GetText("/SystemManager/system/downLoad.aspx?Action=del&ID=" + row["ID"]));
                Assert.Equal(0, Site.Query("select * from System_File where ID=@ID", "@ID", row["ID"].ToString()).Rows.Count);
                // Deleting removes the row, the .enf file and any .key file together.
                Assert.False(System.IO.File.Exists(path + ".enf") || System.IO.File.Exists(path + ".key"));
                using (var dir = FSDirectory.Open(new DirectoryInfo(row["SavePath"] + "index")))
                using (var reader = DirectoryReader.Open(dir))
                    Assert.Equal(0, reader.DocFreq(new Term("ID", key)));
            }
        }

        [Fact]
        public void UploadedFilesAreServedOnlyToASessionOrThisSite()
        {
            string name = Site.Unique("图片") + ".gif";
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // The office uploader answers with script that calls parent.UploadSaved.
                Assert.Contains("parent.UploadSaved(", Upload(site, "/PublicInfo/OfficeManagement/ShowSelect/UploadFile.aspx?SavePath=office", "d_file", name, Bytes(100)));
                // URL is stored with backslashes; turning them into slashes gives the path the
                // site serves the file under.
                string url = "/" + File(name)["URL"].ToString().Replace('\\', '/');
                Assert.Equal(HttpStatusCode.OK, site.Get(url).StatusCode);
                using (Site stranger = new Site())
                {
                    var answer = stranger.Get(url);
                    Assert.Equal(HttpStatusCode.Redirect, answer.StatusCode);
                    Assert.EndsWith("/Default.aspx", answer.Headers.Location.ToString());
                    // The same request with a Referer on this site gets 200 without a session; the
                    // guard admits it by referrer alone.
                    var req = new HttpRequestMessage(HttpMethod.Get, Site.Url + url);
                    req.Headers.Referrer = new Uri(Site.Url + "/Default.aspx");
                    Assert.Equal(HttpStatusCode.OK, stranger.Client.SendAsync(req).Result.StatusCode);
                    // The download page still redirects a client with no session, even for a valid
                    // encrypted ID.
                    Assert.Equal(HttpStatusCode.Redirect, stranger.Get("/SystemManager/system/downLoad.aspx?ID=" + PublicFuction.Encrypt(File(name)["ID"].ToString())).StatusCode);
                }
            }
        }

        static DBstep.iMsgServer2000 Office(Site site, DBstep.iMsgServer2000 msg)
        {
            // Every message gets DBSTEP=DBSTEP before it is sent; MsgVariant() gives the bytes to
            // post, and MsgVariant(bytes) loads the reply into a new message.
            msg.SetMsgByName("DBSTEP", "DBSTEP");
            var answer = site.Client.PostAsync(Site.Url + "/OfficeManagement/SystemManager/system/FileUploadServer.aspx", new ByteArrayContent(msg.MsgVariant())).Result;
            var reply = new DBstep.iMsgServer2000();
            reply.MsgVariant(answer.Content.ReadAsByteArrayAsync().Result);
            return reply;
        }

        static DBstep.iMsgServer2000 Message(params string[] nameValues)
        {
            // Arguments alternate name, value; an odd count throws on nameValues[i + 1].
            var msg = new DBstep.iMsgServer2000();
            for (int i = 0; i < nameValues.Length; i += 2)
                msg.SetMsgByName(nameValues[i], nameValues[i + 1]);
            return msg;
        }

        [Fact]
        public void OfficeDocumentEndpointResumesAnUploadAndOpensTheSavedFile()
        {
            byte[] data = Bytes(3000);
            string name = Site.Unique("公文") + ".doc";
            string size = data.Length.ToString();
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // Before any block is saved, BEGIN answers FILEPOINT "-1".
                Assert.Equal("-1", Office(site, Message("OPTION", "WEBPUTFILE", "COMMAND", "BEGIN", "FILENAME", name, "FILESIZE", size)).GetMsgByName("FILEPOINT"));
                // Two 1500-byte blocks cover all 3000 bytes: block 0 is bytes 0–1499 and block 1
                // is 1500–2999, each passed to MsgFileLoad through a temp file.
                for (int block = 0; block < 2; block++)
                {
                    var msg = Message("OPTION", "WEBPUTFILE", "COMMAND", "SAVEFILE", "FILENAME", name, "FILESIZE", size, "INDEX", block.ToString());
                    string part = Path.GetTempFileName();
                    System.IO.File.WriteAllBytes(part, data.Skip(block * 1500).Take(1500).ToArray());
                    msg.MsgFileLoad(part);
                    Office(site, msg);
                    // Once block 0 is saved, a fresh BEGIN answers FILEPOINT "0" instead of "-1",
                    // so the upload can pick up from the saved block.
                    if (block == 0)
                        Assert.Equal("0", Office(site, Message("OPTION", "WEBPUTFILE", "COMMAND", "BEGIN", "FILENAME", name, "FILESIZE", size)).GetMsgByName("FILEPOINT"));
                }
                // Only after END does the test expect the System_File row and the encrypted .enf
                // file.
                Office(site, Message("OPTION", "WEBPUTFILE", "COMMAND", "END", "FILENAME", name, "FILESIZE", size));
                DataRow row = File(name);
                Assert.True(System.IO.File.Exists(row["SavePath"].ToString() + row["URL"] + ".enf"));

                // WEBGETFILE takes the encrypted row ID as FILENAME, and the reply carries the
                // decrypted file, which SaveFromStream writes out for comparison.
                var opened = Office(site, Message("OPTION", "WEBGETFILE", "FILENAME", PublicFuction.Encrypt(row["ID"].ToString())));
                Assert.Equal("打开成功！", opened.GetMsgByName("STATUS"));
                string back = Path.GetTempFileName();
                opened.SaveFromStream(back, 0);
                Assert.Equal(data, System.IO.File.ReadAllBytes(back));
                // An OPTION the endpoint does not handle answers a STATUS beginning "Option错误".
                Assert.StartsWith("Option错误", Office(site, Message("OPTION", "WHATEVER")).GetMsgByName("STATUS"));
            }
        }
    }
}
