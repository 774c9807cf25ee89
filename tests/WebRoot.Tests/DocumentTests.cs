/*
 * Drives the document pages through real logged-in sessions and checks the results in the returned
 * HTML or Ajax text and directly in the database. Compose posts a compose form, Received reads one
 * user's received grid, and Document finds the stored row by title. Each test therefore gives its
 * document a title from Site.Unique and looks it up with those helpers. One admin session acts as
 * sender, and separate sessions, each logged in before use, act as recipients.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>Documents: send with an attachment and read in the received list, drafts, department delivery,
    /// deleting from one's own list, reply and forward, comments.</summary>
    public class DocumentTests
    {
        /// <summary>
        /// Page names are appended straight to this path, so it keeps both slashes; the leading one
        /// is trimmed when matching menu links.
        /// </summary>
        const string Folder = "/OfficeManagement/RoutinelyManager/Document/";
        /// <summary>
        /// Type name passed to Site.Ajax for the received-list grid and its Del method.
        /// </summary>
        const string Receive = "WebRoot.OfficeManagement.RoutinelyManager.Document.ReceiveList";
        static readonly long Dept = 9301, OtherDept = 9302;

        /// <summary>
        /// Runs once before any test, so both departments exist for every test that places users or
        /// recipients in them.
        /// </summary>
        static DocumentTests()
        {
            Site.Department(Dept, "公文测试部");
            Site.Department(OtherDept, "公文其他部");
        }

        /// <summary>Posts a compose page (SendDocument, DocumentEdit, DocumentFw) with the fields; action 1 saves a draft, 2 sends.</summary>
        static string Compose(Site site, string page, int action, Dictionary<string, string> fields, string html = null)
        {
            // Defaults every post needs; __EVENTTARGET becomes LinkSave1 for action 1 or LinkSave2
            // for action 2, which picks the draft or send button on the posted page.
            var form = new Dictionary<string, string> { { "ClassID", "1" }, { "FCKeditor1", "<p>正文</p>" }, { "__EVENTTARGET", "LinkSave" + action } };
            // Caller fields are written after the defaults, so they can override ClassID or the
            // body as well as add the title and recipients.
            foreach (var f in fields)
                form[f.Key] = f.Value;
            // When html is given, the form is built from that earlier fetch instead of a fresh
            // GET; the attachment tests use this to post the page they loaded before uploading.
            return site.Submit(Folder + page, html ?? site.GetText(Folder + page), form);
        }

        static DataRow Document(string title)
        {
            // Rows[0] throws when no document has the title, which fails the calling test; if
            // several match, the first returned row is used.
            return Site.Query("select * from Office_Document where Title=@T", "@T", title).Rows[0];
        }

        static string Received(Site site, string title)
        {
            // The grid runs as the user logged into site, so it lists only that user's received
            // documents; the condition holds name∝value pairs each ended by §, here class 0 and
            // the title.
            return Microsoft.JScript.GlobalObject.unescape(site.Ajax(Receive, "Grid", new { PageSize = 20, CurrentPage = 1, Condition = "@ClassID∝0§@Title∝" + title + "§" }).ToString());
        }

        [Fact]
        public void SentDocumentArrivesUnreadWithItsAttachmentAndIsReadOnce()
        {
            long reader = Site.NewUser("docreader", Dept, true);
            string title = Site.Unique("年终通知");
            using (Site admin = new Site())
            using (Site site = new Site())
            {
                admin.Login("admin", "admin");
                Assert.Contains(Folder.TrimStart('/') + "SendIndex.aspx", admin.GetText("/MainUI/Main.aspx"));
                string page = admin.GetText(Folder + "SendDocument.aspx");
                // Upload answers 0 on success; the BandFile call below then lists the file as
                // pending for the document being composed.
                Assert.Equal("0", AttachmentTests.Upload(admin, "/SystemManager/system/UploadFile.aspx?FileID=0", "file0", "公文附件.txt", new byte[] { 7, 8, 9 }));
                Assert.Contains("公文附件.txt", Microsoft.JScript.GlobalObject.unescape(admin.Ajax("WebRoot.OfficeManagement.RoutinelyManager.Document.SendDocument", "BandFile", new { Condition = "" }).ToString()));
                // Sends to the reader picked in hidCUserID; FileNum 1 afterwards shows that the
                // pending upload was attached to this document.
                Assert.Contains("发送成功", Compose(admin, "SendDocument.aspx", 2, new Dictionary<string, string> { { "Title", title }, { "hidCUserID", reader.ToString() }, { "ChiefRelateUserName", "docreader" } }, page));
                Assert.Equal("1", Document(title)["FileNum"].ToString());

                site.Login("docreader", "admin");
                Assert.Contains(Folder.TrimStart('/') + "ReceiveIndex.aspx", site.GetText("/MainUI/Main.aspx"));
                string list = Received(site, title);
                // Before any view, the row shows as unread and its title link is bold.
                Assert.Contains("未阅读", list);
                Assert.Contains("<b><a href=\"javascript:doRead(", list);
                string id = Document(title)["ID"].ToString();
                string view = site.GetText(Folder + "DocumentView.aspx?ID=" + id);
                Assert.Contains("公文附件.txt", view);
                // A single view of DocumentView.aspx flips the status to read.
                Assert.Contains("已阅读", Received(site, title));
                // On a second view, the read log keeps one row for this document while Hits counts
                // both views, so it reads 2.
                site.GetText(Folder + "DocumentView.aspx?ID=" + id);
                Assert.Equal(1, Site.Query("select * from System_ReadLog where TableName='Office_Document' and CID=@C", "@C", id).Rows.Count);
                Assert.Equal("2", Document(title)["Hits"].ToString());

                // ID 0 submits a new comment, and 100 is the success answer; the sender's send
                // list then shows the comment count.
                Assert.Equal("100", site.Ajax("WebRoot.OfficeManagement.RoutinelyManager.Document.DocumentView", "CommentSubmit", new { ID = 0, DocumentID = long.Parse(id), Content = "已收到" }).ToString());
                Assert.Contains("评论(1)", Microsoft.JScript.GlobalObject.unescape(admin.Ajax("WebRoot.OfficeManagement.RoutinelyManager.Document.SendList", "Grid",
                    new { PageSize = 20, CurrentPage = 1, Condition = "A_Title_S_like_" + title + "§" }).ToString()));
            }
        }

        [Fact]
        public void DraftReachesNobodyUntilSentAndDepartmentsGetOnlyTheirUsers()
        {
            Site.NewUser("docinside", Dept, false);
            Site.NewUser("docoutside", OtherDept, false);
            string title = Site.Unique("部门公文");
            using (Site admin = new Site())
            using (Site inside = new Site())
            using (Site outside = new Site())
            {
                admin.Login("admin", "admin");
                inside.Login("docinside", "admin");
                outside.Login("docoutside", "admin");
                // Action 1 only saves a draft addressed to department Dept, so the inside user
                // must not see it yet.
                Assert.Contains("暂存成功", Compose(admin, "SendDocument.aspx", 1, new Dictionary<string, string> { { "Title", title }, { "hidCDepartmentID", Dept.ToString() } }));
                Assert.DoesNotContain(title, Received(inside, title));

                string id = Document(title)["ID"].ToString();
                // Sending from the edit page posts no extra fields, so the recipients come from
                // the saved draft; only Dept's user receives it.
                Assert.Contains("发送成功", Compose(admin, "DocumentEdit.aspx?ID=" + id, 2, new Dictionary<string, string>()));
                Assert.Contains(title, Received(inside, title));
                Assert.DoesNotContain(title, Received(outside, title));
                // Once a document is sent, its edit page offers to send it again.
                Assert.Contains("重新发送", admin.GetText(Folder + "DocumentEdit.aspx?ID=" + id));

                // Del answers 100 and removes the document from the recipient's own list only; the
                // sender's send list still finds it.
                Assert.Equal("100", inside.Ajax(Receive, "Del", new { CID = id }).ToString());
                Assert.DoesNotContain(title, Received(inside, title));
                Assert.Contains(title, Microsoft.JScript.GlobalObject.unescape(admin.Ajax("WebRoot.OfficeManagement.RoutinelyManager.Document.SendList", "Grid",
                    new { PageSize = 20, CurrentPage = 1, Condition = "A_Title_S_like_" + title + "§" }).ToString()));
            }
        }

        [Fact]
        public void ReplyGoesToTheSenderAndForwardCarriesCopiesOfTheAttachments()
        {
            long reader = Site.NewUser("docforward", Dept, false);
            string title = Site.Unique("带附件公文");
            using (Site admin = new Site())
            using (Site site = new Site())
            {
                admin.Login("admin", "admin");
                string page = admin.GetText(Folder + "SendDocument.aspx");
                AttachmentTests.Upload(admin, "/SystemManager/system/UploadFile.aspx?FileID=0", "file0", "原件附件.txt", new byte[] { 1 });
                // Upload and send are not asserted here, because the first test covers them.
                Compose(admin, "SendDocument.aspx", 2, new Dictionary<string, string> { { "Title", title }, { "hidCUserID", reader.ToString() } }, page);
                string id = Document(title)["ID"].ToString();

                site.Login("docforward", "admin");
                // The recipient forwards the document to themselves, and the new row is stored
                // under the original title with the 转发： prefix.
                Assert.Contains("发送成功", Compose(site, "DocumentFw.aspx?ID=" + id, 2, new Dictionary<string, string> { { "hidCUserID", reader.ToString() } }));
                DataRow forward = Document("转发：" + title);
                DataTable files = Site.Query("select * from System_File where FileID=@F", "@F", forward["FileID"].ToString());
                Assert.Equal("原件附件.txt", files.Rows[0]["FileName"]);
                // The forward's file keeps the name but not the URL of the original's file, so the
                // attachment was copied rather than shared.
                Assert.NotEqual(Site.Query("select URL from System_File where FileID=@F", "@F", Document(title)["FileID"].ToString()).Rows[0][0], files.Rows[0]["URL"]);

                // Action=Re posts no recipient, yet the reply reaches the admin who sent the
                // original, and it carries no file rows.
                Assert.Contains("发送成功", Compose(site, "DocumentFw.aspx?Action=Re&ID=" + id, 2, new Dictionary<string, string>()));
                DataRow reply = Document("回复：" + title);
                Assert.Equal("0", Site.Query("select count(*) from System_File where FileID=@F", "@F", reply["FileID"].ToString()).Rows[0][0].ToString());
                Assert.Contains("回复：" + title, Received(admin, "回复：" + title));
            }
        }
    }
}
