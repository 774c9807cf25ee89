/*
 * Builds a department's home page from the departmentid query value. Page_Load checks read
 * permission, resolves the department and stores its ID in view state. DirLoad then writes one
 * panel per department-info directory with its latest knowledge documents, and DepartmentPlanLoad
 * writes the department's plans for the current month. All HTML is appended as literal controls,
 * so the order of Controls.Add calls is the order of the output markup, and tags opened in one
 * call are closed in a later one.
 */
namespace WebRoot.OfficeManagement.Main
{
    using System.Data;
    using COSystemLib;
    using COSystemLib.Ado;
    using ProjectManagerLib;
    using COSystemLib.Base;
    using KnowledgeManagerLib;
    using System;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;


    public class DepartmentInfoList : BasePage
    {
        protected PlaceHolder DepartmentPlanPc;
        protected PlaceHolder jsPc;
        protected PlaceHolder Title;

        private void DepartmentPlanLoad()
        {
            // Plans are filtered by the current year and month and by the department ID that
            // Page_Load saved in view state, so Page_Load must run first.
            DataTable dataSource = new DepPlanning().findby(DateTime.Now.Year.ToString(),
                DateTime.Now.Month.ToString(), (string) ViewState["DepartmentID"], null);
            // This span is opened here and closed only at the end of the more-link HTML below.
            DepartmentPlanPc.Controls.Add(
                new LiteralControl("<span style=\"width:99.99%;Height:185px;Overflow:auto;\">\n" +
                                   "<table cellpadding=\"0\" cellspacing=\"0\" border=\"0\" width=\"100%\">"));
            for (int i = 0; i < dataSource.Rows.Count; i++)
            {
                DepartmentPlanPc.Controls.Add(new LiteralControl("<tr>"));
                // The href is single-quoted, so any apostrophes left by UrlEncode are turned into
                // %27 to keep the attribute intact.
                DepartmentPlanPc.Controls.Add(
                    new LiteralControl(
                        "<td class=\"NewsR\" style=\"padding-left:5px\"><Li><a class='Class' href='../ProjectManager/ProjectPlanningList.aspx?date=" +
                        DateTime.Now.ToShortDateString() + "&dutyCell=" +
                        Server.UrlEncode((string) ViewState["DepartmentID"]).Replace("'", "%27") + "' target=\"ResultFrame\">" + dataSource.Rows[i]["Content"] +
                        "</a>"));
                DepartmentPlanPc.Controls.Add(new LiteralControl(" 从" + dataSource.Rows[i]["StartDate"] + "至" +
                                                                 dataSource.Rows[i]["finalDate"]));
                // The person in charge is shown only when JoinPerName is not empty.
                if (!dataSource.Rows[i]["JoinPerName"].ToString().Equals(string.Empty))
                {
                    DepartmentPlanPc.Controls.Add(
                        new LiteralControl(" 负责人：<font color=#0066cc>" + dataSource.Rows[i]["JoinPerName"] +
                                           "</font>"));
                }
                DepartmentPlanPc.Controls.Add(new LiteralControl("</td>"));
                DepartmentPlanPc.Controls.Add(new LiteralControl("</tr>"));
                // The check comes after the row is written, so at most five plans appear (indexes
                // 0 to 4).
                if (i >= 4)
                {
                    break;
                }
            }
            DepartmentPlanPc.Controls.Add(new LiteralControl("<Table>"));
            string html = " \n<table width=\"100%\" cellpadding=\"2\" cellspacing=\"2\" border=\"0\"> \n<tr> \n\t" +
                          "<td style=\"TEXT-ALIGN: right;height:19\"><span style=\"padding:1;border:1px solid #c0c0c0;height:18\">" +
                          "<a href=\"../ProjectManager/ProjectPlanningList.aspx?date=" + DateTime.Now.ToShortDateString() +
                          "&dutyCell=" + Server.UrlEncode((string) ViewState["DepartmentID"]) + "\" class=\"More\" target=\"ResultFrame\">更多>>></a></span></td> \n" +
                          "</tr>\n</table></span>\n";
            DepartmentPlanPc.Controls.Add(new LiteralControl(html));
        }

