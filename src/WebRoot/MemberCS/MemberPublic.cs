/*
 * Serves the member-center pages with lookups and SQL fragments: most methods concatenate caller
 * values into T-SQL, passing text through SqlText (quote doubling) and numbers, lists and names
 * through the regex checks SqlNumber, SqlList and SqlName, then run it with DataSource.Query into
 * a DataTable that is reduced to a flag, "kind|name" text, a count or the table itself. The
 * session given to the constructor holds the cached parameter table and the per-operator granted
 * salon list, and MemberTools.IsSuperOperator decides whether operator filters apply at all.
 * Dash-form paths made by GetRecursionIDByAncestorID are what GetGrantedHouseString expects back,
 * and ParseMemberQueryParam chains GetDateByFlag, GetGrantedSalonString and GetGrantedHouseString
 * into one string of " and" conditions for a caller-built member query. The report queries catch
 * database errors and return null or an empty string instead of throwing.
 */
namespace WebRoot.MemberCS
{
    using System;
    using System.Data;
    using System.Collections;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Web.SessionState;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using COSystemLib;
    using COSystemLib.Base;

    /// <summary>
    /// 会员中心的会员公用函数类
    /// </summary>
    public class MemberPublic
    {
        /// <summary>
        /// 会话状态
        /// </summary>
        private HttpSessionState Session;

        /// <summary>
        /// 构造函数1
        /// </summary>
        public MemberPublic()
        {
        }

        /// <summary>
        /// 构造函数2
        /// </summary>
        public MemberPublic(HttpSessionState Session)
        {
            // Keeps the caller's session. GetParamTable, GetGrantedSalons,
            // GetGrantedSalonsForJoin, GetGrantedSalonString, GetSessionString and
            // GetSessionDataTable index it directly, so on an instance made with the parameterless
            // constructor they throw NullReferenceException. GetDateByFlag does not touch it,
            // which is why ParseMemberQueryParam can call it on a session-less instance.
            this.Session = Session;
        }

        /// <summary>
        /// 转义SQL字符串常量中的单引号
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        private static string SqlText(string Value)
        {
            // Doubles each single quote so the value can sit between quotes in a T-SQL literal:
            // it's becomes it''s. Null passes through unchanged, and string concatenation in the
            // callers then produces an empty literal ''. Nothing else is altered, so % and _ keep
            // their wildcard meaning when the result is used in a LIKE pattern.
            return Value == null ? Value : Value.Replace("'", "''");
        }

        /// <summary>
        /// Accepts one decimal number with optional sign and fraction, padded by optional
        /// whitespace: "42" and " -3.5 " match; "", "1e5", ".5" and "1,2" do not. Values that match
        /// are spliced in without quotes, so this pattern alone decides what such a value may
        /// contain.
        /// </summary>
        private static readonly Regex SqlNumberPattern = new Regex(@"^\s*[-+]?[0-9]+(\.[0-9]+)?\s*$");
        /// <summary>
        /// Accepts a non-empty comma-separated list whose items are each a number in the
        /// SqlNumberPattern form or a single-quoted literal, optionally N-prefixed, with any inner
        /// quote doubled. "1, 2,3" and "'a','it''s',N'b'" match; "1,,2", "1," and "'a'b'" do not.
        /// Callers place the result inside IN (...).
        /// </summary>
        private static readonly Regex SqlListPattern = new Regex(@"^\s*([-+]?[0-9]+(\.[0-9]+)?|N?'([^']|'')*')(\s*,\s*([-+]?[0-9]+(\.[0-9]+)?|N?'([^']|'')*'))*\s*$");
        /// <summary>
        /// One or more word characters (letters, digits, underscore, with .NET's default Unicode
        /// matching), so dots, spaces, brackets and quotes are rejected; ParseMemberQueryParam uses
        /// it for the alias and column parts of a query key.
        /// </summary>
        private static readonly Regex SqlNamePattern = new Regex(@"^\w+$");

        /// <summary>
        /// 校验SQL数值常量
        /// </summary>
        private static string SqlNumber(string Value)
        {
            // Null and non-matching input raise ArgumentException carrying the value; a match is
            // returned unchanged, surrounding whitespace included, for the caller to splice in
            // unquoted.
            if (Value == null || !SqlNumberPattern.IsMatch(Value))
            {
                throw new ArgumentException("无效的数值：" + Value);
            }
            return Value;
        }

        /// <summary>
        /// 校验SQL常量列表（逗号分隔的数值或字符串常量）
        /// </summary>
        private static string SqlList(string Value)
        {
            // Same contract as SqlNumber for lists: null or any malformed item throws
            // ArgumentException, so one bad element rejects the whole list rather than being
            // dropped.
            if (Value == null || !SqlListPattern.IsMatch(Value))
            {
                throw new ArgumentException("无效的列表：" + Value);
            }
            return Value;
        }

        /// <summary>
        /// 校验SQL表别名或列名
        /// </summary>
        private static string SqlName(string Value)
        {
            // Throws ArgumentException for null, empty, or any value with a non-word character,
            // e.g. "b.Name" or "Name;"; "CustomerName" passes unchanged.
            if (Value == null || !SqlNamePattern.IsMatch(Value))
            {
                throw new ArgumentException("无效的名称：" + Value);
            }
            return Value;
        }

        #region 参数配置
        /// <summary>
        /// 获得系统参数表
        /// </summary>
        /// <returns></returns>
        public DataTable GetParamTable()
        {
            // The table is cached under the fixed session key "ParamTable", so it is loaded once
            // per session and every later call returns the same DataTable instance; changes to
            // System_ParamValue are not seen until that key is removed or the session ends, and
            // callers that modify the returned table modify the cached copy.
            DataTable ParamTable = Session["ParamTable"] as DataTable;
            if (ParamTable == null)
            {
                ParamTable = new DataTable();
                // The type IDs are inlined as a quoted literal list, so adding a type means
                // editing this string; rows come back sorted by OrderID.
                string ParamTypeIDs = "('5','1000','1001','1002','1003','1004','1005','1006','1007','1008','1009','1011','1013','1014','1015','1020','1021','1022','1023','1024','1025','1026','1027','1028','1029','1030','1031')";
                string SQLString = "select * from System_ParamValue where ParamTypeID in " + ParamTypeIDs + " order by OrderID ";
                DataSource.Query(SQLString, null, ParamTable);
                // Stored only after the query returns; if DataSource.Query throws, nothing is
                // cached and the next call retries.
                Session["ParamTable"] = ParamTable;
            }
            return ParamTable;
        }
        #endregion

        #region 客户基本信息管理
        /// <summary>
        /// 提供省份表
        /// </summary>
        /// <returns></returns>
        public DataTable GetProvinces()
        {
            // Builds a fresh table of the distinct Province values on every call, sorted; unlike
            // GetParamTable there is no caching.
            string SQLString = "select distinct Province from Public_Info order by Province";
            DataTable dt = new DataTable();
            DataSource.Query(SQLString, null, dt);
            return dt;
        }

        /// <summary>
        /// 判断登录名称是否存在
        /// </summary>
        /// <param name="LogName"></param>
        /// <returns></returns>
        public bool IsLogNameExist(string LogName, bool IsUpdate, string CustomerID)
        {
            bool IsExist = false;
            // An empty LogName returns false without a query; a null LogName throws here on
            // Length. Only the first matching row is compared in update mode.
            if (LogName.Length > 0)
            {
                string SQLString = "select CustomerID from Wygl_Tenement_CustomerInfo where LogName = '" + SqlText(LogName) + "'";
                DataTable dt = new DataTable();
                DataSource.Query(SQLString, null, dt);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Add mode: any existing row means the name is taken. Update mode: the name is
                    // taken only if the first matching row belongs to another customer, so a
                    // record keeping its own login name passes. Example: editing customer "A7"
                    // whose LogName already maps to "A7" returns false; if it maps to "B2" it
                    // returns true.
                    if (!IsUpdate)
                    {
                        IsExist = true;
                    }
                    else
                    {
                        // CustomerID must be non-null when IsUpdate is true, since Equals is
                        // called on it.
                        if (!CustomerID.Equals(dt.Rows[0][0].ToString()))
                        {
                            IsExist = true;
                        }
                    }
                }
            }
            return IsExist;
        }
        #endregion

        #region 会员管理
        /// <summary>
        /// 判断会员卡号是否存在
        /// </summary>
        /// <param name="sCardNumber"></param>
        /// <returns></returns>
        public bool IsCardNumberExist(string sCardNumber)
        {
            bool IsExist = false;
            // Only customers with CustomerStatus = 1 count, so a card number held by a customer
            // with any other status is reported as free. An empty number returns false without
            // querying.
            if (sCardNumber.Length > 0)
            {
                string SQLString = "select CustomerID from Wygl_Tenement_CustomerInfo where CustomerStatus = 1 and CardNumber = '" + SqlText(sCardNumber) + "'";
                DataTable dt = new DataTable();
                DataSource.Query(SQLString, null, dt);
                if (dt != null && dt.Rows.Count > 0)
                {
                    IsExist = true;
                }
            }
            return IsExist;
        }

        /// <summary>
        /// 判断身份证号是否存在，如果存在返回已关联的客户姓名
        /// </summary>
        /// <param name="IDNumber"></param>
        /// <returns></returns>
        public string IsIDNumberExist(string IDNumber, bool IsUpdate, string CustomerID)
        {
            // The result has the form "kind|name": "1|name" when the number is on an individual
            // customer record (name built from surname plus first name), "2|name" when it belongs
            // to a family member in CRM_CustomerFamily, and an empty string when neither applies.
            // Callers split on '|' to tell the cases apart.
            string ReturnInfo = string.Empty;
            if (IDNumber.Length > 0)
            {
                string SQLString = " select CustomerID, CustomerSurName + CustomerFirstName CustomerName from Wygl_Tenement_IndividualInfo where IDNumber = '" + SqlText(IDNumber) + "'";
                DataTable dt = new DataTable();
                DataSource.Query(SQLString, null, dt);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // The family table is consulted only when no individual record matches. In
                    // update mode a match on the customer's own record yields an empty result and
                    // the family table is not checked.
                    if (!IsUpdate)
                    {
                        ReturnInfo = "1" + "|" + dt.Rows[0]["CustomerName"].ToString();
                    }
                    else
                    {
                        if (!CustomerID.Equals(dt.Rows[0][0].ToString()))
                        {
                            ReturnInfo = "1" + "|" + dt.Rows[0]["CustomerName"].ToString();
                        }
                    }
                }
                else
                {
                    SQLString = " select LeaguerName from CRM_CustomerFamily where IDNumber = '" + SqlText(IDNumber) + "'";
                    dt = new DataTable();
                    DataSource.Query(SQLString, null, dt);
                    // Any family member with this number counts, across all salons and customers;
                    // no salon or customer filter is applied here, unlike IsFamilyIDNumberExist.
                    if (dt.Rows.Count > 0)
                    {
                        ReturnInfo = "2" + "|" + dt.Rows[0][0].ToString();
                    }
                }
            }

