/*
 * Builds date-range strings from short period codes and runs the complaint and repair statistics
 * procedures that dashboard pages call. StrToDate turns a code into "@Name∝value§" pairs, which
 * callers such as ConsultChart.Draw1 pass to PublicFunction.Str2HashTable. The BPM_* methods then
 * turn each Hashtable entry into a procedure parameter and fill a DataTable. GetDateStr gives the
 * same periods as a "start~end" display string, and RecordKind counts records per kind with inline
 * SQL. No state is kept between calls; every method reads only the clock or its arguments.
 */
using System;
using System.Data;
using COSystemLib.Base;

namespace WebRoot.DashBorad
{
    public class BPMProc
    {
        /// <summary>
        /// 字符型时间转换为具体时间段
        /// </summary>
        /// <param name="str">标识字符 </param>
        /// <returns></returns>
        public static string StrToDate(string str)
        {
            // A null str matches no case and reaches str.Length in the default branch, so callers
            // must pass a non-null code.
            string strA = string.Empty;
            switch (str)
            {
                // "d" uses today's date for both BeginDate and EndDate.
                case "d":       //日报表 传入BeginDate @BeginDate∝今天§@EndDate∝今天§
                    strA = "@BeginDate∝" + System.DateTime.Now.ToString("yyyy-MM-dd") + "§@EndDate∝" + System.DateTime.Now.ToString("yyyy-MM-dd") + "§";
                    break;
                case "um":      //常规月报表 传入BeginDate @BeginDate∝上月1日§@EndDate∝上月最后一天§   输出$前月∝$上月=当前月-1
                    // "um" begins on the 1st of last month. AddMonths(-1) handles the year change,
                    // so a run in January starts in December of the previous year. The end is the
                    // 1st of this month, parsed by CNullToDate, minus one day. A run in March
                    // therefore covers the 1st through the last day of February.
                    strA = "@BeginDate∝" + System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01") + "§@EndDate∝" + (PublicFuction.CNullToDate(System.DateTime.Now.ToString("yyyy-MM-01")).AddDays(-1)).ToString("yyyy-MM-dd") + "§"; //上个月1日 和 上个月最后一天
                    break;
                case "3m":      //季度月报表
                    // "3m" starts on the 1st of the month two months back and ends today, so a run
                    // in March covers the 1st of January up to today.
                    strA = "@BeginDate∝" + System.DateTime.Now.AddMonths(-2).ToString("yyyy-MM-01") + "§@EndDate∝" + System.DateTime.Now.ToString("yyyy-MM-dd") + "§"; //前两个月1日 和 今天
                    break;
                case "y":       //年度报表
                    // The format string hard-codes 01-01, so only the year is taken from Now.
                    strA = "@BeginDate∝" + System.DateTime.Now.ToString("yyyy-01-01") + "§@EndDate∝" + System.DateTime.Now.ToString("yyyy-MM-dd") + "§"; //年初1日 和 今天
                    break;
                default:
                    // Unmatched codes shorter than 10 characters, including the empty string, fall
                    // back to the current month. Longer strings are treated as a ready-made
                    // parameter string and returned unchanged.
                    if (str.Length < 10)  //长度小于10时输出本月月初到月底
                    {
                        // The month end comes from the 1st of this month plus one month minus one
                        // day, so it lands on the 28th, 29th, 30th or 31st as the calendar
                        // requires.
                        strA = "@BeginDate∝" + System.DateTime.Now.ToString("yyyy-MM-01") + "§@EndDate∝" + PublicFuction.CNullToDate(System.DateTime.Now.ToString("yyyy-MM-01")).AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd") + "§"; //月初1日 和 下个月月初1日的减1  相当于月尾
                    }
                    else
                    { //都不匹配且长度不小于10的，直接输出
                        strA = str;
                    }
                    break;
            }
            return strA;
        }
        /// <summary>
        /// 传入标示  返回日期
        /// </summary>
        /// <param name="dateMark"></param>
        /// <returns></returns>
        public static string GetDateStr(string dateMark)
        {
            // Gives the same periods as StrToDate, but as "start~end" text. Here the empty string
            // means today, while StrToDate treats it as the current month.
            string str = string.Empty;
            switch (dateMark)
            {
                // The empty string falls through to the "d" branch.
                case "":
                case "d":       //日报表 今天~今天
                    str = System.DateTime.Now.ToString("yyyy-MM-dd") + "~" + System.DateTime.Now.ToString("yyyy-MM-dd");
                    break;
                case "um":      //常规月报表 上月1日~上月最后一天
                    str = System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01") + "~" + (PublicFuction.CNullToDate(System.DateTime.Now.ToString("yyyy-MM-01")).AddDays(-1)).ToString("yyyy-MM-dd"); //上个月1日 和 上个月最后一天
                    break;
                case "3m":      //季度月报表
                    str = System.DateTime.Now.AddMonths(-2).ToString("yyyy-MM-01") + "~" + System.DateTime.Now.ToString("yyyy-MM-dd"); //前两个月1日 和 今天
                    break;
                case "y":       //年度报表
                    str = System.DateTime.Now.ToString("yyyy-01-01") + "~" + System.DateTime.Now.ToString("yyyy-MM-dd"); //年初1日 和 今天
                    break;
                // "m" is the current month, built the same way as StrToDate's short-code fallback.
                case "m":      //本月报表
                    str = System.DateTime.Now.ToString("yyyy-MM-01") + "~" + (PublicFuction.CNullToDate(System.DateTime.Now.ToString("yyyy-MM-01")).AddMonths(1).AddDays(-1)).ToString("yyyy-MM-dd"); //本月1日 和 本月最后一天
                    break;
                default:
                    // Any other value, including a long parameter string, is returned as given,
                    // and null becomes "", so this method never returns null.
                    str = dateMark ?? "";
                    break;
            }
            return str;
        }
        /// <summary>
        /// 投诉建议报修统计投诉 服务类型  根据条件选择不同的数据
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public System.Data.DataTable BPM_ComplaintReport_ServicesType(System.Collections.Hashtable ht)
        {
            // The table is created before the try so the catch can still return it. Callers
            // therefore always get a non-null table, which is empty or only partly filled if
            // anything fails.
            DataTable dataTable = new DataTable();
            try
            {
                ParameterList parameters = new ParameterList();
                System.Collections.IDictionaryEnumerator ide = ht.GetEnumerator();
                while (ide.MoveNext())
                {
                    // Each entry becomes a VarChar(2000) parameter named by its key. Parameter
                    // order follows Hashtable enumeration, which is unspecified. A null value
                    // makes ToString throw, and the catch below then returns the empty table.
                    parameters.addParameter(ide.Key.ToString(), System.Data.SqlDbType.VarChar, 2000, ide.Value.ToString());
                }
                COSystemLib.DataSource.RunProc("BPM_ComplaintReport_ServicesType", parameters, dataTable);
                parameters.clareParameters();
                return dataTable;
            }
            catch
            {
                // Any exception from building parameters or running the procedure is swallowed
                // here, so errors reach the caller only as an empty result.
                return dataTable;
            }
        }
        /// <summary>
        /// 投诉建议报修统计  报修  转化数据  根据条件选择不同的数据
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public System.Data.DataTable BPM_ComplaintReport_Upgrade(System.Collections.Hashtable ht)
        {
            // Same pattern as BPM_ComplaintReport_ServicesType; only the procedure name differs.
            DataTable dataTable = new DataTable();
            try
            {
                ParameterList parameters = new ParameterList();
                System.Collections.IDictionaryEnumerator ide = ht.GetEnumerator();
                while (ide.MoveNext())
                {
                    parameters.addParameter(ide.Key.ToString(), System.Data.SqlDbType.VarChar, 2000, ide.Value.ToString());
                }
                COSystemLib.DataSource.RunProc("BPM_ComplaintReport_Upgrade", parameters, dataTable);
                parameters.clareParameters();
                return dataTable;
            }
            catch
            {
                return dataTable;
            }
        }
        /// <summary>
        /// 投诉建议报修统计 处理时效
        /// BPM_Complaint_ProcessingTime_AvgByDay
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public System.Data.DataTable BPM_Complaint_ProcessingTime_AvgByDay(System.Collections.Hashtable ht)
        {
            // Same pattern as BPM_ComplaintReport_ServicesType, running
            // BPM_Complaint_ProcessingTime_AvgByDay.
            DataTable dataTable = new DataTable();
            try
            {
                ParameterList parameters = new ParameterList();
                System.Collections.IDictionaryEnumerator ide = ht.GetEnumerator();
                while (ide.MoveNext())
                {
                    parameters.addParameter(ide.Key.ToString(), System.Data.SqlDbType.VarChar, 2000, ide.Value.ToString());
                }
                COSystemLib.DataSource.RunProc("BPM_Complaint_ProcessingTime_AvgByDay", parameters, dataTable);
                parameters.clareParameters();
                return dataTable;
            }
            catch
            {
                return dataTable;
            }
        }
        /// <summary>
        /// 投诉建议报修统计 完成时效  根据条件选择不同的数据
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public System.Data.DataTable BPM_ComplaintReport_Complete(System.Collections.Hashtable ht)
        {
            // Same pattern as BPM_ComplaintReport_ServicesType, running
            // BPM_ComplaintReport_Complete.
            DataTable dataTable = new DataTable();
            try
            {
                ParameterList parameters = new ParameterList();
                System.Collections.IDictionaryEnumerator ide = ht.GetEnumerator();
                while (ide.MoveNext())
                {
                    parameters.addParameter(ide.Key.ToString(), System.Data.SqlDbType.VarChar, 2000, ide.Value.ToString());
                }
                COSystemLib.DataSource.RunProc("BPM_ComplaintReport_Complete", parameters, dataTable);
                parameters.clareParameters();
                return dataTable;
            }
            catch
            {
                return dataTable;
            }
        }
        /// <summary>
        /// 投诉建议报修统计 费用分类
        /// BPM_ComplaintReport_Fee
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public System.Data.DataTable BPM_ComplaintReport_Fee(System.Collections.Hashtable ht)
        {
            // Same pattern as BPM_ComplaintReport_ServicesType, running BPM_ComplaintReport_Fee.
            DataTable dataTable = new DataTable();
            try
            {
                ParameterList parameters = new ParameterList();
                System.Collections.IDictionaryEnumerator ide = ht.GetEnumerator();
                while (ide.MoveNext())
                {
                    parameters.addParameter(ide.Key.ToString(), System.Data.SqlDbType.VarChar, 2000, ide.Value.ToString());
                }
                COSystemLib.DataSource.RunProc("BPM_ComplaintReport_Fee", parameters, dataTable);
                parameters.clareParameters();
                return dataTable;
            }
            catch
            {
                return dataTable;
            }
        }
        /// <summary>
        /// 投诉建议报修统计 咨询分类
        /// </summary>
        /// <param name="ht"></param>
        /// <returns></returns>
        public System.Data.DataTable BPM_ComplaintReport_ZX(System.Collections.Hashtable ht)
        {
            // Same pattern as BPM_ComplaintReport_ServicesType, running BPM_ComplaintReport_ZX,
            // which ConsultChart.Draw1 uses.
            DataTable dataTable = new DataTable();
            try
            {
                ParameterList parameters = new ParameterList();
                System.Collections.IDictionaryEnumerator ide = ht.GetEnumerator();
                while (ide.MoveNext())
                {
                    parameters.addParameter(ide.Key.ToString(), System.Data.SqlDbType.VarChar, 2000, ide.Value.ToString());
                }
                COSystemLib.DataSource.RunProc("BPM_ComplaintReport_ZX", parameters, dataTable);
                parameters.clareParameters();
                return dataTable;
            }
            catch
            {
                return dataTable;
            }
        }
        /// <summary>
        /// 查阅查询  根据日期显示的代码切登记种类表成员和 临时表结果
        /// </summary>
        /// <param name="BeginDate"></param>
        /// <param name="EndDate"></param>
        /// <returns></returns>
        public System.Data.DataTable RecordKind(DateTime BeginDate, DateTime EndDate)
        {
            DataTable dataTable = new DataTable();
            // Both arguments are non-nullable DateTime values, so this test always holds and the
            // query always runs.
            if (BeginDate.GetType() == typeof(System.DateTime) && EndDate.GetType() == typeof(System.DateTime))
            {
                string sSttrSql;
                // The query lists every kind under ParamTypeID '602060' in OrderID order. To each
                // kind it left-joins three counts of CRM_Record rows: all (Num), CallerType 0
                // (NumRI) and CallerType 1 (NumRO). IsNull turns missing counts into 0, so kinds
                // with no records still appear. The DateDiff pair keeps StartTime days from
                // BeginDate through EndDate inclusive. Because the WHERE tests CI.StartTime,
                // records without a matching call that has a non-empty CallerNum are not counted.
                sSttrSql = @"Select IsNull(A.Num,0) As Num,IsNull(RI.NumRI,0) As NumRI,IsNull(RO.NumRO,0) As NumRO,P.ParamValueName As KindName 
From System_ParamValue P 
Left Join(
  select A.KindID,Count(*) As Num
 from CRM_Record A 
     Left Join CRM_CallInOut CI On  A.LogID=CI.LogID  And Len(CI.CallerNum)>0 
 where  DateDiff(d,CI.StartTime , '" + (BeginDate.ToString("yyyy-MM-dd")) + "')<=0  and DateDiff(d,CI.StartTime , '" + (EndDate.ToString("yyyy-MM-dd")) + @"')>=0  
 group by A.KindID ) A ON A.KindID=P.ParamValueID 
Left Join(
  select A.KindID,Count(*) As NumRI
 from CRM_Record A 
     Left Join CRM_CallInOut CI On  A.LogID=CI.LogID  And Len(CI.CallerNum)>0 
 where  DateDiff(d,CI.StartTime , '" + (BeginDate.ToString("yyyy-MM-dd")) + "')<=0  and DateDiff(d,CI.StartTime , '" + (EndDate.ToString("yyyy-MM-dd")) + @"')>=0  and CI.CallerType=0
 group by A.KindID ) RI ON RI.KindID=P.ParamValueID 
Left Join(
  select A.KindID,Count(*) As NumRO
 from CRM_Record A 
     Left Join CRM_CallInOut CI On  A.LogID=CI.LogID  And Len(CI.CallerNum)>0 
 where  DateDiff(d,CI.StartTime , '" + (BeginDate.ToString("yyyy-MM-dd")) + "')<=0  and DateDiff(d,CI.StartTime , '" + (EndDate.ToString("yyyy-MM-dd")) + @"')>=0   and CI.CallerType=1
 group by A.KindID ) RO ON RO.KindID=P.ParamValueID 
  Where P.ParamTypeID='602060' 
 order by P.OrderID 
";
                // The dates are written into the SQL text as yyyy-MM-dd, so no parameter list is
                // passed.
                COSystemLib.DataSource.Query(sSttrSql, null, dataTable);
            }
            return dataTable;
        }
    }
}
