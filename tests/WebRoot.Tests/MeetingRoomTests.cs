/*
 * Adds a meeting room from the system list page and then edits it, all through WebForms postbacks,
 * checking the stored row after each save. Leftover test rooms are deleted first, so each lookup
 * by room name finds exactly one row.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>Meeting rooms: the list on the menu, adding a room and editing it.</summary>
    public class MeetingRoomTests
    {
        const string List = "/SystemManager/system/MeetingRoomList.aspx";

        [Fact]
        public void AddARoomFromTheListThenEditIt()
        {
            Site.Query("delete from System_MeetingRoom where RoomName like '测试会议室%'");
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                Assert.Contains(List, site.GetText("/MainUI/Main.aspx"));
                // Pressing the add button posts back and returns the edit form, which the next
                // submit fills in.
                string add = site.Submit(List, site.GetText(List), new Dictionary<string, string> { { "btnAdd", "新增会议室" } });
                Assert.Contains("name=\"roomStatus\"", add);
                site.Submit(List, add, new Dictionary<string, string> { { "roomName", "测试会议室甲" }, { "roomStatus", "1" }, { "roomEquipment", "投影仪" }, { "btnSave", "保存" } });
                Assert.Equal("投影仪", Site.Query("select RoomEquipment from System_MeetingRoom where RoomName='测试会议室甲'").Rows[0][0]);

                string list = site.GetText(List);
                // Pulls the postback target of the room's link from the list. The quotes are
                // HTML-encoded as &#39; in the markup.
                string target = Regex.Match(list, "__doPostBack\\(&#39;([^&]+)&#39;,&#39;&#39;\\)\">测试会议室甲<").Groups[1].Value;
                // Posting __EVENTTARGET fires that link and opens the room in the edit form.
                string edit = site.Submit(List, list, new Dictionary<string, string> { { "__EVENTTARGET", target } });
                Assert.Contains("value=\"测试会议室甲\"", edit);
                // Saving returns to the list, which must show the new name. The stored status must
                // then read 0.
                list = site.Submit(List, edit, new Dictionary<string, string> { { "roomName", "测试会议室乙" }, { "roomStatus", "0" }, { "btnSave", "保存" } });
                Assert.Contains("测试会议室乙", list);
                Assert.Equal("0", Site.Query("select RoomStatus from System_MeetingRoom where RoomName='测试会议室乙'").Rows[0][0]);
            }
        }
    }
}
