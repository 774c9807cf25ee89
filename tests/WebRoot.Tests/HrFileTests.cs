/*
 * Checks the employee file end to end as the admin. Each tab is saved by posting to _do.aspx
 * through Save, then the tab page is loaded and searched for the values, and the database is
 * queried where a page shows nothing. Save takes a tab type number, the user ID and two strings.
 * The first, combineStr, holds quoted assignments for single-record tabs and
 * prefix_row_field=value pairs joined by | for row tabs. The second, otherInfo, holds name=value
 * pairs joined by |. Every test except the rights test works on a fresh employee from Employee;
 * the rights test reads the seeded employee 2103 under a seeded role.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>The employee file (UserInfo.aspx) and its tabs: each tab saved through _do.aspx as the file's
    /// SaveUserInfo posts it and read back on the tab, the photo, the rights that hide a tab or make it read-only,
    /// and the duplicate checks of the work number, ID card and bank card.</summary>
    public class HrFileTests
    {
        const string Dir = "/OfficeManagement/HumanResource/HumanInfo/";

        static Site Admin()
        {
            var site = new Site();
            site.Login("admin", "admin");
            return site;
        }

        /// <summary>A new employee of the seeded department, so that runs on one database do not meet.</summary>
        static long Employee()
        {
            return Site.NewUser(Site.Unique("hrf"), 2100, false);
        }

        static string Save(Site site, int type, long userId, string combineStr, string otherInfo = "")
        {
            // As the tests use it, type 1 is the basic tab, 2 personal, 13 salary, and 3 to 7 the
            // row tabs. The response body is returned so that callers can look for 保存成功 or an
            // error message.
            return site.Post(Dir + "_do.aspx?type=" + type + "&userId=" + userId,
                new Dictionary<string, string> { { "combineStr", combineStr }, { "otherInfo", otherInfo } });
        }

        [Fact]
        public void BasicPersonalAndSalaryTabsSaveAndShowBackOnTheFile()
        {
            using (var site = Admin())
            {
                long id = Employee();
                string remark = Site.Unique("备注");
                // Single-record tabs quote each value in combineStr and repeat it unquoted in
                // otherInfo. assuranceInfo carries a comma list, 1,3, that the page shows as
                // checkboxes.
                Assert.Contains("保存成功", Save(site, 1, id, "remark='" + remark + "',IsContract='1',assuranceInfo='1,3',birthday='1990-05-06'",
                    "remark=" + remark + "|IsContract=1|assuranceInfo=1,3|birthday=1990-05-06"));
                string basic = site.GetText(Dir + "UserBasicInfoEdit.aspx?UserID=" + id);
                Assert.Contains(remark, basic);
                Assert.Contains("value=\"1990-05-06\"", basic);
                // Each pattern accepts either attribute order, with checked before or after the
                // id.
                Assert.Matches("id=\"IsContract_0\"[^>]*checked|checked[^>]*id=\"IsContract_0\"", basic);
                Assert.Matches("id=\"assuranceInfo_2\"[^>]*checked|checked[^>]*id=\"assuranceInfo_2\"", basic);

                Assert.Contains("保存成功", Save(site, 2, id, "mobilePhone='13900001111',email='a_b@x.cn'", "mobilePhone=13900001111|email=a_b@x.cn"));
                string person = site.GetText(Dir + "UserPerInfoEdit.aspx?userid=" + id);
                Assert.Contains("13900001111", person);
                Assert.Contains("a_b@x.cn", person);

                Assert.Contains("保存成功", Save(site, 13, id, "IsSalary='1',AreaType='2'", "IsSalary=1|AreaType=2"));
                string salary = site.GetText(Dir + "UserSalaryInfoEdit.aspx?userid=" + id);
                Assert.Matches("id=\"IsSalary_0\"[^>]*checked|checked[^>]*id=\"IsSalary_0\"", salary);
                // AreaType 2 must come back as the selected option of the salary tab's list.
                Assert.Matches("<option selected=\"selected\" value=\"2\"", salary);
                // each changed field is written to the employee's log
                Assert.Contains(remark, string.Join("|", Site.Query("select Summary from System_OperationLog where KeyName='UserID' and KeyValue=@U", "@U", id.ToString())
                    .Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString())));
            }
        }

        [Fact]
        public void RowTabsSaveTheirRepeatingRowsWholeAndShowThemBack()
        {
            using (var site = Admin())
            {
                long id = Employee();
                // Each entry gives a row tab's type, the key prefix its rows use, the field to
                // fill, a second field and the page that shows the rows.
                var tabs = new[]
                {
                    new { Type = 3, Prefix = "type1", Field = "graduateSchool", Other = "graduateMajor", Page = "UserEducationEdit.aspx" },
                    new { Type = 4, Prefix = "type2", Field = "dept", Other = "job", Page = "UserWorkExperienceEdit.aspx" },
                    new { Type = 5, Prefix = "type3", Field = "trainName", Other = "reimburseDate", Page = "UserTrainningEdit.aspx" },
                    new { Type = 6, Prefix = "type4", Field = "certificateNo", Other = "byDep", Page = "UserCertificateEdit.aspx" },
                    new { Type = 7, Prefix = "type5", Field = "memberName", Other = "relation", Page = "UserFamilyInfoEdit.aspx" },
                };
                foreach (var t in tabs)
                {
                    // two rows; a value with '_' and '=' comes back whole
                    // (the training tab always posts its reimbursement date, as its rows have one)
                    string first = Site.Unique("甲_") + "=x", second = Site.Unique("乙"), date = t.Type == 5 ? "|type3_0_reimburseDate=|type3_1_reimburseDate=" : "";
                    // Rows are numbered from 0 in the key, for example type1_0_graduateSchool
                    // followed by type1_1_graduateSchool.
                    Assert.Contains("保存成功", Save(site, t.Type, id, t.Prefix + "_0_" + t.Field + "=" + first + "|" + t.Prefix + "_1_" + t.Field + "=" + second + date));
                    string page = site.GetText(Dir + t.Page + "?userid=" + id);
                    Assert.Contains(first, page);
                    Assert.Contains(second, page);

                    // saving again writes the rows anew: the row left out is gone
                    Assert.Contains("保存成功", Save(site, t.Type, id, t.Prefix + "_0_" + t.Field + "=" + second + "|" + t.Prefix + "_0_" + t.Other + "="));
                    page = site.GetText(Dir + t.Page + "?userid=" + id);
                    Assert.DoesNotContain(first, page);
                    Assert.Contains(second, page);
                }

                // the highest level of the education rows becomes the employee's education level (switch 10400553)
                Save(site, 3, id, "type1_0_graduateSchool=A|type1_0_changeLevel=2|type1_1_graduateSchool=B|type1_1_changeLevel=4");
                Assert.Equal("4", Site.Query("select EduLevel from System_Users where UserID=@U", "@U", id.ToString()).Rows[0][0].ToString());
            }
        }

        [Fact]
        public void UploadedPhotoIdCardScanAndAttachmentAreShownBack()
        {
            using (var site = Admin())
            {
                long id = Employee();
                string path = Dir + "UploadPic.aspx?userId=" + id + "&Action=";
                var form = Site.Form(site.GetText(path));
                // btnSave is set to 上传 so that the post counts as a press of that button, together
                // with the page's other form fields.
                form["btnSave"] = "上传";
                // The same bytes serve all three uploads. The photo is later fetched back and
                // compared with them byte for byte.
                byte[] gif = Convert.FromBase64String("R0lGODlhAQABAIAAAP///wAAACH5BAAAAAAALAAAAAABAAEAAAICRAEAOw==");
                Assert.Contains("上传雇员照片成功", AttachmentTests.Upload(site, path, "fileImage", "me.gif", gif, form));

                string basic = site.GetText(Dir + "UserBasicInfoEdit.aspx?UserID=" + id);
                // The photo is stored under upload/user as userPic_ plus the user ID and the .gif
                // extension of the upload, and the basic tab links to it.
                Assert.Contains("upload/user/userPic_" + id + ".gif", basic);
                Assert.Equal(gif, site.Client.GetByteArrayAsync(Site.Url + "/upload/user/userPic_" + id + ".gif").Result);

                // ID-card scan: a file of a new group, the group kept on the employee, listed on the scan page
                const string card = "WebRoot.OfficeManagement.HumanResource.HumanInfo.UploadIDCard";
                // A new System_FileID row gives the file group, and scope_identity in the same
                // batch returns its ID.
                string group = Site.Query("insert into System_FileID(CreateDate) values(getdate()) select scope_identity()").Rows[0][0].ToString();
                AttachmentTests.Upload(site, "/SystemManager/system/UploadFile.aspx?FileID=" + group + "&Path=upload%5Cuser%5C&Encrypt=0", "file0", "card.gif", gif);
                // Update stores the group on the employee as IDCardFileID and answers "100". The
                // scan page then carries the group as a field value, and BandFile lists the
                // group's files escaped, which is why Answer is applied to its result.
                Assert.Equal("100", site.Ajax(card, "Update", new { SaveString = "IDCardFileID∝" + group, UserID = id }).ToString());
                Assert.Contains("value=\"" + group + "\"", site.GetText(Dir + "UploadIDCard.aspx?userId=" + id));
                Assert.Contains("card.gif", Answer(site.Ajax(card, "BandFile", new { FileID = long.Parse(group) })));

                // an attachment of a row (education): the page hands back "record§encrypted record§name§address"
                path = Dir + "UploadFile.aspx?UserID=" + id + "&FileType=edu";
                form = Site.Form(site.GetText(path));
                form["btnSave"] = "上传";
                string back = AttachmentTests.Upload(site, path, "fileImage", "diploma.gif", gif, form);
                Assert.Contains("上传成功", back);
                // The record ID is the run of digits before the first § of returnValue, and
                // System_File must hold the uploaded name under that ID.
                string record = System.Text.RegularExpressions.Regex.Match(back, "returnValue=\"(\\d+)§").Groups[1].Value;
                Assert.Equal("diploma.gif", Site.Query("select FileName from System_File where ID=@ID", "@ID", record).Rows[0][0].ToString());
            }
        }

        [Fact]
        public void TabRightsHideATabOrLeaveItReadOnly()
        {
            // Two sessions: a viewer logged in under seeded role 2100, and the admin for
            // comparison.
            using (var viewer = new Site())
            using (var admin = Admin())
            {
                // role 2100 (seed): read on 基本信息 and 教育经历, read and modify on 个人信息, nothing on 工作经历
                viewer.Login("hrfview", "lisi123");
                // Tabs appear in the file page as T-prefixed IDs. The viewer must see two of them
                // and lack the third.
                string file = viewer.GetText(Dir + "UserInfo.aspx?userid=2103");
                Assert.Contains("T1040051015", file);
                Assert.Contains("T1040051010", file);
                Assert.DoesNotContain("T1040051020", file);

                // A read-only tab is recognised by its missing parent.SaveUserInfo call, which the
                // admin's copy of the same tab contains.
                Assert.DoesNotContain("parent.SaveUserInfo", viewer.GetText(Dir + "UserEducationEdit.aspx?userid=2103"));
                Assert.Contains("parent.SaveUserInfo", admin.GetText(Dir + "UserEducationEdit.aspx?userid=2103"));
                // With no right at all, the tab redirects to NoPower.aspx. The Location header is
                // read from Get's response, so the redirect is not followed.
                Assert.Contains("NoPower.aspx", viewer.Get(Dir + "UserWorkExperienceEdit.aspx?userid=2103").Headers.Location.ToString());

                // the salary level is masked unless a role of the user may read the page control 10400510_01 薪资等级
                Assert.Contains(">***</option>", viewer.GetText(Dir + "UserBasicInfoEdit.aspx?UserID=2103"));
                // Grants role 2100 read but not modify on that one control. The finally block
                // removes every page-control right of role 2100, so the masked state holds again
                // for later runs.
                Site.Query(@"insert into System_PageControlRoleRights(RoleID,PageControlID,ReadRight,ModifyRight)
select 2100,ID,1,0 from System_PageControl where PageID='10400510_01' and ControlName='薪资等级'");
                try
                {
                    Assert.DoesNotContain(">***</option>", viewer.GetText(Dir + "UserBasicInfoEdit.aspx?UserID=2103"));
                }
                finally
                {
                    Site.Query("delete from System_PageControlRoleRights where RoleID=2100");
                }
            }
        }

        /// <summary>An answer the page escaped (%uXXXX and %XX) as its script unescapes it.</summary>
        static string Answer(Newtonsoft.Json.Linq.JToken value)
        {
            // One pass handles both forms: %uXXXX fills group 1 and %XX fills group 2, and the hex
            // becomes a single char. For example, %u0041 and %41 both give A.
            return System.Text.RegularExpressions.Regex.Replace(value.ToString(), "%u([0-9A-Fa-f]{4})|%([0-9A-Fa-f]{2})",
                m => ((char)Convert.ToInt32(m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value, 16)).ToString());
        }

        [Fact]
        public void WorkNumberIdCardAndBankCardDuplicatesAreCaught()
        {
            using (var site = Admin())
            {
                long id = Employee();
                const string info = "WebRoot.OfficeManagement.HumanResource.HumanInfo.UserInfo", basic = "WebRoot.OfficeManagement.HumanResource.HumanInfo.UserBasicInfoEdit";
                // IsSameWorkNo answers -100§ with a message when a seeded employee holds the
                // number, and 100§ for an unused number.
                Assert.StartsWith("-100§存在相同的员工编号", Answer(site.Ajax(info, "IsSameWorkNo", new { WorkNo = "F2103" })));
                Assert.StartsWith("100§", Answer(site.Ajax(info, "IsSameWorkNo", new { WorkNo = Site.Unique("N") })));
                // CheckWorkNo uses the opposite codes: 100§ with 员工编号已经存在 when another user holds
                // the number, and -100§ when the holder is the user being checked.
                Assert.StartsWith("100§员工编号已经存在", Answer(site.Ajax(basic, "CheckWorkNo", new { WorkNo = "F2103", UserID = id.ToString() })));
                Assert.StartsWith("-100§", Answer(site.Ajax(basic, "CheckWorkNo", new { WorkNo = "F2103", UserID = "2103" })));

                // CheckPostTitle answers 1 for an ID card held by someone else and 0 for the
                // holder's own card.
                Assert.Equal("1", site.Ajax(basic, "CheckPostTitle", new { PostTitle = "110101199501012103", UserID = id.ToString() }).ToString());
                Assert.Equal("0", site.Ajax(basic, "CheckPostTitle", new { PostTitle = "110101199501012103", UserID = "2103" }).ToString());

                // CheckBankCode answers with a message for a type 2 bank card held by another
                // user, and with an empty answer for the holder.
                Assert.Contains("存在相同的银行卡号", Answer(site.Ajax(info, "CheckBankCode", new { BankType = "2", BankCode = "6222000000002103", UserID = id.ToString() })));
                Assert.Equal("", Answer(site.Ajax(info, "CheckBankCode", new { BankType = "2", BankCode = "6222000000002103", UserID = "2103" })));

                // saving another's work number on the file gives the employee a newly generated one instead
                Save(site, 1, id, "remark='x'", "certificateName=F2103|remark=x");
                string no = Site.Query("select CertificateName from System_Users where UserID=@U", "@U", id.ToString()).Rows[0][0].ToString();
                Assert.NotEqual("F2103", no);
                Assert.NotEqual("", no);
            }
        }

        [Fact]
        public void CertificateNumbersMustDifferAndALentCertificateCannotBeChanged()
        {
            using (var site = Admin())
            {
                long id = Employee();
                string no = Site.Unique("ZS");
                // Two rows with the same number are refused with 证书编号有重复, and nothing is written
                // for the user.
                Assert.Contains("证书编号有重复", Save(site, 6, id, "type4_0_certificateNo=" + no + "|type4_1_certificateNo=" + no));
                Assert.Equal(0, Site.Query("select 1 from HR_Certificate where UserID=@U", "@U", id.ToString()).Rows.Count);

                Assert.Contains("保存成功", Save(site, 6, id, "type4_0_certificateNo=" + no + "|type4_0_byDep=人社局"));
                // The lent mark is set directly in HR_Certificate.
                Site.Query("update HR_Certificate set isBorrowed=1 where UserID=@U", "@U", id.ToString());
                // lent out: its number may not change nor its row go; kept rows keep the lent mark
                Assert.Contains("借用状态", Save(site, 6, id, "type4_0_certificateNo=" + no + "X|type4_0_byDep=人社局"));
                Assert.Equal(no, Site.Query("select CertificateNo from HR_Certificate where UserID=@U", "@U", id.ToString()).Rows[0][0].ToString());
                // The same number with a changed byDep is saved, and isBorrowed stays 1 on the
                // kept row.
                Assert.Contains("保存成功", Save(site, 6, id, "type4_0_certificateNo=" + no + "|type4_0_byDep=市人社局"));
                Assert.Equal("1", Site.Query("select isBorrowed from HR_Certificate where UserID=@U", "@U", id.ToString()).Rows[0][0].ToString());
            }
        }
    }
}
