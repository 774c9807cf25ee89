/*
 * Builds and runs SQL Server queries that list, page and count customer membership applications
 * for review, and writes review decisions back. The three read methods share the same filter:
 * salons granted to the session user through MemberPublic, customers with CustomerKind 1 and
 * CustomerStatus 1, department scope from the session value ManageDepartmentsID, exclusion of
 * customers that have any salon row with JoinStatus 1, -2 or -1, and then the caller's condition
 * text. The paged Query and QueryCount use the same filter, so the count matches the rows spread
 * across pages. Returned tables pass through CustomerInfo.DecryptPhone. CustomerSalonAudit turns
 * one encoded string into a single batch of updates run by one Execute call.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;


namespace WebRoot.MemberCS
{
    /// <summary>
    /// 会员审核
    /// </summary>
    public class MemberAudit
    {
        /// <summary>
        /// 会员查询
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public System.Data.DataTable Query(string condition)
        {
            // The granted salon string is pasted straight into an IN list, so it must be a
            // comma-separated ID list and must not be empty, because "in ()" is a SQL Server
            // syntax error.
            string sqlString = new MemberPublic(System.Web.HttpContext.Current.Session).GetGrantedSalonString();

            StringBuilder strSql = new StringBuilder();
            strSql.AppendLine("select a.ID,a.CustomerName,a.CustomerID,");
            // The inner join on CRM_CustomerSalon returns one row per customer-salon pair, so a
            // customer with several salon rows appears several times; isnull turns a missing
            // JoinStatus into -9.
            strSql.AppendLine("b.Id as csID,b.SalonID, b.CardNumber ,b.remark,b.ApplyDate, isnull(b.JoinStatus, -9) JoinStatus,b.WhoInput,f.UserName as whoInputName,");
            // Levels 1, 2 and 3 map to fixed names, and anything else, including null, gets the
            // last name; the paged overload reads this name from System_ParamValue instead.
            strSql.AppendLine("b.SumLevel,case b.SumLevel when 1 then '金卡会员' when 2 then '银卡会员' when 3 then '钻石卡会员' else '普通会员' end as SumLevelName,");
            strSql.AppendLine("c.IDType,e.ParamValueName as IDTypeName,c.IDNumber,c.MobilePhone,c.MailAddress ,");
            // The outer replace removes any "h/>" text that the two inner REPLACE calls in the
            // derived table below do not match.
            strSql.AppendLine("replace(s.HouseName,'h/>','') as HouseName ");
            strSql.AppendLine("from Wygl_Tenement_CustomerInfo a");
            strSql.AppendLine(" join CRM_CustomerSalon b on b.CustomerID = a.CustomerID and b.SalonID in (" + sqlString + ")");
            strSql.AppendLine("left join Wygl_Tenement_IndividualInfo c on a.ID = c.CustomerID ");
            strSql.AppendLine("left join System_Department d on d.ID = a.DepartmentID");
            strSql.AppendLine("Left Join System_ParamValue e on e.ParamValueID=c.IDType   and e.ParamTypeID = '1003'");
            strSql.AppendLine("left join System_Users f on f.userId=b.whoInput ");
            strSql.AppendLine("left join (");
            // Derived table s gives each customer ID one comma-joined string of house names: FOR
            // XML AUTO writes each row as an element with a value attribute, the REPLACE calls
            // turn each element's opening into a comma and drop its closing, and STUFF removes the
            // first comma, so houses A and B become ",A,B" and then "A,B".
            strSql.AppendLine("SELECT *  FROM(  SELECT DISTINCT  ID  FROM Wygl_Tenement_CustomerInfo   )A ");
            strSql.AppendLine(" OUTER APPLY");
            strSql.AppendLine("( SELECT  HouseName= ");
            strSql.AppendLine("STUFF(REPLACE(REPLACE( ");
            strSql.AppendLine("(  SELECT HouseName value FROM Wygl_Tenement_CustomerInfo N ");
            strSql.AppendLine("left join Wygl_Tenement_Sales c on  c.CustomerID = N.ID ");
            strSql.AppendLine("left join CRM_HouseInfo h on c.HouseID = h.id");
            strSql.AppendLine("WHERE N.ID = A.ID ");
            strSql.AppendLine("FOR XML AUTO  ), '<h value=\"', ','), '\"/>', ''), 1, 1, '') ");
            strSql.AppendLine(")N ) s ");
            strSql.AppendLine(" on s.ID=a.ID");
            strSql.AppendLine("");
            strSql.AppendLine("where a.CustomerKind  = 1 and a.CustomerStatus = 1  ");
            //部门数据权限
            if (System.Web.HttpContext.Current.Session["ManageDepartmentsID"] != null && System.Web.HttpContext.Current.Session["ManageDepartmentsID"].ToString().Trim().Length > 0)
            {
                // The session value is pasted in as SQL text, so it must be a comma-separated list
                // of IDs; the test uses d.DepartmentID from the joined department row, and
                // customers with DepartmentID -1 or null stay visible.
                strSql.AppendLine(" and (a.DepartmentID = -1 or a.DepartmentID is null or d.DepartmentID in (" + System.Web.HttpContext.Current.Session["ManageDepartmentsID"].ToString() + ")) ");
            }
            else
            {
                // Without a managed department list, only customers with no department assigned
                // are returned.
                strSql.AppendLine(" and (a.DepartmentID = -1 or a.DepartmentID is null )");
            }

            strSql.AppendLine(" and a.CustomerID not in   ("
+"	select CustomerID from CRM_CustomerSalon"
+"	where JoinStatus in (1,-2,-1)   )");//排除已经入住和已退房的

            // The condition comes right after the where clause, so it must be empty or start with
            // "and"; to work in all three methods it should use only aliases a to f, because s
            // exists only in the final selects.
            strSql.AppendLine(condition);
            strSql.AppendLine("order by b.ApplyDate desc, a.id desc");
            System.Data.DataTable result = new System.Data.DataTable();
            COSystemLib.DataSource.Query(strSql.ToString(), null, result);

            // The returned table is the one DecryptPhone gives back for the query result.
            return new WyglClass.Tenement.CustomerInfo().DecryptPhone(result);
        }

        /// <summary>
        /// Returns one page with a zero-based CurrentPage: the first statement numbers the matching
        /// rows in display order into #PageIndex, and the second joins back to the customers and
        /// keeps only the index range of that page.
        /// </summary>
        public System.Data.DataTable Query(int PageSize, int CurrentPage, string condition)
        {
            string sqlString = new MemberPublic(System.Web.HttpContext.Current.Session).GetGrantedSalonString();

            StringBuilder strSql = new StringBuilder();
            // The identity column numbers inserted rows from 1, and INSERT ... SELECT with ORDER
            // BY assigns identity values in that order, which makes IndexID the row's position in
            // the sorted list.
            strSql.AppendLine("create table #PageIndex ( IndexID int identity(1,1),iID BigInt)");
            strSql.AppendLine("insert into #PageIndex(iID)");
            strSql.AppendLine("select  A.ID  ");
            strSql.AppendLine("from Wygl_Tenement_CustomerInfo a");
            strSql.AppendLine(" join CRM_CustomerSalon b on b.CustomerID = a.CustomerID and b.SalonID in (" + sqlString + ")");
            strSql.AppendLine("left join Wygl_Tenement_IndividualInfo c on a.ID = c.CustomerID ");
            strSql.AppendLine("left join System_Department d on d.ID = a.DepartmentID");
            strSql.AppendLine("Left Join System_ParamValue e on e.ParamValueID=c.IDType   and e.ParamTypeID = '1003'");
            strSql.AppendLine("left join System_Users f on f.userId=b.whoInput ");
            strSql.AppendLine("");
            strSql.AppendLine("where a.CustomerKind  = 1 and a.CustomerStatus = 1  ");
            //部门数据权限
            if (System.Web.HttpContext.Current.Session["ManageDepartmentsID"] != null && System.Web.HttpContext.Current.Session["ManageDepartmentsID"].ToString().Trim().Length > 0)
            {
                strSql.AppendLine(" and (a.DepartmentID = -1 or a.DepartmentID is null or d.DepartmentID in (" + System.Web.HttpContext.Current.Session["ManageDepartmentsID"].ToString() + ")) ");
            }
            else
            {
                strSql.AppendLine(" and (a.DepartmentID = -1 or a.DepartmentID is null )");
            }

            strSql.AppendLine(" and a.CustomerID not in   ("
+ "	select CustomerID from CRM_CustomerSalon"
+ "	where JoinStatus in (1,-2,-1)   )");//排除已经入住和已退房的

            strSql.AppendLine(condition);
            strSql.AppendLine("order by b.ApplyDate desc, a.id desc");

            // distinct collapses rows that come out fully identical after the join back on
            // customer ID.
            strSql.AppendLine("select distinct a.ID,a.CustomerName,a.CustomerID,");
            strSql.AppendLine("b.Id as csID,b.SalonID, b.CardNumber ,b.remark,b.ApplyDate, isnull(b.JoinStatus, -9) JoinStatus,b.WhoInput,f.UserName as whoInputName,");
            strSql.AppendLine("b.SumLevel,b2.ParamValueName as SumLevelName,");
            strSql.AppendLine("c.IDType,e.ParamValueName as IDTypeName,c.IDNumber,c.MobilePhone,c.MailAddress ,");
            strSql.AppendLine("replace(s.HouseName,'h/>','') as HouseName ");
            strSql.AppendLine("from Wygl_Tenement_CustomerInfo a");
            strSql.AppendLine("     join CRM_CustomerSalon b on b.CustomerID = a.CustomerID and b.SalonID in (" + sqlString + ")");
            // A SumLevel with no matching entry of this parameter type gives a null SumLevelName.
            strSql.AppendLine("     left join System_ParamValue b2 on b.SumLevel=b2.ParamValue and b2.ParamTypeID=60101002");
            strSql.AppendLine("left join Wygl_Tenement_IndividualInfo c on a.ID = c.CustomerID ");
            strSql.AppendLine("left join System_Department d on d.ID = a.DepartmentID");
            strSql.AppendLine("Left Join System_ParamValue e on e.ParamValueID=c.IDType   and e.ParamTypeID = '1003'");
            strSql.AppendLine("left join System_Users f on f.userId=b.whoInput ");
            strSql.AppendLine("left join (");
            strSql.AppendLine("SELECT *  FROM(  SELECT DISTINCT  ID  FROM Wygl_Tenement_CustomerInfo   )A ");
            strSql.AppendLine(" OUTER APPLY");
            strSql.AppendLine("( SELECT  HouseName= ");
            strSql.AppendLine("STUFF(REPLACE(REPLACE( ");
            strSql.AppendLine("(  SELECT HouseName value FROM Wygl_Tenement_CustomerInfo N ");
            strSql.AppendLine("left join Wygl_Tenement_Sales c on  c.CustomerID = N.ID ");
            strSql.AppendLine("left join CRM_HouseInfo h on c.HouseID = h.id");
            strSql.AppendLine("WHERE N.ID = A.ID ");
            strSql.AppendLine("FOR XML AUTO  ), '<h value=\"', ','), '\"/>', ''), 1, 1, '') ");
            strSql.AppendLine(")N ) s ");
            strSql.AppendLine(" on s.ID=a.ID");
            strSql.AppendLine("     join #PageIndex z on (a.ID=z.iID )");
            // Example: PageSize 20 and CurrentPage 2 keep IndexID 41 through 60; CurrentPage 0
            // keeps 1 through 20.
            strSql.AppendLine("where z.IndexId between " + (PageSize * CurrentPage + 1) + " and  " + (PageSize * (CurrentPage + 1)));
            strSql.AppendLine("order by b.ApplyDate desc, a.id desc");
            // The temp table is dropped in the same batch, so a later call on the same connection
            // can create #PageIndex again.
            strSql.AppendLine("drop table #PageIndex ");

            System.Data.DataTable result = new System.Data.DataTable();
            COSystemLib.DataSource.Query(strSql.ToString(), null, result);

            return new WyglClass.Tenement.CustomerInfo().DecryptPhone(result);

        }

        /// <summary>
        /// 会员查询
        /// </summary>
        /// <param name="condition"></param>
        /// <returns></returns>
        public int QueryCount(string condition)
        {
            string sqlString = new MemberPublic(System.Web.HttpContext.Current.Session).GetGrantedSalonString();

            StringBuilder strSql = new StringBuilder();
            // Counts joined rows, one per matching customer-salon pair, the same rows the paged
            // overload numbers; no ORDER BY is added because the sort columns are not allowed
            // beside an ungrouped aggregate.
            strSql.AppendLine("select count(  A.ID )");
            strSql.AppendLine("from Wygl_Tenement_CustomerInfo a");
            strSql.AppendLine(" join CRM_CustomerSalon b on b.CustomerID = a.CustomerID and b.SalonID in (" + sqlString + ")");
            strSql.AppendLine("left join Wygl_Tenement_IndividualInfo c on a.ID = c.CustomerID ");
            strSql.AppendLine("left join System_Department d on d.ID = a.DepartmentID");
            strSql.AppendLine("Left Join System_ParamValue e on e.ParamValueID=c.IDType   and e.ParamTypeID = '1003'");
            strSql.AppendLine("left join System_Users f on f.userId=b.whoInput ");
            strSql.AppendLine("");
            strSql.AppendLine("where a.CustomerKind  = 1 and a.CustomerStatus = 1  ");
            //部门数据权限
            if (System.Web.HttpContext.Current.Session["ManageDepartmentsID"] != null && System.Web.HttpContext.Current.Session["ManageDepartmentsID"].ToString().Trim().Length > 0)
            {
                strSql.AppendLine(" and (a.DepartmentID = -1 or a.DepartmentID is null or d.DepartmentID in (" + System.Web.HttpContext.Current.Session["ManageDepartmentsID"].ToString() + ")) ");
            }
            else
            {
                strSql.AppendLine(" and (a.DepartmentID = -1 or a.DepartmentID is null )");
            }

            strSql.AppendLine(" and a.CustomerID not in   ("
+ "	select CustomerID from CRM_CustomerSalon"
+ "	where JoinStatus in (1,-2,-1)   )");//排除已经入住和已退房的

            strSql.AppendLine(condition);

            System.Data.DataTable result = new System.Data.DataTable();
            COSystemLib.DataSource.Query(strSql.ToString(), null, result);
            // An aggregate without GROUP BY always returns exactly one row, so Rows[0] exists even
            // when nothing matches.
            return COSystemLib.Base.PublicFuction.CNullToInt(result.Rows[0][0]);
        }

        /// <summary>
        /// 会员申请审核
        /// </summary>
        /// <param name="auditString"></param>
        /// <param name="joinStatus"></param>
        /// <returns></returns>
        public COSystemLib.Base.ReturnCode CustomerSalonAudit(string auditString, string joinStatus)
        {
            // Example: "12_34§CardNumber='A1'§remark='ok'" updates CRM_CustomerSalon row 34, sets
            // the card number on customer 12 and marks that card in Crm_CardNumberStatus.
            StringBuilder strSql = new StringBuilder();
            //支持同时审核多条记录
            //格式是：records根据№分开，
            //单条记录格式是：id_csid § 字段名=值  § 字段名=值  ….
            string[] records = auditString.Split('№');
            foreach (string record in records)//遍历所有的记录
            {
                string[] fild = record.Split('§');
                // An empty record ends the loop rather than being skipped, so a trailing separator
                // is harmless but an empty entry in the middle drops every record after it.
                if (String.IsNullOrEmpty(record))
                {
                    break;
                }
                // A record with only the id part also ends the loop, since the update needs at
                // least one field to assign.
                if (fild.Length<2)
                {
                    break;
                }
                //id_csid,
                strSql.AppendLine("update CRM_CustomerSalon set ");
                //joinStatus审核状态0 申请,1 通过,2 不通过 
                strSql.AppendLine("joinDate = getDate(),");
                // int.Parse throws on a non-numeric joinStatus before any SQL runs, because the
                // batch is executed only after the loop.
                strSql.AppendLine("joinStatus = " + int.Parse(joinStatus));
                string cardNumber = string.Empty;
                for (int i = 1; i < fild.Length; i++)
                {
                    // Any part that fails the pattern throws, and because nothing has been
                    // executed yet, none of the records are written.
                    if (!IsSafeAssignment(fild[i]))
                    {
                        throw new ArgumentException("auditString");
                    }
                    strSql.AppendLine(",");
                    strSql.AppendLine(fild[i]);
                    // The test is a case-insensitive substring match on the whole part, so a value
                    // containing "cardnumber" also counts, and when several parts match, the last
                    // one wins.
                    if (fild[i].ToLower().IndexOf("cardnumber")>=0)
                    {
                        cardNumber = fild[i];
                    }
                }

                // The number after the underscore is the CRM_CustomerSalon Id; a part without an
                // underscore throws IndexOutOfRangeException, and a non-numeric id throws
                // FormatException.
                strSql.AppendLine("where Id=" + long.Parse(fild[0].Split('_')[1]));
                //如果会员卡号不为空，设置CustomerInfo的CardNumber属性
                if (!string.IsNullOrEmpty(cardNumber))
                {
                    // The same "CardNumber=value" text becomes a SET clause here and a WHERE
                    // predicate on Crm_CardNumberStatus below, so the column name it uses must
                    // exist in both tables.
                    strSql.AppendLine("update Wygl_Tenement_CustomerInfo set ");
                    strSql.AppendLine(cardNumber);
                    strSql.AppendLine("where Id=" + long.Parse(fild[0].Split('_')[0]));

                    //更改会员卡表状态，设置为已审核
                    strSql.AppendLine("update Crm_CardNumberStatus set status=3 where status in(2,1) and "+cardNumber);
                }
                
            }
            //变更锁定状态
            strSql.AppendLine("update CRM_CardNumberStatus set status=1 where status=2 and userID=" + System.Web.HttpContext.Current.Session["UserID"].ToString());                
            // All statements go between begin and commit transaction and are sent as one text to a
            // single Execute call.
            string sql = "begin transaction\r\n";
            sql += strSql.ToString();
            sql += "commit transaction";
            COSystemLib.Base.ReturnCode returnCode = COSystemLib.DataSource.Execute(sql, null);

            return returnCode;
        }

        /// <summary>
        /// 字段名=值 (值为数字、字符串常量或null)
        /// </summary>
        private static bool IsSafeAssignment(string part)
        {
            // Accepts exactly one assignment: a column name of letters, digits and underscores
            // that does not start with a digit, optionally in brackets, then "=" and a quoted
            // string with an optional N prefix and doubled inner quotes, a signed integer or
            // decimal, or null; "remark=N'it''s'" matches, while "a=1, b=2" does not, because \z
            // anchors the true end.
            return Regex.IsMatch(part, @"^\s*\[?[A-Za-z_][A-Za-z0-9_]*\]?\s*=\s*(N?'(?:[^']|'')*'|-?[0-9]+(?:\.[0-9]+)?|null)\s*\z", RegexOptions.IgnoreCase);
        }
    }
}
