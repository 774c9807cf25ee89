/*
 * Builds one staff query over System_Users. Each row carries the department, the latest valid
 * contract, the latest leaving record, the work company and display names for the coded fields,
 * filtered by the caller's condition.
 */
using System.Data;
using COSystemLib.Base;

namespace ReportManagerLib
{
    /// <summary>
    /// 人事查询：员工(A，layer 为部门的层级)及其最后一份有效合同(hc)、最后一次离职(cd)，各编码取系统参数的名称；条件可以 And 开头
    /// </summary>
    public class HrReport
    {
        public DataTable query(string cond, string userId)
        {
            // A condition that does not already start with "and" (in any case, after leading
            // spaces) gets " And " in front. So both "Sex=1" and "and Sex=1" work.
            if (!cond.TrimStart().StartsWith("and", System.StringComparison.OrdinalIgnoreCase))
                cond = " And " + cond;
            // layer is the number of | marks in AncestorID minus one; for example "|1|5|" has
            // three marks and gives 2. The contract is the highest-ID row whose Status is not 3,
            // and a NULL status counts as 1, so it is kept. The leaving record is the highest-ID
            // HR_ChangeDetail row of type 4. Each System_ParamValue join matches the code as text
            // under a fixed ParamTypeID. Left joins keep staff with no match, whose names are then
            // NULL. Rows are ordered by department path and order, then staff order and ID.
            return BusinessBase.GetTable(@"Select A.UserID,A.UserName,A.DepartmentID,A.Sex,A.Birthday,A.IsDifficulty,A.FlowStatus,A.WorkDate,A.BeginWorkDate,A.BusinessDate,A.Children,
A.MobilePhone,A.OfficePhone,A.HomePhone,A.CertificateName,A.PostTitle,A.joinWorkDate,A.homePlace,A.homeAddress,A.nowPlaceAddress,A.school,A.speciality,
A.BankCode,A.publicCatsh,A.privadeCash,A.AssuranceInfo,D.DepartmentName,D.AncestorName,D.AncestorName As DepartmentLongName,Len(D.AncestorID)-Len(Replace(D.AncestorID,'|',''))-1 As layer,
SX.ParamValueName As SexName,PO.ParamValueName As PostName,BU.ParamValueName As BusinessName,SL.ParamValueName As SalaryLevelName,
ST.ParamValueName As isDifficultyName,RT.ParamValueName As residenceTypeName,EL.ParamValueName As eduLevelName,PL.ParamValueName As polityName,
WT.ParamValueName As WorkTypeName,MA.ParamValueName As MarriedName,FP.ParamValueName As FertilityPlanningName,TI.ParamValueName As Titles,
WC.WorkCompanyName,Convert(varchar(10),A.Birthday,120) As birth,Convert(varchar(10),A.WorkDate,120) As workDateTime,
hc.BeginDate As ContractBeginDate,hc.EndDate As ContractEndDate,cd.ForceDate As FireDate,cd.SalaryEndDate
From System_Users A
Left Join System_Department D On D.DepartmentID=A.DepartmentID
Left Join HR_Contract hc On hc.ID=(Select Max(C.ID) From HR_Contract C Where C.UserID=A.UserID And IsNull(C.Status,1)<>3)
Left Join HR_ChangeDetail cd On cd.ID=(Select Max(C.ID) From HR_ChangeDetail C Where C.UserID=A.UserID And C.TypeID=4)
Left Join HR_WorkCompany WC On WC.ID=A.WorkCompany
Left Join System_ParamValue SX On SX.ParamTypeID=6 And SX.ParamValue=Convert(varchar(20),A.Sex)
Left Join System_ParamValue PO On PO.ParamTypeID=30 And PO.ParamValue=Convert(varchar(20),A.Post)
Left Join System_ParamValue BU On BU.ParamTypeID=10400501 And BU.ParamValue=Convert(varchar(20),A.Business)
Left Join System_ParamValue SL On SL.ParamTypeID=27 And SL.ParamValue=Convert(varchar(20),A.SalaryLevel)
Left Join System_ParamValue ST On ST.ParamTypeID=31 And ST.ParamValue=Convert(varchar(20),A.IsDifficulty)
Left Join System_ParamValue RT On RT.ParamTypeID=10400504 And RT.ParamValue=Convert(varchar(20),A.residenceType)
Left Join System_ParamValue EL On EL.ParamTypeID=5 And EL.ParamValue=Convert(varchar(20),A.EduLevel)
Left Join System_ParamValue PL On PL.ParamTypeID=16 And PL.ParamValue=Convert(varchar(20),A.polity)
Left Join System_ParamValue WT On WT.ParamTypeID=28 And WT.ParamValue=Convert(varchar(20),A.workType)
Left Join System_ParamValue MA On MA.ParamTypeID=7 And MA.ParamValue=Convert(varchar(20),A.married)
Left Join System_ParamValue FP On FP.ParamTypeID=10405016 And FP.ParamValue=Convert(varchar(20),A.FertilityPlanning)
Left Join System_ParamValue TI On TI.ParamTypeID=17 And TI.ParamValue=Convert(varchar(20),A.teachDutyClass)
Where 1=1 " + cond + " Order By D.AncestorID,D.OrderID,A.OrderID,A.UserID", null);
        }
    }
}
