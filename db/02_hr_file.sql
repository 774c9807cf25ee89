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
    "ID" bigint generated by default as identity primary key,
    "UserId" bigint not null,
    "graduateDate" varchar(50),
    "graduateSchool" varchar(200),
    "graduateMajor" varchar(200),
    "changeLevel" varchar(50),
    "degree" varchar(50),
    "FileID" bigint,
    "FileName" varchar(200),
    "foreignLang" varchar(500),
    "RegisterPerson" bigint,
    "RegisterDateTime" timestamp
);
create table if not exists "hr_workexperience" (
    "ID" bigint generated by default as identity primary key,
    "UserId" bigint not null,
    "workDate" varchar(50),
    "dept" varchar(200),
    "job" varchar(100),
    "remark" varchar(500),
    "fireReason" varchar(500),
    "RegisterPerson" bigint,
    "RegisterDateTime" timestamp
);
create table if not exists "hr_trainexperience" (
    "ID" bigint generated by default as identity primary key,
    "UserId" bigint not null,
    "trainDate" varchar(50),
    "trainName" varchar(200),
    "trainDep" varchar(200),
    "certificate" varchar(200),
    "remark" varchar(500),
    "reimburseAmount" numeric(18,2),
    "reimbursePeople" varchar(50),
    "reimburseDate" timestamp,
    "reimburseRemark" varchar(500),
    "RegisterPerson" bigint,
    "RegisterDateTime" timestamp
);
create table if not exists "HR_Certificate" (
    "ID" bigint generated by default as identity primary key,
    "UserID" bigint not null
);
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
    "BorrowID" bigint generated by default as identity primary key,
    "OwnUserID" bigint,
    "CertificateNo" varchar(100)
);
create table if not exists "hr_familyInfo" (
    "ID" bigint generated by default as identity primary key,
    "UserId" bigint not null,
    "memberName" varchar(50),
    "relation" varchar(50),
    "age" varchar(20),
    "workDep" varchar(200),
    "phone" varchar(50),
    "mobile" varchar(50),
    "RegisterPerson" bigint,
    "RegisterDateTime" timestamp
);

-- 工资卡变更
create table if not exists "HR_BankChange" (
    "ID" bigint generated by default as identity primary key,
    "UserID" bigint not null,
    "OldBankType" bigint,
    "OldBankCode" varchar(50),
    "NewBankType" bigint,
    "NewBankCode" varchar(50),
    "ChangeDate" timestamp,
    "Remark" varchar(500),
    "ActionUserID" bigint,
    "ActionTime" timestamp
);

-- 发薪方式、派遣公司、黑名单
create table if not exists "hr_salaryAccountSet" (
    "ID" bigint generated by default as identity primary key,
    "accountName" varchar(100),
    "AccountFlag" smallint
);
create table if not exists "HR_WorkCompany" (
    "ID" bigint generated by default as identity primary key,
    "WorkCompanyName" varchar(200)
);
create table if not exists "HR_BlackList" (
    "ID" bigint generated by default as identity primary key,
    "userName" varchar(50),
    "postTitle" varchar(50),
    "remark" varchar(500)
);

-- 合同与按合同的转正规则
create table if not exists "HR_Contract" (
    "ID" bigint generated by default as identity primary key,
    "UserID" bigint
);
alter table "HR_Contract" add column if not exists "ContractType" bigint;
alter table "HR_Contract" add column if not exists "SignStatus" smallint;
alter table "HR_Contract" add column if not exists "BeginDate" timestamp;
alter table "HR_Contract" add column if not exists "EndDate" timestamp;
alter table "HR_Contract" add column if not exists "Status" smallint;
create table if not exists "HR_ContractPositiveStaffSet" (
    "ID" bigint generated by default as identity primary key,
    "workTypeID" bigint,
    "ContractTypeID" bigint,
    "ContractLimit" smallint,
    "TypeID" smallint,
    "PositiveValue" int,
    "IsIF" smallint,
    "IFDay" int
);

-- 员工福利金额与其改动记录
create table if not exists "HR_SalaryUserWell" (
    "ID" bigint generated by default as identity primary key,
    "UserID" bigint not null,
    "WellID" bigint not null,
    "Money" numeric(18,2)
);
create table if not exists "HR_SalaryUserWellLog" (
    "ID" bigint generated by default as identity primary key,
    "UserID" bigint,
    "WellID" bigint,
    "OldMoney" numeric(18,2),
    "NewMoney" numeric(18,2),
    "CreateUserID" bigint,
    "CreateDate" timestamp default now()
);

-- 月度结薪的关账月份
create table if not exists "HR_MonthClosing" (
    "ID" bigint generated by default as identity primary key,
    "CloseMonth" varchar(7),
    "CloseUserID" bigint,
    "CloseTime" timestamp
);

-- 业务直接生效(0)或走工作流(1)，及业务可选的流程
create table if not exists "BPM_Business2BPM" (
    "BusinessCode" int primary key,
    "BusinessName" varchar(100),
    "StyleName" varchar(100),
    "Status" smallint not null default 0
);
create table if not exists "BPM_Business2BPMProcess" (
    "ID" bigint generated by default as identity primary key,
    "BusinessCode" int not null,
    "ProcessName" varchar(200)
);

-- 报表定义、列表可选列(按菜单)
create table if not exists "System_ReportDefinition" (
    "ID" bigint generated by default as identity primary key,
    "MenuID" varchar(20),
    "ReportName" varchar(100)
);
create table if not exists "System_GridColumn" (
    "ID" bigint generated by default as identity primary key,
    "MenuID" bigint,
    "ColumnName" varchar(50),
    "ColumnTitle" varchar(100),
    "OrderID" int
);

-- 省市县
create table if not exists "System_Area" (
    "AreaCode" varchar(20) primary key,
    "AreaName" varchar(100),
    "ParentAreaCode" varchar(20),
    "OrderID" int
);
