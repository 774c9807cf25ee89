/*
 * Reads and writes HR_Contract rows. Queries start from ContractSql, which joins the employee,
 * their department and the display names, and the caller adds an " And ..." condition. Add and
 * Save build their column lists from a Hashtable through FieldSql. Balk closes every valid
 * contract of a user in one statement.
 */
using System;
using System.Collections;
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 劳动合同(HR_Contract)：签订、续签、修改、终止与查询
    /// </summary>
    public partial class Contract
    {
        /// <summary>
        /// 合同及员工、部门、合同类型、签订类型、状态的名称(A 为合同，B 为员工，D 为部门)
        /// </summary>
        private const string ContractSql = @"Select A.*, B.UserName, B.CertificateName, B.DepartmentID, B.IsDifficulty, D.DepartmentName,
 T.ParamValueName As ContractTypeName, S.ParamValueName As SignStatusName, C.ParamValueName As StatusName, P.ParamValueName As PostName
From HR_Contract A Inner Join System_Users B On A.UserID=B.UserID
 Left Join System_Department D On D.DepartmentID=B.DepartmentID
 Left Join System_ParamValue T On T.ParamTypeID=10405011 And T.ParamValue=Convert(varchar(20),A.ContractType)
 Left Join System_ParamValue S On S.ParamTypeID=10400509 And S.ParamValue=Convert(varchar(20),A.SignStatus)
 Left Join System_ParamValue C On C.ParamTypeID=10400505 And C.ParamValue=Convert(varchar(20),A.Status)
 Left Join System_ParamValue P On P.ParamTypeID=30 And P.ParamValue=Convert(varchar(20),B.Post)
Where 1=1 ";

        /// <summary>
        /// 合同列表(先签的在前)，condition 以 " And ..." 开头
        /// </summary>
        public DataTable Query(string condition)
        {
            // Rows come back in ascending ID order.
            return GetTable(ContractSql + condition + " Order By A.ID", null);
        }

        /// <summary>
        /// 员工的合同(除 id 外)，最后签订的在前
        /// </summary>
        public DataTable findLastContract(string userId, string id)
        {
            // When id is given, that contract is left out, so the other contracts of the same user
            // can be checked. Rows come back with the highest ID first.
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(userId));
            if (!string.IsNullOrEmpty(id))
                p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            return GetTable(ContractSql + " And A.UserID=@UserID" + (string.IsNullOrEmpty(id) ? "" : " And A.ID<>@ID") + " Order By A.ID Desc", p);
        }

        /// <summary>
        /// 合同查询、提醒与报表：condition 为附加条件，提醒条件用当前用户的合同到期提醒设置(@TimeType、@BeForeDays)
        /// </summary>
        public DataTable findContract(string condition)
        {
            // Reads the current user's reminder setting for kind 2. With no row, @TimeType is "0"
            // and @BeForeDays is 0. These parameters take effect only if the condition refers to
            // them.
            DataTable wake = GetTable("Select TimeType, BeforeDays From System_UserWakeSetup(@UserID, 2)", UserParam());
            ParameterList p = new ParameterList();
            p.addParameter("@TimeType", SqlDbType.VarChar, 10, wake.Rows.Count > 0 ? wake.Rows[0]["TimeType"].ToString() : "0");
            p.addParameter("@BeForeDays", SqlDbType.Int, 0, wake.Rows.Count > 0 ? wake.Rows[0]["BeforeDays"] : 0);
            // Rows are grouped by the department's AncestorID, then by user and contract ID.
            return GetTable(ContractSql + condition + " Order By D.AncestorID, B.UserID, A.ID", p);
        }

        /// <summary>
        /// 新增合同，id 为新合同的编号
        /// </summary>
        public ReturnCode Add(Hashtable ht, ref long id)
        {
            ParameterList p = new ParameterList();
            // FieldSql with true yields the column and value part of the insert. The same batch
            // selects SCOPE_IDENTITY, so the new key comes back as the first column of the single
            // row.
            DataTable dt = GetTable("Insert Into HR_Contract" + FieldSql(ht, p, true) + " Select SCOPE_IDENTITY() As ID", p);
            // No row or a NULL identity gives id 0, which the next line reports as failure with
            // -100.
            id = dt.Rows.Count > 0 ? PublicFuction.CNullToInt64(dt.Rows[0][0]) : 0;
            return new ReturnCode(id > 0 ? 100 : -100, id > 0 ? "保存成功!" : "保存失败!");
        }

        /// <summary>
        /// 修改合同 id
        /// </summary>
        public ReturnCode Save(Hashtable ht, string id)
        {
            ParameterList p = new ParameterList();
            string set = FieldSql(ht, p, false);
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            // The Set list comes from the table entries, and @ID is added after FieldSql has
            // filled p.
            ReturnCode rc = DataSource.Execute("Update HR_Contract Set " + set + " Where ID=@ID", p);
            // A Code of 0 or more becomes 100, and the Summary text from the statement is passed
            // on.
            return new ReturnCode(rc.Code >= 0 ? 100 : rc.Code, rc.Summary);
        }

        /// <summary>
        /// 员工离职：其有效合同于离职日期终止
        /// </summary>
        public ReturnCode Balk(string balkDate, string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@BalkDate", SqlDbType.DateTime, 0, balkDate);
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(userId));
            // Only contracts with Status 1 are changed; they get Status 3, the given date and a
            // fixed cause. The raw ReturnCode is returned without mapping to 100.
            return DataSource.Execute("Update HR_Contract Set Status=3, BalkDate=@BalkDate, BalkCause='离职' Where UserID=@UserID And Status=1", p);
        }

        /// <summary>
        /// 删除合同，成功返回 100
        /// </summary>
        public int delete(long id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            ReturnCode rc = DataSource.Execute("Delete From HR_Contract Where ID=@ID", p);
            // A Code of 0 or more gives 100, even if no row had this ID.
            return rc.Code >= 0 ? 100 : rc.Code;
        }
    }
}
