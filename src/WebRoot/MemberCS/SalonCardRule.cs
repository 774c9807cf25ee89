/*
 * Manages card-number rules for salons. Each rule row in CRM_SalonCardRule owns a range, and
 * Insert expands that range into one CRM_CardNumberStatus row per number. Validation methods check
 * a range for overlap with other rules, or a number against the rules or the generated rows.
 * GetCardNumber hands out the next status-1 number by switching it to status 2 for the session
 * user, and SetCarNumberFree switches such rows back, while status-3 rows block Delete. Every
 * method builds T-SQL text, runs it through DataSource and reads scalar answers from the first
 * cell.
 */
using System;
using System.Linq;
using System.Text;
using System.Data;
using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Ado;

namespace WebRoot.MemberCS
{
    public class SalonCardRule
    {
        #region 查询
        /// <summary>
        /// condition is appended after where 1=1, so callers pass an empty string or fragments that
        /// begin with and, such as " and a.SumLevel='1'"; rows come back ordered by salon and then
        /// level.
        /// </summary>
        public DataTable Query(string condition)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("select a.*,b.SalonName,c.userName,");

            // The nested replaces swap each digit 1, 2, 3 and 0 for a level label, so a comma list
            // such as 1,2 becomes two labels joined by a comma.
            sb.AppendLine("replace(replace( replace( replace(a.SumLevel,'1','金卡会员'),'2','银卡会员'),'3','钻石卡会员'),'0','普通会员') as SumLevelName");
            sb.AppendLine(" from CRM_SalonCardRule a");
            sb.AppendLine("left join CRM_SalonInfo b on b.ID = a.salonID ");
            sb.AppendLine("left join System_Users c on c.userId = a.UserID");
            sb.AppendLine("where 1=1 "+condition);
            sb.AppendLine(" order by a.salonId ,a.SumLevel ");
            DataTable dataTable = new DataTable();
            DataSource.Query(sb.ToString(), null, dataTable);
            return dataTable;
        }
        public DataTable Query(string salonID, string condition)
        {
            // salonID is a comma list placed inside in (...); when it is null or empty the salon
            // filter is skipped, and otherwise the filter comes before the caller's condition.
            if (!string.IsNullOrEmpty(salonID))
            {
                condition=" and salonID in ("+salonID+")  "+condition;
            }
            return Query( condition);
        }
        /// <summary>
        /// Maps each comma-separated id to the ParamValueName of the first parameter row whose
        /// ParamValue matches exactly, keeping input order; ids with no match are skipped.
        /// </summary>
        public string GetSumLevelNames(string sumLevelIds)
        {
            DataTable table = new SystemParamValue().queryParam(60101002);
            string[] sumLevelId = sumLevelIds.Split(',');
            string sumLevels = "";
            foreach (string hsId in sumLevelId)
            {
                foreach (DataRow r in table.Rows)
                {
                    if (hsId == r["ParamValue"].ToString())
                    {
                        sumLevels = sumLevels + "," + r["ParamValueName"].ToString();
                        break;
                    }
                }
            }
            // Substring(1) drops the leading comma, which needs at least one match, since on an
            // empty result it throws.
            return sumLevels.Substring(1);
        }
        #endregion
        #region 增改
        /// <summary>
        /// Stores the range with prefix and suffix attached, then generates every number between
        /// the bare start and end as CRM_CardNumberStatus rows in status 1, all in a single batch
        /// sent in one Execute call.
        /// </summary>
        public ReturnCode Insert(string salonID, string SumLevel, string CardNumberStart, string CardNumberEnd, string Remark, string UserID, string OperateTime
            ,string prefix,string sufix)
        {
            StringBuilder sb = new StringBuilder();
            //不用长整型会溢出 20000000000000000022
            long numStart = long.Parse(IncreaseNum(CardNumberStart.Trim()));
            long numEnd = long.Parse(IncreaseNum(CardNumberEnd.Trim()));
            ParameterList paramList = new ParameterList();
            paramList.addParameter("@salonID", SqlDbType.BigInt, 0, salonID);
            paramList.addParameter("@SumLevel", SqlDbType.VarChar, 255, SumLevel);
            // The stored bounds include prefix and suffix, while the loop below works on the bare
            // digits.
            paramList.addParameter("@CardNumberStart", SqlDbType.VarChar, 255, prefix + CardNumberStart + sufix);
            paramList.addParameter("@CardNumberEnd", SqlDbType.VarChar, 255, prefix + CardNumberEnd + sufix);
            paramList.addParameter("@Remark", SqlDbType.VarChar, 255, Remark);
            paramList.addParameter("@UserID", SqlDbType.VarChar, 255, UserID);
            paramList.addParameter("@OperateTime", SqlDbType.VarChar, 50, OperateTime);
            paramList.addParameter("@prefix", SqlDbType.VarChar, 255, prefix ?? "");
            paramList.addParameter("@sufix", SqlDbType.VarChar, 255, sufix ?? "");
            // The rule insert and all number inserts share one transaction in the same batch text.
            sb.AppendLine("begin transaction ");
            sb.AppendLine("insert into CRM_SalonCardRule (salonID,SumLevel,CardNumberStart,CardNumberEnd,Remark,UserID,OperateTime)");
            sb.AppendLine("values(@salonID,@SumLevel,@CardNumberStart,@CardNumberEnd,@Remark,@UserID,@OperateTime)");
            sb.AppendLine("declare @ruleID bigint ");
            // scope_identity gives the new rule's ID, which each generated number row uses as its
            // SalonCardRuleID.
            sb.AppendLine("select @ruleID=scope_identity()");
            // With prefix A, start 008, end 010 and suffix X, the loop runs 1008 to 1010 and
            // inserts A008X, A009X and A010X; a range of n numbers adds n insert statements to the
            // batch.
            for (long num = numStart; num <= numEnd; num++)
            {
                sb.AppendLine("insert into CRM_CardNumberStatus(CardNumber,SalonCardRuleID,Status)");
                // ReduceNum strips the leading 1 again, restoring the original width with its
                // zeros before prefix and suffix are added in SQL.
                sb.AppendLine(" values (@prefix+'"+ReduceNum(num.ToString())+"'+@sufix,@ruleID,'1')");
            }
            sb.AppendLine(" if   @@error<>0       begin      Rollback   tran     return     end  ");
            sb.AppendLine("commit transaction ");
            ReturnCode returnCode = new ReturnCode();
            returnCode = DataSource.Execute(sb.ToString(), paramList);
            return returnCode;
        }
        //卡号被使用
        public bool IsAnyCardNumberUsed(long SalonCardRuleID)
        {
            StringBuilder sb = new StringBuilder();
            // Counts status-3 numbers of the rule, the same test Delete applies before removing
            // anything.
            sb.AppendLine("select count(*) from CRM_CardNumberStatus where status=3 and SalonCardRuleID="+SalonCardRuleID);
            DataTable dataTable = new DataTable();
            DataSource.Query(sb.ToString(), null, dataTable);
            return Convert.ToInt32(dataTable.Rows[0][0].ToString())>0;
        }
        //范围重叠
        public bool CardNumberValidate(string cardNumberStart, string cardNumberEnd,long ID)
        {
            StringBuilder sb = new StringBuilder();
            ParameterList paramList = new ParameterList();
            paramList.addParameter("@cardNumberStart", SqlDbType.VarChar, 255, cardNumberStart);
            paramList.addParameter("@cardNumberEnd", SqlDbType.VarChar, 255, cardNumberEnd);
            paramList.addParameter("@ID", SqlDbType.BigInt, 0, ID);
            // When both bounds are numeric, they are compared as bigint against rules whose own
            // bounds are numeric; otherwise the else branch compares them as strings.
            sb.AppendLine("if(isnumeric(@cardNumberStart)=1 and isnumeric(@cardNumberEnd)=1 )");
            sb.AppendLine("begin");

            sb.AppendLine("select count(*) from CRM_SalonCardRule");
            sb.AppendLine("where isnumeric(CardNumberStart)=1 and isnumeric(CardNumberEnd)=1 and ");
            // The four between tests catch every overlap: new 100 to 200 against existing 150 to
            // 300 matches because 200 lies between 150 and 300, so the count is 1 and the method
            // returns false.
            sb.AppendLine("(cast(@cardNumberStart as bigint)  between  cast( CardNumberStart as bigint) and cast( CardNumberEnd as bigint) ");
            sb.AppendLine("or  cast(@cardNumberEnd as bigint)   between cast( CardNumberStart as bigint)  and  cast( CardNumberEnd as bigint) ");
            sb.AppendLine("or  cast( CardNumberStart as bigint)  between cast(@cardNumberStart as bigint)  and cast(@cardNumberEnd as bigint)  ");
            sb.AppendLine("or  cast( CardNumberEnd as bigint)  between cast(@cardNumberStart as bigint)  and cast(@cardNumberEnd as bigint)  ");
            sb.AppendLine("       )  and ID<>@ID");
            sb.AppendLine("");
            sb.AppendLine("end");
            sb.AppendLine("else");
            sb.AppendLine("begin");

            sb.AppendLine("select count(*) from CRM_SalonCardRule");
            // Non-numeric ranges are compared only with rules whose start and end have the same
            // lengths, where string order of equal-length values decides the overlap.
            sb.AppendLine("where  len(CardNumberStart)=len(@cardNumberStart) and len(CardNumberEnd)=len(@cardNumberEnd) ");
            sb.AppendLine(" and ( @cardNumberStart  between  CardNumberStart and  CardNumberEnd ");
            sb.AppendLine("or  @cardNumberEnd   between CardNumberStart  and  CardNumberEnd ");
            sb.AppendLine("or  CardNumberStart  between @cardNumberStart  and @cardNumberEnd  ");
            sb.AppendLine("or  CardNumberEnd  between @cardNumberStart  and @cardNumberEnd  ");
            sb.AppendLine("       )  and ID<>@ID");

            sb.AppendLine("end");
            DataTable dataTable = new DataTable();
            DataSource.Query(sb.ToString(), paramList, dataTable);
            return Convert.ToInt32(dataTable.Rows[0][0].ToString()) == 0;
        }

