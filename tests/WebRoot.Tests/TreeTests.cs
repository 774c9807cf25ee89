/*
 * Checks the category tree pages and the picker pages against seeded data, logged in through Site.
 * Parents reads a tree page's script: it maps each item variable to its text from the WebFXTree
 * constructors, then turns each .add call into a child-text to parent-text entry, so tests can
 * assert where a category hangs. The picker tests call the pages' AjaxPro Query and GridList
 * methods and compare the unescaped answers, in which classes come back as ID∝name§ records and
 * equipment as XML rows.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Microsoft.JScript;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>The category tree frames of the modules, and the equipment, training-class and education pickers.</summary>
    public class TreeTests
    {
        /// <summary>
        /// Folder of the picker pages; the three names after it are the AjaxPro types of the
        /// equipment, multi-select and single-select class pickers.
        /// </summary>
        const string Dir = "/publicInfo/OfficeManagement/ShowSelect/";
        const string Equip = "WebRoot.publicInfo.OfficeManagement.ShowSelect.EquipSelectMore";
        const string More = "WebRoot.publicInfo.OfficeManagement.ShowSelect.TrainingClassSelectMore";
        const string Mono = "WebRoot.publicInfo.OfficeManagement.ShowSelect.TrainingClassSelectMono";

        /// <summary>Each node's text with the text of the node the page's script adds it to (an undeclared node fails).</summary>
        static Dictionary<string, string> Parents(string page)
        {
            // Keyed by variable name, so a later declaration of the same variable overwrites the
            // earlier text.
            var names = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(page, @"var (item\w*) = new WebFXTree(?:Item)?\('([^']*)'"))
                names[m.Groups[1].Value] = m.Groups[2].Value;
            var parents = new Dictionary<string, string>();
            // An .add naming an undeclared variable throws KeyNotFoundException and fails the
            // test. Results are keyed by text, so two nodes with the same text keep only the last
            // parent.
            foreach (Match m in Regex.Matches(page, @"(item\w*)\.add\((item\w*)\)"))
                parents[names[m.Groups[2].Value]] = names[m.Groups[1].Value];
            return parents;
        }

        [Fact]
        public void TreeFramesNestTheirSeededCategories()
        {
            // Each value lists child<parent pairs separated by spaces; a tree's root appears only
            // on the parent side.
            var trees = new Dictionary<string, string>
            {
                { "/OfficeManagement/Tree/ACatologTree.aspx", "文书档案<档案类别 行政文书<文书档案 会计档案<档案类别" },
                { "/OfficeManagement/Tree/ACatologTree2.aspx", "文书档案<档案类别 行政文书<文书档案 会计档案<档案类别" },
                { "/OfficeManagement/Tree/ACatologTree3.aspx", "文书档案<档案类别 行政文书<文书档案 会计档案<档案类别" },
                { "/OfficeManagement/Tree/AssetTree.aspx", "办公设备<分类 电脑<办公设备 车辆<分类" },
                { "/OfficeManagement/Tree/ConsumablesTree.aspx", "办公用品<易耗品分类 纸张<办公用品 清洁用品<易耗品分类" },
                { "/OfficeManagement/Tree/ContractCatalogTree.aspx", "销售合同<合同分类 墓穴销售合同<销售合同 采购合同<合同分类" },
                { "/OfficeManagement/Tree/DirectoryTree.aspx?F=View", "公司新闻<信息中心 规章制度<信息中心 行政制度<规章制度" },
                { "/OfficeManagement/Tree/MaterialClassTree.aspx", "五金<物料分类 紧固件<五金 清洁用品<物料分类" },
                { "/OfficeManagement/Tree/RentContCheckItemTree.aspx", "钥匙<交接项 大门钥匙<钥匙 水电表<交接项 电表读数<水电表" },
                { "/OfficeManagement/Tree/trainingClassTree.aspx", "管理类<课程分类 领导力<管理类 技能类<课程分类 电工<技能类" },
                { "/PropertyManagement/Equip/Equip/EquipTree.aspx", "电梯<设备分类 客梯<电梯 给排水<设备分类 水泵<给排水" },
            };
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                foreach (var tree in trees)
                {
                    string page = site.GetText(tree.Key);
                    // Every tree page must load the xtree script that builds the tree.
                    Assert.Contains("script/xtree.js", page);
                    var parents = Parents(page);
                    foreach (string pair in tree.Value.Split(' '))
                        Assert.Equal(tree.Key + ": " + pair, tree.Key + ": " + pair.Split('<')[0] + "<" + parents[pair.Split('<')[0]]);
                }
            }
        }

        [Fact]
        public void OnlyPapersWithTesteesShowTheArrangingStages()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // Paper 1, passed with a name, hangs its stages under that name. Paper 2 has
                // neither arranging stage and puts 考试中 under the module root.
                var withTestees = Parents(site.GetText("/OfficeManagement/Tree/TestPaperManagerTree.aspx?TestPaperName=Exam&ID=1"));
                Assert.Equal("Exam", withTestees["待安排"]);
                Assert.Equal("Exam", withTestees["考试中"]);
                var open = Parents(site.GetText("/OfficeManagement/Tree/TestPaperManagerTree.aspx?ID=2"));
                Assert.False(open.ContainsKey("待安排") || open.ContainsKey("已安排"));
                Assert.Equal("考试管理", open["考试中"]);
            }
        }

        [Fact]
        public void PickATrainingClassByName()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string page = site.GetText(Dir + "TrainingClassSelectMore.aspx");
                Assert.Contains("/ajaxpro/" + More + ",WebRoot.ashx", page);
                Assert.Contains("selectReturn('TrainingClassSelected')", page);
                // An empty condition returns every class as ID∝name§ records.
                string all = GlobalObject.unescape(site.Ajax(More, "Query", new { Condition = "", userId = "1", userName = "admin" }).ToString());
                Assert.Contains("1∝新员工培训班§", all);
                Assert.Contains("2∝安全培训班§", all);
                // A like condition on the class name narrows the answer to exactly the one
                // matching record.
                Assert.Equal("2∝安全培训班§", GlobalObject.unescape(site.Ajax(More, "Query", new { Condition = "_TrainingClassName_S_like_安全§", userId = "1", userName = "admin" }).ToString()));
            }
        }

        [Fact]
        public void OthersThanTheAdministratorSeeOnlyTheClassesTheyAreInChargeOf()
        {
            // 按登录的用户，传来的身份不算
            string account = Site.Unique("tc");
            // Makes the new user responsible for class 1 only.
            Site.Query("insert into Register_ClassSystemUser(ClassID,UserID) values(1,@U)", "@U", Site.NewUser(account, 1, false).ToString());
            using (Site site = new Site())
            {
                site.Login(account, "admin");
                Assert.Contains("TrainingClassSelected", site.GetText(Dir + "TrainingClassSelectMono.aspx"));
                // Both pickers answer with class 1 alone, even though userId 1 and admin are
                // passed.
                Assert.Equal("1∝新员工培训班§", GlobalObject.unescape(site.Ajax(Mono, "Query", new { Condition = "", userId = "1", userName = "admin" }).ToString()));
                Assert.Equal("1∝新员工培训班§", GlobalObject.unescape(site.Ajax(More, "Query", new { Condition = "", userId = "1", userName = "admin" }).ToString()));
            }
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // The administrator, passing another user's identity, still sees class 2.
                Assert.Contains("2∝安全培训班§", GlobalObject.unescape(site.Ajax(Mono, "Query", new { Condition = "", userId = "2", userName = "张三" }).ToString()));
            }
        }

        [Fact]
        public void PickEquipmentOfAClassInAHouse()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // HouseID reaches the page script as a variable, and the passed name and value
                // come back as the option checked below.
                string page = site.GetText(Dir + "EquipSelectMore.aspx?HouseID=1&username=%E7%94%9F%E6%B4%BB%E6%B0%B4%E6%B3%B5&uservalue=3");
                Assert.Contains("item1.add(item2)", page);
                Assert.Contains("<option value=\"3\">生活水泵</option>", page);
                Assert.Contains("var HouseID = '1'", page);
                // Condition @1 selects equipment class 1; with HouseID 1 only 1号客梯 is listed.
                string list = GlobalObject.unescape(site.Ajax(Equip, "GridList", new { Condition = "@1", HouseID = "1" }).ToString());
                Assert.Contains("<ID >1</ID><EquipName><![CDATA[1号客梯 ]]>", list);
                Assert.DoesNotContain("2号客梯", list);
                Assert.DoesNotContain("生活水泵", list);
            }
        }

        [Fact]
        public void AClassListsTheEquipmentOfItsSubclassesAndANameNarrowsIt()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                // With an empty HouseID, class 1 counts both lifts.
                string lifts = GlobalObject.unescape(site.Ajax(Equip, "GridList", new { Condition = "@1", HouseID = "" }).ToString());
                Assert.Contains("<Count>2</Count>", lifts);
                Assert.Contains("2号客梯", lifts);
                // A name filter goes before the @ and the class after it; together they narrow the
                // count to 1.
                string named = GlobalObject.unescape(site.Ajax(Equip, "GridList", new { Condition = "A_EquipName_S_like_2号§@1", HouseID = "" }).ToString());
                Assert.Contains("<Count>1</Count>", named);
                Assert.Contains("2号客梯", named);
                // Class 2's list does not include the water pump.
                Assert.DoesNotContain("生活水泵", GlobalObject.unescape(site.Ajax(Equip, "GridList", new { Condition = "@2", HouseID = "" }).ToString()));
            }
        }

        [Fact]
        public void PickEducationLevels()
        {
            using (Site site = new Site())
            {
                site.Login("admin", "admin");
                string page = site.GetText(Dir + "EducationMore.aspx");
                // The education picker renders the seeded levels as options.
                Assert.Contains("<option value=\"3\">本科</option>", page);
                Assert.Contains("selectReturn('EducationSelected')", page);
            }
        }
    }
}
