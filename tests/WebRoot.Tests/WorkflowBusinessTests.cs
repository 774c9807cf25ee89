/*
 * Starts, approves and rejects the cemetery business processes the way their pages and form
 * scripts do. It then checks the helper answers, the business rows and the list grids. Contract
 * inserts a fresh paid contract on the seeded grave for each test, so tests do not share one.
 * PostForm sends the form XML through Send: it starts a task when no step is given and acts on
 * that step otherwise, and Waiting finds the step from the business row. List answers from
 * Site.Ajax are unescaped before searching, and where a test changes seeded rows it sets them back
 * at its end.
 */
using System;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Microsoft.JScript;
using Xunit;

namespace WebRoot.Tests
{
    /// <summary>Cemetery business workflows (seeded processes 换墓申请, 退墓申请, 墓位施工单, 墓型施工单, 落葬单 on the form
    /// BPMSite/Forms/Tomb.aspx, each approved by admin) started from the cemetery pages through the business binding
    /// (BPM_Business2BPM*), the form helpers of XMLCall.aspx, the business rows the posted form writes, and the binding pages.</summary>
    public class WorkflowBusinessTests
    {
        /// <summary>
        /// Namespace prefix of the binding pages' classes. BPMName and the binding test append the
        /// class name to it for Site.Ajax.
        /// </summary>
        const string Binding = "WebRoot.BPMSite.WorkFlow.";

        static Site Admin()
        {
            Site site = new Site();
            site.Login("admin", "admin");
            return site;
        }

        static string Send(Site site, string xml)
        {
            // Blocks on both the post and the body read. It returns the answer XML, which the
            // caller searches for its PostResult.
            return site.Client.PostAsync(Site.Url + "/BPMSite/Post.aspx", new StringContent(xml, Encoding.UTF8, "text/xml")).Result.Content.ReadAsStringAsync().Result;
        }

        /// <summary>Posts the business form as its script does: start (no pid) or approve/reject a step.</summary>
        static string PostForm(Site site, string method, string process, string table, string fields, string pid = "")
        {
            // The process name is sent only when starting (no pid); for a step, the PID alone
            // selects the task. The Title is the process name, and the fields are spliced in as
            // raw XML, so callers pass well-formed elements.
            return Send(site, "<XForm><Header><Method>" + method + "</Method><PID>" + pid + "</PID><ProcessName>" + (pid == "" ? process : "") + "</ProcessName><DraftGuid></DraftGuid>"
                + "<UploadFileGuid></UploadFileGuid><Comment>好</Comment></Header><FormData><" + table + "><Title>" + process + "</Title>" + fields + "</" + table + "></FormData></XForm>");
        }

        static string Call(Site site, string func, string args)
        {
            // args is appended as given, so the caller escapes any value outside plain ASCII, as
            // the proposer name is below.
            return site.GetText("/BPMSite/Forms/XMLCall.aspx?CallFunc=" + func + "&" + args);
        }

        /// <summary>The step of the task of the business row that waits at admin.</summary>
        static string Waiting(string table, string where, string value)
        {
            // The business row's TaskID is cast to int to join the unfinished step. The column
            // name in where goes into the SQL text, and only the value is a parameter. Rows[0]
            // takes the first match, so the value should identify one business row.
            return Site.Query("select s.StepID from " + table + " a join BPM_TaskStep s on s.TaskID=cast(a.TaskID as int) and s.Finished=0 where " + where + "=@V", "@V", value).Rows[0][0].ToString();
        }

