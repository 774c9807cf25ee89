-- 员工档案：System_Users 的人事字段，档案各页的行记录(教育、工作、培训、证书、家庭)，银行账号变更，发薪方式，派遣公司，业务与工作流对应

alter table "System_Users" add column if not exists "publicCatsh" varchar(50);
alter table "System_Users" add column if not exists "SalaryAccountSet" bigint;
alter table "System_Users" add column if not exists "SalaryDepartmentId" bigint;
alter table "System_Users" add column if not exists "AreaType" bigint;
alter table "System_Users" add column if not exists "WorkCompany" bigint;
alter table "System_Users" add column if not exists "postType" bigint;
alter table "System_Users" add column if not exists "probationPost" bigint;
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
alter table "System_Users" add column if not exists "IDCardPic" varchar(200);
alter table "System_Users" add column if not exists "IDCardFileID" bigint;
alter table "System_Users" add column if not exists "BackupDate" timestamp;
alter table "System_Users" add column if not exists "insuranceCompany" varchar(100);

-- 档案各页的行记录：保存时整体删除后按页面字段名重写
alter table "hr_trainexperience" add column if not exists "reimburseAmount" numeric(18,2);
alter table "hr_trainexperience" add column if not exists "reimbursePeople" varchar(50);
alter table "hr_trainexperience" add column if not exists "reimburseDate" timestamp;
alter table "hr_trainexperience" add column if not exists "reimburseRemark" varchar(500);
alter table "HR_Certificate" add column if not exists "FileID" bigint;
alter table "HR_Certificate" add column if not exists "FileIDByContract" bigint;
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

-- 合同与按合同的转正规则
alter table "HR_ContractPositiveStaffSet" add column if not exists "PositiveValue" int;

-- 员工福利金额与其改动记录
alter table "HR_SalaryUserWell" add column if not exists "UserID" bigint not null;
alter table "HR_SalaryUserWell" add column if not exists "WellID" bigint not null;
alter table "HR_SalaryUserWell" add column if not exists "Money" numeric(18,2);
alter table "HR_SalaryUserWellLog" add column if not exists "UserID" bigint;
alter table "HR_SalaryUserWellLog" add column if not exists "WellID" bigint;
alter table "HR_SalaryUserWellLog" add column if not exists "NewMoney" numeric(18,2);
alter table "HR_SalaryUserWellLog" add column if not exists "CreateUserID" bigint;
alter table "HR_SalaryUserWellLog" add column if not exists "CreateDate" timestamp default now();

-- 月度结薪的关账月份
alter table "HR_MonthClosing" add column if not exists "CloseTime" timestamp;

-- 报表定义、列表可选列(按菜单)
create table if not exists "System_ReportDefinition" (
    "ID" bigint generated by default as identity primary key
);
alter table "System_ReportDefinition" add column if not exists "MenuID" varchar(20);
alter table "System_ReportDefinition" add column if not exists "ReportName" varchar(100);
alter table "System_GridColumn" add column if not exists "ColumnName" varchar(50);
alter table "System_GridColumn" add column if not exists "ColumnTitle" varchar(100);

-- 省市县
create table if not exists "System_Area" (
    "AreaCode" varchar(20) primary key
);
alter table "System_Area" add column if not exists "AreaName" varchar(100);
alter table "System_Area" add column if not exists "ParentAreaCode" varchar(20);
alter table "System_Area" add column if not exists "OrderID" int;
