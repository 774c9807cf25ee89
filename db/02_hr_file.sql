-- 员工档案：System_Users 的人事字段，档案各页的行记录(教育、工作、培训、证书、家庭)，银行账号变更，发薪方式，派遣公司，业务与工作流对应

alter table "System_Users" add column if not exists "RecordCode" varchar(50);
alter table "System_Users" add column if not exists "BusinessDate" timestamp;
alter table "System_Users" add column if not exists "fixSalaryDate" timestamp;
alter table "System_Users" add column if not exists "FlowStatus" varchar(10);
alter table "System_Users" add column if not exists "IsBlackList" smallint;
alter table "System_Users" add column if not exists "WorkDate" timestamp;
alter table "System_Users" add column if not exists "Children" timestamp;
alter table "System_Users" add column if not exists "IsContract" smallint;
alter table "System_Users" add column if not exists "IsSalary" smallint;
alter table "System_Users" add column if not exists "IsReJoin" smallint;
alter table "System_Users" add column if not exists "BankType" bigint;
alter table "System_Users" add column if not exists "BankCode" varchar(50);
alter table "System_Users" add column if not exists "AssuranceInfo" varchar(200);
alter table "System_Users" add column if not exists "privadeCash" varchar(50);
alter table "System_Users" add column if not exists "publicCatsh" varchar(50);
alter table "System_Users" add column if not exists "SalaryAccountSet" bigint;
alter table "System_Users" add column if not exists "SalaryDepartmentId" bigint;
alter table "System_Users" add column if not exists "AreaType" bigint;
alter table "System_Users" add column if not exists "WorkCompany" bigint;
alter table "System_Users" add column if not exists "workType" bigint;
alter table "System_Users" add column if not exists "userType" bigint;
alter table "System_Users" add column if not exists "postType" bigint;
alter table "System_Users" add column if not exists "probationPost" bigint;
alter table "System_Users" add column if not exists "residenceType" bigint;
alter table "System_Users" add column if not exists "TeachDutyClass" bigint;
alter table "System_Users" add column if not exists "EduLevel" bigint;
alter table "System_Users" add column if not exists "educationType" bigint;
alter table "System_Users" add column if not exists "degree" bigint;
alter table "System_Users" add column if not exists "nation" bigint;
alter table "System_Users" add column if not exists "blood" bigint;
alter table "System_Users" add column if not exists "married" bigint;
alter table "System_Users" add column if not exists "polity" bigint;
alter table "System_Users" add column if not exists "isPolity" smallint;
alter table "System_Users" add column if not exists "IsClub" smallint;
alter table "System_Users" add column if not exists "JoinClubDate" timestamp;
alter table "System_Users" add column if not exists "Isveteran" smallint;
alter table "System_Users" add column if not exists "isCrime" bigint;
alter table "System_Users" add column if not exists "FertilityPlanning" bigint;
alter table "System_Users" add column if not exists "traineeSchool" varchar(100);
alter table "System_Users" add column if not exists "joinPartyAddress" varchar(200);
alter table "System_Users" add column if not exists "joinPartyDate" timestamp;
alter table "System_Users" add column if not exists "joinWorkDate" timestamp;
alter table "System_Users" add column if not exists "tempLiveNo" varchar(50);
alter table "System_Users" add column if not exists "height" varchar(20);
alter table "System_Users" add column if not exists "weight" varchar(20);
alter table "System_Users" add column if not exists "health" varchar(50);
alter table "System_Users" add column if not exists "helpLiveNo" varchar(50);
alter table "System_Users" add column if not exists "DisHistory" varchar(500);
alter table "System_Users" add column if not exists "homeAddress" varchar(200);
alter table "System_Users" add column if not exists "homeAddressCode" varchar(20);
alter table "System_Users" add column if not exists "homePlace" varchar(200);
alter table "System_Users" add column if not exists "strongSuit" varchar(200);
alter table "System_Users" add column if not exists "State" varchar(20);
alter table "System_Users" add column if not exists "City" varchar(20);
alter table "System_Users" add column if not exists "County" varchar(20);
alter table "System_Users" add column if not exists "nowPlaceAddress" varchar(200);
alter table "System_Users" add column if not exists "nowPlaceAddressCode" varchar(20);
alter table "System_Users" add column if not exists "speciality" varchar(100);
alter table "System_Users" add column if not exists "school" varchar(100);
alter table "System_Users" add column if not exists "OfficePhone" varchar(50);
alter table "System_Users" add column if not exists "mobileCutty" varchar(20);
alter table "System_Users" add column if not exists "companyPhone" varchar(50);
alter table "System_Users" add column if not exists "CompanyCutty" varchar(20);
alter table "System_Users" add column if not exists "HomePhone" varchar(50);
alter table "System_Users" add column if not exists "OtherPhone" varchar(50);
alter table "System_Users" add column if not exists "urgencyContractPer" varchar(50);
alter table "System_Users" add column if not exists "urgencyContractPhone" varchar(50);
alter table "System_Users" add column if not exists "SocialBase" numeric(18,2);
alter table "System_Users" add column if not exists "Archives" varchar(200);
alter table "System_Users" add column if not exists "policePhone" varchar(50);
alter table "System_Users" add column if not exists "FixedPers" varchar(50);
alter table "System_Users" add column if not exists "EmployeePicPath" varchar(200);
alter table "System_Users" add column if not exists "IDCardPic" varchar(200);
alter table "System_Users" add column if not exists "IDCardFileID" bigint;
alter table "System_Users" add column if not exists "BackupDate" timestamp;
alter table "System_Users" add column if not exists "insuranceCompany" varchar(100);