            return ReturnInfo;
        }

        /// <summary>
        /// 判断客户名称是否存在
        /// </summary>
        /// <param name="CustomerName"></param>
        /// <returns></returns>
        public bool IsCustomerNameExist(string CustomerName, bool IsUpdate, string CustomerID)
        {
            bool IsExist = false;
            if (CustomerName.Length > 0)
            {
                // Only customers of CustomerKind 2, 3 or 4 take part in the name check; other
                // kinds never collide. Empty names return false, and the update rule is the same
                // as in IsLogNameExist.
                string SQLString = " select CustomerID from Wygl_Tenement_CustomerInfo where CustomerKind in (2,3,4) and CustomerName = '" + SqlText(CustomerName) + "'";
                DataTable dt = new DataTable();
                DataSource.Query(SQLString, null, dt);
                if (dt != null && dt.Rows.Count > 0)
                {
                    if (!IsUpdate)
                    {
                        IsExist = true;
                    }
                    else
                    {
                        if (!CustomerID.Equals(dt.Rows[0][0].ToString()))
                        {
                            IsExist = true;
                        }
                    }
                }
            }

            return IsExist;
        }

        /// <summary>
        /// 判断客户是否已经是此会所的会员
        /// </summary>
        /// <param name="CustomerID"></param>
        /// <param name="SalonID"></param>
        /// <returns></returns>
        public bool IsCustomerJoined(string CustomerID, string SalonID)
        {
            bool IsJoin = false;
            DataTable dt = new DataTable();
            // Counts membership rows for this customer and salon, ignoring those with JoinStatus
            // -3 or -9; any other status counts as joined.
            string SQLString = "select count(*) from CRM_CustomerSalon where CustomerID = '" + SqlText(CustomerID) + "' and SalonID = '" + SqlText(SalonID) + "' and JoinStatus <> -3 and JoinStatus <> -9 ";
            DataSource.Query(SQLString, null, dt);
            // count(*) always returns exactly one row, so Rows[0] exists; the value is parsed back
            // from its text form.
            if (int.Parse(dt.Rows[0][0].ToString()) == 0)
            {
                IsJoin = false;
            }
            else
            {
                IsJoin = true;
            }
            return IsJoin;
        }

        /// <summary>
        /// 判断卡号是否重复
        /// </summary>
        /// <param name="CardNumber">正常卡号</param>
        /// <param name="RowID">行号</param>
        /// <returns></returns>
        public bool IsCardNumberExist(string CardNumber, string RowID)
        {
            bool IsExist = false;
            DataTable dt = new DataTable();
            // Card numbers are checked across every salon's membership rows. No rows means free;
            // otherwise the number is free only when the first row found is the row being edited,
            // identified by its ID. A RowID that matches no row, such as "", makes any hit a
            // duplicate.
            string SQLString = "select ID from CRM_CustomerSalon where CardNumber = '" + SqlText(CardNumber) + "'";
            DataSource.Query(SQLString, null, dt);
            if (dt.Rows.Count == 0)
            {
                IsExist = false;
            }
            else
            {
                if (RowID.Equals(dt.Rows[0][0].ToString()))
                {
                    IsExist = false;
                }
                else
                {
                    IsExist = true;
                }
            }
            return IsExist;
        }

        /// <summary>
        /// 判断卡号是否重复
        /// </summary>
        /// <param name="OriginCardNumber">原始卡号</param>
        /// <param name="RowID">行号</param>
        /// <returns></returns>
        public bool IsOriginCardNumberExist(string OriginCardNumber, string RowID)
        {
            bool IsExist = false;
            DataTable dt = new DataTable();
            // Same rule as the CardNumber overload, applied to OriginCardNumber: a hit is a
            // duplicate unless the first row found has the given RowID.
            string SQLString = "select ID from CRM_CustomerSalon where OriginCardNumber = '" + SqlText(OriginCardNumber) + "'";
            DataSource.Query(SQLString, null, dt);
            if (dt.Rows.Count == 0)
            {
                IsExist = false;
            }
            else
            {
                if (RowID.Equals(dt.Rows[0][0].ToString()))
                {
                    IsExist = false;
                }
                else
                {
                    IsExist = true;
                }
            }
            return IsExist;
        }
        /// <summary>
        /// 按会员代码获取与会员相关联的所有房产
        /// </summary>
        /// <param name="CustomerID">会员代码</param>
        /// <returns></returns>
        public DataTable GetRoomsByCustomerID(string CustomerID)
        {
            DataTable dt = new DataTable();
            // Wygl_Tenement_Sales.CustomerID holds the internal ID of Wygl_Tenement_CustomerInfo,
            // so the CustomerID string is mapped through the subquery. Only sales with
            // TenementStatus = 1 are returned, main houses first and then by ResName. The Amount
            // expression keeps the text before the first '.', so "1234.50" becomes "1234". Left
            // joins keep sales whose house, room or room detail is missing, with nulls in those
            // columns.
            string SQLString = @"select d.BuildingArea, a.ID,c.FloorSpace, a.HouseID, a.IsFirstBuy, a.IsMoveIn, a.IsMainHouse, left(a.Amount,charindex('.',a.Amount)-1)  Amount, a.TenementStatus, b.ResName, b.AncestorID,b.HouseName ,a.Usage,a.Consultant,a.contractDate 
 from Wygl_Tenement_Sales a 
 left join CRM_HouseInfo b on a.HouseID = b.ID 
 left join CRM_RoomInfo c on a.HouseID = c.HouseID 
 left join CRM_RoomDetail d on d.ID = c.RoomDetailID 
 where a.CustomerID in (select ID from Wygl_Tenement_CustomerInfo where CustomerID=  '" + SqlText(CustomerID) + "') and a.TenementStatus = 1\r\n" + @" order by a.IsMainHouse desc, b.ResName";
            DataSource.Query(SQLString, null, dt);
            return dt;
        }

        /// <summary>
        /// 根据结点ID串获取结点名称串
        /// </summary>
        /// <param name="ResName">结点名称</param>
        /// <param name="AncestorID">结点ID串</param>
        /// <returns>结点名称串</returns>
        public string GetResNameByAncestorID(string ResName, string AncestorID)
        {
            // AncestorID is a pipe-delimited path such as "|1|5|12|"; "|0|" and "" leave ResName
            // unchanged. The outer pipes are stripped and the rest becomes "1,5,12", which SqlList
            // validates before it enters the IN clause. Names come back in ascending ID order
            // joined by "->": ancestors P, B, F with ResName "R" give "P->B->F->R"; an empty
            // ResName drops the trailing "->", giving "P->B->F".
            if (AncestorID.Length > 0 && !AncestorID.Equals("|0|"))
            {
                AncestorID = AncestorID.Substring(1, AncestorID.Length - 2);
                AncestorID = AncestorID.Replace("|", ",");
                DataTable dt = new DataTable();
                DataSource.Query("select ResName from CRM_HouseInfo where ID in (" + SqlList(AncestorID) + ") order by ID", null, dt);
                // If no ancestor rows are found, ResName is returned exactly as passed.
                if (dt != null && dt.Rows.Count > 0)
                {
                    string AncestorResName = string.Empty;
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        AncestorResName += dt.Rows[i][0].ToString() + "->";
                    }
                    if (ResName.Length == 0)
                    {
                        ResName = AncestorResName.Substring(0, AncestorResName.Length - 2);
                    }
                    else
                    {
                        ResName = AncestorResName + ResName;
                    }
                }
            }
            return ResName;
        }

        /// <summary>
        /// 根据结点类型，获取gif
        /// </summary>
        /// <param name="ResKind">结点类型</param>
        /// <returns>gif图像名</returns>
        public string GetIconByResKind(string ResKind)
        {
            string IconName = string.Empty;
            // Maps node kinds "1" to "5" to their icon files; any other text, including "", falls
            // back to other.gif, while null throws on Equals.
            if (ResKind.Equals("1"))
            {
                IconName = "precinct.gif";
            }
            else if (ResKind.Equals("2"))
            {
                IconName = "blocking.gif";
            }
            else if (ResKind.Equals("3"))
            {
                IconName = "building.gif";
            }
            else if (ResKind.Equals("4"))
            {
                IconName = "floor.gif";
            }
            else if (ResKind.Equals("5"))
            {
                IconName = "room.gif";
            }
            else
            {
                IconName = "other.gif";
            }
            return IconName;
        }

        /// <summary>
        /// 按AncestorID与ID获取递归ID的实现函数
        /// </summary>
        /// <param name="AncestorID">结点ID递归串</param>
        /// <param name="ID">结点主ID</param>
        /// <returns></returns>
        public string GetRecursionIDByAncestorID(string AncestorID, string ID)
        {
            string RecursionID = string.Empty;
            // Appends ID to the ancestor path and then swaps every '|' for '-': AncestorID "|1|5|"
            // with ID "12" gives "|1|5|12|", returned as "-1-5-12-"; a root node ("|0|") gives
            // "-12-". GetGrantedHouseString turns the dashes back into pipes to match such paths.
            if (!AncestorID.Equals("|0|"))
            {
                RecursionID = AncestorID + ID + "|";
            }
            else
            {
                RecursionID = "|" + ID + "|";
            }
            return RecursionID.Replace("|", "-");
        }

        /// <summary>
        /// 获取替换掉Enter及html字符的文字
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public string GetReplacedMessage(string message)
        {
            // Removes, in order, CRLF pairs, commas, double quotes, single quotes and backslashes;
            // a lone '\n' or '\r' stays. Example: "a,\"b\"\r\nc's" becomes "abcs". A null message
            // throws. The result holds no quote characters, so it can sit inside a quoted string.
            return message.Replace("\r\n", "").Replace(",", "").Replace("\"", "").Replace("'", "").Replace("\\", "");
        }
        #endregion

        #region 积分计划管理
        /// <summary>
        /// 按操作员/会所获得会所信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetGrantedSalons()
        {
            // Session["UserID"] must be set, or ToString on the missing value throws
            // NullReferenceException. Super operators, per MemberTools.IsSuperOperator, see all
            // salons; others only the salons listed for their code in CRM_OperatorSalon.
            string OpratorCode = Session["UserID"].ToString();
            string SessionName = "GrantedSalons_" + OpratorCode;
            DataTable dt = Session[SessionName] as DataTable;
            string SQLString = "select * from CRM_SalonInfo";
            MemberTools mt = new MemberTools(Session);
            if (!mt.IsSuperOperator())
            {
                SQLString += " where ID in (select SalonID from CRM_OperatorSalon where OperatorCode = '" + SqlText(OpratorCode) + "')";
            }
            // The table is rebuilt from the database on each call and then written to the session
            // under "GrantedSalons_" plus the operator code, replacing any earlier value.
            dt = new DataTable();
            DataSource.Query(SQLString, null, dt);
            Session[SessionName] = dt;
            return dt;
        }

        /// <summary>
        /// 按操作员/会所获得会所信息, 去掉已经入会的会所
        /// </summary>
        /// <returns></returns>
        public DataTable GetGrantedSalonsForJoin(string CustomerID)
        {
            string OpratorCode = Session["UserID"].ToString();
            // "where 1 = 1" lets each optional filter start with " and". The operator filter
            // matches GetGrantedSalons; the second filter removes every salon where the customer
            // has a membership row whose JoinStatus is anything but -3, so a row with -9 still
            // excludes the salon here although IsCustomerJoined ignores such rows.
            string SQLString = "select * from CRM_SalonInfo where 1 = 1 ";
            MemberTools mt = new MemberTools(Session);
            if (!mt.IsSuperOperator())
            {
                SQLString += " and" + " ID in (select SalonID from CRM_OperatorSalon where OperatorCode = '" + SqlText(OpratorCode) + "')";
            }
            SQLString += " and" + " ID not in (select SalonID from CRM_CustomerSalon where CustomerID = '" + SqlText(CustomerID) + "' and JoinStatus <> -3)";

            DataTable dt = new DataTable();
            DataSource.Query(SQLString, null, dt);
            return dt;
        }

        /// <summary>
        /// 获取随机主键
        /// </summary>
        /// <returns></returns>
        public string GetAutoCustomerID()
        {
            // A new random GUID per call in the default 36-character hyphenated form; no database
            // check is made, so uniqueness rests on the GUID itself.
            return System.Guid.NewGuid().ToString();
        }
        #endregion

        #region 积分明细管理
        /// <summary>
        /// 获得有效客户表:只用客户ID和客户名称
        /// </summary>
        /// <returns></returns>
        public DataTable GetGrantedValidClients()
        {
            // Returns only CustomerID and CustomerName for customers whose CustomerStatus is '1',
            // with no operator or salon filter and no ordering.
            string SQLString = @"select a.CustomerID, a.CustomerName
from Wygl_Tenement_CustomerInfo a
where a.CustomerStatus = '1'";
            DataTable dt = new DataTable();
            DataSource.Query(SQLString, null, dt);
            return dt;
        }
        #endregion

        #region 二次开发方法
        /// <summary>
        /// 查询客户名称是否在会员基本表中存在
        /// </summary>
        /// <param name="CustomerName"></param>
        /// <returns></returns>
        public string GetRepeatedCustomerInfo(string CustomerID, string CustomerName)
        {
            // An empty CustomerID means a new record, and the first customer with this exact name
            // is reported. Otherwise the first match is reported only when it is a different
            // customer. The result is that customer's CustomerID, or "" when there is no clash;
            // unlike IsCustomerNameExist, customers of every CustomerKind are compared.
            string RepeatedCustomerID = string.Empty;
            string SQLString = "select CustomerID from Wygl_Tenement_CustomerInfo where CustomerName = '" + SqlText(CustomerName) + "'";
            DataTable dt = new DataTable();
            DataSource.Query(SQLString, null, dt);
            if (CustomerID.Length == 0)
            {
                if (dt.Rows.Count > 0)
                {
                    RepeatedCustomerID = dt.Rows[0]["CustomerID"].ToString();
                }
            }
            else
            {
                if (dt.Rows.Count > 0 && !dt.Rows[0]["CustomerID"].ToString().Equals(CustomerID))
                {
                    RepeatedCustomerID = dt.Rows[0]["CustomerID"].ToString();
                }
            }
            return RepeatedCustomerID;
        }

        #region 增加积分计划计划名称相关函数
        /// <summary>
        /// 判断积分计划名称是否重复
        /// </summary>
        /// <param name="PlanName">积分计划名称</param>
        /// <param name="IsUpdate">
        /// 添加或修改标识
        /// <para>true：　修改</para>
        /// <para>false：　添加</para></param>
        /// <param name="PlanID">积分计划主键</param>
        /// <returns></returns>
        public bool IsSalonPlanNameExist(string SalonID, string PlanName, bool IsUpdate, string PlanID)
        {
            bool IsExist = false;
            // Names are unique per salon, so the same plan name in another salon is allowed.
            // SalonID must be numeric or SqlNumber throws ArgumentException, but an empty PlanName
            // returns false before SalonID is checked. In update mode the plan's own row does not
            // count.
            if (PlanName.Length > 0)
            {
                string SQLString = @" select ID from CRM_PointPlanSet where SalonID = " + SqlNumber(SalonID) + " and PlanName = '" + SqlText(PlanName) + "'";
                DataTable dt = new DataTable();
                DataSource.Query(SQLString, null, dt);
                if (dt != null && dt.Rows.Count > 0)
                {
                    if (!IsUpdate)
                    {
                        IsExist = true;
                    }
                    else
                    {
                        if (!PlanID.Equals(dt.Rows[0][0].ToString()))
                        {
                            IsExist = true;
                        }
                    }
                }
            }

            return IsExist;
        }
        #endregion

        #region 增加积分计划积分项相关函数

        /// <summary>
        /// 判断积分项名称是否重复
        /// </summary>
        /// <param name="PointItemName">积分项名称</param>
        /// <param name="IsUpdate">
        /// 添加或修改标识
        /// <para>true：　修改</para>
        /// <para>false：　添加</para>
        /// </param>
        /// <param name="PointItemID">积分项定义 的主键</param>
        /// <returns></returns>
        public bool IsPlanItemNameExist(string PlanID, string PointItemName, bool IsUpdate, string PointItemID)
        {
            bool IsExist = false;
            if (PointItemName.Length > 0)
            {
                // Item names are unique per plan; PlanID goes through SqlNumber, and the update
                // rule compares the first matching ID with PointItemID as in IsSalonPlanNameExist.
                string SQLString = @" select ID from CRM_PointItemSet where PlanID = " + SqlNumber(PlanID) + " and PointItemName = '" + SqlText(PointItemName) + "'";
                DataTable dt = new DataTable();
                DataSource.Query(SQLString, null, dt);
                if (dt != null && dt.Rows.Count > 0)
                {
                    if (!IsUpdate)
                    {
                        IsExist = true;
                    }
                    else
                    {
                        if (!PointItemID.Equals(dt.Rows[0][0].ToString()))
                        {
                            IsExist = true;
                        }
                    }
                }
            }

            return IsExist;
        }
        #endregion

        #region 增加积分计划兑换项相关函数

        /// <summary>
        /// 判断兑换项名称是否重复
        /// </summary>
        /// <param name="CashItemName">兑换项名称</param>
        /// <param name="IsUpdate">
        /// 添加或修改标识
        /// <para>true：　修改</para>
        /// <para>false：　添加</para>
        /// </param>
        /// <param name="CashItemID">兑换项定义 的主键</param>
        /// <returns></returns>
        public bool IsCashItemNameExist(string PlanID, string CashItemName, bool IsUpdate, string CashItemID)
        {
            bool IsExist = false;
            if (CashItemName.Length > 0)
            {
                // Same check as IsPlanItemNameExist, on CRM_CashItemSet: cash item names must be
                // unique within a plan, and in update mode the item's own ID is not a clash.
                string SQLString = @" select ID from CRM_CashItemSet where PlanID = " + SqlNumber(PlanID) + " and CashItemName = '" + SqlText(CashItemName) + "'";
                DataTable dt = new DataTable();
                DataSource.Query(SQLString, null, dt);
                if (dt != null && dt.Rows.Count > 0)
                {
                    if (!IsUpdate)
                    {
                        IsExist = true;
                    }
                    else
                    {
                        if (!CashItemID.Equals(dt.Rows[0][0].ToString()))
                        {
                            IsExist = true;
                        }
                    }
                }
            }

            return IsExist;
        }
        #endregion

        #region 一定时期内会所只能运行一个沟通类积分计划
        /// <summary>
        /// 获得在积分计划运行期间内重复的积分计划名称
        /// </summary>
        /// <param name="PlanKind"></param>
        /// <param name="SalonID"></param>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <param name="IsUpdate"></param>
        /// <param name="PlanID"></param>
        /// <returns></returns>
        public string GetDateCrossedPlan(string PlanKind, string SalonID, string BeginDate, string EndDate, bool IsUpdate, string PlanID)
        {
            string RepeatedPlanName = string.Empty;
            if (PlanKind.Equals("0"))
            {
                // The overlap check applies only to PlanKind "0". It tests whether either end of
                // the new range falls inside an existing plan, or an existing plan begins inside
                // the new range.
                string SQLString = @"select PlanName from CRM_PointPlanSet where SalonID = " + SqlNumber(SalonID) + " and ('" + SqlText(BeginDate) + "' between BeginDate and EndDate or '" + SqlText(EndDate) + "' between BeginDate and EndDate or BeginDate between '" + SqlText(BeginDate) + "' and '" + SqlText(EndDate) + "')";
                // On a day scale with an existing plan from 10 to 20: a new range 15..25 hits
                // through the first test, 5..12 through the second, and 5..30, which surrounds it,
                // through the third, while 21..25 matches none. The SQL does not filter existing
                // plans by their own kind, so any plan of the salon can clash. In update mode the
                // plan's own row is excluded.
                if (IsUpdate)
                {
                    SQLString += "and ID <> " + SqlNumber(PlanID);
                }
                DataTable dt = new DataTable();
                DataSource.Query(SQLString, null, dt);
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Only the first overlapping plan's name is returned; "" means no overlap.
                    RepeatedPlanName = dt.Rows[0]["PlanName"].ToString();
                }
            }
            return RepeatedPlanName;
        }
        #endregion 

        #region 积分计划、积分项、兑换项参与会员数相关函数
        /// <summary>
        /// 获得积分计划参与会员数
        /// </summary>
        /// <param name="PlanID"></param>
        /// <returns></returns>
        public int GetPlanJoinedMemberNumbers(string PlanID)
        {
            // The left join together with the WHERE on b.PlanID keeps only points whose item
            // belongs to the plan, and each customer is counted once however many point records
            // they have. count always yields one row to parse; a non-numeric PlanID throws
            // ArgumentException before the query.
            string SQLString = @"select count(distinct a.CustomerID) from CRM_Point a
left join CRM_PointItemSet b on a.PointItemID = b.ID
where b.PlanID = " + SqlNumber(PlanID);
            DataTable dt = new DataTable();
            DataSource.Query(SQLString, null, dt);
            return int.Parse(dt.Rows[0][0].ToString());
        }

        /// <summary>
        /// 获得积分项参与会员数
        /// </summary>
        /// <param name="PointItemID"></param>
        /// <returns></returns>
        public int GetPlanItemMemberNumbers(string PointItemID)
        {
            // Counts distinct customers holding at least one CRM_Point row for this item.
            string SQLString = @"select count(distinct a.CustomerID) from CRM_Point a
where a.PointItemID = " + SqlNumber(PointItemID);
            DataTable dt = new DataTable();
            DataSource.Query(SQLString, null, dt);
            return int.Parse(dt.Rows[0][0].ToString());
        }

        /// <summary>
        /// 获得兑换项参与会员数
        /// </summary>
        /// <param name="CashItemID"></param>
        /// <returns></returns>
        public int GetCashItemMemberNumbers(string CashItemID)
        {
            // Counts distinct customers with at least one encash record for this cash item in
            // CRM_PointPlanEncash.
            string SQLString = @"select count(distinct a.CustomerID) from CRM_PointPlanEncash a
where a.CashItemID = " + SqlNumber(CashItemID);
            DataTable dt = new DataTable();
            DataSource.Query(SQLString, null, dt);
            return int.Parse(dt.Rows[0][0].ToString());
        }
        #endregion

        #region 客户参与的积分计划列表
        /// <summary>
        /// 根据客户代码获得客户参与的积分计划,返回值填充multi列表。
        /// </summary>
        /// <param name="obj"></param>
        /// <param name="CustomerID"></param>
        public void BindControlWithJoinedPlanByCustomerID(HtmlSelect obj, string CustomerID)
        {
            // Lists each plan the customer takes part in once (distinct), with its salon. The SQL
            // ends in a newline so the operator filter can be appended; non-super operators see
            // only plans of salons in GetGrantedSalonString, which is "0" when nothing is granted.
            string SQLString = @"select distinct a.PlanID, b.PlanName, b.BeginDate, b.EndDate, c.SalonName
from CRM_PointPlan a
left join CRM_PointPlanSet b on a.PlanID = b.ID
left join CRM_SalonInfo c on b.SalonID = c.ID
where a.CustomerID = '" + SqlText(CustomerID) + @"'
";
            MemberTools mt = new MemberTools(Session);
            if (!mt.IsSuperOperator())
            {
                SQLString += @"and b.SalonID in (" + new MemberPublic(Session).GetGrantedSalonString() + @")";
            }
            DataTable dt = new DataTable();
            DataSource.Query(SQLString, null, dt);
            // Each option shows salon and plan joined by "-", plus a marker when today lies within
            // BeginDate..EndDate inclusive, and carries the PlanID as its value. Items are added
            // after whatever the control already holds; the list is not cleared first.
            foreach (DataRow dr in dt.Rows)
            {
                string SalonName = dr["SalonName"].ToString();
                string PlanID = dr["PlanID"].ToString();
                string PlanName = dr["PlanName"].ToString();
                string Value = SalonName + "-" + PlanName;
                DateTime BeginDate = PublicFuction.CStrToDate(dr["BeginDate"].ToString());
                DateTime EndDate = PublicFuction.CStrToDate(dr["EndDate"].ToString());
                if (DateTime.Today >= BeginDate && DateTime.Today <= EndDate)
                {
                    Value += "-（当期计划）";
                }
                obj.Items.Add(new ListItem(Value, PlanID));
            }
        }
        #endregion
        #endregion

        #region 会员管理获得客户首次或第二次购房等
        /// <summary>
        /// 获取客户购房属性表中第一个状态为有效的属性：1首次在本会所购房客户；2第二次在本会所购房客户；0没在本会所购过房
        /// </summary>
        /// <param name="CustomerID"></param>
        /// <param name="SalonID"></param>
        /// <returns></returns>
        public int GetAttributeByCustomerIDAndSalonID(string CustomerID, string SalonID)
        {
            int Attribut = 0;

            // The CustomerID is mapped to the internal ID as in GetRoomsByCustomerID, and only
            // sales with TenementStatus = 1 are read. Precedence: any sale with IsFirstBuy '1'
            // gives 1, else any with '2' gives 2, else 0, so a customer with both kinds of sale is
            // reported as 1.
            string SQLString = @"select a.IsFirstBuy
from Wygl_Tenement_Sales a
where a.CustomerID in (select ID from Wygl_Tenement_CustomerInfo where CustomerID= '" + SqlText(CustomerID) + "') and a.TenementStatus = 1\r\n";
            DataTable dt = new DataTable();
            DataSource.Query(SQLString, null, dt);
            if (dt.Rows.Count > 0)
            {
                // DataTable.Select filters the rows already loaded in memory; no further query
                // runs.
                DataRow[] drs = dt.Select("IsFirstBuy = '1'");
                if (drs.Length > 0)
                {
                    Attribut = 1;
                }
                else
                {
                    drs = dt.Select("IsFirstBuy = '2'");
                    if (drs.Length > 0)
                    {
                        Attribut = 2;
                    }
                }
            }
            return Attribut;
        }

        /// <summary>
        /// 按客户ID获取客户所加入的会所
        /// </summary>
        /// <param name="CustomerID"></param>
        /// <returns></returns>
        public DataTable GetJoinedSalonByCustomerID(string CustomerID)
        {
            DataTable dt = new DataTable();
            // Only memberships with JoinStatus -2, 0 or 1 are returned, one SalonID per row.
            DataSource.Query("select SalonID from CRM_CustomerSalon where CustomerID = '" + SqlText(CustomerID) + "' and JoinStatus in (-2,0,1)", null, dt);
            return dt;
        }

        /// <summary>
        /// 判断归属卡号是否唯一
        /// </summary>
        /// <param name="SalonID"></param>
        /// <param name="CustomerID"></param>
        /// <param name="AppertainCardNumber"></param>
        /// <returns></returns>
        public bool IsAppertainCardNumberExist(string SalonID, string CustomerID, string AppertainCardNumber)
        {
            bool IsExist = false;
            DataTable dt = new DataTable();
            // Within one salon a card number may be shared only by family members of the same
            // customer. The first distinct CustomerID found is compared, so the number is reported
            // taken when it is attached to another customer.
            string SQLString = "select distinct CustomerID from CRM_CustomerFamily where SalonID = " + SqlNumber(SalonID) + " and AppertainCardNumber = '" + SqlText(AppertainCardNumber) + "'";
            DataSource.Query(SQLString, null, dt);
            if (dt.Rows.Count > 0)
            {
                if (!dt.Rows[0][0].ToString().Equals(CustomerID))
                {
                    IsExist = true;
                }
            }
            return IsExist;
        }

        /// <summary>
        /// 判断家庭成员的身份证号是否重复
        /// </summary>
        /// <param name="CustomerID"></param>
        /// <param name="IDNumber"></param>
        /// <returns></returns>
        public string IsFamilyIDNumberExist(string SalonID, string CustomerID, string IDNumber)
        {
            string ExistCustomerID = string.Empty;
            DataTable dt = new DataTable();
            // Any individual customer with this ID number gives "1|name", regardless of salon or
            // CustomerID. Otherwise a family member in the same salon gives "2|LeaguerName", but
            // only when that member belongs to a different customer. An empty string means no
            // clash.
            string SQLString = "select CustomerSurName + CustomerFirstName from Wygl_Tenement_IndividualInfo where IDNumber = '" + SqlText(IDNumber) + "'";
            DataSource.Query(SQLString, null, dt);
            if (dt.Rows.Count > 0)
            {
                ExistCustomerID = "1" + "|" + dt.Rows[0][0].ToString();
            }
            else
            {
                SQLString = "select distinct CustomerID, LeaguerName from CRM_CustomerFamily where SalonID = " + SqlNumber(SalonID) + " and IDNumber = '" + SqlText(IDNumber) + "'";
                dt = new DataTable();
                DataSource.Query(SQLString, null, dt);
                if (dt.Rows.Count > 0)
                {
                    if (!dt.Rows[0][0].ToString().Equals(CustomerID))
                    {
                        ExistCustomerID = "2" + "|" + dt.Rows[0][1].ToString();
                    }
                }
            }
            return ExistCustomerID;
        }
        #endregion

        #region 获取当前操作员权限下的会所代码（逗号分隔串）
        /// <summary>
        /// 获取当前操作员权限下的会所代码（逗号分隔串）
        /// </summary>
        /// <returns>会所代码（逗号分隔串）</returns>
        public string GetGrantedSalonString()
        {
            // Cached per operator under "GrantedSalonString" plus the user ID, a different key
            // from GetGrantedSalons, so grant changes are not picked up while that key stays in
            // the session. Example: granted salons 3 and 7 give "3,7," trimmed to "3,7". With no
            // grants the value becomes "0", which keeps the "in (...)" clauses built from it
            // syntactically valid.
            string OpratorCode = Session["UserID"].ToString();
            string SessionName = "GrantedSalonString" + OpratorCode;

            string GrantedSalonString = Session[SessionName] as string;

            if (GrantedSalonString == null)
            {
                GrantedSalonString = string.Empty;
                string SQLString = "";
                MemberTools mt = new MemberTools(Session);
                if (mt.IsSuperOperator())
                {
                    SQLString = "select ID as SalonID " +
                        " from CRM_SalonInfo";
                }
                else
                {
                    SQLString = "select SalonID from CRM_OperatorSalon where OperatorCode = '" + SqlText(Session["UserID"].ToString()) + "'";
                }
                DataTable dt = new DataTable();
                DataSource.Query(SQLString, null, dt);
                foreach (DataRow dr in dt.Rows)
                {
                    GrantedSalonString += dr["SalonID"].ToString() + ",";
                }
                if (GrantedSalonString.Length > 0)
                {
                    GrantedSalonString = GrantedSalonString.Substring(0, GrantedSalonString.Length - 1);
                }
                if (GrantedSalonString.Length == 0)
                {
                    GrantedSalonString = "0";
                }
                Session[SessionName] = GrantedSalonString;
            }
            return GrantedSalonString;
        }
        #endregion

        #region 获取拥有授权的结点ID串
        /// <summary>
        /// 获取拥有授权的房产ID串
        /// </summary>
        /// <param name="HouseInfos"></param>
        /// <returns></returns>
        public string GetGrantedHouseString(string HouseInfos)
        {
            // Returns WHERE fragments starting with " and", written for a query with aliases x and
            // y. With a filter, each comma-separated path token (dash form from
            // GetRecursionIDByAncestorID) has its dashes turned back into pipes and must appear
            // within y.AncestorID plus x.HouseID plus '|'. Example: "-1-5-,-9-" becomes LIKE tests
            // for "%|1|5|%" and "%|9|%", joined with or. The recursive call with null then adds
            // the operator's room restriction, so a filter narrows but never widens the grant.
            string SQLString = string.Empty;
            if (HouseInfos != null && HouseInfos.Length > 0)
            {
                SQLString += @" and ( ";
                HouseInfos = HouseInfos.Replace("-", "|");
                string[] HouseInfo = HouseInfos.Split(',');
                for (int i = 0; i < HouseInfo.Length; i++)
                {
                    SQLString += @" (y.AncestorID + convert(varchar(10),x.HouseID) + '|' like '%" + SqlText(HouseInfo[i]) + "%') ";
                    if (i != HouseInfo.Length - 1)
                    {
                        SQLString += @" or ";
                    }
                }
                SQLString += @" )
";
                SQLString += GetGrantedHouseString(null);
            }
            else
            {
                // Super operators get no restriction. For others, rows without a HouseID always
                // pass; rows with one must meet the condition from
                // MemberTools.GetGrantedRoomsQueryCondition, and when that condition is empty only
                // rows without a HouseID pass.
                MemberTools mt = new MemberTools(Session);
                if (!mt.IsSuperOperator())
                {
                    string GrantedRooms = mt.GetGrantedRoomsQueryCondition();
                    if (GrantedRooms.Length > 0)
                    {
                        SQLString += " and ((isnull(x.HouseID,'') <> '' and (" + GrantedRooms + ")) or (isnull(x.HouseID,'') = ''))\r\n";
                    }
                    else
                    {
                        SQLString += " and (isnull(x.HouseID,'') = '')\r\n";
                    }
                }
            }
            return SQLString;
        }
        #endregion

        #region 会话参数的函数
        /// <summary>
        /// 获取Session键
        /// </summary>
        /// <param name="RequestPath">Request.Path</param>
        /// <returns></returns>
        public string GetSessionKey(string RequestPath)
        {
            // Returns the text after the last '/': "/site/member/List.aspx" gives "List.aspx".
            // With no '/', LastIndexOf is -1 and the whole string comes back; a trailing '/' gives
            // "".
            int num = RequestPath.LastIndexOf("/");
            return RequestPath.Substring(num + 1, RequestPath.Length - num - 1);
        }

        /// <summary>
        /// 获取Session键对应的值，字符类型
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public string GetSessionString(string Key)
        {
            // A missing key returns the four-letter text "NULL", not a null reference; present
            // values are converted with ToString.
            string StrValue = "NULL";
            object o = Session[Key];
            if (o != null)
            {
                StrValue = o.ToString();
            }
            return StrValue;
        }

        /// <summary>
        /// 获取Session键对应的值，DataTable类型
        /// </summary>
        /// <param name="Key"></param>
        /// <returns></returns>
        public DataTable GetSessionDataTable(string Key)
        {
            // A missing key gives a new empty table, while a key holding something other than a
            // DataTable gives null through the as-cast, so the result can be empty or null.
            DataTable dt = new DataTable();
            object o = Session[Key];
            if (o != null)
            {
                dt = o as DataTable;
            }
            return dt;
        }
        #endregion

        #region 获取日期
        /// <summary>
        /// 获得日期
        /// </summary>
        /// <param name="Flag"></param>
        /// <returns></returns>
        public string GetDateByFlag(string Flag)
        {
            string Date = string.Empty;
            // Every result is "MM-dd" text to match right(convert(char(10), col, 120), 5) in
            // ParseMemberQueryParam; characters 5 to 9 of "yyyy-MM-dd" are month and day. monthEnd
            // always uses day 31, which works as an inclusive upper bound for string comparison in
            // any month. Weeks run Sunday to Saturday: on a Wednesday (3), weekBegin is 3 days
            // back and weekEnd 3 days ahead. An unknown flag returns "".
            if (Flag.Equals("day"))
            {
                Date = DateTime.Today.ToString("yyyy-MM-dd").Substring(5, 5);
            }
            else if (Flag.Equals("monthBegin"))
            {
                Date = DateTime.Today.ToString("yyyy-MM-dd").Substring(5, 2) + "-01";
            }
            else if (Flag.Equals("monthEnd"))
            {
                Date = DateTime.Today.ToString("yyyy-MM-dd").Substring(5, 2) + "-31";
            }
            else if (Flag.Equals("weekBegin"))
            {
                DateTime dt = DateTime.Today.AddDays(-1 * GetDayOfWeek());
                Date = dt.ToString("yyyy-MM-dd").Substring(5, 5);
            }
            else if (Flag.Equals("weekEnd"))
            {
                DateTime dt = DateTime.Today.AddDays(6 - GetDayOfWeek());
                Date = dt.ToString("yyyy-MM-dd").Substring(5, 5);
            }
            return Date;
        }

        /// <summary>
        /// 获取当前为一周中的那一天
        /// </summary>
        /// <returns></returns>
        public int GetDayOfWeek()
        {
            // DayOfWeek formatted with "D" gives its numeric value, Sunday 0 to Saturday 6, which
            // GetDateByFlag subtracts from today to reach Sunday.
            return int.Parse(DateTime.Today.DayOfWeek.ToString("D"));
        }
        #endregion

        /// <summary>
        /// 根据会员姓名与身份证号匹配，如果不一致返回false；一致返回true。
        /// </summary>
        /// <param name="CustomerName"></param>
        /// <param name="IDNumber"></param>
        /// <returns></returns>
        public bool IsNameAndIDExist(string CustomerName, string IDNumber)
        {
            bool IsExist = false;

            // The name is compared with surname and first name concatenated, so it must be passed
            // as one string with no separator. The family table is tried only when no individual
            // matches, and neither table is filtered by salon.
            string SQLString = "select count(*) from Wygl_Tenement_IndividualInfo where CustomerSurName + CustomerFirstName = '" + SqlText(CustomerName) + "' and IDNumber = '" + SqlText(IDNumber) + "'";
            DataTable dt = new DataTable();
            DataSource.Query(SQLString, null, dt);
            if (int.Parse(dt.Rows[0][0].ToString()) > 0)
            {
                IsExist = true;
            }
            else
            {
                SQLString = "select count(*) from CRM_CustomerFamily where LeaguerName = '" + SqlText(CustomerName) + "' and IDNumber = '" + SqlText(IDNumber) + "'";
                dt = new DataTable();
                DataSource.Query(SQLString, null, dt);
                if (int.Parse(dt.Rows[0][0].ToString()) > 0)
                {
                    IsExist = true;
                }
            }

            return IsExist;
        }

        #region datatable 排重
        /// <summary>
        /// Returns a new table with the same schema holding the first occurrence of each distinct
        /// row, in original order; the source is not changed. Key example: values "ab" and "c" give
        /// "2:ab1:c", while "a" and "bc" give "1:a2:bc", so these rows stay apart although their
        /// plain concatenation is equal. DBNull and null both give "N;", so they count as the same
        /// value.
        /// </summary>
        public static DataTable Distinct(DataTable source)
        {
            DataTable newTable = source.Clone();
            object[] values = null;
            Hashtable hTable = new Hashtable();
            // BeginLoadData suspends notifications, index maintenance and constraints until
            // EndLoadData; LoadDataRow with true marks each added row Unchanged.
            newTable.BeginLoadData();
            foreach (DataRow Row in source.Rows)
            {
                // Rows are matched on a key built from every value, each prefixed with its
                // length, so different rows give different keys.
                StringBuilder key = new StringBuilder();
                foreach (object v in Row.ItemArray)
                {
                    if (v == null || v == DBNull.Value)
                    {
                        key.Append("N;");
                    }
                    else
                    {
                        string s = v.ToString();
                        key.Append(s.Length).Append(':').Append(s);
                    }
                }
                string ht = key.ToString();
                if (hTable.Contains(ht))
                {
                    continue;
                }
                hTable.Add(ht, ht);
                // The clone has the same columns in the same order, so copied positions line up.
                values = new object[source.Columns.Count];
                Array.Copy(Row.ItemArray, values, source.Columns.Count);
                newTable.LoadDataRow(values, true);
            }

            newTable.EndLoadData();

            return newTable;
        }
        #endregion

        #region 读取会员信息
        /// <summary>
        /// 读取会员信息
        /// </summary>
        /// <param name="SalonID"></param>
        /// <param name="DepartmentID"></param>
        /// <param name="SumLevel"></param>
        /// <param name="CustomerAttribute"></param>
        /// <param name="JoinStatus"></param>
        /// <param name="beginNum"></param>
        public DataTable GetMemberInfo(string SalonID, string DepartmentID, string SumLevel, string CustomerAttribute, string JoinStatus, int beginNum)
        {
            DataTable dt = new DataTable();
            string SelectPart = String.Empty;
            string FromPart = string.Empty;
            string WherePart = string.Empty;
            string OrderPart = string.Empty;
            string SQLString = string.Empty;
            // A page holds at most 250 rows. SumLevel codes 1 to 3 are turned into display labels
            // and anything else, null included, into the default label; PointSum totals
            // CurrentPointsSum over all the customer's plans, with 0 when there are none.
            SelectPart = "select top 250 a.ID,  a.SalonID, a.CustomerID, a.CardNumber, a.CustomerAttribute,a.EncashSum,\n" +
                    " CASE a.SumLevel WHEN '1' THEN '金卡会员' WHEN '2' THEN '银卡会员' WHEN '3' THEN '钻石卡会员' ELSE '普通会员' end SumLevel,\n" +
                    " a.JoinDate, a.JoinStatus, b.CustomerName,  c.SalonName,d.HouseName,b.Summary Remark ,e.MobilePhone TelPhone \n" +
                    " , ISNULL(f.PointsSum,0) PointSum\n";

            FromPart = " from CRM_CustomerSalon a " +
                " left join Wygl_Tenement_CustomerInfo b on b.CustomerID = a.CustomerID \n" +
                " left join CRM_HouseInfo d on b.HouseID = d.ID\n" +
                " left join CRM_SalonInfo c on c.ID = a.SalonID \n " +
                " LEFT JOIN (SELECT CustomerID,SUM(ISNULL(CurrentPointsSum,0)) AS PointsSum FROM [CRM_PointPlan]\n" +
                "	GROUP BY CustomerID) f ON a.[CustomerID] = f.[CustomerID] \n" +
                " left join Wygl_Tenement_IndividualInfo e on b.ID = e.CustomerID\n";

            WherePart = " where 1=1 ";
            if (SalonID != null && SalonID.Length > 0)
            {
                WherePart += " and a.SalonID = " + SqlNumber(SalonID);
            }

            // DepartmentID "-1" or null means no department filter; "" is not treated as absent
            // and fails SqlList. The other list filters are skipped when null or empty. Every list
            // must pass SqlList, so a bad entry throws ArgumentException here, before the try
            // block, and reaches the caller.
            if ((DepartmentID != null) && (!DepartmentID.Equals("-1")))
            {
                WherePart += " and b.DepartmentID in ( " + SqlList(DepartmentID) + ")";
            }
            if (CustomerAttribute != null && CustomerAttribute.Length > 0)
            {
                WherePart += " and a.CustomerAttribute in (" + SqlList(CustomerAttribute) + ")";
            }
            if (JoinStatus != null && JoinStatus.Length > 0)
            {
                WherePart += " and a.JoinStatus in (" + SqlList(JoinStatus) + ")";
            }
            if (SumLevel != null && SumLevel.Length > 0)
            {
                WherePart += " and a.SumLevel in (" + SqlList(SumLevel) + ")";
            }
            OrderPart = " order by a.ID asc";

            // Keyset paging: the subquery takes the first beginNum IDs under the same filters and
            // order, and the page starts after the largest of them. beginNum 0 gives TOP 0, an
            // empty set whose MAX is null and becomes 0, so the page starts above ID 0; beginNum
            // 250 skips the first page. A negative beginNum makes the query fail and the method
            // return null.
            string PagePart = "\n And (a.ID >(\t\n" +
                                " SELECT \tISNULL(MAX(e.ID),0) FROM ( select TOP " + beginNum.ToString() + " a.ID\n" +
                                FromPart + "\n" + WherePart + "\n" + OrderPart + " \t" +
                                ") AS e ))\n" + OrderPart;

            SQLString = SelectPart + "\n" + FromPart + "\n" + WherePart + PagePart;
            try
            {
                // Any query failure is swallowed and reported as null, so a null result (error)
                // differs from an empty table (no members).
                DataSource.Query(SQLString, null, dt);
            }
            catch
            {
                dt = null;
            }
            return dt;
        }
        #endregion

        #region 读取会员积分信息
        /// <summary>
        /// 读取会员积分信息
        /// </summary>
        /// <param name="SalonID">会所ID</param>
        /// <param name="PlanID">积分计划ID</param>
        public DataTable GetMemberPointInfo(string SalonID, string PlanID)
        {
            string SQLString = string.Empty;
            DataTable dt = new DataTable();
            // Stage one writes one type-1 row per customer and plan into #temp; the inner joins
            // keep only customers who have a membership row for the plan's salon and a matching
            // house record. SalonID and PlanID are both lists here, validated by SqlList.
            SQLString = @"SELECT 
		b.[ID], 
		b.[CustomerName],
		ISNULL(g.[HouseName],'') HouseName,
		b.[CardNumber],
		d.[SalonName],
		c.[PlanName],
		a.[CurrentPointsSum],
		a.[CurrentPrizePoints],
		a.[ValidPoints],
		1 AS type
	into #temp 
	from CRM_PointPlan a
	inner join Wygl_Tenement_CustomerInfo b on a.CustomerID = b.CustomerID 
	inner join CRM_PointPlanSet c on a.PlanID = c.ID 
	inner join CRM_SalonInfo d on c.SalonID = d.ID  
	inner join CRM_CustomerSalon e on e.CustomerID = a.CustomerID and e.SalonID = c.SalonID
	inner JOIN CRM_houseinfo g  ON b.[HouseID] = g.[ID] 
 where 1=1 ";
            if (SalonID != null && SalonID.Length > 0)
            {
                SQLString += " and d.ID in ( " + SqlList(SalonID) + ")";
            }
            if (PlanID != null && PlanID.Length > 0)
            {
                SQLString += " and a.PlanID in ( " + SqlList(PlanID) + ")";
            }
            // Stage two adds a type-2 subtotal per customer only when that customer has more than
            // one plan row, then one type-3 grand total summed over type-1 rows alone, so
            // subtotals are not counted twice. The final select adds ROWS, the number of #temp
            // rows sharing the ID, orders each customer's details before its subtotal, and drops
            // the temp table in the same batch.
            SQLString += @"
 INSERT INTO #temp 
 SELECT ID,CustomerName,HouseName,CardNumber,SalonName,'小计',sum(CurrentPointsSum),SUM(CurrentPrizePoints),SUM(ValidPoints),2 
 FROM #temp GROUP BY ID,CustomerName,HouseName,CardNumber,SalonName 
 HAVING COUNT(*)>1
 INSERT INTO #temp
 SELECT '','','','','总计','',sum(CurrentPointsSum),SUM(CurrentPrizePoints),SUM(ValidPoints),3
 FROM #temp WHERE TYPE=1
 SELECT a.*,b.[ROWS] FROM #temp a 
 LEFT JOIN (SELECT ID ,COUNT(*) ROWS FROM #temp GROUP BY ID ) b ON a.[ID] = b.[ID] 
 ORDER BY  a.ID desc,type asc DROP TABLE #temp 
";
            // As in GetMemberInfo, a database failure returns null; SqlList errors are raised
            // earlier, outside the try, and are not caught.
            try
            {
                DataSource.Query(SQLString, null, dt);
            }
            catch
            {
                dt = null;
            }
            return dt;
        }
        #endregion

        #region 读取会员积分类型信息
        /// <summary>
        /// 读取会员积分信息
        /// </summary>
        /// <param name="SalonIDs">会所ID</param>
        /// <param name="PlanIDs">积分计划ID</param>
        public DataTable GetPointTypeInfo(string SalonIDs, string PlanIDs)
        {
            DataTable dt = new DataTable();

            StringBuilder sb = new StringBuilder();
            // Kind 1 rows sum points with PointStatus 1 per item. The SQL line comment after the
            // status test ends with CRLF, so the salon and plan conditions appended next stay
            // outside the comment.
            sb.Append("select\r\n");
            sb.Append("f.SalonName,\r\n");
            sb.Append("d.SalonID, \r\n");
            sb.Append("d.PlanName,\r\n");
            sb.Append("c.PlanID, \r\n");
            sb.Append("c.[PointKind],\r\n");
            sb.Append("CASE c.[PointKind] WHEN 1 THEN '沟通类积分' WHEN 2 THEN '购房类积分' END PointKindName,\r\n");
            sb.Append("a.[PointAmount],\r\n");
            sb.Append("c.PointItemName,	\r\n");
            sb.Append("c.PointType\r\n");
            sb.Append("INTO #temp\r\n");
            sb.Append("from CRM_Point a\r\n");
            sb.Append("left join Wygl_Tenement_CustomerInfo b on a.CustomerID = b.CustomerID  \r\n");
            sb.Append("left join CRM_PointItemSet c on a.PointItemID = c.ID \r\n");
            sb.Append("left join CRM_PointPlanSet d on c.PlanID = d.ID  \r\n");
            sb.Append("left join CRM_PointPlan e on e.PlanID = c.PlanID and e.CustomerID = a.CustomerID \r\n");
            sb.Append("left join CRM_SalonInfo f on d.SalonID = f.ID  \r\n");
            sb.Append("WHERE a.[PointStatus]=1 --积分有效\r\n");
            if (SalonIDs != null && SalonIDs.Length > 0)
            {
                sb.Append(" and d.SalonID in (" + SqlList(SalonIDs) + ")");
            }
            if (PlanIDs != null && PlanIDs.Length > 0)
            {
                sb.Append(" and c.PlanID in (" + SqlList(PlanIDs) + ")");
            }
            sb.Append("order by d.SalonID, c.PlanID, c.PointType\r\n");
            sb.Append("SELECT \r\n");
            sb.Append("SalonID,SalonName,PlanID,PlanName,PointKind,PointKindName,\r\n");
            sb.Append("PointType,PointItemName ,SUM(PointAmount)PointAmount,1 as Kind \r\n");
            sb.Append("INTO #temp2 \r\n");
            sb.Append("FROM #temp\r\n");
            sb.Append("GROUP BY SalonID,SalonName,PlanID,PlanName,PointKind,PointKindName,PointType,PointItemName\r\n");
            sb.Append("DROP TABLE #temp\r\n");
            sb.Append("--插入积分类型小计\r\n");
            // Three subtotal levels follow, each built from the level below: kind 2 per plan and
            // point kind, kind 3 per plan from kind-2 rows, kind 4 per salon from kind-3 rows, so
            // no point is counted twice. Each level pushes its sort keys past the rows it sums:
            // PointType + 10, + 20 and + 30, PointKind 5 and 6, PlanID + 100. Example: items with
            // PointType 1 and 2 give a kind-2 row with 12 and a kind-3 row with 32, so they sort
            // after their details.
            sb.Append("INSERT INTO #temp2\r\n");
            sb.Append("SELECT SalonID,SalonName,PlanID,PlanName,PointKind,PointKindName,\r\n");
            sb.Append("MAX(PointType)+10,'小计' ,SUM(PointAmount),2\r\n");
            sb.Append("FROM #temp2\r\n");
            sb.Append("GROUP BY SalonID,SalonName,PlanID,PlanName,PointKind,PointKindName\r\n");
            sb.Append("--插入积分计划小计\r\n");
            sb.Append("INSERT INTO #temp2\r\n");
            sb.Append("SELECT SalonID,SalonName,PlanID,PlanName,5,'小计',\r\n");
            sb.Append("MAX(PointType)+20,'' ,SUM(PointAmount),3\r\n");
            sb.Append("FROM #temp2\r\n");
            sb.Append("WHERE kind=2\r\n");
            sb.Append("GROUP BY SalonID,SalonName,PlanID,PlanName\r\n");
            sb.Append("--插入会员组织小计\r\n");
            sb.Append("INSERT INTO #temp2\r\n");
            sb.Append("SELECT SalonID,SalonName,MAX(PlanID)+100,'小计',6,'',\r\n");
            sb.Append("	MAX(PointType)+30,'' ,SUM(PointAmount),4\r\n");
            sb.Append(" FROM #temp2\r\n");
            sb.Append("WHERE kind=3\r\n");
            sb.Append("GROUP BY SalonID,SalonName\r\n");
            // SalonTotal, SalonPlanTotal and SalonPlanPointKindTotal count the rows, subtotals
            // included, sharing each row's salon; salon and plan; or salon, plan and point kind.
            sb.Append("SELECT a.*,b.SalonTotal,c.SalonPlanTotal ,d.SalonPlanPointKindTotal FROM #temp2 a\r\n");
            sb.Append("LEFT JOIN (SELECT SalonID,COUNT(*) SalonTotal FROM #temp2 GROUP BY SalonID  ) b ON a.SalonID = b.[SalonID]\r\n");
            sb.Append("LEFT JOIN (SELECT SalonID,PlanID,COUNT(*) SalonPlanTotal FROM #temp2 GROUP BY SalonID,PlanID  ) c ON a.SalonID = c.[SalonID] AND a.[PlanID]=c.[PlanID]\r\n");
            sb.Append("LEFT JOIN (SELECT SalonID,PlanID,PointKind,COUNT(*) SalonPlanPointKindTotal FROM #temp2 GROUP BY SalonID,PlanID ,PointKind ) d ON a.SalonID = d.[SalonID] AND a.[PlanID]=d.[PlanID] AND a.[PointKind]=d.[PointKind]\r\n");
            sb.Append("ORDER by a.SalonID,a.PlanID,a.PointKind,a.PointType --,kind asc\r\n");
            sb.Append("DROP TABLE #temp2\r\n");

            try
            {
                DataSource.Query(sb.ToString(), null, dt);
            }
            catch
            {
                dt = null;
            }
            return dt;
        }

        /// <summary>
        /// 计划小计摘要
        /// </summary>
        /// <param name="PlanID"></param>
        /// <returns></returns>
        public string getPlanPointSummary(string PlanID)
        {
            // Sums the plan's accumulated, redeemed and redeemable points into one line of text.
            // No matching rows or any database error gives ""; a non-numeric PlanID throws
            // ArgumentException from SqlNumber, which runs before the try.
            string SQLString = @"SELECT PlanID,
('本计划累计积分：'+CONVERT(VARCHAR(20),sum([CurrentPointsSum]))+ '，已兑付积分：'+CONVERT(VARCHAR(20),SUM([CurrentPrizePoints]))+'，可兑付积分：'+CONVERT(VARCHAR(20),SUM([ValidPoints]))) Summary
 FROM [CRM_PointPlan]
 WHERE planID=" + SqlNumber(PlanID) + @"
 group BY PlanID 
";
            DataTable dt = new DataTable();
            try
            {
                DataSource.Query(SQLString, null, dt);
                if (dt.Rows.Count > 0)
                {
                    return dt.Rows[0]["Summary"].ToString();
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// 会所小计摘要
        /// </summary>
        /// <param name="SalonID"></param>
        /// <param name="PlanIDs"></param>
        /// <returns></returns>
        public string getSalonPointSummary(string SalonID, string PlanIDs)
        {
            // Same summary over every plan of a salon, optionally limited to the PlanIDs list; the
            // left join plus the WHERE on b.SalonID keeps only points whose plan belongs to that
            // salon. SqlNumber and SqlList run before the try, so bad IDs throw while query errors
            // give "".
            string SQLString = @"SELECT SalonID,
('累计积分：'+CONVERT(VARCHAR(20),sum([CurrentPointsSum]))+ '，已兑付积分：'+CONVERT(VARCHAR(20),SUM([CurrentPrizePoints]))+'，可兑付积分：'+CONVERT(VARCHAR(20),SUM([ValidPoints]))) Summary
 FROM [CRM_PointPlan] a left Join CRM_PointPlanSet b on a.PlanID = b.ID
 WHERE b.SalonID=" + SqlNumber(SalonID);
            if (PlanIDs != null && PlanIDs.Length > 0)
            {
                SQLString += " and a.PlanID in (" + SqlList(PlanIDs) + ")\r\n";
            }
            SQLString += " group BY b.SalonID \r\n";
            DataTable dt = new DataTable();
            try
            {
                DataSource.Query(SQLString, null, dt);
                if (dt.Rows.Count > 0)
                {
                    return dt.Rows[0]["Summary"].ToString();
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return "";
            }
        }
        #endregion

        #region 客户有效房产数
        /// <summary>
        /// Counts the customer's sales with TenementStatus = 1 through the same internal-ID mapping
        /// as GetRoomsByCustomerID; the count query always yields one row, whose value
        /// PublicFuction.CNullToInt converts.
        /// </summary>
        public int GetHouseCountByCustomer(string customerId)
        {
            string SQLString = @"select  count(a.ID) from Wygl_Tenement_Sales a where a.CustomerID in (select ID from Wygl_Tenement_CustomerInfo where CustomerID=  '" + SqlText(customerId) + "') and a.TenementStatus = 1\r\n";
            DataTable dt = new DataTable();
            DataSource.Query(SQLString, null, dt);
            return PublicFuction.CNullToInt(dt.Rows[0][0]);
        }
        #endregion

        #region 会员查询对querystring转换成过程中需要的string
        /// <summary>
        /// 会员查询对querystring转换成过程中需要的string
        /// 公共方法，其中b=customer c=house j=individual a=customersalon 其余参考代码
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public string ParseMemberQueryParam(string param)
        {
            // Input is "key=value" pairs joined by '|', e.g. "b_sName_l=abc|a_iSalonID_e=3". Each
            // pair is split on '=': only the text between the first and second '=' is kept, a pair
            // without '=' throws IndexOutOfRangeException, and a repeated key keeps its last
            // value. Hashtable order is unspecified, which is harmless as every fragment is ANDed.
            // An empty param yields only the operator restrictions added at the end.
            string requesString = "";
            Hashtable hs = new Hashtable();
            //解析hashtable,每个querystring都是一个hashtable的一个表项
            if (param.Length > 0)
            {
                if (param.IndexOf("|") != -1)
                {
                    string[] tmpvalue = param.Split('|');
                    foreach (string p in tmpvalue)
                    {
                        String[] tmp = p.Split('=');
                        hs[tmp[0]] = tmp[1];
                    }
                }
                else
                {
                    String[] tmp = param.Split('=');
                    hs[tmp[0]] = tmp[1];
                }
            }

            //单表查询
            //循环取每个querystring中的每个记录，根据querystring和value自动生成sql语句
            //querystring的格式定义为【表名_类型字母+列名_操作符】，如：b_sName_l，那么该querystring对应的sql中的列名是b.Name
            foreach (DictionaryEntry de in hs)
            {
                string key = de.Key.ToString();
                string value = de.Value.ToString();
                string[] keys = key.Split('_');
                // Only three-part keys are handled here: "b_sName_l" gives alias b, column Name
                // (type letter s dropped) and operator l. One- and two-part keys such as
                // "b_sAddress", "p_begin1" or "HouseNumber" skip this loop and are read by the
                // named blocks below. Alias and column must pass SqlName, so "b_sName;x_l" throws
                // ArgumentException.
                if (keys.Length == 3)
                {
                    //0拆分的querystring的第一个是表名
                    string table = SqlName(keys[0]);
                    //1拆分的querystring的第二个是类型字母加列名，去掉第一个字母即为列名
                    string column = SqlName(keys[1].Substring(1));
                    //2拆分的querystring的第三个是操作符
                    string operater = keys[2];
                    // Operators: l builds a contains-LIKE on the escaped text, where a typed % or
                    // _ acts as a wildcard; i an IN list checked by SqlList; e an equality, quoted
                    // for type letter s or numeric for type letter i, with any other letter adding
                    // nothing; d compares the column's yyyy-mm-dd text (style 120) with the value.
                    // Unknown operators are ignored.
                    if (operater.Equals("l"))
                    {
                        requesString += " and " + table + "." + column + " like '%" + SqlText(value) + "%'";
                    }
                    else if (operater.Equals("i"))
                    {
                        requesString += " and " + table + "." + column + " in (" + SqlList(value) + ")";
                    }
                    else if (operater.Equals("e"))
                    {
                        string s = string.Empty;
                        if (keys[1].StartsWith("s"))
                        {
                            s = " and " + table + "." + column + " = '" + SqlText(value) + "'";
                        }
                        else if (keys[1].StartsWith("i"))
                        {
                            s = " and " + table + "." + column + " = " + SqlNumber(value);
                        }
                        requesString += s;
                    }
                    else if (operater.Equals("d"))
                    {
                        requesString += " and convert(varchar(10)," + table + "." + column + ",120) = '" + SqlText(value) + "'";
                    }
                }
            }

            //自定义或多表查询（为满足SQLCompareCondition函数参数指定的格式）           
            if (hs.ContainsKey("b_sAddress"))//where里面用到的不是单列属性，即会员的地址（通讯地址或证件地址或发票的单位地址）联系方式检索同上
            {
                // Address and phone each search several columns with one value, joined by or
                // inside parentheses so the group as a whole still ANDs with the other filters.
                string value = SqlText(hs["b_sAddress"].ToString());
                requesString += " and ( b.Address like '%" + value + "%' or b.MailAddress like '%" + value + "%' or b.IDAddress like '%" + value + "%')\r\n";
            }

            //会员的联系方式
            if (hs.ContainsKey("b_sPhone"))
            {
                string value = SqlText(hs["b_sPhone"].ToString());
                requesString += " and (b.WorkPhone like '%" + value + "%' or b.HomePhone like '%" + value + "%' or b.MobilePhone like '%" + value + "%' or b.Fax like '%" + value + "%')\r\n";
            }

            //会员生日，单表查询， b_Birthday与b_sBirthday搭配，就是从多选按钮中选择生日，zero = 固定的生日日期选择（单选按钮）时间
            if (hs.ContainsKey("b_Birthday"))
            {
                // b_Birthday selects a window on month and day only, compared as "MM-dd" text from
                // GetDateByFlag: day, week (Sunday to Saturday) or month. "zero" reads b_sBirthday
                // as four digits, month then day, joined with "-"; that key must be present or
                // ToString throws NullReferenceException, and a non-empty value needs at least
                // four characters. Other values add nothing.
                string Birthday = hs["b_Birthday"].ToString();
                if (Birthday.Equals("day"))   //今日生日  当天生日
                {
                    requesString += " and right(convert(char(10),b.Birthday,120),5) = '" + new MemberCS.MemberPublic().GetDateByFlag("day") + "' \r\n";
                }
                else if (Birthday.Equals("week"))//本周生日  一周之内生日
                {
                    requesString += " and right(convert(char(10),b.Birthday,120),5) >= '" + new MemberCS.MemberPublic().GetDateByFlag("weekBegin") +
                        "' and right(convert(char(10),b.Birthday,120),5) <= '" + new MemberCS.MemberPublic().GetDateByFlag("weekEnd") + "' \r\n";
                }
                else if (Birthday.Equals("month"))//本月生日  一个月之内生日
                {
                    requesString += " and right(convert(char(10),b.Birthday,120),5) >= '" + new MemberCS.MemberPublic().GetDateByFlag("monthBegin") +
                        "' and right(convert(char(10),b.Birthday,120),5) <= '" + new MemberCS.MemberPublic().GetDateByFlag("monthEnd") + "' \r\n";
                }
                else if (Birthday.Equals("zero"))//这里表示其他单选能够填写具体的出生日期，为具体日期生日服务
                {
                    string Birthday2 = hs["b_sBirthday"].ToString();
                    {
                        if (Birthday2.Length > 0)
                        {
                            requesString += " and right(convert(char(10),b.Birthday,120),5) = '" + SqlText(Birthday2.Substring(0, 2)) + "-" + SqlText(Birthday2.Substring(2, 2)) + "' \r\n";
                        }
                    }
                }
            }

            //会员年龄
            if (hs.ContainsKey("b_sBirthdayBegin") && hs.ContainsKey("b_sBirthdayEnd"))
            {
                // Age is Datediff(yy), the difference of calendar years rather than exact age.
                // Both bounds are needed together and must be numeric; one bound alone is ignored.
                string value1 = hs["b_sBirthdayBegin"].ToString();
                string value2 = hs["b_sBirthdayEnd"].ToString();
                requesString += " and Datediff(yy,b.Birthday,getdate()) >= " + SqlNumber(value1) + " and Datediff(yy,b.Birthday,getdate()) <= " + SqlNumber(value2) + " \r\n";
            }

            //联系人生日
            if (hs.ContainsKey("j_Birthday"))
            {
                // The contact-person filters repeat the member birthday and age rules on alias j,
                // reading j_Birthday, j_sBirthday, j_sBirthdayBegin and j_sBirthdayEnd.
                string Birthday = hs["j_Birthday"].ToString();
                if (Birthday.Equals("day"))
                {
                    requesString += " and right(convert(char(10),j.Birthday,120),5) = '" + new MemberCS.MemberPublic().GetDateByFlag("day") + "' \r\n";
                }
                else if (Birthday.Equals("week"))
                {
                    requesString += " and right(convert(char(10),j.Birthday,120),5) >= '" + new MemberCS.MemberPublic().GetDateByFlag("weekBegin") +
                        "' and right(convert(char(10),j.Birthday,120),5) <= '" + new MemberCS.MemberPublic().GetDateByFlag("weekEnd") + "' \r\n";
                }
                else if (Birthday.Equals("month"))
                {
                    requesString += " and right(convert(char(10),j.Birthday,120),5) >= '" + new MemberCS.MemberPublic().GetDateByFlag("monthBegin") +
                        "' and right(convert(char(10),j.Birthday,120),5) <= '" + new MemberCS.MemberPublic().GetDateByFlag("monthEnd") + "' \r\n";
                }
                else if (Birthday.Equals("zero"))
                {
                    string Birthday2 = hs["j_sBirthday"].ToString();
                    {
                        if (Birthday2.Length > 0)
                        {
                            requesString += " and right(convert(char(10),j.Birthday,120),5) = '" + SqlText(Birthday2.Substring(0, 2)) + "-" + SqlText(Birthday2.Substring(2, 2)) + "' \r\n";
                        }
                    }
                }
            }

            //联系人年龄
            if (hs.ContainsKey("j_sBirthdayBegin") && hs.ContainsKey("j_sBirthdayEnd"))
            {
                string jValue1 = hs["j_sBirthdayBegin"].ToString();
                string jValue2 = hs["j_sBirthdayEnd"].ToString();
                requesString += " and Datediff(yy,j.Birthday,getdate()) >= " + SqlNumber(jValue1) + " and Datediff(yy,j.Birthday,getdate()) <= " + SqlNumber(jValue2) + " \r\n";
            }

            //入会日期起始日
            if (hs.ContainsKey("a_sJoinDateBegin"))
            {
                // Join-date bounds compare the ten-character style-120 date text, so values are
                // expected as yyyy-mm-dd; each bound works on its own.
                string boolValue = hs["a_sJoinDateBegin"].ToString();
                requesString += " and convert(char(10),a.JoinDate,120) >= '" + SqlText(boolValue) + "'\r\n";
            }

            //入会日期结束日
            if (hs.ContainsKey("a_sJoinDateEnd"))
            {
                string boolValue = hs["a_sJoinDateEnd"].ToString();
                requesString += " and convert(char(10),a.JoinDate,120) <= '" + SqlText(boolValue) + "'\r\n";
            }

            //积分计划积分对应fromname=fromredeem
            if (hs.ContainsKey("p_begin1"))
            {
                // Each p_ and e_ bound restates its plan or salon with the limit, so a begin and
                // an end bound add two separate conditions on the same plan or salon. p_plan1,
                // p_salon2, e_plan1 and e_salon2 must be present whenever their bound is, or
                // ToString on the missing value throws. Plan bounds test k.CurrentPointsSum or
                // k.CurrentPrizePoints; salon bounds test a.PointSum or a.EncashSum.
                string project = hs["p_plan1"].ToString();
                string beginValue = hs["p_begin1"].ToString();
                requesString += " and (k.PlanID = " + SqlNumber(project) + " and k.CurrentPointsSum >= " + SqlNumber(beginValue) + ")\r\n";
            }
            if (hs.ContainsKey("p_end1"))
            {
                string project = hs["p_plan1"].ToString();
                string endValue = hs["p_end1"].ToString();
                requesString += " and (k.PlanID = " + SqlNumber(project) + " and k.CurrentPointsSum <= " + SqlNumber(endValue) + ")\r\n";
            }
            //会所累计积分对应fromname=fromredeem
            if (hs.ContainsKey("p_begin2"))
            {
                string Salon = hs["p_salon2"].ToString();
                string beginValue = hs["p_begin2"].ToString();
                requesString += " and (a.SalonID = " + SqlNumber(Salon) + " and a.PointSum >= " + SqlNumber(beginValue) + ")\r\n";
            }
            if (hs.ContainsKey("p_end2"))
            {
                string Salon = hs["p_salon2"].ToString();
                string endValue = hs["p_end2"].ToString();
                requesString += " and (a.SalonID = " + SqlNumber(Salon) + " and a.PointSum <= " + SqlNumber(endValue) + ")\r\n";
            }
            //计划已兑换积分对应fromname=fromredeem
            if (hs.ContainsKey("e_begin1"))
            {
                string project = hs["e_plan1"].ToString();
                string beginValue = hs["e_begin1"].ToString();
                requesString += " and (k.PlanID = " + SqlNumber(project) + " and k.CurrentPrizePoints >= " + SqlNumber(beginValue) + ")\r\n";
            }
            if (hs.ContainsKey("e_end1"))
            {
                string project = hs["e_plan1"].ToString();
                string endValue = hs["e_end1"].ToString();
                requesString += " and (k.PlanID = " + SqlNumber(project) + " and k.CurrentPrizePoints <= " + SqlNumber(endValue) + ")\r\n";
            }
            //会所积分对应fromname=fromredeem
            if (hs.ContainsKey("e_begin2"))
            {
                string Salon = hs["e_salon2"].ToString();
                string beginValue = hs["e_begin2"].ToString();
                requesString += " and (a.SalonID = " + SqlNumber(Salon) + " and a.EncashSum >= " + SqlNumber(beginValue) + ")\r\n";
            }
            if (hs.ContainsKey("e_end2"))
            {
                string Salon = hs["e_salon2"].ToString();
                string endValue = hs["e_end2"].ToString();
                requesString += " and (a.SalonID = " + SqlNumber(Salon) + " and a.EncashSum <= " + SqlNumber(endValue) + ")\r\n";
            }

            //两套以上房产对应fromname = fromredeem
            if (hs.ContainsKey("HouseNumber"))
            {
                // These flag keys need only be present; their values are ignored. HouseNumber
                // keeps customers (alias g) with more than one sale of ResKind 5, 6 or 7 at
                // TenementStatus 1; HasCarbarn and HasRestore keep customers with any such sale of
                // ResKind 8 and 9 respectively.
                requesString += " and g.ID in (select CustomerID from Wygl_Tenement_Sales  a ,Crm_HouseInfo b where TenementStatus = 1 and a.HouseID = b.ID and b.ResKind in ('5','6','7') and TenementStatus = 1 group by CustomerID having count(CustomerId) > 1)\r\n";
            }

            //拥有车位对应fromname = fromredeem
            if (hs.ContainsKey("HasCarbarn"))
            {
                requesString += " and g.ID in (select distinct CustomerID from Wygl_Tenement_Sales  a ,Crm_HouseInfo b where TenementStatus = 1 and a.HouseID = b.ID and b.ResKind in ('8') and TenementStatus = 1 )\r\n";
            }

            //拥有车库对应fromname = fromredeem
            if (hs.ContainsKey("HasRestore"))
            {
                requesString += " and g.ID in (select distinct CustomerID from Wygl_Tenement_Sales  a ,Crm_HouseInfo b where TenementStatus = 1 and a.HouseID = b.ID and b.ResKind in ('9') and TenementStatus = 1 )\r\n";
            }

            MemberTools mt = new MemberTools(Session);
            // Non-super operators are always limited to their granted salons, and "0" when none
            // are granted. An explicit salon list filter can only narrow this further.
            if (!mt.IsSuperOperator())
            {
                requesString += " and a.SalonID in (" + new MemberPublic(Session).GetGrantedSalonString() + ")\r\n";
            }
            // sHouseInfo_o, when present, holds the dash-form path list for GetGrantedHouseString;
            // when absent the as-cast gives null and only the operator's room grant is applied.
            requesString += new MemberPublic(Session).GetGrantedHouseString(hs["sHouseInfo_o"] as string);

            return requesString;
        }
        #endregion

        #region 获取查询会员时是否过滤非业主会员
        /// <summary>
        /// 获取查询会员时是否过滤非业主会员
        /// </summary>
        /// <returns></returns>
        public string GetNotOwnerCheck()
        {
            // Defaults to "1" when no parameter row exists; otherwise the first row's ParamValue
            // text is returned unchanged.
            string NotOwnerCheck = "1";
            string SQLString = " select top 1 ParamValue from System_ParamValue where ParamTypeID = '60101001'";
            DataTable dt = new DataTable();
            DataSource.Query(SQLString, null, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                NotOwnerCheck = dt.Rows[0]["ParamValue"].ToString();
            }
            return NotOwnerCheck;
        }
        #endregion

        #region 绑定等级
        /// <summary>
        /// Appends one option per row of that parameter type, text from ParamValueName and value
        /// from ParamValue, in OrderID order; items already in the control are kept.
        /// </summary>
        public void BindSumLevel(HtmlSelect slt)
        {
            string SQLString = " select ParamValue,ParamValueName from System_ParamValue where ParamTypeID='60101002' order by OrderID ";
            DataTable dt = new DataTable();
            DataSource.Query(SQLString, null, dt);
            string id;
            string name;
            ListItem li;
            foreach (DataRow dr in dt.Rows)
            {
                id = dr[0].ToString();
                name = dr[1].ToString();
                li = new ListItem(name, id);
                slt.Items.Add(li);
            }

        }
        #endregion
    }
}