        public bool CardNumberValidate(string cardNumber, long ID)
        {
            StringBuilder sb = new StringBuilder();
            ParameterList paramList = new ParameterList();
            paramList.addParameter("@cardNumber", SqlDbType.VarChar, 255, cardNumber);
            paramList.addParameter("@ID", SqlDbType.BigInt, 0, ID);
            // Returns true when no other rule's range contains the number, comparing the values as
            // strings.
            sb.AppendLine("select count(*) from CRM_SalonCardRule");
            sb.AppendLine("where  @cardNumber ");
            sb.AppendLine("   between  CardNumberStart  and  CardNumberEnd ");
            sb.AppendLine(" and ID<>@ID");
            DataTable dataTable = new DataTable();
            DataSource.Query(sb.ToString(), paramList, dataTable);
            return Convert.ToInt32(dataTable.Rows[0][0].ToString())==0;
        }

        /// <summary>
        /// Checks the number against the stored range bounds of the salon's rules, whereas
        /// ValidateByRule checks it against the generated number rows.
        /// </summary>
        public bool ValidateByRule2(string cardNumber, string salonID, string sumLevel)
        {
            StringBuilder sb = new StringBuilder();
            ParameterList paramList = new ParameterList();
            paramList.addParameter("@cardNumber", SqlDbType.VarChar, 255, cardNumber);
            paramList.addParameter("@salonID", SqlDbType.BigInt, 0, salonID);
            paramList.addParameter("@sumLevel", SqlDbType.VarChar, 255, sumLevel);
            sb.AppendLine("select count(*) from CRM_SalonCardRule");
            sb.AppendLine("where salonId=@salonID");
            // The like test matches any rule whose SumLevel contains the given text, so 2 matches
            // a rule with levels 1,2.
            sb.AppendLine(" and sumLevel like '%'+@sumLevel+'%'");
            sb.AppendLine(" and @cardNumber between CardNumberStart and CardNumberEnd ");
            DataTable dataTable = new DataTable();
            DataSource.Query(sb.ToString(), paramList, dataTable);
            return Convert.ToInt32(dataTable.Rows[0][0].ToString())>0;
        }

