/*
 * Positional overload of upInfo. It pairs 21 of its arguments with their System_Users columns and
 * passes only the non-null ones as a field map to upInfo(Hashtable, string), which writes them in
 * one update and returns 100 on success.
 */
using System.Collections;

namespace COSystemLib.Ado
{
    public partial class SystemUsers
    {
        /// <summary>
        /// 员工入职第二步：按位置修改员工的任职资料(为 null 的不改)，成功返回 100
        /// </summary>
        public long upInfo(string a1, string a2, string mobilePhone, string a4, string a5, string a6, string a7,
            string a8, string a9, string a10, string married, string a12,
            string homePlace, string polity,
            string a15, string a16, string eduLevel, string isDifficulty,
            string beginWorkDate, string workDate, string departmentId,
            string post, string postTitle, string teachDutyClass,
            string workNo,
            string a26, string salaryLevel,
            string a28, string workType,
            string a30, string a31, string a32, string business, string salaryLevelDate,
            string a35, string a36, string a37,
            string a38, string a39, string residenceType,
            string a41, string a42, string a43, string speciality, string a45, string a46, string a47, string userType, string a49,
            string a50, string a51, string a52, string a53, string school, string a55,
            string a56, string a57, string a58, long userId)
        {
            Hashtable values = new Hashtable();
            // names and given must have the same length and order, because index i links a column
            // to its argument. workNo is written to CertificateName and salaryLevelDate to
            // fixSalaryDate.
            string[] names = { "MobilePhone", "Married", "HomePlace", "Polity", "EduLevel", "IsDifficulty", "BeginWorkDate", "WorkDate",
                "DepartmentID", "Post", "PostTitle", "TeachDutyClass", "CertificateName", "SalaryLevel", "WorkType", "Business",
                "fixSalaryDate", "ResidenceType", "Speciality", "userType", "School" };
            string[] given = { mobilePhone, married, homePlace, polity, eduLevel, isDifficulty, beginWorkDate, workDate,
                departmentId, post, postTitle, teachDutyClass, workNo, salaryLevel, workType, business,
                salaryLevelDate, residenceType, speciality, userType, school };
            for (int i = 0; i < names.Length; i++)
                if (given[i] != null)
                    values.Add(names[i], given[i]);
            return upInfo(values, userId.ToString());
        }
    }
}