-- 档案各页的行记录：保存时整体删除后按页面字段名重写
create table if not exists "hr_education" (
    "ID" bigint generated by default as identity primary key
);
alter table "hr_education" add column if not exists "UserId" bigint not null;
alter table "hr_education" add column if not exists "graduateDate" varchar(50);
alter table "hr_education" add column if not exists "graduateSchool" varchar(200);
alter table "hr_education" add column if not exists "graduateMajor" varchar(200);
alter table "hr_education" add column if not exists "changeLevel" varchar(50);
alter table "hr_education" add column if not exists "degree" varchar(50);
alter table "hr_education" add column if not exists "FileID" bigint;
alter table "hr_education" add column if not exists "FileName" varchar(200);
alter table "hr_education" add column if not exists "foreignLang" varchar(500);
alter table "hr_education" add column if not exists "RegisterPerson" bigint;
alter table "hr_education" add column if not exists "RegisterDateTime" timestamp;
create table if not exists "hr_workexperience" (
    "ID" bigint generated by default as identity primary key
);
alter table "hr_workexperience" add column if not exists "UserId" bigint not null;
alter table "hr_workexperience" add column if not exists "workDate" varchar(50);
alter table "hr_workexperience" add column if not exists "dept" varchar(200);
alter table "hr_workexperience" add column if not exists "job" varchar(100);
alter table "hr_workexperience" add column if not exists "remark" varchar(500);
alter table "hr_workexperience" add column if not exists "fireReason" varchar(500);
alter table "hr_workexperience" add column if not exists "RegisterPerson" bigint;
alter table "hr_workexperience" add column if not exists "RegisterDateTime" timestamp;
create table if not exists "hr_trainexperience" (
    "ID" bigint generated by default as identity primary key
);
alter table "hr_trainexperience" add column if not exists "UserId" bigint not null;
alter table "hr_trainexperience" add column if not exists "trainDate" varchar(50);
alter table "hr_trainexperience" add column if not exists "trainName" varchar(200);
alter table "hr_trainexperience" add column if not exists "trainDep" varchar(200);
alter table "hr_trainexperience" add column if not exists "certificate" varchar(200);
alter table "hr_trainexperience" add column if not exists "remark" varchar(500);
alter table "hr_trainexperience" add column if not exists "reimburseAmount" numeric(18,2);
alter table "hr_trainexperience" add column if not exists "reimbursePeople" varchar(50);
alter table "hr_trainexperience" add column if not exists "reimburseDate" timestamp;
alter table "hr_trainexperience" add column if not exists "reimburseRemark" varchar(500);
alter table "hr_trainexperience" add column if not exists "RegisterPerson" bigint;
alter table "hr_trainexperience" add column if not exists "RegisterDateTime" timestamp;
create table if not exists "HR_Certificate" (
    "ID" bigint generated by default as identity primary key
);
alter table "HR_Certificate" add column if not exists "UserID" bigint not null;
alter table "HR_Certificate" add column if not exists "CertificateType" varchar(50);
alter table "HR_Certificate" add column if not exists "CertificateName" varchar(50);
alter table "HR_Certificate" add column if not exists "CertificateLevel" varchar(50);
alter table "HR_Certificate" add column if not exists "CertificateNo" varchar(100);
alter table "HR_Certificate" add column if not exists "TransferDate" timestamp;
alter table "HR_Certificate" add column if not exists "ValidDateStart" timestamp;
alter table "HR_Certificate" add column if not exists "ValidDate" timestamp;
alter table "HR_Certificate" add column if not exists "FileID" bigint;
alter table "HR_Certificate" add column if not exists "FileIDByContract" bigint;
alter table "HR_Certificate" add column if not exists "ByDep" varchar(200);
alter table "HR_Certificate" add column if not exists "Remark" varchar(500);
alter table "HR_Certificate" add column if not exists "reimburseAmount" numeric(18,2);
alter table "HR_Certificate" add column if not exists "TrainingRule" varchar(500);
alter table "HR_Certificate" add column if not exists "deductionAmount" numeric(18,2);
alter table "HR_Certificate" add column if not exists "serviceTimeStart" timestamp;
alter table "HR_Certificate" add column if not exists "serviceTimeEnd" timestamp;
alter table "HR_Certificate" add column if not exists "isBorrowed" smallint;
alter table "HR_Certificate" add column if not exists "RegisterPerson" bigint;
alter table "HR_Certificate" add column if not exists "RegisterDateTime" timestamp;
create table if not exists "HR_CertificateBorrow" (
    "BorrowID" bigint generated by default as identity primary key
);
alter table "HR_CertificateBorrow" add column if not exists "OwnUserID" bigint;
alter table "HR_CertificateBorrow" add column if not exists "CertificateNo" varchar(100);
create table if not exists "hr_familyInfo" (
    "ID" bigint generated by default as identity primary key
);
alter table "hr_familyInfo" add column if not exists "UserId" bigint not null;
alter table "hr_familyInfo" add column if not exists "memberName" varchar(50);
alter table "hr_familyInfo" add column if not exists "relation" varchar(50);
alter table "hr_familyInfo" add column if not exists "age" varchar(20);
alter table "hr_familyInfo" add column if not exists "workDep" varchar(200);
alter table "hr_familyInfo" add column if not exists "phone" varchar(50);
alter table "hr_familyInfo" add column if not exists "mobile" varchar(50);
alter table "hr_familyInfo" add column if not exists "RegisterPerson" bigint;
alter table "hr_familyInfo" add column if not exists "RegisterDateTime" timestamp;

