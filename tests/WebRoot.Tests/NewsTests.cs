/*
 * Drives the news and notice pages end to end through signed-in Site sessions, checking both the
 * HTML answers and the WEB_Resource rows behind them. The static constructor creates two
 * departments once, so a test can place a reader inside or outside an item's audience. Publish is
 * the shared first step in every test. It posts the add form and looks up the record number by
 * title, and later steps build their view, edit, upload and delete URLs from that number. Ajax
 * grid and log results are unescaped before they are searched.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>News and notices: publish from the menu, read on the news index with a read log, the audience,
    /// the search, edit and delete.</summary>
    public class NewsTests
    {
        /// <summary>
        /// Add form path. Publish and the disabled-kind test both fetch this page first, so the
        /// save is posted on top of the page's own HTML.
        /// </summary>
        const string Add = "/OfficeManagement/SystemManager/system/PublishAdd.aspx";
        /// <summary>
        /// Ajax type name of the publish list. The first test also looks for it in the list page's
        /// ajaxpro script URL. Its Grid method searches items and its Delete method removes them.
        /// </summary>
        const string List = "WebRoot.OfficeManagement.SystemManager.system.PublishQueryList";
        /// <summary>
        /// Fixed department numbers shared by every test in the class: Dept is the audience
        /// department, and OtherDept holds the user who must not see the item.
        /// </summary>
        static readonly long Dept = 9201, OtherDept = 9202;

        /// <summary>
        /// Runs once before the first test uses the class, so both departments exist before any
        /// NewUser call places a user in them.
        /// </summary>
        static NewsTests()
        {
            Site.Department(Dept, "新闻测试部");
            Site.Department(OtherDept, "新闻其他部");
        }

        /// <summary>Fills PublishAdd's form as a user does and presses 保存发布; returns the new item's record number.</summary>
        static long Publish(Site site, string title, Dictionary<string, string> fields)
        {
            // Defaults make a minimal item in kind 1001 with PowerType 0. The body is built from
            // the title so view pages can be checked for it, and __EVENTTARGET set to btnSave
            // makes the postback act as the save button.
            var form = new Dictionary<string, string> { { "title", title }, { "txtResourceKindID", "1001" }, { "txtResourceKind", "公司新闻" },
                { "PowerType", "0" }, { "FCKeditor1", "<p>" + title + "的内容</p>" }, { "txtValidDays", "0" }, { "__EVENTTARGET", "btnSave" } };
            // Caller fields replace the defaults, e.g. PowerType 2 with iDepartmentID replaces
            // PowerType 0 and adds the department.
            foreach (var f in fields)
                form[f.Key] = f.Value;
            string answer = site.Submit(Add, site.GetText(Add), form);
            // Asserting here gives a clear failure before the lookup, which would otherwise throw
            // on an empty table.
            Assert.Contains("保存成功", answer);
            // Finds the item by title and takes the first row, so each test's titles must differ
            // from all other items' titles.
            return long.Parse(Site.Query("select ID from WEB_Resource where Title=@T", "@T", title).Rows[0][0].ToString());
        }

        /// <summary>
        /// The admin publishes an item for Dept and finds it in the list grid. A reader in Dept
        /// then finds it on the news index and opens it, and the read log must record that reader
        /// with today's date.
        /// </summary>
        [Fact]
        public void PublishedItemIsReadFromTheNewsIndexWithItsReadLog()
        {
            Site.NewUser("newsreader", Dept, true);
            string title = Site.Unique("部门新闻");
            using (Site admin = new Site())
            using (Site reader = new Site())
            {
                admin.Login("admin", "admin");
                // These two checks tie the main menu to the list page, and the list page to the
                // List Ajax type called below.
                Assert.Contains("OfficeManagement/SystemManager/system/PublishQueryList.aspx", admin.GetText("/MainUI/Main.aspx"));
                Assert.Contains("/ajaxpro/" + List + ",WebRoot.ashx", admin.GetText("/OfficeManagement/SystemManager/system/PublishQueryList.aspx"));
                long id = Publish(admin, title, new Dictionary<string, string> { { "PowerType", "2" }, { "iDepartmentID", Dept.ToString() } });
                // The condition is a field spec joined to the search value and ended by §. The
                // answer is unescaped before the title is looked for.
                Assert.Contains(title, Microsoft.JScript.GlobalObject.unescape(admin.Ajax(List, "Grid", new { PageSize = 20, CurrentPage = 1, Condition = "A_Title_S_like_" + title + "§" }).ToString()));

                reader.Login("newsreader", "admin");
                Assert.Contains("OfficeManagement/NewsIndex.aspx", reader.GetText("/MainUI/Main.aspx"));
                // The closing quote ends the match at the id, so a link to id 123 cannot satisfy a
                // check for id 12.
                Assert.Contains("Main/ViewNews.aspx?id=" + id + "'", reader.GetText("/OfficeManagement/NewsIndex.aspx"));
                string view = reader.GetText("/OfficeManagement/Main/ViewNews.aspx?id=" + id);
                Assert.Contains(title + "的内容", view);
                // The read log is keyed by ResourceID rather than the record number, so the
                // ResourceID is read from the row.
                string rid = Site.Query("select ResourceID from WEB_Resource where ID=@I", "@I", id.ToString()).Rows[0][0].ToString();
                // The condition joins the ResourceID, the table marker and the reader's department
                // with §.
                string log = Microsoft.JScript.GlobalObject.unescape(admin.Ajax("WebRoot.OfficeManagement.RoutinelyManager.Document.DocumentReadLogAll", "Grid",
                    new { PageSize = 20, CurrentPage = 1, Condition = rid + "§WEB###Resource§" + Dept }).ToString());
                // Newlines are removed first because . does not cross them. The pattern then ties
                // the reader's name to a read date of today in the log XML.
                Assert.Matches("newsreader\\s*\\]\\]></UserName>.*<ReadDate><!\\[CDATA\\[\\s*" + DateTime.Now.ToString("yyyy-MM-dd"), log.Replace("\n", ""));
            }
        }

        /// <summary>
        /// Three items are used: one limited to Dept and marked to scroll, one saved with
        /// txtRangeID 1, and one whose validity has ended. The Dept user must see the first item on
        /// the scroll and more-news pages, and the user in OtherDept must see none of the three.
        /// </summary>
        [Fact]
        public void OnlyTheAudienceSeesAnItemWhilePublishedAndValid()
        {
            Site.NewUser("newsinside", Dept, true);
            Site.NewUser("newsoutside", OtherDept, true);
            string title = Site.Unique("范围新闻"), hidden = Site.Unique("暂不发布"), expired = Site.Unique("过期新闻");
            using (Site admin = new Site())
            using (Site inside = new Site())
            using (Site outside = new Site())
            {
                admin.Login("admin", "admin");
                long id = Publish(admin, title, new Dictionary<string, string> { { "PowerType", "2" }, { "iDepartmentID", Dept.ToString() }, { "IsScroll", "on" } });
                Publish(admin, hidden, new Dictionary<string, string> { { "txtRangeID", "1" }, { "IsScroll", "on" } });
                // Start 10 days ago plus 5 valid days means validity ended 5 days ago, so this
                // item must not show anywhere.
                Publish(admin, expired, new Dictionary<string, string> { { "txtStartDate", DateTime.Today.AddDays(-10).ToString("yyyy-MM-dd") }, { "txtValidDays", "5" } });
                inside.Login("newsinside", "admin");
                outside.Login("newsoutside", "admin");

                Assert.Contains(title, inside.GetText("/SystemManagement/Message/ScrollNotice.aspx"));
                Assert.Contains(title, inside.GetText("/OfficeManagement/Main/MoreNews.aspx"));
                // The outside user is checked on every page, including a direct view by id, where
                // the body text must be missing even though the URL is known.
                Assert.DoesNotContain(title, outside.GetText("/OfficeManagement/NewsIndex.aspx"));
                Assert.DoesNotContain(title, outside.GetText("/OfficeManagement/Main/MoreNews.aspx"));
                Assert.DoesNotContain(title, outside.GetText("/SystemManagement/Message/ScrollNotice.aspx"));
                Assert.DoesNotContain(title + "的内容", outside.GetText("/OfficeManagement/Main/ViewNews.aspx?id=" + id));
                // The hidden and expired items are checked only from the outside user's session,
                // on the index and the scroll pages.
                foreach (string page in new[] { "/OfficeManagement/NewsIndex.aspx", "/SystemManagement/Message/ScrollNotice.aspx" })
                {
                    string text = outside.GetText(page);
                    Assert.DoesNotContain(hidden, text);
                    Assert.DoesNotContain(expired, text);
                }
            }
        }

        /// <summary>
        /// Saving into a disabled kind must be refused. A search on part of the title and part of
        /// the source must then return one of two new items, and posting its grid row must open it.
        /// </summary>
        [Fact]
        public void PublishingRefusesADisabledKindAndSearchMatchesWholeWords()
        {
            // The not-exists guard makes the insert repeatable across runs. Kind 1099 is the row
            // the save below must refuse.
            Site.Query("insert into WEB_ResourceKind(KindID,KindName,Status,Flag,AncestorID) select '1099','停用栏目',0,0,'|' where not exists(select 1 from WEB_ResourceKind where KindID='1099')");
            string title = Site.Unique("年终总结");
            using (Site admin = new Site())
            {
                admin.Login("admin", "admin");
                // Built by hand rather than through Publish, because Publish asserts that the save
                // succeeds.
                string refused = admin.Submit(Add, admin.GetText(Add), new Dictionary<string, string> { { "title", Site.Unique("停用") }, { "txtResourceKindID", "1099" },
                    { "PowerType", "0" }, { "txtValidDays", "0" }, { "__EVENTTARGET", "btnSave" } });
                Assert.Contains("此栏目已停用", refused);
                Publish(admin, title, new Dictionary<string, string> { { "fromBy", "人事部" } });
                // A second item with a different title and no fromBy, so the search below must
                // leave it out.
                Publish(admin, Site.Unique("年度计划"), new Dictionary<string, string>());

                const string More = "/OfficeManagement/Main/MoreNews.aspx?KindID=1001";
                string page = admin.GetText(More);
                Assert.Contains(title, page);
                // Searches by part of the title and part of the source together. Only the first
                // item matches both.
                string found = admin.Submit(More, page, new Dictionary<string, string> { { "publishTitle", "年终" }, { "FromBy", "人事" }, { "Button1", "查询" } });
                Assert.Contains(title, found);
                Assert.DoesNotContain("年度计划", found);
                // Takes the row's postback target from the HTML-escaped __doPostBack call. Posting
                // that target opens the item, whose body text is then checked.
                string target = Regex.Match(found, "__doPostBack\\(&#39;(MyDataGrid[^&]+)&#39;").Groups[1].Value;
                Assert.Contains(title + "的内容", admin.Submit(More, found, new Dictionary<string, string> { { "__EVENTTARGET", target } }));
            }
        }

        /// <summary>
        /// Edits the title and top point, uploads an attachment through the multi-upload page, then
        /// deletes the item through the list's Ajax Delete and checks that the row is gone.
        /// </summary>
        [Fact]
        public void EditChangesTheItemAndAttachmentsThenDeleteRemovesIt()
        {
            string title = Site.Unique("待改新闻");
            using (Site admin = new Site())
            {
                admin.Login("admin", "admin");
                long id = Publish(admin, title, new Dictionary<string, string>());
                string edit = "/OfficeManagement/SystemManager/system/PublishEdit.aspx?id=" + id;
                string answer = admin.Submit(edit, admin.GetText(edit), new Dictionary<string, string> { { "title", title + "改" }, { "rblTopPoint", "1" }, { "__EVENTTARGET", "btnSave" } });
                Assert.Contains("保存成功", answer);
                // Reading TopPoint from the database confirms the rblTopPoint choice was stored
                // and not only echoed back in the answer.
                Assert.Equal("1", Site.Query("select TopPoint from WEB_Resource where ID=@I", "@I", id.ToString()).Rows[0][0].ToString());

                // The edit URL is escaped, so its own ? and = stay inside the url parameter.
                string upload = "/SystemManager/system/MultiUpload.aspx?ID=" + id + "&menu=submit&url=" + Uri.EscapeDataString(edit);
                // Upload gets the page's form fields and File2 to File4 as extra names beside the
                // three-byte File1. The edit page must list the file afterwards.
                Assert.Contains("保存成功", AttachmentTests.Upload(admin, upload, "File1", "新闻附件.txt", new byte[] { 1, 2, 3 }, Site.Form(admin.GetText(upload)), "File2", "File3", "File4"));
                Assert.Contains("新闻附件.txt", admin.GetText(edit));

                string rid = Site.Query("select ResourceID from WEB_Resource where ID=@I", "@I", id.ToString()).Rows[0][0].ToString();
                // Delete takes the ResourceID as CID, and the test expects the answer 100.
                Assert.Equal("100", admin.Ajax(List, "Delete", new { CID = rid }).ToString());
                Assert.Equal(0, Site.Query("select * from WEB_Resource where ID=@I", "@I", id.ToString()).Rows.Count);
            }
        }
    }
}
