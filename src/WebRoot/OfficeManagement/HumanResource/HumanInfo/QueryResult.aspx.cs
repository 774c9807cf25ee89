/*
 * Lists staff records that match a filter, pages through them and exports them to Excel. On the
 * first request, Page_Load builds a SQL condition from either a fixed "action" preset or the
 * "params" filter string through combineSql. Bind then counts the matching rows and keeps the page
 * state and the condition in ViewState, and Link_Click and ExportXlsBtn_Click read them back
 * later. Grid, called from the browser through AjaxPro, and ToExcel rebuild the condition
 * themselves with GetAction and GetCondition. Filter strings are "|"-separated "name=value" pairs,
 * and each name splits on "_" into table alias, column, operator and an optional null default.
 */
namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    using COSystemLib.Ado;
    using COSystemLib.Base;
    using COSystemLib.Tools;
    using COSystemLib.Tools.SmartExcel;
    using ReportManagerLib;
    using System;
    using System.Data;
    using System.Globalization;
    using System.Text;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    /// <summary>
    /// Page class whose postback handlers depend on the ViewState keys "currentPage", "PageCount",
    /// "reCombineSql" and "combineResults", which only Bind writes.
    /// </summary>
    public class QueryResult : BasePage
    {
        protected PlaceHolder jsPc;
        protected Repeater MyRepeater;
        protected HtmlForm myForm;
        protected Label lable22;
        protected TextBox title;
        protected HtmlInputButton btnBack;
        protected HtmlGenericControl tobar;
        /// <summary>
        /// Menu key that Grid passes to Grid().Query to load the column definitions (ColumnEN,
        /// ColumnCN, IsShow) used by GetRow.
        /// </summary>
        public string MenuID = "10400520";
        /// <summary>
        /// Filled by Bind with the row count, the 1-based current page and the page total.
        /// </summary>
        protected Label lblCurrentPage;
        protected Label lblTotalPage;
        protected Label lblRecNum;
        protected DropDownList ddlCurrentPage;
        /// <summary>
        /// ShowStats sets the visibility of these pager links, and Link_Click tells them apart by
        /// CommandArgument.
        /// </summary>
        protected LinkButton lnkFirst;
        protected LinkButton lnkPrevious;
        protected LinkButton lnkNext;
        protected LinkButton lnkLast;
        /// <summary>
        /// Report helper that Bind and ExportXlsBtn_Click both use to run the stored condition for
        /// the session user.
        /// </summary>
        private ReportManagerLib.HrReport hrr = new ReportManagerLib.HrReport();
        /// <summary>
        /// Page size for Bind's page count; for example 41 rows gives (41 + 19) / 20 = 3 pages.
        /// </summary>
        private int percount = 20;
        /// <summary>
        /// Receives the value of a "bn" filter pair when GetCondition parses one.
        /// </summary>
        private string columnName = string.Empty;

        /// <summary>
        /// Reruns the condition Bind stored and exports every matching row, not just the current
        /// page; the ViewState keys must have been set by an earlier Bind or the ToString calls
        /// throw.
        /// </summary>
        protected void ExportXlsBtn_Click(object sender, EventArgs e)
        {
            DataTable dt = this.hrr.query(this.ViewState["reCombineSql"].ToString(), base.getSession("UserID").ToString());
            this.ExportExcel(dt, this.ViewState["combineResults"].ToString());
        }

        /// <summary>
        /// Writes a header row and then one sheet row per DataTable row. The first four fields are
        /// always written, and later fields only when combineResults marks them "=1".
        /// Action-specific columns go last. When done it closes the file and redirects the browser
        /// to it.
        /// </summary>
        private void ExportExcel(DataTable dt, string combineResults)
        {
            string path = base.Server.MapPath("~") + @"\upload\file\";
            // The name depends only on the date, so every export made on the same day targets the
            // same path.
            string fileName = "HumanResource" + DateTime.Now.ToString("yyyy-MM-dd") + ".xls";
            SmartExcel excel = new SmartExcel();
            excel.CreateFile(path + fileName);
            excel.PrintGridLines = false;
            MarginTypes left = MarginTypes.Left;
            MarginTypes right = MarginTypes.Right;
            MarginTypes top = MarginTypes.Top;
            MarginTypes bottom = MarginTypes.Bottom;
            double inches = 1.5;
            excel.SetMargin(left, inches);
            excel.SetMargin(right, inches);
            excel.SetMargin(top, inches);
            excel.SetMargin(bottom, inches);
            FontFormatting rm = FontFormatting.None;
            string fontName = "宋体";
            short fontSize = 12;
            excel.SetFont(fontName, fontSize, rm);
            // Columns 1 through 12 get a width of 0x12, which is 18.
            byte col1 = 1;
            byte col2 = 12;
            short width = 0x12;
            excel.SetColumnWidth(col1, col2, width);
            ValueTypes text = ValueTypes.Text;
            CellFont user = CellFont.User;
            CellAlignment general = CellAlignment.General;
            CellAlignment right2 = CellAlignment.Right;
            CellHiddenLocked none = CellHiddenLocked.None;
            CellHiddenLocked locked = CellHiddenLocked.Locked;
            int startRow = 1;
            int startCol = 1;
            // Captions and field names line up by index, so the two lists must stay in the same
            // order and have the same length; each ends with a comma, which yields a final empty
            // element.
            string columnCaptions = "部门              ,  姓名,       性别,   岗位,       出生年月,   手机号码,          办公室电话,     家庭电话,   状态,   转正日期,   职位,       薪资级别,工号,   参加工作日期,             入职日期,   户籍性质    ,      籍贯,       身份证,     学历,       毕业院校,   所学专业, 职称,     政治面貌,   工资卡号,     新合同开始日期  ,       合同到期日期,离职日期,   现居住地,           户籍地址  ,用工类型      ,   婚姻状况    ,               生育状况,   公积金帐号  ,   社会保障号  ,   劳务公司    ,";
            string columnFields = "DepartmentLongName,  userName  ,sexName    ,PostName,   birthday,   mobilephone,    officephone,    homephone,  Trial,  Trial,      Business,   SalaryLevel,\ncertificateName,  joinWorkDate,  workDate,   residenceTypeName, homeplace,  posttitle,  edulevel,    school,     speciality,Titles,   polity,     bankcode,      ContractBeginDate,       ContractEndDate,Children,   nowPlaceAddress,    homeAddress ,WorkType    ,   MarriedName ,   FertilityPlanningName,   PublicCatsh ,   PrivadeCash ,   WorkCompanyName ,";
            // Replace removes spaces in pairs, so an odd run of spaces leaves one behind; the
            // fields are trimmed wherever they are compared, while the captions are written
            // exactly as split.
            string[] strArray = columnCaptions.Replace("  ", "").Split(new char[] { ',' });
            string[] strArray2 = columnFields.Replace("  ", "").Split(new char[] { ',' });
            // Header pass: index 0 to 3 always get a caption; every later index gets one caption
            // for each combineResults entry that names its field with the flag "1".
            for (int j = 0; j < strArray.Length; j++)
            {
                if (j < 4)
                {
                    excel.WriteValue(text, user, general, none, startRow, startCol, strArray[j]);
                    startCol++;
                    continue;
                }
                // combineResults looks like "mobilephone=1|school=0|" with a trailing "|".
                // Splitting that gives ["mobilephone=1", "school=0", ""], and the loop stops
                // before the last element, so only the mobilephone caption is written.
                if (!combineResults.Equals(""))
                {
                    string[] strArray3 = combineResults.Split(new char[] { '|' });
                    for (int k = 0; k < (strArray3.Length - 1); k++)
                    {
                        string[] strArray4 = strArray3[k].Split(new char[] { '=' });
                        // Field names match case-insensitively after trimming, but the flag must
                        // be exactly "1" after trimming.
                        if (strArray4[0].Trim().ToUpper().Equals(strArray2[j].Trim().ToUpper()) && strArray4[1].Trim().Equals("1"))
                        {
                            excel.WriteValue(text, user, general, none, startRow, startCol, strArray[j]);
                            startCol++;
                        }
                    }
                }
            }
            // The preset action from the query string adds two fixed captions after the selected
            // columns; the per-row pass appends the matching values in the same order.
            if (base.Request.QueryString["action"] != null)
            {
                string action = base.Request.QueryString["action"].ToString();
                switch (action)
                {
                    case "Birthday":
                        excel.WriteValue(text, user, general, none, startRow, startCol, "出生年月");
                        startCol++;
                        excel.WriteValue(text, user, general, none, startRow, startCol, "手机号码");
                        startCol++;
                        break;
                    case "Trial":
                        excel.WriteValue(text, user, general, none, startRow, startCol, "状态");
                        startCol++;
                        excel.WriteValue(text, user, general, none, startRow, startCol, "转正日期");
                        startCol++;
                        break;
                }
            }
            // Its Read flag decides whether salary levels are exported or masked as "***".
            SystemPageControlRoleRights rights = new SystemPageControlRoleRights("10400510_01", "薪资等级");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The column resets for every record, and record i goes to sheet row i + 2 because
                // row 1 holds the header.
                startCol = 1;
                startRow = i + 2;
                int index = 0;
                while (index < strArray.Length)
                {
                    // The first four fields (DepartmentLongName, userName, sexName, PostName) are
                    // read straight from the DataTable by name.
                    if (index < 4)
                    {
                        excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i][strArray2[index]]);
                        startCol++;
                    }
                    else if (!combineResults.Equals(""))
                    {
                        string[] strArray5 = combineResults.Split(new char[] { '|' });
                        int resultIndex = 0;
                        // Scans combineResults the same way as the header pass, so each value
                        // lands under the caption that the same entry produced.
                        while (true)
                        {
                            if (resultIndex >= (strArray5.Length - 1))
                            {
                                break;
                            }
                            string[] strArray6 = strArray5[resultIndex].Split(new char[] { '=' });
                            strArray6[0] = strArray6[0].Trim();
                            strArray6[1] = strArray6[1].Trim();
                            // Trims the shared field array in place; later passes trim again, so
                            // the result is the same.
                            strArray2[index] = strArray2[index].Trim();
                            // The outer match ignores case, but each branch below compares the key
                            // with case-sensitive Equals, so a value is written only when the key
                            // uses the exact spelling shown; the column still advances either way.
                            if (strArray6[0].ToUpper().Equals(strArray2[index].ToUpper()) && strArray6[1].Equals("1"))
                            {
                                // Several keys read a different DataTable column than their own
                                // name, for example Business reads BusinessName, birthday reads
                                // birth, workDate reads workDateTime and edulevel reads
                                // eduLevelName.
                                if (strArray6[0].Equals("Business") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["BusinessName"].ToString());
                                }
                                if (strArray6[0].Equals("SalaryLevel") && strArray6[1].Equals("1"))
                                {
                                    // Without read rights on the salary-level control, the cell
                                    // gets "***" instead of SalaryLevelName.
                                    excel.WriteValue(text, user, general, none, startRow, startCol, rights.Read ? dt.Rows[i]["SalaryLevelName"].ToString() : "***");
                                }
                                if (strArray6[0].Equals("certificateName") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["certificateName"].ToString());
                                }
                                if (strArray6[0].Equals("joinWorkDate") && strArray6[1].Equals("1"))
                                {
                                    // The join-work date uses a year-month-day pattern with CJK
                                    // separators, while the contract dates use yyyy-MM-dd.
                                    excel.WriteValue(text, user, general, none, startRow, startCol, PublicFuction.CNullToDate(dt.Rows[i]["joinWorkDate"], "yyyy年MM月dd日"));
                                }
                                if (strArray6[0].Equals("workDate") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["workDateTime"].ToString());
                                }
                                if (strArray6[0].Equals("residenceTypeName") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["residenceTypeName"].ToString());
                                }
                                if (strArray6[0].Equals("homeplace") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["homePlace"].ToString());
                                }
                                if (strArray6[0].Equals("birthday") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["birth"].ToString());
                                }
                                if (strArray6[0].Equals("MarriedName") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["MarriedName"].ToString());
                                }
                                if (strArray6[0].Equals("FertilityPlanningName") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["FertilityPlanningName"].ToString());
                                }
                                if (strArray6[0].Equals("mobilephone") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["mobilephone"].ToString());
                                }
                                if (strArray6[0].Equals("officephone") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["officephone"].ToString());
                                }
                                if (strArray6[0].Equals("homephone") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["homephone"].ToString());
                                }
                                if (strArray6[0].Equals("posttitle") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["postTitle"].ToString());
                                }
                                if (strArray6[0].Equals("edulevel") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["eduLevelName"].ToString());
                                }
                                if (strArray6[0].Equals("school") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["school"].ToString());
                                }
                                if (strArray6[0].Equals("speciality") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["speciality"].ToString());
                                }
                                if (strArray6[0].Equals("Titles") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["Titles"].ToString());
                                }
                                if (strArray6[0].Equals("polity") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["polityName"].ToString());
                                }
                                if (strArray6[0].Equals("bankcode") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["bankCode"].ToString());
                                }
                                if (strArray6[0].Equals("ContractBeginDate") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, PublicFuction.CNullToDate(dt.Rows[i]["ContractBeginDate"], "yyyy-MM-dd"));
                                }
                                if (strArray6[0].Equals("ContractEndDate") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, PublicFuction.CNullToDate(dt.Rows[i]["ContractEndDate"], "yyyy-MM-dd"));
                                }
                                if (strArray6[0].Equals("Children") && strArray6[1].Equals("1"))
                                {
                                    // This value goes through CNullToDate and then CDateToStr, so
                                    // it is written as that helper's date text.
                                    excel.WriteValue(text, user, general, none, startRow, startCol, PublicFuction.CDateToStr(PublicFuction.CNullToDate(dt.Rows[i]["Children"])));
                                }
                                if (strArray6[0].Equals("nowPlaceAddress") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["nowPlaceAddress"].ToString());
                                }
                                if (strArray6[0].Equals("homeAddress") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["homeAddress"].ToString());
                                }
                                if (strArray6[0].Equals("WorkType") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["WorkTypeName"].ToString());
                                }
                                if (strArray6[0].Equals("PublicCatsh") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["PublicCatsh"].ToString());
                                }
                                if (strArray6[0].Equals("PrivadeCash") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["PrivadeCash"].ToString());
                                }
                                if (strArray6[0].Equals("WorkCompanyName") && strArray6[1].Equals("1"))
                                {
                                    excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["WorkCompanyName"].ToString());
                                }
                                // The column advances once for each selected field, keeping data
                                // cells aligned with the header captions.
                                startCol++;
                            }
                            resultIndex++;
                        }
                    }
                    index++;
                }
                // Appends the same two action columns as the header pass, in the same order.
                if (base.Request.QueryString["action"] != null)
                {
                    string action = base.Request.QueryString["action"].ToString();
                    switch (action)
                    {
                        case "Birthday":
                            excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["birth"]);
                            startCol++;
                            excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["mobilephone"]);
                            startCol++;
                            break;
                        case "Trial":
                            excel.WriteValue(text, user, general, none, startRow, startCol, dt.Rows[i]["isDifficultyName"]);
                            startCol++;
                            // BeginWorkDate goes through CNullToDate before formatting, so a null
                            // value is formatted as whatever date that helper returns.
                            excel.WriteValue(text, user, general, none, startRow, startCol, PublicFuction.CNullToDate(dt.Rows[i]["BeginWorkDate"]).ToString("yyyy-MM-dd"));
                            startCol++;
                            break;
                    }
                }
            }
            // The file is closed before the redirect, so it is complete when the browser requests
            // it.
            excel.CloseFile();
            base.Response.Redirect("" + BasePage.IPATH + @"\upload\file\" + fileName);
        }

        /// <summary>
        /// Maps a preset action name to a SQL fragment that starts with " And " so it can come
        /// before GetCondition's output. An unknown or null action returns " And 1=1 ". Role
        /// lookups use SystemUsers.UserID, the current user.
        /// </summary>
        public string GetAction(string action)
        {
            string str = string.Empty;
            string userid = SystemUsers.UserID.ToString();
            switch (action)
            {
                case "Birthday":
                    // Birthday preset: status not 0 or 3. The birthday, moved into the current
                    // year, must fall in the current week when the chosen System_WakeSetup row has
                    // TimeType '1', in the current month when it is '2', or within BeForeDays days
                    // from today when TimeType is null or '0'. The setup row comes from the newest
                    // WakeType '1' rows for the user's roles and overall.
                    return (" And A.isDifficulty Not in (0,3) And A.UserID IN(\n      Select UserID FROM System_Users A \n      Left Join ( \n\t        Select top 1 BeForeDays ,TimeType FROM System_WakeSetup Where ID IN( \n\t\t\t    Select top 1 ID From System_WakeSetup Where WakeType='1'  And Roles IN (Select Convert(varchar(20),RoleID) From System_RoleUser Where UserID=" + userid + " )  Order By ID Desc  \n\t\t\t\tUNION\n\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='1'  Order By ID Desc\n\t\t\t)\n\t\t) B On 1=1\t\t\n\t\tWhere DATEDIFF(week,GetDate(),DATEADD(year,(Year(GetDate())-Year(Birthday)),Birthday))=0 And B.TimeType='1' \n\t\tUNION\n\t\tSelect UserID FROM System_Users \n\t\tLeft Join (\n\t\t\tSelect top 1 BeForeDays ,TimeType FROM System_WakeSetup Where ID IN(\n\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='1'  And  Roles IN (Select Convert(varchar(20),RoleID) From System_RoleUser Where UserID=" + userid + " )  Order By ID Desc \n\t\t\t\tUNION\n\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='1'  Order By ID Desc\n\t\t\t)\n\t\t) B On 1=1\t\n\t\tWhere DATEDIFF(month,GetDate(),DATEADD(year,(Year(GetDate())-Year(Birthday)),Birthday))=0 And B.TimeType='2' \n\t\tUNION\n\t\tSelect UserID FROM System_Users \n\t\tLeft Join (\n\t\t\tSelect top 1 BeForeDays ,TimeType FROM System_WakeSetup Where ID IN(\n\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='1'  And  Roles IN (Select Convert(varchar(20),RoleID) From System_RoleUser Where UserID=" + userid + " ) Order By ID Desc \n\t\t\t\tUNION\n\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='1'  Order By ID Desc\n\t\t\t)\n\t\t) B On 1=1\t\n\t\tWhere DATEDIFF(day,GetDate(),DATEADD(year,(Year(GetDate())-Year(Birthday)),Birthday)) BETWEEN 0 And  B.BeForeDays And IsNull(B.TimeType,'0')='0' \n)\n");

                case "Trial":
                    // Trial preset: status -1 or 1. BeginWorkDate must fall in the current week or
                    // month, or within BeForeDays days, chosen by the WakeType '3' setup TimeType
                    // in the same way as the Birthday preset. Records whose BeginWorkDate has
                    // already passed or is null are also included.
                    return (" And A.isDifficulty in (-1,1) And A.UserID IN(\n      Select UserID FROM System_Users A \n      Left Join ( \n\t        Select top 1 BeForeDays ,TimeType FROM System_WakeSetup Where ID IN( \n\t\t\t    Select top 1 ID From System_WakeSetup Where WakeType='3'  And Roles IN (Select Convert(varchar(20),RoleID) From System_RoleUser Where UserID=" + userid + " )  Order By ID Desc  \n\t\t\t\tUNION\n\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='3'  Order By ID Desc\n\t\t\t)\n\t\t) B On 1=1\t\t\n\t\tWhere DATEDIFF(week,GetDate(),A.BeginWorkDate)=0 And B.TimeType='1' \n\t\tUNION\n\t\tSelect UserID FROM System_Users \n\t\tLeft Join (\n\t\t\tSelect top 1 BeForeDays ,TimeType FROM System_WakeSetup Where ID IN(\n\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='3'  And  Roles IN (Select Convert(varchar(20),RoleID) From System_RoleUser Where UserID=" + userid + " )  Order By ID Desc \n\t\t\t\tUNION\n\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='3'  Order By ID Desc\n\t\t\t)\n\t\t) B On 1=1\t\n\t\tWhere DATEDIFF(month,GetDate(),A.BeginWorkDate)=0 And B.TimeType='2' \n\t\tUNION\n\t\tSelect UserID FROM System_Users \n\t\tLeft Join (\n\t\t\tSelect top 1 BeForeDays ,TimeType FROM System_WakeSetup Where ID IN(\n\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='3'  And  Roles IN (Select Convert(varchar(20),RoleID) From System_RoleUser Where UserID=" + userid + " ) Order By ID Desc \n\t\t\t\tUNION\n\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='3'  Order By ID Desc\n\t\t\t)\n\t\t) B On 1=1\t\n\t\tWhere DATEDIFF(day,GetDate(),A.BeginWorkDate) <=B.BeForeDays And IsNull(B.TimeType,'0')='0' \n\t\tUNION\n\t\tSelect UserID FROM System_Users \n\t\t    Where DATEDIFF(day,GetDate(),A.BeginWorkDate) <=0  \n\t\tUNION\n\t\tSelect UserID FROM System_Users \n\t\t    Where A.BeginWorkDate Is Null  \n)\n");

                case "Desk4":
                    // Desk4 preset: users with IsContract 1 and status not 0 or 3. It keeps users
                    // with no HR_Contract row whose status is other than 3, and users whose latest
                    // TypeID 5 change record has no contract signed on or after its ForceDate.
                    return (" And A.UserID IN( \n Select UserID FROM System_Users A \n\t    Where A.isDifficulty NOT IN ( 0,3 ) \n\t    And A.IsContract IN(1)--需要签订合同\n      And A.UserID IN( \n\t\t--没有签订劳动合同的 \n\t\t\tSelect A.UserID From System_Users A \n\t\t\tWhere A.UserID Not IN( \n\t\t\t\tSelect UserID From HR_Contract  \n\t\t\t\tWhere Status Not IN(3) \n\t\t\t) \n\t\tUnion  \n\t\t\t--复职之后没有签订合同 \n\t\t\t\tSelect A.UserID from (Select UserID,Max(ID) As ID from HR_ChangeDetail Where TypeID=5 Group By UserID)A \n\t\t\t\tWhere A.UserID Not IN(\t\n\t\t\t\t\t--有复职记录并且复职后签订过合同 \n\t\t\t\t\tSelect A.UserID from (Select UserID,Max(ID) As ID from HR_ChangeDetail Where TypeID=5 Group By UserID) A \n\t\t\t\t\tLeft Join HR_ChangeDetail B On A.ID=B.ID \n\t\t\t\t\tLeft Join HR_Contract C On A.UserID=C.UserID \n\t\t\t\t\tWhere B.ForceDate<= C.SignDate \n\t\t\t\t) \n\t        ) \n)\n");

                case "Desk5":
                    // Desk5 preset: status 1 or 2 with non-empty AssuranceInfo. At least one
                    // comma-separated AssuranceInfo value, matched through dbo.f_splitstr against
                    // parameter type 10400503, must lack an HR_InsuranceView row with
                    // InsuranceInfo = 1.
                    return (" And Exists(\nSelect 1 From System_Users AU \nLeft Join system_paramValue P ON P.ParamTypeID='10400503' And Exists(Select 1 From dbo.f_splitstr(AU.AssuranceInfo,',') T Where T.F1=P.ParamValue)\nWhere AU.isDifficulty IN (1,2) And Len(AU.AssuranceInfo)>0 \nAnd Not Exists(\nSelect 1 From HR_InsuranceView I Where AU.UserID=I.UserID And P.ParamValue=I.InsuranceType And I.InsuranceInfo=1\n)\n And AU.UserID=A.UserID \n)");

                case "Desk6":
                    // Desk6 preset: status 3 or FlowStatus '61', and at least one HR_InsuranceView
                    // row with InsuranceInfo = 1.
                    return (" And (A.isDifficulty in (3) OR A.FlowStatus IN ('61') ) \n\tAnd Exists(\n\t\tSelect 1 From HR_InsuranceView I \n\t\t\tWhere I.InsuranceInfo=1 \n\t\t\tAnd I.UserID=A.UserID \n\t) \n");

                case "Desk7":
                    // Desk7 preset: status -1 with a BeginWorkDate set.
                    return (" And A.isDifficulty = -1 And  NOT A.BeginWorkDate Is Null \t\n");
            }
            // Fallback that keeps the " And " prefix so the concatenation in Grid and ToExcel
            // stays valid SQL.
            return " And 1=1 ";
        }

        private void InitializeComponent()
        {
        }

        /// <summary>
        /// Pager handler. It reads the 0-based page and the page count that Bind stored, and moves
        /// according to CommandArgument: Next and Previous stop at the ends, Last jumps to count −
        /// 1, and anything else returns to page 0. For example, with 3 pages on page 2, Next stays
        /// on 2.
        /// </summary>
        protected void Link_Click(object sender, EventArgs e)
        {
            int currentPage = PublicFuction.CStrToInt(this.ViewState["currentPage"].ToString());
            int cnt = PublicFuction.CStrToInt(this.ViewState["PageCount"].ToString());
            string combineResults = PublicFuction.CNullToStr(this.ViewState["combineResults"]);
            string reCombineSql = PublicFuction.CNullToStr(this.ViewState["reCombineSql"]);
            string commandArgument = ((LinkButton) sender).CommandArgument;
            switch (commandArgument)
            {
                case "Next":
                    if (currentPage < (cnt - 1))
                    {
                        currentPage++;
                    }
                    break;
                case "Previous":
                    if (currentPage > 0)
                    {
                        currentPage--;
                    }
                    break;
                case "Last":
                    currentPage = cnt - 1;
                    break;
                default:
                    currentPage = 0;
                    break;
            }
            // Rebinds with the stored condition and column selection, which also refreshes the row
            // count and the link visibility.
            this.Bind(currentPage, reCombineSql, combineResults);
        }

        /// <summary>
        /// The empty InitializeComponent runs before the base init.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// On the first request only, it picks the starting condition: an action preset, a "params"
        /// filter string, or no filter at all. An Excel export can be triggered in the same
        /// request.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Registers both types so browser script can call AjaxPro methods such as Grid.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(QueryResult));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(QueryCondition));
            if (!base.IsPostBack)
            {
                // ViewState "action" stays empty unless a known preset is matched below.
                this.ViewState["action"] = "";
                string paramSql = base.Request["params"];
                // Column selection in the same "field=1|" format that ExportExcel reads.
                string combineResults = base.Request["results"];
                string reCombineSql = " 1=1 ";
                // The preset conditions here have no leading "And" because they start the WHERE
                // text; combineSql appends the "params" filters after them.
                if (base.Request.QueryString["action"] != null)
                {
                    this.ViewState["flag"] = "0";
                    string key = base.Request.QueryString["action"].ToString();
                    switch (key)
                    {
                        case "Birthday":
                            this.ViewState["action"] = "Birthday";
                            // Same selection as the Birthday case in GetAction, but with the
                            // session UserID and no leading "And".
                            reCombineSql = string.Concat(new object[] { " A.isDifficulty Not in (0,3) And A.UserID IN(\n      Select UserID FROM System_Users A \n      Left Join ( \n\t        Select top 1 BeForeDays ,TimeType FROM System_WakeSetup Where ID IN( \n\t\t\t    Select top 1 ID From System_WakeSetup Where WakeType='1'  And Roles IN (Select Convert(varchar(20),RoleID) From System_RoleUser Where UserID=", Session["UserID"].ToString(), " )  Order By ID Desc  \n\t\t\t\tUNION\n\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='1'  Order By ID Desc\n\t\t\t)\n\t\t) B On 1=1\t\t\n\t\tWhere DATEDIFF(week,GetDate(),DATEADD(year,(Year(GetDate())-Year(Birthday)),Birthday))=0 And B.TimeType='1' \n\t\tUNION\n\t\tSelect UserID FROM System_Users \n\t\tLeft Join (\n\t\t\tSelect top 1 BeForeDays ,TimeType FROM System_WakeSetup Where ID IN(\n\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='1'  And  Roles IN (Select Convert(varchar(20),RoleID) From System_RoleUser Where UserID=", Session["UserID"].ToString(), " )  Order By ID Desc \n\t\t\t\tUNION\n\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='1'  Order By ID Desc\n\t\t\t)\n\t\t) B On 1=1\t\n\t\tWhere DATEDIFF(month,GetDate(),DATEADD(year,(Year(GetDate())-Year(Birthday)),Birthday))=0 And B.TimeType='2' \n\t\tUNION\n\t\tSelect UserID FROM System_Users \n\t\tLeft Join (\n\t\t\tSelect top 1 BeForeDays ,TimeType FROM System_WakeSetup Where ID IN(\n\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='1'  And  Roles IN (Select Convert(varchar(20),RoleID) From System_RoleUser Where UserID=", Session["UserID"].ToString(), " ) Order By ID Desc \n\t\t\t\tUNION\n\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='1'  Order By ID Desc\n\t\t\t)\n\t\t) B On 1=1\t\n\t\tWhere DATEDIFF(day,GetDate(),DATEADD(year,(Year(GetDate())-Year(Birthday)),Birthday)) BETWEEN 0 And  B.BeForeDays And IsNull(B.TimeType,'0')='0' \n)\n" });
                            break;
                        case "Trial":
                            this.ViewState["action"] = "Trial";
                            reCombineSql = string.Concat(new object[] { " A.isDifficulty in (-1,1) And A.UserID IN(\n      Select UserID FROM System_Users A \n      Left Join ( \n\t        Select top 1 BeForeDays ,TimeType FROM System_WakeSetup Where ID IN( \n\t\t\t    Select top 1 ID From System_WakeSetup Where WakeType='3'  And Roles IN (Select Convert(varchar(20),RoleID) From System_RoleUser Where UserID=", Session["UserID"].ToString(), " )  Order By ID Desc  \n\t\t\t\tUNION\n\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='3'  Order By ID Desc\n\t\t\t)\n\t\t) B On 1=1\t\t\n\t\tWhere DATEDIFF(week,GetDate(),A.BeginWorkDate)=0 And B.TimeType='1' \n\t\tUNION\n\t\tSelect UserID FROM System_Users \n\t\tLeft Join (\n\t\t\tSelect top 1 BeForeDays ,TimeType FROM System_WakeSetup Where ID IN(\n\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='3'  And  Roles IN (Select Convert(varchar(20),RoleID) From System_RoleUser Where UserID=", Session["UserID"].ToString(), " )  Order By ID Desc \n\t\t\t\tUNION\n\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='3'  Order By ID Desc\n\t\t\t)\n\t\t) B On 1=1\t\n\t\tWhere DATEDIFF(month,GetDate(),A.BeginWorkDate)=0 And B.TimeType='2' \n\t\tUNION\n\t\tSelect UserID FROM System_Users \n\t\tLeft Join (\n\t\t\tSelect top 1 BeForeDays ,TimeType FROM System_WakeSetup Where ID IN(\n\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='3'  And  Roles IN (Select Convert(varchar(20),RoleID) From System_RoleUser Where UserID=", Session["UserID"].ToString(), " ) Order By ID Desc \n\t\t\t\tUNION\n\t\t\t\tSelect top 1 ID From System_WakeSetup Where WakeType='3'  Order By ID Desc\n\t\t\t)\n\t\t) B On 1=1\t\n\t\tWhere DATEDIFF(day,GetDate(),A.BeginWorkDate) <=B.BeForeDays And IsNull(B.TimeType,'0')='0' \n\t\tUNION\n\t\tSelect UserID FROM System_Users \n\t\t    Where DATEDIFF(day,GetDate(),A.BeginWorkDate) <=0  \n\t\tUNION\n\t\tSelect UserID FROM System_Users \n\t\t    Where A.BeginWorkDate Is Null  \n)\n" });
                            break;
                        case "Desk4":
                            this.ViewState["action"] = "Desk4";
                            reCombineSql = " A.UserID IN( \n Select UserID FROM System_Users A \n\t    Where A.isDifficulty NOT IN ( 0,3 ) \n\t    And A.IsContract IN(1)--需要签订合同\n      And A.UserID IN( \n\t\t--没有签订劳动合同的 \n\t\t\tSelect A.UserID From System_Users A \n\t\t\tWhere A.UserID Not IN( \n\t\t\t\tSelect UserID From HR_Contract  \n\t\t\t\tWhere Status Not IN(3) \n\t\t\t) \n\t\tUnion  \n\t\t\t--复职之后没有签订合同 \n\t\t\t\tSelect A.UserID from (Select UserID,Max(ID) As ID from HR_ChangeDetail Where TypeID=5 Group By UserID)A \n\t\t\t\tWhere A.UserID Not IN(\t\n\t\t\t\t\t--有复职记录并且复职后签订过合同 \n\t\t\t\t\tSelect A.UserID from (Select UserID,Max(ID) As ID from HR_ChangeDetail Where TypeID=5 Group By UserID) A \n\t\t\t\t\tLeft Join HR_ChangeDetail B On A.ID=B.ID \n\t\t\t\t\tLeft Join HR_Contract C On A.UserID=C.UserID \n\t\t\t\t\tWhere B.ForceDate<= C.SignDate \n\t\t\t\t) \n\t        ) \n)\n";
                            break;
                        case "Desk5":
                            this.ViewState["action"] = "Desk5";
                            // Selects like GetAction's Desk5, but matches AssuranceInfo values by
                            // wrapping both sides in commas and using LIKE instead of splitting
                            // the list.
                            reCombineSql = " A.isDifficulty IN (1,2) And Len(A.AssuranceInfo)>0 \n\tAnd Exists( \n\t\tSelect 1 From System_Users U\n\t\tLeft Join system_paramValue P ON P.ParamTypeID='10400503' And ','+U.AssuranceInfo+',' like '%,'+p.ParamValue+',%' \n\t\tWhere  U.IsDifficulty in (1,2) And P.ParamValueID>=0 \n\t\tAnd Not Exists( \n\t\t\tSelect 1 From HR_InsuranceView I Where I.UserID=U.UserID And P.ParamValue=I.InsuranceType \n\t\t\tAnd I.InsuranceInfo=1 \n\t\t) \n\t\tAnd A.UserID=U.UserID \n\t)\n";
                            break;
                        case "Desk6":
                            this.ViewState["action"] = "Desk6";
                            reCombineSql = " (A.isDifficulty in (3) OR A.FlowStatus IN ('61') ) \n\tAnd Exists(\n\t\tSelect 1 From HR_InsuranceView I \n\t\t\tWhere I.InsuranceInfo=1 \n\t\t\tAnd I.UserID=A.UserID \n\t) \n";
                            break;
                        case "Desk7":
                            this.ViewState["action"] = "Desk7";
                            reCombineSql = " A.isDifficulty = -1 And  NOT A.BeginWorkDate Is Null \t\n";
                            break;
                        // An unknown action still goes through combineSql, starting from " 1=1 ".
                        default:
                            reCombineSql = " 1=1 ";
                            break;
                    }
                    // Also used when "params" is null; combineSql turns null into empty and then
                    // appends only the status default.
                    this.combineSql(paramSql, reCombineSql, combineResults);
                }
                else if (paramSql != null)
                {
                    this.ViewState["flag"] = "0";
                    this.combineSql(paramSql, reCombineSql, combineResults);
                }
                else
                {
                    this.ViewState["flag"] = "1";
                    this.Bind(0, reCombineSql, combineResults);
                }
                // A request flag of 1 exports the grid through ToExcel on the first load.
                if (PublicFuction.CNullToInt(base.Request["jzr_Grid_ToExcel"]) == 1)
                {
                    this.ToExcel();
                }
            }
        }

        /// <summary>
        /// Builds one grid row as elements named after each definition's ColumnEN, each wrapping
        /// the cell text in CDATA. A column is included when IsShow is above 0. For Desk6, the
        /// column whose ColumnCN equals the caption checked below is always included.
        /// </summary>
        public string GetRow(DataTable Columns, DataRow dr, string Action)
        {
            StringBuilder builder = new StringBuilder();
            for (int j = 0; j < Columns.Rows.Count; j++)
            {
                string str = Columns.Rows[j]["ColumnEN"].ToString();
                string columnCaption = Columns.Rows[j]["ColumnCN"].ToString();
                bool flag = PublicFuction.CNullToInt(Columns.Rows[j]["IsShow"]) > 0;
                // DateTime columns become yyyy-MM-dd, other values have newlines turned into <br>,
                // and a definition with no matching DataTable column gives "&nbsp;".
                string cellValue = dr.Table.Columns.Contains(str) ? (dr.Table.Columns[str].DataType.Name.Equals("DateTime") ? PublicFuction.CNullToDate(dr[str], "yyyy-MM-dd") : dr[str].ToString().Replace("\n", "<br>")) : "&nbsp;";
                if (str.Equals("UserName"))
                {
                    // The UserName cell becomes an OpenUser link, so the row must also carry a
                    // UserID column.
                    cellValue = "<a href=\"javascript:OpenUser(" + dr["UserID"] + ");\">" + cellValue + "</a>";
                }
                // This Desk6 exception is checked before IsShow, so that column appears even when
                // it is hidden.
                if ((Action == "Desk6") && columnCaption.Equals("最后工作日"))
                {
                    builder.Append("<" + str + "><![CDATA[\n");
                    builder.Append(cellValue);
                    builder.Append("\n]]></" + str + ">");
                }
                else if (flag)
                {
                    builder.Append("<" + str + "><![CDATA[\n");
                    builder.Append(cellValue);
                    builder.Append("\n]]></" + str + ">");
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// AjaxPro method that returns one page of rows as an XML-like string. Condition holds the
        /// filter pairs and the action name, joined by PublicFunction.ars, and must contain that
        /// separator so both parts exist.
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Grid(int PageSize, int CurrentPage, string Condition)
        {
            string[] strArray = Condition.Split(new char[] { PublicFunction.ars });
            // The preset fragment comes first and the filter pairs after it, with both starting
            // with "And" as the final query needs.
            Condition = this.GetAction(strArray[1]);
            Condition = Condition + this.GetCondition(strArray[0]);
            // The default status filter (1, 2) is added only when the text does not mention
            // isdifficulty. For example, Desk6 already contains "isDifficulty", while the default
            // " And 1=1 " with plain filters gets the (1, 2) restriction.
            Condition = Condition + (Condition.ToLower().IndexOf("isdifficulty") > 0 ? string.Empty : " And A.isDifficulty in (1,2) ");
            DataTable table = new Grid().Query(PublicFuction.CNullToInt64(this.MenuID));
            StringBuilder builder = new StringBuilder();
            // The client sends a 1-based page: PageSize falls back to 20, and CurrentPage is made
            // 0-based and clamped at 0.
            PageSize = (PageSize > 0) ? PageSize : 20;
            CurrentPage--;
            CurrentPage = (CurrentPage < 0) ? 0 : CurrentPage;
            DataTable table2 = new HrReport().query(Condition, SystemUsers.UserID.ToString());
            // A start beyond the data is clamped to the last partial page. For example, 45 rows
            // with PageSize 20 and page index 5: 100 > 45, so the start is 45 − 5 = 40 and the end
            // is 45.
            int num = ((CurrentPage * PageSize) > table2.Rows.Count) ? (table2.Rows.Count - (table2.Rows.Count % PageSize)) : (CurrentPage * PageSize);
            int endIndex = ((num + PageSize) > table2.Rows.Count) ? table2.Rows.Count : (num + PageSize);
            builder.Append("<TABLE>");
            // The header sends the total count, the page size and the 0-based page back to the
            // client.
            builder.Append("<Count>" + table2.Rows.Count.ToString() + "</Count>");
            builder.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            builder.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
            for (int i = num; i < endIndex; i++)
            {
                DataRow row = table2.Rows[i];
                int isDifficulty = PublicFuction.CNullToInt(row["IsDifficulty"]);
                builder.Append("<Item>");
                builder.Append("<ID CLASS=\"ColC\" >");
                // Row numbers count across pages (i + 1), so page 2 of size 20 starts at 21.
                builder.Append("<![CDATA[\n<span style=\"width:22px;text-align:center;\">" + (i + 1).ToString() + "</span>");
                builder.Append("\n]]></ID>");
                string action = strArray[1];
                // The Birthday and Trial presets emit a fixed set of columns; every other action
                // uses the menu's column definitions through GetRow.
                switch (action)
                {
                    case "Birthday":
                        builder.Append("<AncestorName><![CDATA[\n");
                        builder.Append(row["AncestorName"]);
                        builder.Append("\n]]></AncestorName>");
                        builder.Append("<UserName><![CDATA[\n");
                        builder.Append("<a href=\"javascript:OpenUser(" + row["UserID"] + ");\">" + row["UserName"] + "</a>");
                        builder.Append("\n]]></UserName>");
                        builder.Append("<UserName><![CDATA[\n");
                        builder.Append(row["SexName"]);
                        builder.Append("\n]]></UserName>");
                        builder.Append("<birthday><![CDATA[\n");
                        builder.Append(PublicFuction.CNullToDate(row["birthday"], "yyyy-MM-dd"));
                        builder.Append("\n]]></birthday>");
                        break;
                    case "Trial":
                        builder.Append("<AncestorName><![CDATA[\n");
                        builder.Append(row["AncestorName"]);
                        builder.Append("\n]]></AncestorName>");
                        builder.Append("<UserName><![CDATA[\n");
                        builder.Append("<a href=\"javascript:OpenUser(" + row["UserID"] + ");\">" + row["UserName"] + "</a>");
                        builder.Append("\n]]></UserName>");
                        builder.Append("<UserName><![CDATA[\n");
                        builder.Append(row["SexName"]);
                        builder.Append("\n]]></UserName>");
                        builder.Append("<isDifficultyName><![CDATA[\n");
                        builder.Append(row["isDifficultyName"]);
                        builder.Append("\n]]></isDifficultyName>");
                        builder.Append("<BeginWorkDate><![CDATA[\n");
                        builder.Append(PublicFuction.CNullToDate(row["BeginWorkDate"], "yyyy-MM-dd"));
                        builder.Append("\n]]></BeginWorkDate>");
                        break;
                    default:
                        builder.Append(this.GetRow(table, row, strArray[1]));
                        break;
                }
                builder.Append("</Item>");
            }
            builder.Append("</TABLE>");
            // The whole markup is escaped with JScript escape, so the caller must unescape it
            // before parsing.
            return Microsoft.JScript.GlobalObject.escape(builder.ToString());
        }

        /// <summary>
        /// Appends the "params" filter pairs to the starting condition, adds the status rules, and
        /// binds page 0. It uses the same pair grammar as GetCondition, but a malformed birthday
        /// bound shows a message instead of a default, and a "bn" value goes to ViewState.
        /// </summary>
        private void combineSql(string paramSql, string reCombineSql, string combineResults)
        {
            // Null inputs become empty strings, so the checks and concatenations below never meet
            // null.
            reCombineSql = string.IsNullOrEmpty(reCombineSql) ? "" : reCombineSql;
            combineResults = string.IsNullOrEmpty(combineResults) ? "" : combineResults;
            paramSql = string.IsNullOrEmpty(paramSql) ? "" : paramSql;
            if (string.IsNullOrEmpty(paramSql))
            {
                // Adds the (1, 2) status default only when both the starting condition and the
                // filter string are empty.
                reCombineSql = reCombineSql + ((string.IsNullOrEmpty(reCombineSql) && string.IsNullOrEmpty(paramSql)) ? " A.isDifficulty in (1,2) " : "");
            }
            else
            {
                // paramSql is non-empty here, so the "And" form is always appended, first allowing
                // statuses -1, 1, 2 and 3.
                reCombineSql = reCombineSql + ((string.IsNullOrEmpty(reCombineSql) && string.IsNullOrEmpty(paramSql)) ? " A.isDifficulty in (-1,1,2,3) " : " And A.isDifficulty in  (-1,1,2,3) ");
                string[] strArray = paramSql.Split(new char[] { '|' });
                string[] strArray2 = new string[2];
                bool flag = false;
                // Pairs are split on "|", and the element after the trailing "|" is skipped. For
                // example "A_UserName_l=Li|A_DepartmentID_ee=5|" gives two pairs.
                for (int i = 0; i < (strArray.Length - 1); i++)
                {
                    string[] strArray3 = strArray[i].Split(new char[] { '=' });
                    // assuranceInfo pairs: "1" requires a value that is non-empty and not '0', "0"
                    // requires an empty or '0' value, and any other value adds nothing.
                    if (strArray3[0].Contains("assuranceInfo"))
                    {
                        if (strArray3[1].ToString() == "1")
                        {
                            reCombineSql = reCombineSql + " and isnull(a.assuranceInfo,'')<> '' and a.assuranceInfo <> '0' ";
                            continue;
                        }
                        if (strArray3[1].ToString() == "0")
                        {
                            reCombineSql = reCombineSql + " and (isnull(a.assuranceInfo,'')= '' or a.assuranceInfo = '0') ";
                            continue;
                        }
                        reCombineSql = reCombineSql ?? "";
                        continue;
                    }
                    // Name parts are [alias, column, operator, optional "Null", null default]. For
                    // example "A_sex_i_Null_0=1,2" becomes " and IsNull([A].[sex],0) in (1,2) ".
                    string[] strArray4 = strArray3[0].Split(new char[] { '_' });
                    // Filtering on a column whose name contains "children" keeps statuses 0 and 3
                    // out of the final exclusion.
                    if ((strArray4.Length > 1) && (strArray4[1].ToLower().IndexOf("children") > -1))
                    {
                        flag = true;
                    }
                    if (strArray4.Length >= 2)
                    {
                        if (strArray4[2].Equals("e"))
                        {
                            // Operators e, l, f and t give equals, contains, >= and <= against a
                            // quoted value, with single quotes doubled.
                            reCombineSql = reCombineSql + " and " + SqlColumn(strArray4) + " ='" + strArray3[1].Replace("'", "''") + "' ";
                        }
                        else if (strArray4[2].Equals("l"))
                        {
                            reCombineSql = reCombineSql + " and " + SqlColumn(strArray4) + " like '%" + strArray3[1].Replace("'", "''") + "%' ";
                        }
                        else if (strArray4[2].Equals("f"))
                        {
                            reCombineSql = reCombineSql + " and " + SqlColumn(strArray4) + " >='" + strArray3[1].Replace("'", "''") + "' ";
                        }
                        else if (strArray4[2].Equals("t"))
                        {
                            reCombineSql = reCombineSql + " and " + SqlColumn(strArray4) + " <='" + strArray3[1].Replace("'", "''") + "' ";
                        }
                        else if (strArray4[2].Equals("ee"))
                        {
                            // Department filter. A comma list matches direct membership through
                            // System_Users or System_UserDepartment. A single id also matches
                            // descendant departments: value 5 matches a path such as "|1|5|12|"
                            // built from AncestorID and the id.
                            if (strArray3[1].IndexOf(",") > 0)
                            {
                                reCombineSql = reCombineSql + " and  A.UserID IN(  Select A.UserID From System_Users A Where A.DepartmentID In (" + SqlList(strArray3[1]) + " ) Union Select UserID From System_UserDepartment Where DepartmentID In (" + SqlList(strArray3[1]) + " ) )   \n";
                            }
                            else
                            {
                                reCombineSql = reCombineSql + " and A.UserID IN( Select UserID From System_Users Where DepartmentID IN(Select dd.DepartmentID From System_Department dd Where  dd.AncestorID+Convert(varchar(20),dd.DepartmentID)+'|' Like '%|" + strArray3[1].Replace("'", "") + "|%')  \n Union \nSelect UserID From System_UserDepartment Where DepartmentID IN( Select dd.DepartmentID From System_Department dd Where dd.AncestorID+Convert(varchar(20),dd.DepartmentID)+'|' Like '%|" + strArray3[1].Replace("'", "") + "|%') \n) \n";
                            }
                        }
                        else if (strArray4[2].Equals("n"))
                        {
                            // Empty check: "1" keeps empty or null values, "2" keeps non-empty
                            // ones, and any other value adds nothing.
                            if (strArray3[1].Equals("1"))
                            {
                                reCombineSql = reCombineSql + " and ( " + SqlColumn(strArray4) + " = '' or " + SqlColumn(strArray4) + " is null ) ";
                            }
                            else if (strArray3[1].Equals("2"))
                            {
                                reCombineSql = reCombineSql + " and " + SqlColumn(strArray4) + " <> '' ";
                            }
                        }
                        else if (strArray4[2].Equals("i"))
                        {
                            // In-list filter whose values go through SqlList, wrapped in IsNull
                            // with the fifth part as the default when the fourth part is "Null".
                            if ((strArray4.Length > 4) && (strArray4[3] == "Null"))
                            {
                                reCombineSql = reCombineSql + " and IsNull(" + SqlColumn(strArray4) + "," + SqlValue(strArray4[4]) + ")  in (" + SqlList(strArray3[1]) + ") ";
                            }
                            else
                            {
                                reCombineSql = reCombineSql + " and " + SqlColumn(strArray4) + "  in (" + SqlList(strArray3[1]) + ") ";
                            }
                            // An explicit status list set by the user stops the final Not-in (0,
                            // 3) exclusion from being added.
                            if (strArray4[1].Trim().ToLower().Equals("isdifficulty"))
                            {
                                flag = true;
                            }
                        }
                        else if (strArray4[2].Equals("ni"))
                        {
                            // Flag filter: it needs the default part, and a value of "1" becomes
                            // IN(1) while anything else becomes Not IN(1).
                            if (strArray4.Length > 4)
                            {
                                reCombineSql = reCombineSql + " and IsNull(" + SqlColumn(strArray4) + "," + SqlValue(strArray4[4]) + ") " + (strArray3[1].Equals("1")? " IN(1) ": " Not IN(1) ");
                            }
                        }
                        else if (strArray4[2].Equals("ff"))
                        {
                            // Month-day lower bound: "03-15" becomes 3 * 100 + 15 = 315 and is
                            // compared with month * 100 + day of the column.
                            string[] strArray5 = strArray3[1].Split(new char[] { '-' });
                            if (strArray5.Length == 2)
                            {
                                int monthDayFrom = (PublicFuction.CStrToInt(strArray5[0]) * 100) + PublicFuction.CStrToInt(strArray5[1]);
                                reCombineSql = reCombineSql + " and month(" + SqlColumn(strArray4) + " )*100+day(" + SqlColumn(strArray4) + " )  >= " + monthDayFrom + " ";
                            }
                            else
                            {
                                // A bound without exactly one "-" adds no condition and only shows
                                // a message.
                                PublicFuction.PopMsg("生日开始日期有误！");
                            }
                        }
                        else if (strArray4[2].Equals("tt"))
                        {
                            string[] strArray6 = strArray3[1].Split(new char[] { '-' });
                            if (strArray6.Length == 2)
                            {
                                int monthDayTo = (PublicFuction.CStrToInt(strArray6[0]) * 100) + PublicFuction.CStrToInt(strArray6[1]);
                                reCombineSql = reCombineSql + " and month(" + SqlColumn(strArray4) + " )*100+day(" + SqlColumn(strArray4) + " )  <= " + monthDayTo + " ";
                            }
                            else
                            {
                                PublicFuction.PopMsg("生日结束日期有误！");
                            }
                        }
                        else if (strArray4[2].Equals("bn"))
                        {
                            // Stores the value in ViewState so later postbacks can still read it.
                            this.ViewState["columnName"] = strArray3[1].ToString();
                        }
                    }
                    // Second check on the operator: only "nwc" adds a condition, requiring
                    // workcompany to be null or 0, and every other operator moves on to the next
                    // pair.
                    if (strArray4.Length > 2)
                    {
                        string operatorType = strArray4[2];
                        if (operatorType != null)
                        {
                            if (!(operatorType == "nwc"))
                            {
                                continue;
                            }
                            reCombineSql = reCombineSql + " and  IsNull(A.workcompany,0)=0 ";
                        }
                    }
                }
                // Unless a children or status filter was seen, statuses 0 and 3 are excluded, so
                // the earlier (-1, 1, 2, 3) narrows to -1, 1 and 2.
                if (!flag)
                {
                    reCombineSql = reCombineSql + " and A.isDifficulty Not in (0,3) ";
                }
            }
            this.Bind(0, reCombineSql, combineResults);
        }

        /// <summary>
        /// Turns a filter-pair string into conditions that each start with " and ", with no status
        /// rules of its own. A malformed birthday bound falls back to today's month-day. For
        /// example "A_UserName_l=Li|" returns " and [A].[UserName] like '%Li%' ".
        /// </summary>
        public string GetCondition(string paramSql)
        {
            string str = string.Empty;
            string[] strArray = paramSql.Split(new char[] { '|' });
            string[] strArray2 = new string[2];
            for (int i = 0; i < (strArray.Length - 1); i++)
            {
                string[] strArray3 = strArray[i].Split(new char[] { '=' });
                if (strArray3[0].Contains("assuranceInfo"))
                {
                    if (strArray3[1].ToString() == "1")
                    {
                        str = str + " and isnull(a.assuranceInfo,'')<> '' and a.assuranceInfo <> '0' ";
                        continue;
                    }
                    if (strArray3[1].ToString() == "0")
                    {
                        str = str + " and (isnull(a.assuranceInfo,'')= '' or a.assuranceInfo = '0') ";
                        continue;
                    }
                    str = str ?? "";
                    continue;
                }
                string[] strArray4 = strArray3[0].Split(new char[] { '_' });
                if (strArray4.Length >= 2)
                {
                    if (strArray4[2].Equals("e"))
                    {
                        str = str + " and " + SqlColumn(strArray4) + " ='" + strArray3[1].Replace("'", "''") + "' ";
                    }
                    else if (strArray4[2].Equals("l"))
                    {
                        str = str + " and " + SqlColumn(strArray4) + " like '%" + strArray3[1].Replace("'", "''") + "%' ";
                    }
                    else if (strArray4[2].Equals("f"))
                    {
                        str = str + " and " + SqlColumn(strArray4) + " >='" + strArray3[1].Replace("'", "''") + "' ";
                    }
                    else if (strArray4[2].Equals("t"))
                    {
                        str = str + " and " + SqlColumn(strArray4) + " <='" + strArray3[1].Replace("'", "''") + "' ";
                    }
                    else if (strArray4[2].Equals("ee"))
                    {
                        if (strArray3[1].IndexOf(",") > 0)
                        {
                            str = str + " and  A.UserID IN(  Select A.UserID From System_Users A Where A.DepartmentID In (" + SqlList(strArray3[1]) + " ) Union Select UserID From System_UserDepartment Where DepartmentID In (" + SqlList(strArray3[1]) + " ) )   \n";
                        }
                        else
                        {
                            str = str + " and A.UserID IN( Select UserID From System_Users Where DepartmentID IN(Select dd.DepartmentID From System_Department dd Where  dd.AncestorID+Convert(varchar(20),dd.DepartmentID)+'|' Like '%|" + strArray3[1].Replace("'", "") + "|%')  \n Union \nSelect UserID From System_UserDepartment Where DepartmentID IN( Select dd.DepartmentID From System_Department dd Where dd.AncestorID+Convert(varchar(20),dd.DepartmentID)+'|' Like '%|" + strArray3[1].Replace("'", "") + "|%') \n) \n";
                        }
                    }
                    else if (strArray4[2].Equals("n"))
                    {
                        if (strArray3[1].Equals("1"))
                        {
                            str = str + " and ( " + SqlColumn(strArray4) + " = '' or " + SqlColumn(strArray4) + " is null ) ";
                        }
                        else if (strArray3[1].Equals("2"))
                        {
                            str = str + " and " + SqlColumn(strArray4) + " <> '' ";
                        }
                    }
                    else if (strArray4[2].Equals("i"))
                    {
                        if ((strArray4.Length > 4) && (strArray4[3] == "Null"))
                        {
                            str = str + " and IsNull(" + SqlColumn(strArray4) + "," + SqlValue(strArray4[4]) + ")  in (" + SqlList(strArray3[1]) + ") ";
                        }
                        else
                        {
                            str = str + " and " + SqlColumn(strArray4) + "  in (" + SqlList(strArray3[1]) + ") ";
                        }
                    }
                    else if (strArray4[2].Equals("ni"))
                    {
                        if (strArray4.Length > 4)
                        {
                            str = str + " and IsNull(" + SqlColumn(strArray4) + "," + SqlValue(strArray4[4]) + ") " + (strArray3[1].Equals("1") ? " IN(1) " : " Not IN(1) ");
                        }
                    }
                    else if (strArray4[2].Equals("ff"))
                    {
                        string[] strArray5 = strArray3[1].Split(new char[] { '-' });
                        if (strArray5.Length == 2)
                        {
                            int monthDayFrom = (PublicFuction.CStrToInt(strArray5[0]) * 100) + PublicFuction.CStrToInt(strArray5[1]);
                            str = str + " and month(" + SqlColumn(strArray4) + " )*100+day(" + SqlColumn(strArray4) + " )  >= " + monthDayFrom + " ";
                        }
                        else
                        {
                            // Without a valid "MM-dd" value, today's MMdd is used; on March 5 that
                            // is "0305", which SQL reads as the number 305.
                            str = str + " and month(" + SqlColumn(strArray4) + " )*100+day(" + SqlColumn(strArray4) + " )  >= " + DateTime.Now.ToString("MMdd") + " ";
                        }
                    }
                    else if (strArray4[2].Equals("tt"))
                    {
                        string[] strArray6 = strArray3[1].Split(new char[] { '-' });
                        if (strArray6.Length == 2)
                        {
                            int monthDayTo = (PublicFuction.CStrToInt(strArray6[0]) * 100) + PublicFuction.CStrToInt(strArray6[1]);
                            str = str + " and month(" + SqlColumn(strArray4) + " )*100+day(" + SqlColumn(strArray4) + " )  <= " + monthDayTo + " ";
                        }
                        else
                        {
                            str = str + " and month(" + SqlColumn(strArray4) + " )*100+day(" + SqlColumn(strArray4) + " )  <= " + DateTime.Now.ToString("MMdd") + " ";
                        }
                    }
                    else if (strArray4[2].Equals("bn"))
                    {
                        // Unlike combineSql, this keeps a "bn" value in an instance field, which
                        // lasts only for the current request.
                        this.columnName = strArray3[1].ToString();
                    }
                }
                if (strArray4.Length > 2)
                {
                    string operatorType = strArray4[2];
                    if (operatorType != null)
                    {
                        if (!(operatorType == "nwc"))
                        {
                            continue;
                        }
                        str = str + " and  IsNull(A.workcompany,0)=0 ";
                    }
                }
            }
            return str;
        }

        /// <summary>
        /// Brackets the alias and the column and doubles any "]" inside them. For example ["A", "
        /// Name "] gives "[A].[Name]"; the array must have at least two parts.
        /// </summary>
        private static string SqlColumn(string[] parts)
        {
            return "[" + parts[0].Trim().Replace("]", "]]") + "].[" + parts[1].Trim().Replace("]", "]]") + "]";
        }

        /// <summary>
        /// A value that parses as a long, with an optional sign and invariant culture, is returned
        /// as a bare number, so " -3 " gives -3. Otherwise one pair of outer quotes is removed with
        /// inner doubled quotes undone, and the text is re-quoted with quotes doubled, so
        /// "'O''Brien'" gives 'O''Brien' again.
        /// </summary>
        private static string SqlValue(string value)
        {
            string item = value.Trim();
            long number;
            if (long.TryParse(item, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out number))
            {
                return number.ToString(CultureInfo.InvariantCulture);
            }
            if ((item.Length >= 2) && item.StartsWith("'") && item.EndsWith("'"))
            {
                item = item.Substring(1, item.Length - 2).Replace("''", "'");
            }
            return "'" + item.Replace("'", "''") + "'";
        }

        /// <summary>
        /// Converts each comma-separated item with SqlValue. For example "1, 2,x" gives "1,2,'x'".
        /// </summary>
        private static string SqlList(string values)
        {
            string[] items = values.Split(new char[] { ',' });
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = SqlValue(items[i]);
            }
            return string.Join(",", items);
        }

        /// <summary>
        /// Runs the full query only to count the rows, then stores the page, the page count, the
        /// condition and the column selection in ViewState for the postback handlers. The labels
        /// show the page as 1-based.
        /// </summary>
        private void Bind(int currentPage, string reCombineSql, string combineResults)
        {
            int count = this.hrr.query(reCombineSql, base.getSession("UserID").ToString()).Rows.Count;
            this.ViewState["currentPage"] = currentPage;
            this.ViewState["PageCount"] = (count + this.percount - 1) / this.percount;
            this.ViewState["reCombineSql"] = reCombineSql;
            this.ViewState["combineResults"] = combineResults;
            this.lblRecNum.Text = count.ToString();
            this.lblCurrentPage.Text = (currentPage + 1).ToString();
            this.lblTotalPage.Text = this.ViewState["PageCount"].ToString();
            this.ShowStats(currentPage);
        }

        /// <summary>
        /// With more than one page, the last page hides Next and Last, the first page hides First
        /// and Previous, and middle pages show all four; with one page or none every link is
        /// hidden.
        /// </summary>
        private void ShowStats(int currentPage)
        {
            int num = PublicFuction.CStrToInt(this.ViewState["PageCount"].ToString());
            if (num > 1)
            {
                if (currentPage == (num - 1))
                {
                    this.lnkFirst.Visible = true;
                    this.lnkPrevious.Visible = true;
                    this.lnkNext.Visible = false;
                    this.lnkLast.Visible = false;
                }
                else if (currentPage == 0)
                {
                    this.lnkFirst.Visible = false;
                    this.lnkPrevious.Visible = false;
                    this.lnkNext.Visible = true;
                    this.lnkLast.Visible = true;
                }
                else
                {
                    this.lnkFirst.Visible = true;
                    this.lnkPrevious.Visible = true;
                    this.lnkNext.Visible = true;
                    this.lnkLast.Visible = true;
                }
            }
            else
            {
                this.lnkNext.Visible = false;
                this.lnkLast.Visible = false;
                this.lnkFirst.Visible = false;
                this.lnkPrevious.Visible = false;
            }
        }

        /// <summary>
        /// FormatRequest fills fileName and path by reference. The fileName value is a filter
        /// string and action joined by PublicFunction.ars, and the same variable is then reused for
        /// the built SQL condition.
        /// </summary>
        private void ToExcel()
        {
            string fileName = string.Empty;
            // Starting title for the export: a fixed caption followed by today's date, which
            // FormatRequest may change.
            string path = "花名册" + DateTime.Now.ToString("yyyy-MM-dd");
            new Excel().FormatRequest(ref fileName, ref path);
            string[] strArray = fileName.Split(new char[] { PublicFunction.ars });
            fileName = this.GetAction(strArray[1]);
            fileName = fileName + this.GetCondition(strArray[0]);
            // Same status default as Grid: (1, 2) is added only when the condition does not
            // mention isdifficulty.
            fileName = fileName + (fileName.ToLower().IndexOf("isdifficulty") > 0 ? string.Empty : " And A.isDifficulty in (1,2) ");
            DataTable dt = new HrReport().query(fileName, SystemUsers.UserID.ToString());
            // Exports every matching row, unpaged, through the page's form.
            new Excel().ToExcel(this.myForm, dt, path);
        }
    }
}