-- 工资卡变更
create table if not exists "HR_BankChange" (
    "ID" bigint generated by default as identity primary key
);
alter table "HR_BankChange" add column if not exists "UserID" bigint not null;
alter table "HR_BankChange" add column if not exists "OldBankType" bigint;
alter table "HR_BankChange" add column if not exists "OldBankCode" varchar(50);
alter table "HR_BankChange" add column if not exists "NewBankType" bigint;
alter table "HR_BankChange" add column if not exists "NewBankCode" varchar(50);
alter table "HR_BankChange" add column if not exists "ChangeDate" timestamp;
alter table "HR_BankChange" add column if not exists "Remark" varchar(500);
alter table "HR_BankChange" add column if not exists "ActionUserID" bigint;
alter table "HR_BankChange" add column if not exists "ActionTime" timestamp;

-- 发薪方式、派遣公司、黑名单
create table if not exists "hr_salaryAccountSet" (
    "ID" bigint generated by default as identity primary key
);
alter table "hr_salaryAccountSet" add column if not exists "accountName" varchar(100);
alter table "hr_salaryAccountSet" add column if not exists "AccountFlag" smallint;
create table if not exists "HR_WorkCompany" (
    "ID" bigint generated by default as identity primary key
);
alter table "HR_WorkCompany" add column if not exists "WorkCompanyName" varchar(200);
create table if not exists "HR_BlackList" (
    "ID" bigint generated by default as identity primary key
);
alter table "HR_BlackList" add column if not exists "userName" varchar(50);
alter table "HR_BlackList" add column if not exists "postTitle" varchar(50);
alter table "HR_BlackList" add column if not exists "remark" varchar(500);