        /// <summary>
        /// 通过规则判断 
        /// </summary>
        /// <param name="salonID"></param>
        /// <param name="sumLevel"></param>
        /// <param name="cardNumber"></param>
        /// <returns></returns>
        public bool ValidateByRule(string cardNumber, string salonID, string sumLevel)
        {
            StringBuilder sb = new StringBuilder();
            ParameterList paramList = new ParameterList();
            paramList.addParameter("@cardNumber", SqlDbType.VarChar, 255, cardNumber);
            paramList.addParameter("@salonID", SqlDbType.BigInt, 0, salonID);
            paramList.addParameter("@sumLevel", SqlDbType.VarChar, 255, sumLevel);
            // Counts generated rows with this exact number whatever their status, under rules of
            // the salon whose level contains sumLevel.
            sb.AppendLine("select  count(*) from Crm_CardNumberStatus  ");
            sb.AppendLine(" where  cardNumber =@cardNumber ");
            sb.AppendLine("and salonCardRuleID in (");
            sb.AppendLine("select ID from CRM_SalonCardRule");
            sb.AppendLine("where salonId=@salonID");
            sb.AppendLine(" and sumLevel like '%'+@sumLevel+'%')");
            DataTable dataTable = new DataTable();
            DataSource.Query(sb.ToString(), paramList, dataTable);
            return Convert.ToInt32(dataTable.Rows[0][0].ToString())>0;
        }

