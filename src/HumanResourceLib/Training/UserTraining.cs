/*
 * Keeps an employee's training records in HR_UserTraining. add and update share Params, which
 * binds the twelve editable columns from strings with fixed types and sizes. add then adds @UserID
 * and update adds @ID, so an update never moves a record to another employee. Both return the Code
 * of Exec's ReturnCode, while delete discards the result.
 */
using System.Data;
using COSystemLib.Base;

namespace HumanResourceLib.Training
{
    /// <summary>
    /// 员工的培训记录(HR_UserTraining)
    /// </summary>
    public class UserTraining : BusinessBase
    {
        public UserTraining()
            : base("HR_UserTraining", "ID", "ID")
        {
        }

        /// <summary>
        /// Lists one employee's records by training date, with ties in insertion order. PostName
        /// comes from system parameter type 30 and stays null when PostID matches no value.
        /// </summary>
        public DataTable findByUserID(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            return GetTable(@"Select A.*,P.ParamValueName As PostName From HR_UserTraining A
Left Join System_ParamValue P On P.ParamTypeID=30 And P.ParamValue=Convert(varchar(20),A.PostID)
Where A.UserID=@UserID Order By A.TrainingDate,A.ID", p);
        }

        /// <summary>
        /// Returns the Code of the insert's ReturnCode, not the new record's ID.
        /// </summary>
        public long add(string userId, string departmentId, string departmentName, string post, string trainingDate, string trainingCompany,
            string trainingType, string trainingContent, string trainingResult, string isCertificate, string updateDate, string updateUserId, string remark)
        {
            ParameterList p = Params(departmentId, departmentName, post, trainingDate, trainingCompany, trainingType, trainingContent, trainingResult, isCertificate, updateDate, updateUserId, remark);
            // The parameters are named, so the order of adding does not matter and @UserID can
            // follow the shared set.
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            return Exec(@"Insert Into HR_UserTraining(UserID,DepartmentId,DepartmentName,PostID,TrainingDate,TrainingCompany,TrainingType,TrainingContent,TrainingResult,IsCertificate,UpdateDate,UpdateUserID,Remark)
Values(@UserID,@DepartmentId,@DepartmentName,@PostID,@TrainingDate,@TrainingCompany,@TrainingType,@TrainingContent,@TrainingResult,@IsCertificate,@UpdateDate,@UpdateUserID,@Remark)", p).Code;
        }

        /// <summary>
        /// id is the last argument and selects the row. Every editable column is overwritten, so a
        /// caller must pass all current values, not only the changed ones.
        /// </summary>
        public long update(string departmentId, string departmentName, string post, string trainingDate, string trainingCompany, string trainingType,
            string trainingContent, string trainingResult, string isCertificate, string updateDate, string updateUserId, string remark, string id)
        {
            ParameterList p = Params(departmentId, departmentName, post, trainingDate, trainingCompany, trainingType, trainingContent, trainingResult, isCertificate, updateDate, updateUserId, remark);
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            return Exec(@"Update HR_UserTraining Set DepartmentId=@DepartmentId,DepartmentName=@DepartmentName,PostID=@PostID,TrainingDate=@TrainingDate,
TrainingCompany=@TrainingCompany,TrainingType=@TrainingType,TrainingContent=@TrainingContent,TrainingResult=@TrainingResult,IsCertificate=@IsCertificate,
UpdateDate=@UpdateDate,UpdateUserID=@UpdateUserID,Remark=@Remark Where ID=@ID", p).Code;
        }

        /// <summary>
        /// No result is returned; an ID that matches no row simply deletes nothing.
        /// </summary>
        public void delete(string id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            Exec("Delete From HR_UserTraining Where ID=@ID", p);
        }

        /// <summary>
        /// The VarChar sizes (200, 100, 1000, 500) set the text parameter lengths. Dates and IDs
        /// are typed DateTime and BigInt even though they arrive as strings.
        /// </summary>
        private static ParameterList Params(string departmentId, string departmentName, string post, string trainingDate, string trainingCompany,
            string trainingType, string trainingContent, string trainingResult, string isCertificate, string updateDate, string updateUserId, string remark)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@DepartmentId", SqlDbType.BigInt, 0, departmentId);
            p.addParameter("@DepartmentName", SqlDbType.VarChar, 200, departmentName);
            p.addParameter("@PostID", SqlDbType.BigInt, 0, post);
            p.addParameter("@TrainingDate", SqlDbType.DateTime, 0, trainingDate);
            p.addParameter("@TrainingCompany", SqlDbType.VarChar, 200, trainingCompany);
            p.addParameter("@TrainingType", SqlDbType.VarChar, 100, trainingType);
            p.addParameter("@TrainingContent", SqlDbType.VarChar, 1000, trainingContent);
            p.addParameter("@TrainingResult", SqlDbType.VarChar, 1000, trainingResult);
            p.addParameter("@IsCertificate", SqlDbType.VarChar, 100, isCertificate);
            p.addParameter("@UpdateDate", SqlDbType.DateTime, 0, updateDate);
            p.addParameter("@UpdateUserID", SqlDbType.BigInt, 0, updateUserId);
            p.addParameter("@Remark", SqlDbType.VarChar, 500, remark);
            return p;
        }
    }
}
