/*
 * Answers a query-string request with an XML user list. Page_Load writes the declaration and the
 * UserList root, then frmCase chooses the builder: 0 by department, 1 by role, 2 by advanced
 * filters, 3 by group, -1 by one user. It closes the root and ends the response. Every builder
 * makes an " And ..." SQL fragment and picks the SystemUsers finder from Power and Action. Each
 * emits <item> elements whose userid is Account when Action is "account" and UserID otherwise.
 */
namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    using COSystemLib.Ado;
    using COSystemLib.Base;
    using System.Data;
    using System.Text;
    using System;
    using System.Web.UI;

    public class UserQueryXml : BasePage
    {
        /// <summary>
        /// Set by Page_Load before any builder runs. "ALL" makes every builder call the
        /// two-argument findCondition.
        /// </summary>
        private string Power;

        private void Page_Load(object sender, EventArgs e)
        {
            // Power resets to "NO" on each request and becomes "ALL" only when the query string
            // says exactly "ALL".
            this.Power = "NO";
            // The root element opens here and closes after the switch. An unknown or missing
            // frmCase still returns a valid, empty <UserList>.
            string resultXml = "<?xml version=\"1.0\" encoding=\"GB2312\"?>\n";
            resultXml = resultXml + "<UserList>\n";
            try
            {
                if ((base.Request.QueryString["Power"] != null) && base.Request.QueryString["Power"].ToString().Equals("ALL"))
                {
                    this.Power = "ALL";
                }
            }
            catch
            {
            }
            string frmCase = base.Request.QueryString["frmCase"];
            if (frmCase != null)
            {
                switch (frmCase)
                {
                    case "0":
                        // Cases 0, 1 and 3 require tempValue. If it is absent, ToString throws
                        // before any query runs.
                        resultXml = resultXml + this.QueryDepartment(base.Request.QueryString["tempValue"].ToString());
                        break;

                    case "1":
                        resultXml = resultXml + this.QueryRole(base.Request.QueryString["tempValue"].ToString());
                        break;

                    case "2":
                        resultXml = resultXml + this.QueryAdv();
                        break;

                    case "3":
                        resultXml = resultXml + this.QueryGroup(base.Request.QueryString["tempValue"].ToString());
                        break;

                    case "-1":
                        // Case -1 without a UserID adds nothing, so the list stays empty.
                        if (base.Request.QueryString["UserID"] != null)
                        {
                            resultXml = resultXml + this.QueryUserDepartment(base.Request.QueryString["UserID"].ToString());
                        }
                        break;
                }
            }
            resultXml = resultXml + "</UserList>";
            // Clearing first drops any page markup already buffered. End then stops rendering, so
            // only the XML is sent.
            base.Response.Clear();
            base.Response.Write(resultXml);
            base.Response.End();
        }

        /// <summary>
        /// Builds the filter from optional query parameters. A parameter is skipped when it is
        /// absent, empty or "0". For example, UserName=li and PostID=0 add only the name LIKE
        /// clause.
        /// </summary>
        private string QueryAdv()
        {
            string strSql = "";
            if (((base.Request.QueryString["UserName"] != null) && !base.Request.QueryString["UserName"].ToString().Equals("")) && !base.Request.QueryString["UserName"].ToString().Equals("0"))
            {
                // Quotes in text values are doubled before being placed inside SQL string
                // literals.
                strSql = strSql + " And A.UserName like ('%" + base.Request.QueryString["UserName"].ToString().Replace("'", "''") + "%') ";
            }
            if (((base.Request.QueryString["States"] != null) && !base.Request.QueryString["States"].ToString().Equals("")) && !base.Request.QueryString["States"].ToString().Equals("0"))
            {
                strSql = strSql + " And A.IsDifficulty = '" + base.Request.QueryString["States"].ToString().Replace("'", "''") + "' ";
            }
            if (((base.Request.QueryString["PostID"] != null) && !base.Request.QueryString["PostID"].ToString().Equals("")) && !base.Request.QueryString["PostID"].ToString().Equals("0"))
            {
                strSql = strSql + " And A.Post = '" + base.Request.QueryString["PostID"].ToString().Replace("'", "''") + "' ";
            }
            if (((base.Request.QueryString["RoleID"] != null) && !base.Request.QueryString["RoleID"].ToString().Equals("")) && !base.Request.QueryString["RoleID"].ToString().Equals("0"))
            {
                strSql = strSql + " And A.UserID IN(Select UserID From System_RoleUser Where RoleID IN(" + PublicFuction.FormatIN(base.Request.QueryString["RoleID"].ToString()) + ")) \n ";
            }
            if (((base.Request.QueryString["DepartmentID"] != null) && !base.Request.QueryString["DepartmentID"].ToString().Equals("")) && !base.Request.QueryString["DepartmentID"].ToString().Equals("0"))
            {
                // A user matches a department either through System_Users.DepartmentID or through
                // an extra link in System_UserDepartment. The UNION covers both.
                strSql = strSql + " And A.UserID IN(Select UserID From System_Users Where DepartmentID IN(" + PublicFuction.FormatIN(base.Request.QueryString["DepartmentID"].ToString()) + ") \n Union \n Select UserID From System_UserDepartment Where  DepartmentID IN (" + PublicFuction.FormatIN(base.Request.QueryString["DepartmentID"].ToString()) + ") ) \n";
            }
            if (((base.Request.QueryString["BusinessID"] != null) && !base.Request.QueryString["BusinessID"].ToString().Equals("")) && !base.Request.QueryString["BusinessID"].ToString().Equals("0"))
            {
                // Business is matched the same two ways: on the user row or through
                // System_UserDepartment.
                strSql = strSql + " And A.UserID IN(\nSelect UserID From System_Users Where Business IN( " + PublicFuction.FormatIN(base.Request.QueryString["BusinessID"].ToString()) + ") \n Union \n Select UserID From System_UserDepartment Where  BusinessID IN(" + PublicFuction.FormatIN(base.Request.QueryString["BusinessID"].ToString()) + ") \n) \n";
            }
            string TypeID = base.Request.QueryString["TypeID"];
            if (TypeID != null)
            {
                switch (TypeID)
                {
                    case "0":
                        if ((base.Request.QueryString["beforeDays"] != null) && !base.Request.QueryString["beforeDays"].ToString().Equals(""))
                        {
                            // DATEADD moves the birthday into the current year, and DATEDIFF
                            // counts the days from today to it. With beforeDays=7, today March 10
                            // and a birthday of March 15 in any year, the difference is 5, so the
                            // user matches. Dates earlier this year give negative values and fall
                            // outside 0..N.
                            strSql = strSql + " And  DATEDIFF(day,GetDate(),DATEADD(year,(Year(GetDate())-Year(A.Birthday)),A.Birthday)) Between 0  And  " + PublicFuction.CNullToInt64(base.Request.QueryString["beforeDays"]).ToString() + " \n ";
                        }
                        break;

                    case "1":
                        // TypeID 1 matches birthdays whose this-year date is today.
                        strSql = strSql + " And  DATEDIFF(day,GetDate(),DATEADD(year,(Year(GetDate())-Year(A.Birthday)),A.Birthday)) = 0 ";
                        break;

                    case "2":
                        // TypeID 2 matches when the this-year birthday falls in the same SQL
                        // Server week as today.
                        strSql = strSql + " And  DATEDIFF(wk,GetDate(),DATEADD(year,(Year(GetDate())-Year(A.Birthday)),A.Birthday)) = 0 ";
                        break;

                    case "3":
                        // TypeID 3 matches when the this-year birthday falls in the current month.
                        strSql = strSql + " And  DATEDIFF(m,GetDate(),DATEADD(year,(Year(GetDate())-Year(A.Birthday)),A.Birthday)) = 0 ";
                        break;
                }
            }
            SystemUsers su = new SystemUsers();
            DataTable Users = new DataTable();
            if (this.Power.Equals("ALL"))
            {
                Users = su.findCondition(strSql, null);
            }
            else if (((base.Request.QueryString["Action"] != null) && (base.Request.QueryString["Action"].ToString().Equals("Doc") || base.Request.QueryString["Action"].ToString().Equals("account"))))
            {
                // Action "Doc" or "account" switches to findDocCondition with the same fragment.
                // Every other Action uses the one-argument findCondition.
                Users = su.findDocCondition(strSql);
            }
            else
            {
                Users = su.findCondition(strSql);
            }
            StringBuilder Innertmp = new StringBuilder();
            for (int i = 0; i < Users.Rows.Count; i++)
            {
                Innertmp.Append("<item>\n");
                if ((base.Request.QueryString["Action"] != null) && base.Request.QueryString["Action"].ToString().Equals("account"))
                {
                    // With Action=account, the userid element carries the login Account instead of
                    // the numeric UserID.
                    Innertmp.Append("<userid>" + Users.Rows[i]["Account"].ToString() + "</userid>\n");
                }
                else
                {
                    Innertmp.Append("<userid>" + Users.Rows[i]["UserID"].ToString() + "</userid>\n");
                }
                Innertmp.Append("<username>" + Users.Rows[i]["UserName"].ToString() + "</username>\n");
                Innertmp.Append("</item>\n");
            }
            return Innertmp.ToString();
        }

        /// <summary>
        /// Lists users in the given department ids, counting both primary and extra department
        /// links. An empty or null DepID returns "" without querying.
        /// </summary>
        private string QueryDepartment(string DepID)
        {
            if ((DepID == null) || DepID.Equals(""))
            {
                return "";
            }
            SystemUsers su = new SystemUsers();
            DataTable Users = new DataTable();
            // Users whose IsDifficulty is '3' are always left out of department results.
            string sqlAdd = " And A.UserID IN(\n  Select A.UserID From System_Users A Where A.DepartmentID IN(" + PublicFuction.FormatIN(DepID) + ") Union Select UserID From System_UserDepartment Where DepartmentID IN(" + PublicFuction.FormatIN(DepID) + ") \n) And A.IsDifficulty <> '3' \n";
            if (this.Power.Equals("ALL"))
            {
                Users = su.findCondition(sqlAdd, null);
            }
            else if (((base.Request.QueryString["Action"] != null) && (base.Request.QueryString["Action"].ToString().Equals("Doc") || base.Request.QueryString["Action"].ToString().Equals("account"))))
            {
                Users = su.findDocCondition(sqlAdd);
            }
            else
            {
                Users = su.findCondition(sqlAdd);
            }
            StringBuilder Innertmp = new StringBuilder();
            for (int i = 0; i < Users.Rows.Count; i++)
            {
                Innertmp.Append("<item>\n");
                if ((base.Request.QueryString["Action"] != null) && base.Request.QueryString["Action"].ToString().Equals("account"))
                {
                    Innertmp.Append("<userid>" + Users.Rows[i]["Account"].ToString() + "</userid>\n");
                }
                else
                {
                    Innertmp.Append("<userid>" + Users.Rows[i]["UserID"].ToString() + "</userid>\n");
                }
                Innertmp.Append("<username>" + Users.Rows[i]["UserName"].ToString() + "</username>\n");
                Innertmp.Append("</item>\n");
            }
            return Innertmp.ToString();
        }

        /// <summary>
        /// Lists members of one group from System_GroupList.ContactID. An empty GroupID returns ""
        /// without querying.
        /// </summary>
        private string QueryGroup(string GroupID)
        {
            if ((GroupID == null) || GroupID.Equals(""))
            {
                return "";
            }
            SystemUsers su = new SystemUsers();
            DataTable Users = new DataTable();
            if (this.Power.Equals("ALL"))
            {
                // GroupID goes through CNullToInt64 before it is placed in the SQL, and the same
                // fragment is repeated in all three branches.
                Users = su.findCondition(" And A.UserID IN ( \nSelect ContactID From System_GroupList Where GroupID=" + PublicFuction.CNullToInt64(GroupID).ToString() + " \n)  ", null);
            }
            else if (((base.Request.QueryString["Action"] != null) && (base.Request.QueryString["Action"].ToString().Equals("Doc") || base.Request.QueryString["Action"].ToString().Equals("account"))))
            {
                Users = su.findDocCondition(" And A.UserID IN ( \nSelect ContactID From System_GroupList Where GroupID=" + PublicFuction.CNullToInt64(GroupID).ToString() + " \n)  ");
            }
            else
            {
                Users = su.findCondition(" And A.UserID IN ( \nSelect ContactID From System_GroupList Where GroupID=" + PublicFuction.CNullToInt64(GroupID).ToString() + " \n)  ");
            }
            StringBuilder Innertmp = new StringBuilder();
            for (int i = 0; i < Users.Rows.Count; i++)
            {
                Innertmp.Append("<item>\n");
                if ((base.Request.QueryString["Action"] != null) && base.Request.QueryString["Action"].ToString().Equals("account"))
                {
                    Innertmp.Append("<userid>" + Users.Rows[i]["Account"].ToString() + "</userid>\n");
                }
                else
                {
                    Innertmp.Append("<userid>" + Users.Rows[i]["UserID"].ToString() + "</userid>\n");
                }
                Innertmp.Append("<username>" + Users.Rows[i]["UserName"].ToString() + "</username>\n");
                Innertmp.Append("</item>\n");
            }
            return Innertmp.ToString();
        }

        /// <summary>
        /// Lists users holding any of the given role ids. An empty RoleID returns "" without
        /// querying.
        /// </summary>
        private string QueryRole(string RoleID)
        {
            if ((RoleID == null) || RoleID.Equals(""))
            {
                return "";
            }
            SystemUsers su = new SystemUsers();
            DataTable Users = new DataTable();
            string strSql = " And A.UserID IN(Select UserID From System_RoleUser Where RoleID IN(" + PublicFuction.FormatIN(RoleID) + ")) \n ";
            if (this.Power.Equals("ALL"))
            {
                Users = su.findCondition(strSql, null);
            }
            else if (((base.Request.QueryString["Action"] != null) && (base.Request.QueryString["Action"].ToString().Equals("Doc") || base.Request.QueryString["Action"].ToString().Equals("account"))))
            {
                Users = su.findDocCondition(strSql);
            }
            else
            {
                Users = su.findCondition(strSql);
            }
            StringBuilder Innertmp = new StringBuilder();
            for (int i = 0; i < Users.Rows.Count; i++)
            {
                Innertmp.Append("<item>\n");
                if ((base.Request.QueryString["Action"] != null) && base.Request.QueryString["Action"].ToString().Equals("account"))
                {
                    Innertmp.Append("<userid>" + Users.Rows[i]["Account"].ToString() + "</userid>\n");
                }
                else
                {
                    Innertmp.Append("<userid>" + Users.Rows[i]["UserID"].ToString() + "</userid>\n");
                }
                Innertmp.Append("<username>" + Users.Rows[i]["UserName"].ToString() + "</username>\n");
                Innertmp.Append("</item>\n");
            }
            return Innertmp.ToString();
        }

        /// <summary>
        /// Looks up a single user by numeric id or by account. Unlike the other builders, each item
        /// also carries departmentid and departmentname.
        /// </summary>
        private string QueryUserDepartment(string UserID)
        {
            if ((UserID == null) || UserID.Equals(""))
            {
                return "";
            }
            string strSql;
            // Text that reads back unchanged after CNullToInt64, such as "42", is matched on
            // UserID. Anything else is matched on Account.
            if ((UserID.Trim().Length > 0) && PublicFuction.CNullToInt64(UserID).ToString().Equals(UserID.Trim()))
            {
                strSql = " And A.UserID='" + PublicFuction.CNullToInt64(UserID).ToString() + "' ";
            }
            else
            {
                // Account values have their quotes doubled before going inside the SQL literal.
                strSql = " And A.Account='" + UserID.Replace("'", "''") + "' ";
            }
            SystemUsers su = new SystemUsers();
            DataTable Users = new DataTable();
            if (this.Power.Equals("ALL"))
            {
                Users = su.findCondition(strSql, null);
            }
            else if (((base.Request.QueryString["Action"] != null) && (base.Request.QueryString["Action"].ToString().Equals("Doc") || base.Request.QueryString["Action"].ToString().Equals("account"))))
            {
                Users = su.findDocCondition(strSql);
            }
            else
            {
                Users = su.findCondition(strSql);
            }
            StringBuilder Innertmp = new StringBuilder();
            for (int i = 0; i < Users.Rows.Count; i++)
            {
                Innertmp.Append("<item>\n");
                if ((base.Request.QueryString["Action"] != null) && base.Request.QueryString["Action"].ToString().Equals("account"))
                {
                    Innertmp.Append("<userid>" + Users.Rows[i]["Account"].ToString() + "</userid>\n");
                }
                else
                {
                    Innertmp.Append("<userid>" + Users.Rows[i]["UserID"].ToString() + "</userid>\n");
                }
                Innertmp.Append("<username>" + Users.Rows[i]["UserName"].ToString() + "</username>\n");
                // The finder's result must include DepartmentID and DepartmentName columns, or
                // these lookups throw.
                Innertmp.Append("<departmentid>" + Users.Rows[i]["DepartmentID"].ToString() + "</departmentid>\n");
                Innertmp.Append("<departmentname>" + Users.Rows[i]["DepartmentName"].ToString() + "</departmentname>\n");
                Innertmp.Append("</item>\n");
            }
            return Innertmp.ToString();
        }

        private void InitializeComponent()
        {
            base.Load += new EventHandler(this.Page_Load);
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }
    }
}