        //0失败 -1卡号不存在 -2，其他客户占用 1成功
        public int ValidateByRuleOrExist(string cardNumber, string customerSalonID, string salonID, string sumLevel)
        {
            // An empty salonID returns -1 without querying.
            if (string.IsNullOrEmpty(salonID))
            {
                return -1;
            }
            StringBuilder sb = new StringBuilder();
            ParameterList paramList = new ParameterList();
            paramList.addParameter("@cardNumber", SqlDbType.VarChar, 255, cardNumber);
            paramList.addParameter("@customerSalonID", SqlDbType.BigInt, 0, customerSalonID);
            paramList.addParameter("@salonID", SqlDbType.BigInt, 0, salonID);
            paramList.addParameter("@sumLevel", SqlDbType.VarChar, 255, sumLevel);
            sb.AppendLine("declare @count int");
            // The checks run in order and the first one that hits returns: the number held by
            // another CRM_CustomerSalon row gives -2, and held by this row gives 1.
            sb.AppendLine("select @count=count(*) from CRM_CustomerSalon where CardNumber = @cardNumber and id <> @customerSalonID");

            sb.AppendLine("if(@count >0 ) begin select -2 return  end ");
 
            sb.AppendLine("select @count=count(*) from CRM_CustomerSalon where CardNumber = @cardNumber and id = @customerSalonID");
            sb.AppendLine("if(@count >0 ) begin select 1 return  end ");

            sb.AppendLine("select @count= count(*) from Crm_CardNumberStatus  ");
            // Otherwise the number must exist in status 1 or 2 under a matching rule of the salon:
            // -1 if not, 1 if so.
            sb.AppendLine(" where status in (1,2) and cardNumber =@cardNumber ");
            sb.AppendLine("   and salonCardRuleID in (");
            sb.AppendLine("    select ID from CRM_SalonCardRule");
            sb.AppendLine("   where salonId=@salonID and sumLevel like '%'+@sumLevel+'%')");
            sb.AppendLine("if(@count=0)  begin select -1 return end");
            sb.AppendLine("select 1");
            DataTable dataTable = new DataTable();
            DataSource.Query(sb.ToString(), paramList, dataTable);
            return Convert.ToInt32(dataTable.Rows[0][0].ToString());
        }
        //未用
        public int ValidateByRuleOrExist2(string cardNumber, string customerID, string salonID, string sumLevel)
        {
            // Follows the same order of checks as ValidateByRuleOrExist but compares holders by
            // customerID instead of the row id, and has no early return for an empty salonID.
            StringBuilder sb = new StringBuilder();
            ParameterList paramList = new ParameterList();
            paramList.addParameter("@cardNumber", SqlDbType.VarChar, 255, cardNumber);
            paramList.addParameter("@customerID", SqlDbType.VarChar, 255, customerID);
            paramList.addParameter("@salonID", SqlDbType.BigInt, 0, salonID);
            paramList.addParameter("@sumLevel", SqlDbType.VarChar, 255, sumLevel);
            sb.AppendLine("declare @count int");
            sb.AppendLine("select @count=count(*) from CRM_CustomerSalon where CardNumber = @cardNumber and customerID <> @customerID");

            sb.AppendLine("if(@count >0 ) begin select -2 return  end ");
  
            sb.AppendLine("select @count=count(*) from CRM_CustomerSalon where CardNumber = @cardNumber and customerID = @customerID");
            sb.AppendLine("if(@count >0 ) begin select 1 return  end ");

            sb.AppendLine("select @count= count(*) from Crm_CardNumberStatus  ");
            sb.AppendLine(" where status in (1,2) and cardNumber =@cardNumber ");
            sb.AppendLine("   and salonCardRuleID in (");
            sb.AppendLine("    select ID from CRM_SalonCardRule");
            sb.AppendLine("   where salonId=@salonID and sumLevel like '%'+@sumLevel+'%')");
            sb.AppendLine("if(@count=0)  begin select -1 return  end");
            sb.AppendLine("select 1");
            DataTable dataTable = new DataTable();
            DataSource.Query(sb.ToString(), paramList, dataTable);
            return Convert.ToInt32(dataTable.Rows[0][0].ToString());
        }
        //库中相应状态的卡号
        public string GetCardNumber(string salonID, string sumLevel)
        {
            StringBuilder sb = new StringBuilder();
            ParameterList paramList = new ParameterList();
            paramList.addParameter("@salonID", SqlDbType.BigInt, 0, salonID);
            paramList.addParameter("@sumLevel", SqlDbType.VarChar, 255, sumLevel);
            // Session["UserID"] must be set, since ToString is called on it directly.
            paramList.addParameter("@userID", SqlDbType.VarChar, 255, System.Web.HttpContext.Current.Session["UserID"].ToString());
            sb.AppendLine("declare @cardNum varchar(50), @CardNumStatusID bigint");
            sb.AppendLine("select top 1  @cardNum=cardNumber,@CardNumStatusID=ID from CRM_CardNumberStatus");
            sb.AppendLine("where status=1 ");
            sb.AppendLine("  and   salonCardRuleId in (select id from Crm_saloncardRule where salonId=@salonID and sumLevel like '%'+@sumLevel+'%')");
            // Sorting by length first and then, for numeric values, by 1000000000000000000 plus
            // the value as text makes equal-length numbers order as numbers; for example 0099
            // comes before 0100.
            sb.AppendLine(" order by len(CardNumber), case  when isnumeric(CardNumber)=1 then convert(varchar(50), 1000000000000000000+convert(bigint, CardNumber))");
            sb.AppendLine(" else CardNumber end ");
            // With no free number, both variables become -9, so the update has no matching ID to
            // mark and the caller receives "-9".
            sb.AppendLine("if(@cardNum is null)");
            sb.AppendLine("begin");
            sb.AppendLine("  set @cardNum='-9'  ");
            sb.AppendLine("  set @CardNumStatusID='-9'  ");
            sb.AppendLine("end");
            sb.AppendLine("update CRM_CardNumberStatus set status=2 ,userID=@userID where ID=@CardNumStatusID");
            sb.AppendLine("select @CardNumStatusID, @cardNum");
            DataTable dataTable = new DataTable();
            DataSource.Query(sb.ToString(), paramList, dataTable);
            // Column 1 holds the number; column 0 is its status row ID.
            return dataTable.Rows[0][1].ToString();
        }
        public ReturnCode SetCarNumberFree(string userID)
        {
            StringBuilder sb = new StringBuilder();
            ParameterList paramList = new ParameterList();
            paramList.addParameter("@userID", SqlDbType.VarChar, 255, userID);
            // Returns every status-2 number reserved by this user to status 1; rows in other
            // states are not touched.
            sb.AppendLine("update CRM_CardNumberStatus set status=1 where status=2 and userID=@userID");
            ReturnCode returnCode = new ReturnCode();
            returnCode = DataSource.Execute(sb.ToString(), paramList);
            return returnCode;
        }
        public ReturnCode SetCarNumberFree(string CardNumberList,string userID)
        {
            // The list is rebuilt by FilterInCondition before it is placed inside in (...), and
            // only this user's status-2 rows among those numbers are returned to status 1.
            CardNumberList = FilterInCondition(CardNumberList);
            StringBuilder sb = new StringBuilder();
            ParameterList paramList = new ParameterList();
            paramList.addParameter("@userID", SqlDbType.VarChar, 255, userID);
            sb.AppendLine("update CRM_CardNumberStatus set status=1 where cardNumber in (" + CardNumberList + ") and status=2 and userID=@userID");
            ReturnCode returnCode = new ReturnCode();
            returnCode = DataSource.Execute(sb.ToString(), paramList);
            return returnCode;
        }

