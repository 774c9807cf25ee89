/*
 * Keeps a history of employee salary-card changes and applies each change to System_Users. Add
 * records the old and new card, then switches the employee's card. Back restores the old card from
 * a record and deletes that record. Query lists the history with card-type names from system
 * parameter 29 and the operator's name.
 */
using System.Collections;
using System.Data;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace HumanResourceLib.HumanInfo
{
    /// <summary>
    /// 员工工资卡变更(HR_BankChange)：记下原卡与新卡并改员工的卡，撤消时改回原卡
    /// </summary>
    public class BankChange
    {
        /// <summary>
        /// 键 UserID、NewBankType、NewBankCode、ChangeDate、Remark
        /// </summary>
        public ReturnCode Add(Hashtable ht)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(ht["UserID"]));
            p.addParameter("@NewBankType", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(ht["NewBankType"]));
            p.addParameter("@NewBankCode", SqlDbType.VarChar, 0, PublicFuction.CNullToStr(ht["NewBankCode"]));
            // An empty ChangeDate is sent as null, and the SQL's IsNull then uses the current
            // time.
            p.addParameter("@ChangeDate", SqlDbType.DateTime, 0, PublicFuction.CNullToStr(ht["ChangeDate"]).Length > 0 ? ht["ChangeDate"] : null);
            p.addParameter("@Remark", SqlDbType.NVarChar, 500, PublicFuction.CNullToStr(ht["Remark"]));
            p.addParameter("@ActionUserID", SqlDbType.BigInt, 0, SystemUsers.UserID);
            // The insert selects the old BankType and BankCode from System_Users before the update
            // runs in the same batch, so the record captures the card being replaced. If UserID
            // doesn't exist, neither statement changes a row.
            return DataSource.Execute(@"Insert Into HR_BankChange(UserID,OldBankType,OldBankCode,NewBankType,NewBankCode,ChangeDate,Remark,ActionUserID,ActionTime)
Select UserID,BankType,BankCode,@NewBankType,@NewBankCode,IsNull(@ChangeDate,GetDate()),@Remark,@ActionUserID,GetDate() From System_Users Where UserID=@UserID
Update System_Users Set BankType=@NewBankType,BankCode=@NewBankCode Where UserID=@UserID", p);
        }

        /// <summary>
        /// 撤消一次变更：员工的卡改回原卡，删除该记录
        /// </summary>
        public ReturnCode Back(long id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            // The update has to run before the delete, because it reads OldBankType and
            // OldBankCode from the very record the delete removes.
            return DataSource.Execute(@"Update System_Users Set BankType=C.OldBankType,BankCode=C.OldBankCode From System_Users Inner Join HR_BankChange C On C.UserID=System_Users.UserID Where C.ID=@ID
Delete From HR_BankChange Where ID=@ID", p);
        }

        /// <summary>
        /// 变更记录(A)及卡类名称、操作人；where 以 " And " 开头，最新的在前
        /// </summary>
        public DataTable Query(string where)
        {
            // Card types are stored as numbers and matched against ParamValue as text, which is
            // why they are converted to varchar(20) for the joins.
            return BusinessBase.GetTable(@"Select A.*,O.ParamValueName As OldBankTypeName,N.ParamValueName As NewBankTypeName,U.UserName As ActionUserName From HR_BankChange A
Left Join System_ParamValue O On O.ParamTypeID=29 And O.ParamValue=Convert(varchar(20),A.OldBankType)
Left Join System_ParamValue N On N.ParamTypeID=29 And N.ParamValue=Convert(varchar(20),A.NewBankType)
Left Join System_Users U On U.UserID=A.ActionUserID Where 1=1 " + where + " Order By A.ID Desc", null);
        }
    }
}
