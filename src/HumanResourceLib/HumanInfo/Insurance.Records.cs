/*
 * Stores and lists social insurance records in HR_Insurance. add and update share Params, which
 * sends empty type, info, dates and money as NULL. Query marks each user's newest record per
 * insurance type through IsEnd. A withdrawal row is tied to its enrolment row through LinkID, and
 * delete clears that link before removing a row.
 */
using System;
using System.Collections;
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 社会保险(HR_Insurance)：参保与退保记录
    /// </summary>
    public partial class Insurance
    {
        /// <summary>
        /// 保险记录(先发生的在前)及名称；IsEnd 为 1 的是该员工该险种的最后一条，condition 以 " And ..." 开头
        /// </summary>
        public DataTable Query(string condition)
        {
            // IsEnd uses a correlated subquery. Example: a user with IDs 5 and 9 for the same type
            // gets IsEnd 0 on 5 and 1 on 9, even when the condition filters out row 9.
            return GetTable(@"Select A.*, B.UserName, T.ParamValueName As TypeName, I.ParamValueName As InfoName,
 Case When A.ID=(Select Max(X.ID) From HR_Insurance X Where X.UserID=A.UserID And X.InsuranceType=A.InsuranceType) Then 1 Else 0 End As IsEnd
From HR_Insurance A Inner Join System_Users B On A.UserID=B.UserID
 Left Join System_ParamValue T On T.ParamTypeID=10400503 And T.ParamValue=Convert(varchar(20),A.InsuranceType)
 Left Join System_ParamValue I On I.ParamTypeID=10405008 And I.ParamValue=Convert(varchar(20),A.InsuranceInfo)
Where 1=1 " + condition + " Order By A.ID", null);
        }

        /// <summary>
        /// 新增保险记录，成功返回 100
        /// </summary>
        public int add(string insuranceType, string userId, string insuranceInfo, string endDate, string chargeDate, string money, string registerPerson, string remark)
        {
            // userId and registerPerson are bound after the shared parameters and are passed as
            // given. RegisterDateTime is set by the database clock.
            ParameterList p = Params(insuranceType, insuranceInfo, endDate, chargeDate, money, remark);
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            p.addParameter("@RegisterPerson", SqlDbType.BigInt, 0, registerPerson);
            ReturnCode rc = DataSource.Execute(@"Insert Into HR_Insurance(UserID,InsuranceType,InsuranceInfo,EndDate,ChargeDate,Money,Remark,RegisterPerson,RegisterDateTime)
Values(@UserID,@InsuranceType,@InsuranceInfo,@EndDate,@ChargeDate,@Money,@Remark,@RegisterPerson,GetDate())", p);
            // Only a Code above zero maps to 100.
            return rc.Code > 0 ? 100 : rc.Code;
        }

        /// <summary>
        /// 修改保险记录 id，成功返回 100
        /// </summary>
        public int update(string insuranceType, string insuranceInfo, string endDate, string chargeDate, string money, string remark, string id)
        {
            ParameterList p = Params(insuranceType, insuranceInfo, endDate, chargeDate, money, remark);
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            // All six fields are always overwritten, with no IsNull guard, so an empty argument
            // clears that column instead of keeping it.
            ReturnCode rc = DataSource.Execute(@"Update HR_Insurance Set InsuranceType=@InsuranceType,InsuranceInfo=@InsuranceInfo,EndDate=@EndDate,
ChargeDate=@ChargeDate,Money=@Money,Remark=@Remark Where ID=@ID", p);
            // A Code of 0 still maps to 100.
            return rc.Code >= 0 ? 100 : rc.Code;
        }

        private static ParameterList Params(string insuranceType, string insuranceInfo, string endDate, string chargeDate, string money, string remark)
        {
            ParameterList p = new ParameterList();
            // Empty strings become null for the numeric and date fields so they are stored as
            // NULL. Remark is passed as given, up to 500 characters.
            p.addParameter("@InsuranceType", SqlDbType.Int, 0, string.IsNullOrEmpty(insuranceType) ? null : insuranceType);
            p.addParameter("@InsuranceInfo", SqlDbType.Int, 0, string.IsNullOrEmpty(insuranceInfo) ? null : insuranceInfo);
            p.addParameter("@EndDate", SqlDbType.DateTime, 0, string.IsNullOrEmpty(endDate) ? null : endDate);
            p.addParameter("@ChargeDate", SqlDbType.DateTime, 0, string.IsNullOrEmpty(chargeDate) ? null : chargeDate);
            p.addParameter("@Money", SqlDbType.Decimal, 0, string.IsNullOrEmpty(money) ? null : money);
            p.addParameter("@Remark", SqlDbType.NVarChar, 500, remark);
            return p;
        }

        /// <summary>
        /// 按哈希表(字段=值)修改保险记录 id
        /// </summary>
        public ReturnCode Edit(Hashtable ht, long id)
        {
            ParameterList p = new ParameterList();
            // FieldSql turns the table entries into the Set list and adds their parameters. The
            // raw ReturnCode is returned, not mapped to 100.
            string set = FieldSql(ht, p, false);
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            return DataSource.Execute("Update HR_Insurance Set " + set + " Where ID=@ID", p);
        }

        /// <summary>
        /// 员工最近一次保险发生日期(没有时为最小日期)
        /// </summary>
        public DateTime UserMaxDate(long userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            // An aggregate query always returns one row. It holds NULL when the user has no
            // EndDate, and that value is then converted by CNullToDate.
            DataTable dt = GetTable("Select Max(EndDate) From HR_Insurance Where UserID=@UserID", p);
            return dt.Rows.Count > 0 ? PublicFuction.CNullToDate(dt.Rows[0][0]) : DateTime.MinValue;
        }

        /// <summary>
        /// 删除保险记录(退保记录删除时，其参保记录恢复为参保中)，成功返回 100
        /// </summary>
        public int delete(long id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            // Both statements run in one batch. Rows whose LinkID points at this ID lose their
            // OutDate, OutInfo and link first; then the row itself is deleted. Example: deleting
            // withdrawal 57 clears those fields on enrolment 40 with LinkID 57.
            ReturnCode rc = DataSource.Execute("Update HR_Insurance Set OutDate=Null,OutInfo=Null,LinkID=Null Where LinkID=@ID\nDelete From HR_Insurance Where ID=@ID", p);
            // A Code of 0 or more gives 100.
            return rc.Code >= 0 ? 100 : rc.Code;
        }
    }
}