        private void DirLoad()
        {
            // Each directory row must supply the DirName and DirID columns.
            DataTable keCengDirID = new SystemDirectory().findDepartmentInfo();
            for (int i = 0; i < keCengDirID.Rows.Count; i++)
            {
                // Each directory gets a half-width floating panel whose heading is DirName and
                // whose body is a scrolling span.
                string html =
                              "\n<div style=\"PADDING-RIGHT: 10px;FLOAT: left;WIDTH: 50%\"> \n<div class=\"LabTopM\">" +
                              keCengDirID.Rows[i]["DirName"] + "</div><span style=\"width:99.99%;Height:185px;Overflow:auto;\">\n";
                jsPc.Controls.Add(new LiteralControl(html));
                // This call must sit between the opening and closing HTML, because LoadKnowledge
                // appends its table to the same jsPc in sequence.
                LoadKnowledge(keCengDirID.Rows[i]["DirID"].ToString());
                // Closes the span, adds divider rows and closes the panel div.
                html =
                    "</span><table cellpadding=\"0\" cellspacing=\"0\" border=\"0\" width=\"100%\"> \n\t<tr>\n\t\t<td class=\"Line1\">" +
                    "\n\t\t</td>\n\t</tr>\n\t<tr>\n\t\t<td class=\"BottomHr\">&nbsp;" +
                    "\n\t\t</td>\n\t</tr>\n</table>\n</div>";
                jsPc.Controls.Add(new LiteralControl(html));
            }
        }

        private void LoadKnowledge(string Dir)
        {
            // Fetches the top documents in the directory for the saved department and the session
            // user, asking for 8; the loop below also stops at 8 rows.
            DataTable topKlowledge = new KnowledgeDocument().findDirTopKlowledge(Dir,
                (string) ViewState["DepartmentID"], getSession("UserID").ToString(), "8");
            jsPc.Controls.Add(
                new LiteralControl("<table cellpadding=\"0\" cellspacing=\"0\" border=\"0\" width=\"100%\">"));
            int i = 0;
            for (i = 0; (i < topKlowledge.Rows.Count) && (i < 8); i++)
            {
                jsPc.Controls.Add(new LiteralControl("<tr>"));
                jsPc.Controls.Add(
                    new LiteralControl(
                        "<td class=\"NewsR\" style=\"padding-left:5px\"><a class='Class' href='javascript:doView(" +
                        topKlowledge.Rows[i]["ID"] + ")'>" + topKlowledge.Rows[i]["Title"] + "</a></td>"));
                // The creation date is shown in the server's short date format.
                jsPc.Controls.Add(new LiteralControl("<td class=\"NewsL\" style=\"width:65px;\">" +
                                                     PublicFuction.CNullToDate(topKlowledge.Rows[i]["CreateDate"]).
                                                         ToShortDateString() + "</td>"));
                jsPc.Controls.Add(new LiteralControl("</tr>"));
            }
            jsPc.Controls.Add(new LiteralControl("<Table>"));
            // The more link opens the full document list for this directory in ResultFrame.
            string html =
                " \n<table width=\"100%\" cellpadding=\"2\" cellspacing=\"2\" border=\"0\"> \n<tr> \n\t<td style=\"TEXT-ALIGN: right;height:19\"><span style=" +
                "\"padding:1;border:1px solid #c0c0c0;height:18\"><a " +
                "href=\"../KnowledgeManager/KnowledgeList2.aspx?catalog=2&dirid=" + Dir + "&dirname=\" class=\"More\" " +
                "target=\"ResultFrame\">更多>>></a></span></td> \n</tr>\n</table>\n";
            jsPc.Controls.Add(new LiteralControl(html));
        }

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            Load += Page_Load;
        }

        private void Page_Load(object sender, EventArgs e)
        {
            Authorization purview = new Authorization("100508");
            // Nothing renders without read permission for this page's menu key, and nothing is
            // rebuilt on postback.
            if (purview.Read && !IsPostBack)
            {
                // Without departmentid, the lookup uses "0".
                if (Request.QueryString["departmentid"] != null)
                {
                    ViewState["DepartmentID"] = Request.QueryString["departmentid"].ToString();
                }
                else
                {
                    ViewState["DepartmentID"] = "0";
                }
                SystemDepartment department = new SystemDepartment();
                DataTable table = department.findDepName((string) ViewState["DepartmentID"]);
                if (table.Rows.Count > 0)
                {
                    // When the department is found, its name becomes the title and the ID is
                    // replaced by the stored DepartmentID value. Otherwise the requested ID is
                    // kept and the title stays empty.
                    string str = table.Rows[0]["DepartmentName"] as string ?? "";
                    Title.Controls.Add(new LiteralControl(str));
                    ViewState["DepartmentID"] = table.Rows[0]["DepartmentID"].ToString();
                }
                // DirLoad appends to jsPc; DepartmentPlanLoad writes to its own placeholder.
                DirLoad();

                DepartmentPlanLoad();
            }
        }
    }
}