-- 合同与按合同的转正规则
create table if not exists "HR_Contract" (
    "ID" bigint generated by default as identity primary key
);
alter table "HR_Contract" add column if not exists "UserID" bigint;
alter table "HR_Contract" add column if not exists "ContractType" bigint;
alter table "HR_Contract" add column if not exists "SignStatus" smallint;
alter table "HR_Contract" add column if not exists "BeginDate" timestamp;
alter table "HR_Contract" add column if not exists "EndDate" timestamp;
alter table "HR_Contract" add column if not exists "Status" smallint;
create table if not exists "HR_ContractPositiveStaffSet" (
    "ID" bigint generated by default as identity primary key
);
alter table "HR_ContractPositiveStaffSet" add column if not exists "workTypeID" bigint;
alter table "HR_ContractPositiveStaffSet" add column if not exists "ContractTypeID" bigint;
alter table "HR_ContractPositiveStaffSet" add column if not exists "ContractLimit" smallint;
alter table "HR_ContractPositiveStaffSet" add column if not exists "TypeID" smallint;
alter table "HR_ContractPositiveStaffSet" add column if not exists "PositiveValue" int;
alter table "HR_ContractPositiveStaffSet" add column if not exists "IsIF" smallint;
alter table "HR_ContractPositiveStaffSet" add column if not exists "IFDay" int;

-- 员工福利金额与其改动记录
create table if not exists "HR_SalaryUserWell" (
    "ID" bigint generated by default as identity primary key
);
alter table "HR_SalaryUserWell" add column if not exists "UserID" bigint not null;
alter table "HR_SalaryUserWell" add column if not exists "WellID" bigint not null;
alter table "HR_SalaryUserWell" add column if not exists "Money" numeric(18,2);
create table if not exists "HR_SalaryUserWellLog" (
    "ID" bigint generated by default as identity primary key
);
alter table "HR_SalaryUserWellLog" add column if not exists "UserID" bigint;
alter table "HR_SalaryUserWellLog" add column if not exists "WellID" bigint;
alter table "HR_SalaryUserWellLog" add column if not exists "OldMoney" numeric(18,2);
alter table "HR_SalaryUserWellLog" add column if not exists "NewMoney" numeric(18,2);
alter table "HR_SalaryUserWellLog" add column if not exists "CreateUserID" bigint;
alter table "HR_SalaryUserWellLog" add column if not exists "CreateDate" timestamp default now();

-- 月度结薪的关账月份
create table if not exists "HR_MonthClosing" (
    "ID" bigint generated by default as identity primary key
);
alter table "HR_MonthClosing" add column if not exists "CloseMonth" varchar(7);
alter table "HR_MonthClosing" add column if not exists "CloseUserID" bigint;
alter table "HR_MonthClosing" add column if not exists "CloseTime" timestamp;

-- 业务直接生效(0)或走工作流(1)，及业务可选的流程
create table if not exists "BPM_Business2BPM" (
    "BusinessCode" int primary key
);
alter table "BPM_Business2BPM" add column if not exists "BusinessName" varchar(100);
alter table "BPM_Business2BPM" add column if not exists "StyleName" varchar(100);
alter table "BPM_Business2BPM" add column if not exists "Status" smallint not null default 0;
create table if not exists "BPM_Business2BPMProcess" (
    "ID" bigint generated by default as identity primary key
);
alter table "BPM_Business2BPMProcess" add column if not exists "BusinessCode" int not null;
alter table "BPM_Business2BPMProcess" add column if not exists "ProcessName" varchar(200);

-- 报表定义、列表可选列(按菜单)
create table if not exists "System_ReportDefinition" (
    "ID" bigint generated by default as identity primary key
);
alter table "System_ReportDefinition" add column if not exists "MenuID" varchar(20);
alter table "System_ReportDefinition" add column if not exists "ReportName" varchar(100);
create table if not exists "System_GridColumn" (
    "ID" bigint generated by default as identity primary key
);
alter table "System_GridColumn" add column if not exists "MenuID" bigint;
alter table "System_GridColumn" add column if not exists "ColumnName" varchar(50);
alter table "System_GridColumn" add column if not exists "ColumnTitle" varchar(100);
alter table "System_GridColumn" add column if not exists "OrderID" int;

-- 省市县
create table if not exists "System_Area" (
    "AreaCode" varchar(20) primary key
);
alter table "System_Area" add column if not exists "AreaName" varchar(100);
alter table "System_Area" add column if not exists "ParentAreaCode" varchar(20);
alter table "System_Area" add column if not exists "OrderID" int;
