/*
 * Renders a printable profile for one employee. On the first request, Page_Load copies the report
 * and user ids from the query string into ViewState and calls PrintText. PrintText loads the
 * user's main row and builds an HTML table-row fragment for each of six sections: education,
 * family, work experience, change history, training and certificates. Each section is padded to at
 * least three rows and stored in a new column on that same row. The enriched table then goes to
 * Report.ReportView, and the returned markup is placed into the PrintView placeholder.
 */
using System;
using System.Data;
using System.Linq; 
using System.Web;
using System.Web.Security; 
using System.Web.UI; 
using System.Web.UI.HtmlControls; 
using System.Web.UI.WebControls; 
using System.Text;
using ReportManagerLib;
using COSystemLib.Base;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    /// <summary>
    ///报表打印
    /// </summary>
    public partial class UserListPrint : BasePage
    { 
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Rendering happens only on the first request. On a postback nothing is added to
            // PrintView, so the placeholder stays empty.
            if (!IsPostBack)
            {
                // Both ReportID and userID must be present in the query string. Calling ToString
                // on a missing parameter throws before anything is rendered.
                this.ViewState["ReportID"] = Request.QueryString["ReportID"].ToString();
                this.ViewState["userID"] = Request.QueryString["userID"].ToString();
                // The ids are passed straight from ViewState. PrintText later reads ReportID from
                // ViewState again, so both places must hold the same value.
                PrintText(this.ViewState["ReportID"].ToString(),this.ViewState["userID"].ToString());
            }
        }

        /// <summary>
        /// Formats a value as "MM-dd HH:mm" via PublicFuction.CNullToDate. If the converted date
        /// equals DateTime.MinValue or DateTime.MaxValue, it is treated as no date and an empty
        /// string is returned.
        /// </summary>
        private string CCToEmpty(object obj)
        {
            DateTime date = PublicFuction.CNullToDate(obj);
            if (date == DateTime.MaxValue || date == DateTime.MinValue)
            {
                return "";
            }
            else
            {
                return date.ToString("MM-dd HH:mm");
            }
        }

        /// <summary>
        /// Builds one checkbox with a label for each service level whose StyleID matches the given
        /// value. A box is pre-checked when its LevelID equals the row's ServiceLevel.
        /// </summary>
        private string GetLevelList(DataRow dr,string StyleID)
        {
            StringBuilder sbUserLevel = new StringBuilder();
            // StyleID is placed inside an SQL IN clause, so a single value yields a one-element
            // list.
            DataTable dt = new ServiceLib.ServiceLevel().query(" And A.StyleID IN('" + StyleID + "') ");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The comparison is ordinal string equality on ToString output, so formatting
                // differences such as leading zeros prevent a match.
                sbUserLevel.Append("<input type=checkbox " + (dr["ServiceLevel"].ToString().Equals(dt.Rows[i]["LevelID"].ToString()) ? "checked" : string.Empty) + " /><label>" + dt.Rows[i]["LevelName"].ToString() + "</label>");
            }
            return sbUserLevel.ToString();
        }
        /// <summary>
        /// Loads the user's main row and appends one HTML column per detail section. It then
        /// renders the report through ReportView. All sections reuse the same StringBuilder strb2
        /// and the same row counter j2, which are reset before each section.
        /// </summary>
        private void PrintText(string ReportID, string userID)
        {
            Report rpReport = new Report();
            // Single quotes in userID are doubled so the id stays inside the quoted literal of the
            // filter string.
            DataTable oTable = new HumanResourceLib.HumanInfo.FindUsers().QueryForPrint("and A.UserID='" + userID.Replace("'", "''") + "' ");
            // Sections are built only when exactly one row comes back. With zero or several rows,
            // the table goes to ReportView unchanged, without any of the section columns.
            if (oTable.Rows.Count == 1)
            {
                DataRow r = oTable.Rows[0];

                #region 赋值and去掉null
                // A non-empty photo path becomes an img tag 100px high. Otherwise a grey
                // placeholder span is stored, so the report never shows an empty cell here.
                if (r["EmployeePicFullPath"].ToString() != "")    //照片
                    r["EmployeePicFullPath"] = "<img alt=\"\" height=\"100px\" src=\"" + r["EmployeePicFullPath"] + "\" />";
                else
                    r["EmployeePicFullPath"] = "<span style=\"color:#DDDDDD\">无照片</span>";
                #endregion

                //教育背景
                DataTable dty = new HumanResourceLib.HumanInfo.Education().findByUserID(userID);
                // j2 counts the rows emitted for the current section. The padding loop below uses
                // it to reach a minimum of three rows.
                int j2 = 0;
                StringBuilder strb2 = new StringBuilder();
                for (int i = 0; i < dty.Rows.Count; i++)
                {
                    j2++;
                    // Each education row has five cells. Only the first and last carry the thick
                    // left and right borders that frame the printed table.
                    strb2.Append("<TR height=30> \n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-left: #000000 2px solid;\" align=center>" + dty.Rows[i]["GraduateDate"] + "&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=left>" + dty.Rows[i]["GraduateSchool"] + "&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=left>" + dty.Rows[i]["GraduateMajor"] + "&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=left>" + dty.Rows[i]["LevelName"] + "&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-right: #000000 2px solid;\" align=center>&nbsp;</TD></TR>\n");
                }
                // Pads the section with blank rows up to three. For example, one education record
                // leaves j2 at 1, so two blank rows are appended.
                while (j2 < 3)
                {
                    j2++;
                    strb2.Append("<TR height=30> \n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-left: #000000 2px solid;\" align=middle>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=middle>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=middle>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=middle>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-right: #000000 2px solid;\" align=middle>&nbsp;</TD></TR>\n");
                }
                // Each section column is added only after the query, so ReportView sees it as an
                // extra field on the single user row.
                oTable.Columns.Add("EducationInfo");
                oTable.Rows[0]["EducationInfo"] = strb2;

                //家庭成员
                DataTable dt2 = new HumanResourceLib.HumanInfo.FamilyInfo().findByUserID(userID);
                j2 = 0;
                // Setting Length to 0 empties the shared builder so the family section starts from
                // nothing.
                strb2.Length = 0;
                for (int i = 0; i < dt2.Rows.Count; i++)
                {
                    j2++;
                    // Family rows have six cells. The fifth is always blank, and the last shows
                    // Mobile, falling back to Phone when Mobile is empty.
                    strb2.Append("<TR height=30> \n<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-left: #000000 2px solid;\" align=center>" + dt2.Rows[i]["Relation"] + "&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=left>" + dt2.Rows[i]["MemberName"] + "&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=left>" + dt2.Rows[i]["Age"] + "&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=left>" + dt2.Rows[i]["WorkDep"] + "&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=left>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-right: #000000 2px solid;\" align=center>" + (dt2.Rows[i]["Mobile"].ToString() == "" ? dt2.Rows[i]["Phone"] : dt2.Rows[i]["Mobile"]) + "&nbsp;</TD></TR>\n");
                }
                // The blank padding rows have six cells, matching the family data rows.
                while (j2 < 3)
                {
                    j2++;
                    strb2.Append("<TR height=30> \n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-left: #000000 2px solid;\" align=middle>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=middle>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=middle>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=middle>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=middle>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-right: #000000 2px solid;\" align=middle>&nbsp;</TD></TR>\n");
                }
                oTable.Columns.Add("FamilyInfo");
                oTable.Rows[0]["FamilyInfo"] = strb2;

                //工作经历
                DataTable dte = new HumanResourceLib.HumanInfo.Experience().findByUserID(userID);
                // Resets the counter for the work-experience section.
                j2 = 0;
                // Clears the shared builder before the work-experience section.
                strb2.Length = 0;
                for (int i = 0; i < dte.Rows.Count; i++)
                {
                    j2++;
                    // Work-experience rows have seven cells. The third, fifth and seventh are left
                    // blank, and the other four show WorkDate, Dept, Job and FireReason.
                    strb2.Append("<TR height=30> \n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-left: #000000 2px solid;\" align=center>" + dte.Rows[i]["WorkDate"] + "&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=left>" + dte.Rows[i]["Dept"] + "&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=left>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=left>" + dte.Rows[i]["Job"] + "&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=left>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=left>" + dte.Rows[i]["FireReason"] + "&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-right: #000000 2px solid;\" align=center>&nbsp;</TD></TR>\n");
                }
                // The padding rows also have seven cells, keeping the column count consistent with
                // the data rows.
                while (j2 < 3)
                {
                    j2++;
                    strb2.Append("<TR height=30> \n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-left: #000000 2px solid;\" align=middle>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=middle>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=middle>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=middle>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=middle>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=middle>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-right: #000000 2px solid;\" align=middle>&nbsp;</TD></TR>\n");
                }
                oTable.Columns.Add("WorkExperienceInfo");
                oTable.Rows[0]["WorkExperienceInfo"] = strb2;

                //员工变动明细
                DataTable dt5 = new HumanResourceLib.HumanInfo.ChangeDetail().find(userID);
                // Resets the counter for the change-history section.
                j2 = 0;
                // Clears the shared builder before the change-history section.
                strb2.Length = 0;
                for (int i = 0; i < dt5.Rows.Count; i++)
                {
                    // A record is shown when it has a new department or business, or its TypeId is
                    // "2". A record with TypeId "6" is never shown, even if it has a new
                    // department.
                    if ((dt5.Rows[i]["NewDep"].ToString() != "" || dt5.Rows[i]["NewBusiness"].ToString() != "" || dt5.Rows[i]["TypeId"].ToString() == "2") && dt5.Rows[i]["TypeId"].ToString() != "6")
                    {
                        // j2 counts only the records that pass the filter. For example, five
                        // records with one passing still get two blank padding rows.
                        j2++;
                        string forcedateEnd = "";
                        // When the next record has TypeId "4", its ForceDate is taken as the end
                        // date. The cell then shows "start-end", both in yyyy.MM.dd. Otherwise
                        // only the start date appears.
                        if (i + 1 < dt5.Rows.Count)
                            if (dt5.Rows[i + 1]["TypeId"].ToString() == "4")
                                forcedateEnd = PublicFuction.CNullToDate(dt5.Rows[i + 1]["ForceDate"], "yyyy.MM.dd");
                        string forcedate = PublicFuction.CNullToDate(dt5.Rows[i]["ForceDate"], "yyyy.MM.dd") + (forcedateEnd == "" ? "" : "-" + forcedateEnd);
                        string summary = dt5.Rows[i]["Summary"].ToString();
                        // Records with TypeId "2" have a fixed label put before their Summary
                        // text.
                        if (dt5.Rows[i]["TypeId"].ToString() == "2")
                            summary = "员工转正！" + summary;
                        // Records with TypeId "5" have a different fixed label put before their
                        // Summary text.
                        if (dt5.Rows[i]["TypeId"].ToString() == "5")
                            summary = "员工复职！" + summary;

                        // Change rows have four cells: the date range, the new department name,
                        // the new business name and the summary.
                        strb2.Append("<TR height=30> \n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-left: #000000 2px solid;\" align=center>" + forcedate + "&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=left>" + dt5.Rows[i]["NewDepartmentName"] + "&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=left>" + dt5.Rows[i]["NewBusinessName"] + "&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-right: #000000 2px solid;\" align=left>" + summary + "&nbsp;</TD></TR>\n");
                    }
                }
                // Pads the change history to three rows using four-cell blank rows.
                while (j2 < 3)
                {
                    j2++;
                    strb2.Append("<TR height=30> \n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-left: #000000 2px solid;\" align=middle>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=middle>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=middle>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-right: #000000 2px solid;\" align=middle>&nbsp;</TD></TR>\n");
                }
                oTable.Columns.Add("WorkChangeInfo");
                oTable.Rows[0]["WorkChangeInfo"] = strb2;

                //培训情况
                DataTable dt2t = new HumanResourceLib.HumanInfo.TrainExperience().findByUserID(userID);
                // Resets the counter for the training section.
                j2 = 0;
                // Clears the shared builder before the training section.
                strb2.Length = 0;
                for (int i = 0; i < dt2t.Rows.Count; i++)
                {
                    j2++;
                    // Training rows have four cells: TrainDate, TrainName, TrainDep and
                    // Certificate.
                    strb2.Append("<TR height=30> \n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-left: #000000 2px solid;\" align=center>" + dt2t.Rows[i]["TrainDate"] + "&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=left>" + dt2t.Rows[i]["TrainName"] + "&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=left>" + dt2t.Rows[i]["TrainDep"] + "&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-right: #000000 2px solid;\" align=left>" + dt2t.Rows[i]["Certificate"] + "&nbsp;</TD></TR>\n");
                }
                // Pads the training section to three rows with four-cell blank rows.
                while (j2 < 3)
                {
                    j2++;
                    strb2.Append("<TR height=30> \n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-left: #000000 2px solid;\" align=middle>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=middle>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=middle>&nbsp;</TD>\n" +
                    "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-right: #000000 2px solid;\" align=middle>&nbsp;</TD></TR>\n");
                }
                oTable.Columns.Add("TrainExperienceInfo");
                oTable.Rows[0]["TrainExperienceInfo"] = strb2;

                //员工技能
                DataTable dta = new HumanResourceLib.HumanInfo.Certificate().findByUserID(userID);
                // Resets the counter for the certificate section.
                j2 = 0;
                // Clears the shared builder before the certificate section.
                strb2.Length = 0;
                for (int i = 0; i < dta.Rows.Count; i++)
                {
                    j2++;
                    string validDate = "";
                    // An empty validDate is shown as a fixed label. Otherwise the cell shows the
                    // validDateStart and validDate values in yyyy-MM-dd, joined by a line break.
                    validDate = (dta.Rows[i]["validDate"].ToString() == "") ? "永久有效" : "从" + PublicFuction.CNullToDate(dta.Rows[i]["validDateStart"], "yyyy-MM-dd") + "<br/>至" + PublicFuction.CNullToDate(dta.Rows[i]["validDate"], "yyyy-MM-dd");
                    // Only the last record, and only when there are at least four records (i of 3
                    // or more), gets the thick bottom border that closes the printed frame.
                    if (i == dta.Rows.Count - 1 && i >= 3)
                    {
                        strb2.Append("<TR height=30> \n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-left: #000000 2px solid;border-bottom: #000000 2px solid;\" align=center>" + dta.Rows[i]["CertificateTypeName"] + "/" + dta.Rows[i]["CertificateLevelName"] + "&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-bottom: #000000 2px solid;\" align=left>" + dta.Rows[i]["CertificateNo"] + "&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-bottom: #000000 2px solid;\" align=left>" + dta.Rows[i]["CertificateNameName"] + "&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-bottom: #000000 2px solid;\" align=left>" + dta.Rows[i]["ByDep"] + "&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-bottom: #000000 2px solid;\" align=left>" + PublicFuction.CNullToDate(dta.Rows[i]["TransferDate"], "yyyy-MM-dd") + "&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-right: #000000 2px solid;border-bottom: #000000 2px solid;\" align=left>" + validDate + "&nbsp;</TD></TR>\n");
                    }
                    else
                    {
                        // All other certificate records use the same six cells without the bottom
                        // border.
                        strb2.Append("<TR height=30> \n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-left: #000000 2px solid;\" align=center>" + dta.Rows[i]["CertificateTypeName"] + "/" + dta.Rows[i]["CertificateLevelName"] + "&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=left>" + dta.Rows[i]["CertificateNo"] + "&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=left>" + dta.Rows[i]["CertificateNameName"] + "&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=left>" + dta.Rows[i]["ByDep"] + "&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=left>" + PublicFuction.CNullToDate(dta.Rows[i]["TransferDate"], "yyyy-MM-dd") + "&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-right: #000000 2px solid;\" align=left>" + validDate + "&nbsp;</TD></TR>\n");
                    }
                }
                // Pads the certificate section to three rows. This is the last section, so the
                // padding also closes the frame.
                while (j2 < 3)
                {
                    j2++;
                    // The third padding row carries the thick bottom border. For example, one
                    // certificate adds a plain second row and a bottom-bordered third row.
                    if (j2 == 3)
                        strb2.Append("<TR height=30> \n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-left: #000000 2px solid;border-bottom: #000000 2px solid;\" align=middle>&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-bottom: #000000 2px solid;\" align=middle>&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-bottom: #000000 2px solid;\" align=middle>&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-bottom: #000000 2px solid;\" align=middle>&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-bottom: #000000 2px solid;\" align=middle>&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-right: #000000 2px solid;border-bottom: #000000 2px solid;\" align=middle>&nbsp;</TD></TR>\n");
                    else
                        strb2.Append("<TR height=30> \n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-left: #000000 2px solid;\" align=middle>&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=middle>&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=middle>&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=middle>&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;\" align=middle>&nbsp;</TD>\n" +
                        "<TD class=\"TD2\" style=\"word-wrap:break-word;overflow:hidden;border-right: #000000 2px solid;\" align=middle>&nbsp;</TD></TR>\n");
                }
                // The certificate fragment is the last column added before the table is rendered.
                oTable.Columns.Add("CertificateInfo");
                oTable.Rows[0]["CertificateInfo"] = strb2;
            }

            // This runs whether or not the user row was found. ReportView receives the report id
            // and the table, and its markup is inserted as a literal control.
            PrintView.Controls.Add((new LiteralControl(rpReport.ReportView(this.ViewState["ReportID"].ToString(), oTable))));
        }

        /// <summary>
        /// Calls InitializeComponent before base.OnInit, so any handlers it attaches are in place
        /// before the base initialization runs.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// This method is empty, so it attaches no event handlers.
        /// </summary>
        private void InitializeComponent()
        {
        }
    }
}