        private string FilterInCondition(string orgInCondition)
        {
            string inCondition = "";
            // Splits on a leading quote, the ',' separators and a trailing quote: 'A1','B2' yields
            // "", A1, B2, "", and the empty pieces are dropped.
            System.Text.RegularExpressions.Regex splitReg = new System.Text.RegularExpressions.Regex("^'|','|'$");
            string[] values = splitReg.Split(orgInCondition);
            foreach (string str in values)
            {
                // Pieces that still contain a quote are dropped, so each value kept is quoted
                // again and holds no stray quote.
                if (!string.IsNullOrEmpty(str) && str.IndexOf('\'') < 0)
                {
                    inCondition = inCondition + ",'" + str + "'";
                }
            }
            if (inCondition.Length > 0)
            {
                inCondition = inCondition.Substring(1);
            }
            else
            {
                // With nothing left, the result is null, and in (null) matches no rows.
                inCondition = "null";
            }
            return inCondition;
        }

        /// <summary>
        /// 更新卡号规则
        /// </summary>
        /// <returns></returns>
        public ReturnCode Update(string ID, string CardNumberStart, string CardNumberEnd,
            string Remark, string UserID, string OperateTime,string prefix,string sufix)
        {
            ReturnCode ret = new ReturnCode();

            try
            {
                // The stored procedure CRM_updateSalonCardRule does the update; this method only
                // maps its result.
                ParameterList paramList = new ParameterList();
                paramList.addParameter("@ID", SqlDbType.BigInt, 0, ID);
                paramList.addParameter("@CardNumberStart", SqlDbType.VarChar, 50, CardNumberStart );
                paramList.addParameter("@CardNumberEnd", SqlDbType.VarChar, 50, CardNumberEnd );
                paramList.addParameter("@Remark", SqlDbType.VarChar, 255, Remark);
                paramList.addParameter("@UserID", SqlDbType.VarChar, 255, UserID);
                // OperateTime must parse as a date; a bad value throws and is caught below.
                paramList.addParameter("@OperateTime", SqlDbType.DateTime, 0, DateTime.Parse(OperateTime));
                paramList.addParameter("@prefix", SqlDbType.VarChar, 50, prefix);
                paramList.addParameter("@sufix", SqlDbType.VarChar, 50, sufix);
                DataTable listTable = new DataTable();
                ret = DataSource.RunProc("CRM_updateSalonCardRule", paramList, listTable);
                // -999 in the first cell is the procedure's signal for the message set below,
                // which replaces whatever RunProc returned.
                if (listTable.Rows[0][0].ToString() == "-999")
                {
                    ret.Code =-999;
                    ret.Summary = "存在已使用的卡号大于结束卡号";
                }
                paramList.clareParameters();
            }
            catch (Exception e)
            {
                // Any exception, including a bad date or an empty result table, comes back as Code
                // -999 with the exception message instead of propagating.
                ret.Code = -999;
                ret.Summary = e.Message;
            }
            return ret;
        }

