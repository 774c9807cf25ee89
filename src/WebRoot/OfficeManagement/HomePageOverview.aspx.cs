/*
 * Builds the office desk overview of reminder counts for the current user. On first load it stores
 * the session user id in view state and calls DeskOverviewProc once to get a single table. Each
 * section's HTML table is appended as literal controls to two placeholders. The personnel and
 * knowledge sections read rows by fixed position and are gated by permission flags. The equipment,
 * contract, rent, receivable and letting sections select rows by their GroupNum value and return
 * nothing when no row matches. Any exception inside drawTable ends the method quietly, so sections
 * added before it remain and later ones are absent.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using COSystemLib.Ado;
using COSystemLib.Base;
using HumanResourceLib.HumanInfo;
namespace WebRoot.OfficeManagement
{
    public class HomePageOverview : BasePage
    {
        protected System.Web.UI.WebControls.PlaceHolder HomeHtml;
        protected System.Web.UI.WebControls.PlaceHolder KnowHtml;
        /// <summary>
        /// Created with each page instance, so each request gets its own instance; drawTable uses
        /// it only for DeskOverviewProc.
        /// </summary>
        SystemWakeSetup desk = new SystemWakeSetup();
        private void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // The user id is kept in view state because drawTable reads it from there rather
                // than from the session.
                this.ViewState["userID"] = getSession("userid").ToString();
                drawTable();
            }
        }
        private void drawTable()
        {
            try
            {
                string ss = "";
                string number;
                int i = 0;
                // The one result table feeds every section. Rows 0 to 7 are personnel counts and
                // rows 8 to 10 are knowledge counts, read by position, so the procedure must
                // return them in that order. Later sections find their rows by GroupNum 4 to 8.
                // Too few rows makes the positional reads throw, which stops drawTable at that
                // point.
                DataTable dt = desk.DeskOverviewProc(this.ViewState["userID"].ToString());
                //---------------------------------------人事管理
                COSystemLib.Base.AuthorizationNoMsg b = new COSystemLib.Base.AuthorizationNoMsg("104005");
                // The personnel block only appears when the read flag is set. Its opening markup,
                // the count spans and the closing markup are separate literal controls, so they
                // must be added in this order to render a well-formed table.
                if (b.Read)
                {
                    ss = "<TABLE cellSpacing=\"0\" cellPadding=\"0\" width=\"99.99%\" border=\"0\">\n"
                                    + "\t\t\t\t\t\t<TR valign=\"top\"> \n"
                                    + "\t\t\t\t\t\t<TD class=\"NewsL\" style=\"FONT-WEIGHT:bold;WIDTH:75px;Padding:3px;BORDER-BOTTOM:#c0c0c0 1px solid;TEXT-ALIGN:left\">\n"
                                    + "\t\t\t\t\t\t\t<LI>\n"
                                    + "\t\t\t\t\t\t\t\t人事管理:</LI>\n"
                                    + "\t\t\t\t\t\t</TD>\n"
                                    + "\t\t\t\t\t\t<TD style=\"BORDER-BOTTOM:#c0c0c0 1px solid; TEXT-ALIGN:left\">\n";
                    HomeHtml.Controls.Add(new LiteralControl(ss));
                    ss = "<span class=DeskDiv>";                    
                    ss += "员工生日";
                    // Each count becomes the link text of a call to the client-side ActionPerform
                    // function with a code, a title and a page URL.
                    number = (dt.Rows[0]["CountNum"] != null ? dt.Rows[0]["CountNum"].ToString() : "0");
                    ss += "（<a href=\"javascript:ActionPerform('10400520','生日提醒','HumanResource/HumanInfo/UserMuster.aspx?action=Birthday');\"  class=\"Class\"  >" + number + "</a>） ";
                    ss += "</span>";
                    HomeHtml.Controls.Add(new LiteralControl(ss));

                    ss = "<span class=DeskDiv>";
                    ss += "证书到期";
                    number = (dt.Rows[1]["CountNum"] != null ? dt.Rows[1]["CountNum"].ToString() : "0");
                    ss += "（<a href=\"javascript:ActionPerform('8005400525','持证情况','HumanResource/HumanInfo/CertificateSearchList.aspx?action=Wake');\"  class=\"Class\"  >" + number + "</a>） ";
                    ss += "</span>";
                    HomeHtml.Controls.Add(new LiteralControl(ss));

                    ss = "<span class=DeskDiv>";
                    ss += "合同到期";
                    number = (dt.Rows[2]["CountNum"] != null ? dt.Rows[2]["CountNum"].ToString() : "0");
                    ss += "（<a href=\"javascript:ActionPerform('10400528','合同情况','HumanResource/HumanInfo/ContractSearchList.aspx?action=Wake');\"  class=\"Class\"  >" + number + "</a>） ";
                    ss += "</span>";
                    HomeHtml.Controls.Add(new LiteralControl(ss));

                    ss = "<span class=DeskDiv>";
                    ss += "试用期到期";
                    number = (dt.Rows[3]["CountNum"] != null ? dt.Rows[3]["CountNum"].ToString() : "0");
                    ss += "（<a href=\"javascript:ActionPerform('1040051001','试用期到期情况','HumanResource/HumanInfo/UserList.aspx?action=Trial');\"  class=\"Class\"  >" + number + "</a>） ";
                    ss += "</span>";
                    HomeHtml.Controls.Add(new LiteralControl(ss));
                    // A second permission object gates the next five counts: rows 4 to 7 and the
                    // new-employee count. Users without its Modify flag see only the first four
                    // personnel counts.
                    COSystemLib.Base.AuthorizationNoMsg a = new COSystemLib.Base.AuthorizationNoMsg("10400510");
                    if (a.Modify)
                    {
                        ss = "<span class=DeskDiv>";
                        ss += "离职申请";
                        number = (dt.Rows[4]["CountNum"] != null ? dt.Rows[4]["CountNum"].ToString() : "0");
                        ss += "（<a href=\"javascript:ActionPerform('1040051001','离职申请','HumanResource/HumanInfo/UserList.aspx?action=FireApp');\"  class=\"Class\"  >" + number + "</a>） ";
                        ss += "</span>";
                        HomeHtml.Controls.Add(new LiteralControl(ss));

                        ss = "<span class=DeskDiv title=\"需要签订合同但还未签订合同的员工\">";
                        ss += "合同未签";                        
                        number = (dt.Rows[5]["CountNum"] != null ? dt.Rows[5]["CountNum"].ToString() : "0");
                        ss += "（<a href=\"javascript:ActionPerform('1040051002','合同未签','HumanResource/HumanInfo/UserMuster.aspx?action=Desk4');\"  class=\"Class\"  >" + number + "</a>） ";
                        ss += "</span>";
                        HomeHtml.Controls.Add(new LiteralControl(ss));

                        ss = "<span class=DeskDiv title=\"需要办理保险但还未办理的正式员工\">";
                        ss += "保险未办";
                        number = (dt.Rows[6]["CountNum"] != null ? dt.Rows[6]["CountNum"].ToString() : "0");
                        ss += "（<a href=\"javascript:ActionPerform('1040051003','保险未办','HumanResource/HumanInfo/UserMuster.aspx?action=Desk5');\"  class=\"Class\"  >" + number + "</a>） ";
                        ss += "</span>";
                        HomeHtml.Controls.Add(new LiteralControl(ss));

                        ss = "<span class=DeskDiv title=\"需要办理停保但还未办理的离职员工\">";
                        ss += "保险未停";
                        number = (dt.Rows[7]["CountNum"] != null ? dt.Rows[7]["CountNum"].ToString() : "0");
                        ss += "（<a href=\"javascript:ActionPerform('104005104','保险未停','HumanResource/HumanInfo/UserMuster.aspx?action=Desk6');\"  class=\"Class\"  >" + number + "</a>） ";
                        ss += "</span>";
                        HomeHtml.Controls.Add(new LiteralControl(ss));

                        // The new-employee count does not come from the desk table. It is a
                        // separate count over system_users of rows with isdifficulty = -1 and a
                        // non-null beginWorkDate. It is narrowed to the DepartmentID list in the
                        // ManageDepartmentsID session value only when that value is present and
                        // non-blank; otherwise every department is counted.
                        DataTable dt1 = new DataTable();
                        string sql = "select count(*) as CountNum from system_users where  1=1 \n" +
                            (System.Web.HttpContext.Current.Session["ManageDepartmentsID"] != null && System.Web.HttpContext.Current.Session["ManageDepartmentsID"].ToString().Trim().Length > 0 ? " And DepartmentID IN(" + System.Web.HttpContext.Current.Session["ManageDepartmentsID"].ToString().Trim() + ") \n" : string.Empty)
                                    + " And isdifficulty =-1 and not beginWorkDate is null";
                        COSystemLib.DataSource.Query(sql, null, dt1);
                        string ssvalue = "0";
                        if (dt1 != null && dt1.Rows.Count > 0)
                        {
                            ssvalue = dt1.Rows[0]["CountNum"].ToString();
                        }
                        ss = "<span class=DeskDiv title=\"需要办理入职但还未办理的员工\">";
                        ss += "新进员工";
                        number = !ssvalue.Equals("") ? ssvalue : "0";
                        ss += "（<a href=\"javascript:ActionPerform('1040051001','新进员工','HumanResource/HumanInfo/UserList.aspx?action=Desk7');\"  class=\"Class\"  >" + number + "</a>） ";
                        ss += "</span>";
                        HomeHtml.Controls.Add(new LiteralControl(ss));
                    }                    
                    // The closing cell and table and the 2px spacer row are added whether or not
                    // the Modify block ran, so the opening markup is always balanced.
                    ss = "	</TD> \n"
                                + "\t\t\t\t\t</TR>\n"
                                + "\t\t\t\t\t<TR>\n"
                                + "\t\t\t\t\t\t<TD colspan=\"2\" style=\"HEIGHT:2px\"></TD>\n"
                                + "\t\t\t\t\t</TR>\n"
                                + "\t\t\t\t</TABLE>\n"; ;
                    HomeHtml.Controls.Add(new LiteralControl(ss));
                }
                //---------------------------------------知识管理
                COSystemLib.Base.AuthorizationNoMsg c = new COSystemLib.Base.AuthorizationNoMsg("9005");
                // The knowledge block goes into KnowHtml, not HomeHtml. Its links call
                // ActionPerform on the topmost window.
                if (c.Read)
                {
                    ss = "<TABLE cellSpacing=\"0\" cellPadding=\"0\" width=\"99.99%\" border=\"0\">\n"
                                    + "\t\t\t\t\t\t<TR valign=\"top\"> \n"
                                    + "\t\t\t\t\t\t<TD class=\"NewsL\" style=\"FONT-WEIGHT:bold;WIDTH:75px;Padding:3px;BORDER-BOTTOM:#c0c0c0 1px solid;TEXT-ALIGN:left\">\n"
                                    + "\t\t\t\t\t\t\t<LI>\n"
                                    + "\t\t\t\t\t\t\t\t知识管理:</LI>\n"
                                    + "\t\t\t\t\t\t</TD>\n"
                                    + "\t\t\t\t\t\t<TD style=\"BORDER-BOTTOM:#c0c0c0 1px solid; TEXT-ALIGN:left\">\n";
                    KnowHtml.Controls.Add(new LiteralControl(ss));
                    // Here i holds the row index for each count: 8, 9 and 10 in turn.
                    i = 8;
                    ss = "<span class=DeskDiv title=\"您还未阅读的文章数量\">";
                    ss += "您还未阅读";
                    number = (dt.Rows[i]["CountNum"] != null ? dt.Rows[i]["CountNum"].ToString() : "0");
                    ss += "（<a href=\"javascript:top.ActionPerform('900501','您还未阅读','KnowledgeManager/KnowledgeList2.aspx?action=1');\"  class=\"Class\"  >" + number + "</a>）篇,";
                    ss += "</span>";
                    KnowHtml.Controls.Add(new LiteralControl(ss));
                    i = 9;
                    ss = "<span class=DeskDiv title=\"您可以阅读的文章数量\">";
                    ss += "您可以阅读";
                    number = (dt.Rows[i]["CountNum"] != null ? dt.Rows[i]["CountNum"].ToString() : "0");
                    ss += "（<a href=\"javascript:top.ActionPerform('900502','您可以阅读','KnowledgeManager/KnowledgeList2.aspx?action=2');\"  class=\"Class\"  >" + number + "</a>）篇,";
                    ss += "</span>";
                    KnowHtml.Controls.Add(new LiteralControl(ss));
                    i = 10;
                    ss = "<span class=DeskDiv title=\"您创建的文章数量\">";
                    ss += "您创建了";
                    number = (dt.Rows[i]["CountNum"] != null ? dt.Rows[i]["CountNum"].ToString() : "0");
                    ss += "（<a href=\"javascript:top.ActionPerform('900503','您创建了','KnowledgeManager/KnowledgeList2.aspx?action=3');\"  class=\"Class\"  >" + number + "</a>）篇. ";
                    ss += "</span>";
                    KnowHtml.Controls.Add(new LiteralControl(ss));
                    ss = "	</TD> \n"
                                + "\t\t\t\t\t</TR>\n"
                                + "\t\t\t\t\t<TR>\n"
                                + "\t\t\t\t\t\t<TD colspan=\"2\" style=\"HEIGHT:2px\"></TD>\n"
                                + "\t\t\t\t\t</TR>\n"
                                + "\t\t\t\t</TABLE>\n";
                    KnowHtml.Controls.Add(new LiteralControl(ss));
                }
                //--------------------------------------设备管理
                KnowHtml.Controls.Add(new LiteralControl(EquipMaintainPlan(dt)));

                //--------------------------------------合同管理
                KnowHtml.Controls.Add(new LiteralControl(ContractSquarePlan(dt)));

                //--------------------------------------租赁合同
                KnowHtml.Controls.Add(new LiteralControl(RentContract(dt)));

                //--------------------------------------应收款提醒
                KnowHtml.Controls.Add(new LiteralControl(ShouldCharge(dt)));

                //--------------------------------------出租管理提醒
                KnowHtml.Controls.Add(new LiteralControl(RentMaster(dt)));

            }
            catch
            {
                
            }
        }

        #region 设备管理的维保提醒
        /// <summary>
        /// Scans every row and keeps those whose GroupNum text is "4", adding one span per match
        /// with its CountNum ("0" when empty) and Unit. The whole table is built first and is
        /// thrown away when nothing matched. For example, two matching rows give two spans in one
        /// cell, and no match returns an empty string.
        /// </summary>
        private string EquipMaintainPlan(DataTable dt)
        {
            StringBuilder strbld = new StringBuilder();
            strbld.Append("<TABLE cellSpacing=\"0\" cellPadding=\"0\" width=\"99.99%\" border=\"0\">\n"
                              + "\t\t\t\t\t\t<TR valign=\"top\"> \n"
                              + "\t\t\t\t\t\t<TD class=\"NewsL\" style=\"FONT-WEIGHT:bold;WIDTH:75px;Padding:3px;BORDER-BOTTOM:#c0c0c0 1px solid;TEXT-ALIGN:left\">\n"
                              + "\t\t\t\t\t\t\t<LI>\n"
                              + "\t\t\t\t\t\t\t\t设备管理:</LI>\n"
                              + "\t\t\t\t\t\t</TD>\n"
                              + "\t\t\t\t\t\t<TD style=\"BORDER-BOTTOM:#c0c0c0 1px solid; TEXT-ALIGN:left\">\n");
            int existCount = 0;

            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The comparison is on text, so an integer column value 4 and a string "4" both
                // match.
                if (dt.Rows[i]["GroupNum"].ToString().Equals("4"))
                {
                    existCount++;
                    strbld.Append("<span class=DeskDiv title=\"近期维保计划\">")
                                 .Append("您负责的维保计划");

                    string num = dt.Rows[i]["CountNum"].ToString().Equals("") ? "0" : dt.Rows[i]["CountNum"].ToString();
                    strbld.Append("（<a href=\"javascript:top.ActionPerform('9000001','维保计划','../PropertyManagement/Equip/Equip/PlanViewIndex.aspx');\"  class=\"Class\"  >" + num + "</a>）" + dt.Rows[i]["Unit"].ToString()).Append("</span>");
                }
            }
            strbld.Append("	</TD> \n"
                                + "\t\t\t\t\t</TR>\n"
                                + "\t\t\t\t\t<TR>\n"
                                + "\t\t\t\t\t\t<TD colspan=\"2\" style=\"HEIGHT:2px\"></TD>\n"
                                + "\t\t\t\t\t</TR>\n"
                                + "\t\t\t\t</TABLE>\n");

            if (existCount > 0)
            {
                return strbld.ToString();
            }
            return string.Empty;
        }
        #endregion

        #region 合同管理
        /// <summary>
        /// Takes GroupNum 5 rows through a DataTable.Select filter. Each row's Title becomes the
        /// tooltip and its Name the label. A row named 到期合同 links to the expiry report with
        /// EndDateType set from its Number column; every other row links to the detail report with
        /// PayDirection set from Number.
        /// </summary>
        private string ContractSquarePlan(DataTable dt)
        {
            StringBuilder strbld = new StringBuilder();
            strbld.Append("<TABLE cellSpacing=\"0\" cellPadding=\"0\" width=\"99.99%\" border=\"0\">\n"
                            + "\t\t\t\t\t\t<TR valign=\"top\"> \n"
                            + "\t\t\t\t\t\t<TD class=\"NewsL\" style=\"FONT-WEIGHT:bold;WIDTH:75px;Padding:3px;BORDER-BOTTOM:#c0c0c0 1px solid;TEXT-ALIGN:left\">\n"
                            + "\t\t\t\t\t\t\t<LI>\n"
                            + "\t\t\t\t\t\t\t\t合同管理:</LI>\n"
                            + "\t\t\t\t\t\t</TD>\n"
                            + "\t\t\t\t\t\t<TD style=\"BORDER-BOTTOM:#c0c0c0 1px solid; TEXT-ALIGN:left\">\n");

            DataRow[] rows = dt.Select("GroupNum=5");
            for (int i = 0; i < rows.Length; i++)
            {
                strbld.Append("<span class=DeskDiv title=\"" + rows[i]["Title"].ToString() + "\">").Append(rows[i]["Name"].ToString());
                string number = (!rows[i]["CountNum"].ToString().Equals("") ? rows[i]["CountNum"].ToString() : "0");
                // A comma follows every entry except the last: three rows render as "a,b,c".
                string j = (i == rows.Length - 1) ? "" : ",";
                if (rows[i]["Name"].ToString() == "到期合同")
                {
                    strbld.Append("（<a href=\"javascript:top.ActionPerform('10400001','到期合同表','ContractManager/Report/ContractListReport.aspx?SearchRemind=2&ContractStatus=1&EndDateType=" + rows[i]["Number"].ToString() + "');\"  class=\"Class\"  >" + number + "</a>）" + rows[i]["Unit"].ToString() + "" + j + "");
                }
                else
                {
                    strbld.Append("（<a href=\"javascript:top.ActionPerform('10400001','合同明细表','ContractManager/Report/ContractListReport.aspx?SearchRemind=1&PayDirection=" + rows[i]["Number"].ToString() + "');\"  class=\"Class\"  >" + number + "</a>）" + rows[i]["Unit"].ToString() + "" + j + "");
                }
                strbld.Append("</span>");
            }
            strbld.Append("	</TD> \n"
                            + "\t\t\t\t\t</TR>\n"
                            + "\t\t\t\t\t<TR>\n"
                            + "\t\t\t\t\t\t<TD colspan=\"2\" style=\"HEIGHT:2px\"></TD>\n"
                            + "\t\t\t\t\t</TR>\n"
                            + "\t\t\t\t</TABLE>\n");
            // The table text is built in every case but is returned only when at least one row
            // matched.
            if (rows.Length > 0)
            {
                return strbld.ToString();
            }
            return string.Empty;
        }
        #endregion

        #region 租赁合同
        /// <summary>
        /// Works like the contract section but for GroupNum 6, with one link target and no
        /// separator between entries. existCount ends equal to rows.Length.
        /// </summary>
        private string RentContract(DataTable dt)
        {
            StringBuilder strbld = new StringBuilder();
            strbld.Append("<TABLE cellSpacing=\"0\" cellPadding=\"0\" width=\"99.99%\" border=\"0\">\n"
                            + "\t\t\t\t\t\t<TR valign=\"top\"> \n"
                            + "\t\t\t\t\t\t<TD class=\"NewsL\" style=\"FONT-WEIGHT:bold;WIDTH:75px;Padding:3px;BORDER-BOTTOM:#c0c0c0 1px solid;TEXT-ALIGN:left\">\n"
                            + "\t\t\t\t\t\t\t<LI>\n"
                            + "\t\t\t\t\t\t\t\t租赁合同:</LI>\n"
                            + "\t\t\t\t\t\t</TD>\n"
                            + "\t\t\t\t\t\t<TD style=\"BORDER-BOTTOM:#c0c0c0 1px solid; TEXT-ALIGN:left\">\n");
            int existCount = 0;
            DataRow[] rows = dt.Select("GroupNum=6");
            for (int i = 0; i < rows.Length; i++)
            {
                existCount++;
                strbld.Append("<span class=DeskDiv title=\"" + rows[i]["Title"].ToString() + "\">").Append(rows[i]["Name"].ToString());
                string number = (!rows[i]["CountNum"].ToString().Equals("") ? rows[i]["CountNum"].ToString() : "0");
                string j = "";
                strbld.Append("（<a href=\"javascript:top.ActionPerform('303010','合同管理','Rent/RentContractIndex.aspx?HouseID=0&ContractStatus=2&EndDateType=" + rows[i]["Number"].ToString() + "');\"  class=\"Class\"  >" + number + "</a>）" + rows[i]["Unit"].ToString() + "" + j + "").Append("</span>");
            }
            strbld.Append("	</TD> \n"
                            + "\t\t\t\t\t</TR>\n"
                            + "\t\t\t\t\t<TR>\n"
                            + "\t\t\t\t\t\t<TD colspan=\"2\" style=\"HEIGHT:2px\"></TD>\n"
                            + "\t\t\t\t\t</TR>\n"
                            + "\t\t\t\t</TABLE>\n");
            if (existCount > 0)
            {
                return strbld.ToString();
            }
            return string.Empty;
        }
        #endregion

        #region 应收款查询（费管）
        private string ShouldCharge(DataTable dt)
        {
            // The URL is left open inside ActionPerform's third string argument. GetRemindHtml
            // appends "&EndDateType=…" and then closes it with "');", so callers must pass a URL
            // that already has a query string and no closing quote.
            string url = "javascript:top.ActionPerform('30351520','应收款查询','charge/ChargeCalc/CustomerChargeDetailQueryList.aspx?HouseID=0&LinkFlag=6&LinkData=1&BeginDate=&EndDate=";
            return GetRemindHtml("应收款", 7, url, dt);
        }
        #endregion
        #region 出租管理提醒
        private string RentMaster(DataTable dt)
        {
            string url = "javascript:top.ActionPerform('302520','出租管理查询','Tenement/Rent_Index.aspx?HouseID=0";
            // Same open-ended URL rule as above, for group 8.
            return GetRemindHtml("出租管理", 8, url, dt);
        }
        #endregion
        #region 生成提醒消息
        /// <summary>
        /// Shared builder for the receivable and letting sections. RemindTitle labels the left
        /// cell, and the filter is built from the group number; for example, 7 gives "GroupNum=7".
        /// Each row adds a span with its Title as tooltip, its Name, a link whose text is CountNum
        /// ("0" when empty), and its Unit. An empty string is returned when no row matched.
        /// </summary>
        private string GetRemindHtml(string RemindTitle, int GroupNum, string URL, DataTable dt)
        {
            StringBuilder strbld = new StringBuilder();
            strbld.Append("<TABLE cellSpacing=\"0\" cellPadding=\"0\" width=\"99.99%\" border=\"0\">\n"
                           + "\t\t\t\t\t\t<TR valign=\"top\"> \n"
                           + "\t\t\t\t\t\t<TD class=\"NewsL\" style=\"FONT-WEIGHT:bold;WIDTH:75px;Padding:3px;BORDER-BOTTOM:#c0c0c0 1px solid;TEXT-ALIGN:left\">\n"
                           + "\t\t\t\t\t\t\t<LI>\n"
                           + "\t\t\t\t\t\t\t\t" + RemindTitle + ":</LI>\n"
                           + "\t\t\t\t\t\t</TD>\n"
                           + "\t\t\t\t\t\t<TD style=\"BORDER-BOTTOM:#c0c0c0 1px solid; TEXT-ALIGN:left\">\n");
            int existCount = 0;
            DataRow[] rows = dt.Select("GroupNum=" + GroupNum.ToString());
            for (int i = 0; i < rows.Length; i++)
            {
                existCount++;
                strbld.Append("<span class=DeskDiv title=\"" + rows[i]["Title"].ToString() + "\">").Append(rows[i]["Name"].ToString());
                string number = (!rows[i]["CountNum"].ToString().Equals("") ? rows[i]["CountNum"].ToString() : "0");                
                string j = "";
                // For example, the letting section and a row whose Number is 30 give
                // javascript:top.ActionPerform('302520','出租管理查询','Tenement/Rent_Index.aspx?HouseID=0&EndDateType=30');
                strbld.Append("（<a href=\"" + URL + "&EndDateType=" + rows[i]["Number"].ToString() + "');\"  class=\"Class\"  >" + number + "</a>）" + rows[i]["Unit"].ToString() + "" + j + "")
                      .Append("</span>");
            }

            strbld.Append("	</TD> \n"
                          + "\t\t\t\t\t</TR>\n"
                          + "\t\t\t\t\t<TR>\n"
                          + "\t\t\t\t\t\t<TD colspan=\"2\" style=\"HEIGHT:2px\"></TD>\n"
                          + "\t\t\t\t\t</TR>\n"
                          + "\t\t\t\t</TABLE>\n");

            if (existCount > 0)
            {
                return strbld.ToString();
            }
            return string.Empty;
        }
        #endregion

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent is where this class attaches Page_Load to Load, so it must run
        /// before the Load event is raised.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