        /// <summary>A new reviewed and paid contract of the seeded buyer 7000 on grave 7011 (永安园-东区-1号; 7012 is for sale).</summary>
        static string Contract(string contractId)
        {
            // Returns SCOPE_IDENTITY(), the new contract's ID, as text, and the tests use it as
            // TombBuyID. Every such contract is on HouseID 7011.
            return Site.Query(@"insert into Lmgl_Charge_TombBuy(ContractID,NegotiationID,CustomerID,HouseID,ContractDate,TombPrice,ActualChargeSum,PaidChargeSum,IsObligate,IsSubmitCheck,PaidStatus,IsPaid,IsCanceled,OpUserID)
values(@C,null,7000,7011,getdate(),40000,40000,40000,0,2,3,1,0,1) select SCOPE_IDENTITY()", "@C", contractId).Rows[0][0].ToString();
        }

        static string BPMName(Site site, int code)
        {
            // Asks the binding page which processes belong to a business code, and unescapes the
            // answer into plain JSON text.
            return GlobalObject.unescape(site.Ajax(Binding + "Business2BPMList", "GetBPMName", new { QueryString = "BusinessCode∝" + code + "§" }).ToString());
        }

        [Fact]
        public void AnExchangeStartedFromTheSalesPageRunsThroughXMLCallAndItsFormAndIsApproved()
        {
            using (Site site = Admin())
            {
                string contract = Site.Unique("HM"), id = Contract(contract);
                // The sales list must call startBPM with the exchange's business code, and the
                // binding must resolve that code to 换墓申请.
                Assert.Contains("startBPM(201535)", site.GetText("/MausoleumManagement/Sales/ChangeTombList.aspx"));
                Assert.Contains("\"ProcessName\":\"换墓申请\"", BPMName(site, 201535));
                Assert.Contains("SetContractInfoForChangeTomb", site.GetText("/BPMSite/Forms/Post.aspx?pn=" + Uri.EscapeDataString("换墓申请") + "&TombBuyID=" + id));
                // The form helpers answer from the seeded data: the contract's details, grave 7012
                // for sale, no exchange yet (ChangeTombID 0) and the room pattern of 7012.
                Assert.Contains("\"ContractID\":\"" + contract + "\"", Call(site, "SetContractInfoForChangeTomb", "TombBuyID=" + id));
                Assert.Equal("({\"RoomStatusName\":\"可售\"})", Call(site, "JudgeRoomStatus", "HouseID=7012"));
                Assert.Equal("({ChangeTombID:0})", Call(site, "JudgeContractStatus", "TombBuyID=" + id));
                Assert.Contains("setPriceForRoomPattern('5500')", Call(site, "GetRoomPatternList", "HouseID=7012"));
                Assert.Contains("\"RoomPatternName\":\"安宁\"", Call(site, "GetRoomPatternName", "HouseID=7012&RoomPatternID=5500"));

                // A submit with no pid starts the task. The form writes the exchange row from the
                // contract: old grave 7011, new grave 7012, not yet reviewed (0).
                Assert.Contains("<PostResult>GenerateStep</PostResult>", PostForm(site, "Submit", "换墓申请", "Lmgl_Charge_ChangeTomb",
                    "<TombBuyID>" + id + "</TombBuyID><ContractID>" + contract + "</ContractID><NewHouseID>7012</NewHouseID><NewActualChargeSum>42000</NewActualChargeSum>"));
                var row = Site.Query("select ID,OldHouseID,NewHouseID,IsSubmitCheck from Lmgl_Charge_ChangeTomb where TombBuyID=@T", "@T", id).Rows[0];
                Assert.Equal("7011,7012,0", row["OldHouseID"] + "," + row["NewHouseID"] + "," + row["IsSubmitCheck"]);
                // a contract in an exchange is refused a second one
                Assert.Equal("({\"ChangeTombID\":\"" + row["ID"] + "\"})", Call(site, "JudgeContractStatus", "TombBuyID=" + id));
                string grid = GlobalObject.unescape(site.Ajax("WebRoot.MausoleumManagement.Sales.ChangeTombList", "Query", new { PageSize = 20, CurrentPage = 1, Condition = "B_ContractID_S_like_" + contract + "§" }).ToString());
                Assert.Contains("<Count>1</Count>", grid);

                // One approval by admin finishes the task. The row is then marked reviewed (2),
                // and the contract moves to 7012 at the new price 42000 with ChangeStatus 2.
                Assert.Contains("<PostResult>TaskFinishedApproved</PostResult>", PostForm(site, "Approve", "换墓申请", "Lmgl_Charge_ChangeTomb", "", Waiting("Lmgl_Charge_ChangeTomb", "a.TombBuyID", id)));
                Assert.Equal("2", Site.Query("select IsSubmitCheck from Lmgl_Charge_ChangeTomb where TombBuyID=@T", "@T", id).Rows[0][0].ToString());
                var buy = Site.Query("select HouseID,ActualChargeSum,ChangeStatus from Lmgl_Charge_TombBuy where ID=@T", "@T", id).Rows[0];
                Assert.Equal("7012,42000.00,2", buy["HouseID"] + "," + buy["ActualChargeSum"] + "," + buy["ChangeStatus"]);
                // the paid contract owes the dearer grave's difference and waits in 销售收款
                buy = Site.Query("select PaidStatus,IsPaid from Lmgl_Charge_TombBuy where ID=@T", "@T", id).Rows[0];
                Assert.Equal("2,1", buy["PaidStatus"] + "," + buy["IsPaid"]);
                // The condition filters on PaidStatus 2 and this contract's ID, so a count of 1
                // shows the contract listed for collection.
                Assert.Contains("<Count>1</Count>", GlobalObject.unescape(site.Ajax("WebRoot.MausoleumManagement.Finance.SalesList", "Query", new { PageSize = 20, CurrentPage = 1, Condition = "A_IsObligate_I_=_0§A_PaidStatus_I_=_2§A_ContractID_S_like_" + contract + "§" }).ToString()));
                // the new grave is sold in place of the old one, which is for sale again
                Assert.Equal("1000000000,2000000000", string.Join(",", Site.Query("select RoomStatus from CRM_RoomInfo where HouseID in (7011,7012) order by HouseID").Rows.Cast<DataRow>().Select(r => r[0])));
                // Puts both graves back to their statuses before the approval, so the next run
                // again finds 7012 for sale.
                Site.Query("update CRM_RoomInfo set RoomStatus=case HouseID when 7011 then '2000000000' else '1000000000' end where HouseID in (7011,7012)");
            }
        }

        [Fact]
        public void AnApprovedReturnWaitsForItsRefundAndARejectedOneFreesTheContract()
        {
            using (Site site = Admin())
            {
                // The contract list starts the return with business code 201540 and passes the
                // contract's ID.
                Assert.Contains("startBPM(201540, 'TombBuyID=' + id)", site.GetText("/MausoleumManagement/Sales/TombBuyList.aspx"));
                string approved = Contract(Site.Unique("TM")), rejected = Contract(Site.Unique("TM"));
                // Both contracts go through the same start, so the decision is the only
                // difference. Before each start the helper finds no return (empty QuitTombID), and
                // the start sets QuitStatus to 1.
                foreach (string id in new[] { approved, rejected })
                {
                    Assert.Equal("({\"QuitTombID\":\"\"})", Call(site, "JudgeContractStatusForQuit", "TombBuyID=" + id));
                    Assert.Contains("GenerateStep", PostForm(site, "Submit", "退墓申请", "Lmgl_Charge_QuitTomb", "<TombBuyID>" + id + "</TombBuyID><ChargeSum>30000</ChargeSum>"));
                    Assert.Equal("1", Site.Query("select QuitStatus from Lmgl_Charge_TombBuy where ID=@T", "@T", id).Rows[0][0].ToString());
                }
                // Approving one return and rejecting the other each finish their task, with
                // different PostResults.
                Assert.Contains("TaskFinishedApproved", PostForm(site, "Approve", "退墓申请", "Lmgl_Charge_QuitTomb", "", Waiting("Lmgl_Charge_QuitTomb", "a.TombBuyID", approved)));
                Assert.Contains("TaskFinishedRejected", PostForm(site, "Reject", "退墓申请", "Lmgl_Charge_QuitTomb", "", Waiting("Lmgl_Charge_QuitTomb", "a.TombBuyID", rejected)));

                var quit = Site.Query("select IsSubmitCheck,PaidStatus,ChargeSum from Lmgl_Charge_QuitTomb where TombBuyID=@T", "@T", approved).Rows[0];
                // The approved return is reviewed (2) and awaits payment (2) with its charge of
                // 30000. The refund list then shows its contract once under the Q_PaidStatus
                // condition.
                Assert.Equal("2,2,30000.00", quit["IsSubmitCheck"] + "," + quit["PaidStatus"] + "," + quit["ChargeSum"]);
                string contract = Site.Query("select ContractID from Lmgl_Charge_TombBuy where ID=@T", "@T", approved).Rows[0][0].ToString();
                string refunds = GlobalObject.unescape(site.Ajax("WebRoot.MausoleumManagement.Finance.SalesList", "Query", new { PageSize = 20, CurrentPage = 1, Condition = "A_IsObligate_I_=_0§Q_PaidStatus_I_=_2§A_ContractID_S_like_" + contract + "§" }).ToString());
                Assert.Contains("<Count>1</Count>", refunds);
                Assert.NotEqual("({QuitTombID:0})", Call(site, "JudgeContractStatusForQuit", "TombBuyID=" + approved));

                // The rejected return stays at 1, and its contract's QuitStatus goes back to 0, so
                // the contract is free again.
                Assert.Equal("1", Site.Query("select IsSubmitCheck from Lmgl_Charge_QuitTomb where TombBuyID=@T", "@T", rejected).Rows[0][0].ToString());
                Assert.Equal("0", Site.Query("select QuitStatus from Lmgl_Charge_TombBuy where ID=@T", "@T", rejected).Rows[0][0].ToString());
            }
        }

        [Fact]
        public void AConstructionOrderedFromTheCustomerServicePageIsConfirmedThenFinishedInTheList()
        {
            using (Site site = Admin())
            {
                Assert.Contains("startBPM(201810, 'TombBuyID='", site.GetText("/MausoleumManagement/CustomerService/TombManageList.aspx"));
                string id = Contract(Site.Unique("SG"));
                // The helper returns the grave address for a contract, and TombBuyID -1 for an ID
                // with no contract.
                Assert.Contains("\"TombAddress\":\"永安园-东区-1号\"", Call(site, "SetConstructionTombInfo", "TombBuyID=" + id));
                Assert.Equal("({TombBuyID:'-1'})", Call(site, "SetConstructionTombInfo", "TombBuyID=999999"));
                // CreateOrderId gives nine characters: today's six-character yyyyMM followed by
                // three more. No construction row uses the ID yet.
                string order = Call(site, "CreateOrderId", "");
                Assert.StartsWith(DateTime.Today.ToString("yyyyMM"), order);
                Assert.Equal(9, order.Length);
                Assert.Equal(0, Site.Query("select * from Lmgl_BPM_TombConstruction where OrderID=@V", "@V", order).Rows.Count);

                // A unique proposer identifies this test's row in every later query and list
                // condition.
                string proposer = Site.Unique("施工");
                Assert.Contains("GenerateStep", PostForm(site, "Submit", "墓位施工单", "Lmgl_BPM_TombConstruction", "<OrderID>" + order + "</OrderID><TombBuyID>" + id + "</TombBuyID><Proposer>" + proposer
                    + "</Proposer><TombAddress>永安园-东区-1号</TombAddress><ConstructionContent>刻碑文</ConstructionContent><TotalMoney>800</TotalMoney>"));
                const string list = "webroot.MausoleumManagement.CustomerService.TombManageList";
                object condition = new { PageSize = 20, CurrentPage = 1, Condition = "A_Proposer_S_like_" + proposer + "§" };
                Assert.Contains("<Count>1</Count>", GlobalObject.unescape(site.Ajax(list, "Query", condition).ToString()));
                Assert.Equal("3", Site.Query("select ProcessState from Lmgl_BPM_TombConstruction where Proposer=@V", "@V", proposer).Rows[0][0].ToString());

                // sent back to the applicant it is returned (2); resubmitted and confirmed (0)
                string step = Waiting("Lmgl_BPM_TombConstruction", "a.Proposer", proposer);
                // The lowest StepID of the task is its first step, the target of the recede. This
                // join needs no cast, unlike the one in Waiting.
                string first = Site.Query("select min(s.StepID) from BPM_TaskStep s join Lmgl_BPM_TombConstruction a on s.TaskID=a.TaskID where a.Proposer=@V", "@V", proposer).Rows[0][0].ToString();
                // taskopt_recedeback moves the task from the waiting step fpid back to tpid and
                // answers with a success: prefix. The row's ProcessState then becomes 2.
                Assert.StartsWith("success:", site.Post("/BPMSite/XMLService/CallFunc.aspx", new System.Collections.Generic.Dictionary<string, string> { { "funcname", "taskopt_recedeback" }, { "fpid", step }, { "tpid", first } }));
                Assert.Equal("2", Site.Query("select ProcessState from Lmgl_BPM_TombConstruction where Proposer=@V", "@V", proposer).Rows[0][0].ToString());
                // The first approval resubmits from the returned step and the second confirms.
                // Both still generate a step, and the state ends at 0.
                Assert.Contains("GenerateStep", PostForm(site, "Approve", "墓位施工单", "Lmgl_BPM_TombConstruction", "", Waiting("Lmgl_BPM_TombConstruction", "a.Proposer", proposer)));
                Assert.Contains("GenerateStep", PostForm(site, "Approve", "墓位施工单", "Lmgl_BPM_TombConstruction", "", Waiting("Lmgl_BPM_TombConstruction", "a.Proposer", proposer)));
                Assert.Equal("0", Site.Query("select ProcessState from Lmgl_BPM_TombConstruction where Proposer=@V", "@V", proposer).Rows[0][0].ToString());
                // The third approval finishes the task. The engineering list, queried with the
                // same proposer condition, shows 已完工, and the row has ConstructionState 2 and a
                // completion date.
                Assert.Contains("TaskFinishedApproved", PostForm(site, "Approve", "墓位施工单", "Lmgl_BPM_TombConstruction", "", Waiting("Lmgl_BPM_TombConstruction", "a.Proposer", proposer)));
                string grid = GlobalObject.unescape(site.Ajax("webroot.MausoleumManagement.EngineeringManagement.TombManageList", "Query", condition).ToString());
                Assert.Contains("已完工", grid);
                var row = Site.Query("select ConstructionState,ProjectCompleteDate from Lmgl_BPM_TombConstruction where Proposer=@V", "@V", proposer).Rows[0];
                Assert.Equal("2", row[0].ToString());
                Assert.False(row[1] is DBNull);
            }
        }

        [Fact]
        public void ABurialRecordedFromTheEngineeringPageListsItsPeople()
        {
            using (Site site = Admin())
            {
                Assert.Contains("startBPM(202520)", site.GetText("/MausoleumManagement/EngineeringManagement/BuryManageList.aspx"));
                string proposer = Site.Unique("落葬"), id = Contract(Site.Unique("LZ"));
                // The order ID is a fixed LZ1 here, so the unique proposer, not the order, finds
                // the row.
                Assert.Contains("GenerateStep", PostForm(site, "Submit", "落葬单", "Lmgl_BPM_Bury", "<OrderID>LZ1</OrderID><TombBuyID>" + id + "</TombBuyID><Proposer>" + proposer
                    + "</Proposer><BuryUsers>赵甲,赵乙</BuryUsers><BuryDate>" + DateTime.Today.ToString("yyyy-MM-dd") + "</BuryDate><BuryContent>合葬</BuryContent>"));
                string grid = GlobalObject.unescape(site.Ajax("webroot.MausoleumManagement.EngineeringManagement.BuryManageList", "Query",
                    new { PageSize = 20, CurrentPage = 1, Condition = "A_Proposer_S_like_" + proposer + "§" }).ToString());
                // The grid shows the people buried and the started state, and the contract's
                // helper returns the same names.
                Assert.Contains("赵甲,赵乙", grid);
                Assert.Contains("已发起", grid);
                Assert.Contains("赵甲,赵乙", Call(site, "SearchBuryInfo", "TombBuyID=" + id));
                // The proposer name goes through Uri.EscapeDataString because Call appends it to
                // the query string unchanged.
                Assert.Contains("HT5500", Call(site, "SearchProposerList", "ProposerName=" + Uri.EscapeDataString("钱先人")));
            }
        }

        [Fact]
        public void AProcessBoundToABusinessIsStartedFromTheBusinessPage()
        {
            using (Site site = Admin())
            {
                Assert.Contains("goList(2)", site.GetText("/BPMSite/WorkFlow/StyleList.aspx"));
                // the HR businesses each once under 人事管理 (category 1)
                string hr = GlobalObject.unescape(site.Ajax(Binding + "Business2BPMList", "Grid", new { PageSize = 20, CurrentPage = 1, Condition = "A_StyleID_I_=_1§" }).ToString());
                // Splitting on doEdit(code) gives two parts exactly when the text appears once. So
                // each HR business code is listed once under category 1.
                foreach (int code in new[] { 1001, 1002, 1003, 1004, 1005, 1006 })
                    Assert.Equal(2, hr.Split(new[] { "doEdit(" + code + ")" }, StringSplitOptions.None).Length);
                string grid = GlobalObject.unescape(site.Ajax(Binding + "Business2BPMList", "Grid", new { PageSize = 20, CurrentPage = 1, Condition = "A_StyleID_I_=_4§" }).ToString());
                // Code 202515 is listed with one process set. Saving Status 0 and then 1 checks
                // that Save writes the column and leaves it at 1.
                Assert.Contains("doEdit(202515)", grid);
                Assert.Contains("设置(1)", grid);
                site.Ajax(Binding + "Business2BPMList", "Save", new { BusinessCode = 202515, Status = 0 });
                Assert.Equal("0", Site.Query("select Status from BPM_Business2BPM where BusinessCode=202515").Rows[0][0].ToString());
                site.Ajax(Binding + "Business2BPMList", "Save", new { BusinessCode = 202515, Status = 1 });
                Assert.Equal("1", Site.Query("select Status from BPM_Business2BPM where BusinessCode=202515").Rows[0][0].ToString());

                Assert.Contains("请假申请", site.GetText("/BPMSite/WorkFlow/PostRequestAll.aspx"));
                // Binding 请假申请 to 202515 answers Code 0, and the same pair again answers Code 1.
                Assert.Contains("({Code:0,", GlobalObject.unescape(site.Ajax(Binding + "BPMList", "Add", new { BusinessCode = 202515, BPMName = "请假申请" }).ToString()));
                try
                {
                    // the same process is refused twice
                    Assert.Contains("({Code:1,", GlobalObject.unescape(site.Ajax(Binding + "BPMList", "Add", new { BusinessCode = 202515, BPMName = "请假申请" }).ToString()));
                    // While bound, the process is named for the code, the page that starts 202515
                    // is reached, and its form page opens by name.
                    Assert.Contains("\"ProcessName\":\"请假申请\"", BPMName(site, 202515));
                    Assert.Contains("startBPM(202515)", site.GetText("/MausoleumManagement/EngineeringManagement/TombPatternConstructionList.aspx"));
                    Assert.Contains("<title>请假申请</title>", site.GetText("/BPMSite/Forms/Post.aspx?pn=" + Uri.EscapeDataString("请假申请")));
                }
                finally
                {
                    // Runs even on failure. It finds the added binding's ID, checks that the code
                    // now counts two processes, the one counted earlier plus the added one, and
                    // deletes the added one.
                    string id = Site.Query("select ID from BPM_Business2BPMProcess where BusinessCode=202515 and ProcessName='请假申请'").Rows[0][0].ToString();
                    Assert.Contains("<Count>2</Count>", GlobalObject.unescape(site.Ajax(Binding + "BPMList", "Grid", new { PageSize = 20, CurrentPage = 1, Condition = "A_BusinessCode_I_=_202515§" }).ToString()));
                    site.Ajax(Binding + "BPMList", "Del", new { ID = int.Parse(id) });
                }
                // After Del, the binding no longer names 请假申请.
                Assert.DoesNotContain("请假申请", BPMName(site, 202515));
            }
        }

        [Fact]
        public void AComplaintsFeeIsShownAndSaved()
        {
            using (Site site = Admin())
            {
                // A TaskID without a row gives the not-found text, and task 7000 shows its fee as
                // 100.00.
                Assert.Contains("数据库中不存在此记录", site.GetText("/BPMSite/Forms/ModifyComplaintsFee.aspx?TaskID=999999"));
                Assert.Contains("value=\"100.00\"", site.GetText("/BPMSite/Forms/ModifyComplaintsFee.aspx?TaskID=7000"));
                // Seconds 0 to 59 give fees from 1.50 to 60.50, never 100.00, so the saved total
                // is seen to change; at second 9, for example, the fee is "10.50".
                string fee = (DateTime.Now.Second + 1) + ".50";
                // Every fee field is sent, with the unused ones empty. The total Fee_HJ is read
                // back from 费用确认_合计.
                site.Ajax("WebRoot.BPMSite.Forms.ModifyComplaintsFee", "save", new { TaskID = "7000", Fee_WXFee_GSCD = fee, Fee_WXFee_SGDWCD = "", Fee_WXFee_KHZXCD = "", Fee_PCFee_GSCD_PC = "",
                    Fee_PCFee_GSCD_ZS = "", Fee_PCFee_GSCD_QT = "", Fee_PCFee_SGDWCD_PC = "", Fee_PCFee_SGDWCD_ZS = "", Fee_PCFee_SGDWCD_QT = "", Fee_WXFee_XJ = fee, Fee_PCFee_GSCD_XJ = "",
                    Fee_PCFee_SGDWCD_XJ = "", Fee_HJ = fee, Fee_ZFDate = "" });
                Assert.Equal(fee, Site.Query("select 费用确认_合计 from BPM_投诉处理单 where TaskID=7000").Rows[0][0].ToString());
                // Sets 费用确认_维修费用_公司承担 of task 7000 back to 100 after the save.
                Site.Query("update BPM_投诉处理单 set 费用确认_维修费用_公司承担=100 where TaskID=7000");
            }
        }
    }
}