        /// <summary>
        /// 删除卡号规则
        /// </summary>
        /// <returns></returns>
        public ReturnCode Delete(string ID)
        {
            StringBuilder sb = new StringBuilder();
            ParameterList paramList = new ParameterList();
            paramList.addParameter("@ID", SqlDbType.BigInt, 0, ID);
            // The batch deletes only when the rule has no status-3 numbers and returns that count
            // in every case.
            sb.AppendLine("declare @count int");
            sb.AppendLine(" select @count = count(*) from CRM_CardNumberStatus where status=3 and SalonCardRuleID=@ID");
            sb.AppendLine(" if( @count <=0 )");
            sb.AppendLine("begin");
            // Number rows go first, then the rule they point to via SalonCardRuleID.
            sb.AppendLine("delete from CRM_CardNumberStatus where SalonCardRuleID=@ID");
            sb.AppendLine("delete from CRM_SalonCardRule where ID = @ID");
            sb.AppendLine("end");
            sb.AppendLine("select @count ");
            DataTable dataTable = new DataTable();
            ReturnCode returnCode = new ReturnCode();
            returnCode = DataSource.Query(sb.ToString(), paramList, dataTable);
            // A positive count means nothing was deleted, and Code -999 with the message reports
            // that.
            if (PublicFuction.CNullToInt(dataTable.Rows[0][0]) > 0)
            {
                returnCode.Code = -999;
                returnCode.Summary = "该规则的卡号范围已有被使用";

            }
            return returnCode;
        }
        /// <summary>
        /// 卡号增加1
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        private string IncreaseNum(string num)
        {
            // Prepends the digit 1 rather than adding one, so 0008 becomes 10008 and parses to a
            // long without losing its zeros.
            return "1" + num.Trim();
        }
        /// <summary>
        /// 卡号减少1
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        private string ReduceNum(string num)
        {
            // Drops the first character, undoing IncreaseNum: 10009 becomes 0009.
            return num.Trim().Substring(1);
        }
        #endregion
    }
}
