/*
 * Lists the construction and burial work orders written by workflow forms, each in one of two
 * shapes: ID-keyed columns for the grid, or Chinese-headed columns for export. All three searches
 * share the StateName CASE, the export prefix columns, and the Where helper. That helper always
 * adds a 1=1 anchor so the appended condition can begin with And, then orders newest first. The
 * burial search also resolves the art-style name and the pattern through the contract and room
 * tables. Two small lookups supply departments and blocks for the search filters.
 */
using System.Data;
using COSystemLib.Base;
using LmglClass.Sales;

namespace LmglClass.CustomerService
{
    /// <summary>
    /// 施工与落葬单：流程表单写入的墓位(碑文)施工单 Lmgl_BPM_TombConstruction、墓型施工单 Lmgl_BPM_TombPatternConstruction、
    /// 落葬单 Lmgl_BPM_Bury(落葬人 Lmgl_BPM_BuryUsers)的查询。ProcessState 0 已确认、1 已拒绝、2 已退回、3 已发起、4 已完工；
    /// 条件同合同查询(TombBuy.FormatCondition)，别名 A 为单据；export 为 1 时给导出用的中文列
    /// </summary>
    public class TombManage
    {
        /// <summary>
        /// Maps ProcessState codes to display text; any code outside 0 to 4 shows as an empty
        /// string.
        /// </summary>
        private const string StateName = "Case A.ProcessState When 0 Then '已确认' When 1 Then '已拒绝' When 2 Then '已退回' When 3 Then '已发起' When 4 Then '已完工' Else '' End";

        /// <summary>
        /// The string ends with a comma, so each caller must append more columns straight after it.
        /// </summary>
        private const string ExportColumns = "A.OrderID As 单号,convert(varchar(10),A.CreateDate,120) As 申请日期,A.ContractID As 合同编号,A.Proposer As 申请人,A.ContactPhone As 联系电话,";

        private static string Where(string condition)
        {
            // The condition must refer to the order table as A, since every query here gives it
            // that alias.
            return " Where 1=1" + TombBuy.FormatCondition(condition) + " Order By A.ID Desc";
        }

        public DataTable ConstructionTombSearch(string condition, int export)
        {
            // Only export 1 picks the export shape; any other value, 0 included, returns the grid
            // columns.
            if (export == 1)
                return BusinessBase.GetTable("Select " + ExportColumns + @"A.CustomerUserName As 使用人,A.TombAddress As 墓位,A.TombDesign As 墓式,A.TombPattern As 墓型,
A.ConstructionContent As 施工内容,A.TotalMoney As 金额,A.Remark As 备注,convert(varchar(10),A.ProjectCompleteDate,120) As 完工日期," + StateName + @" As 状态,
Case A.IsCanceled When 0 Then '有效' Else '无效' End As 有效,Case A.IsHurry When 1 Then '加急' Else '普通' End As 加急,A.DraftPerson As 拟稿人
From Lmgl_BPM_TombConstruction A" + Where(condition), null);
            return BusinessBase.GetTable(@"Select A.ID,A.TaskID,A.OrderID,A.CreateDate,A.Proposer,A.CustomerUserName,A.ContactPhone,A.TombBuyID,A.ContractID,A.ContractDate,
A.TombAddress,A.TombDesign,A.TombPattern,A.Remark,A.ProjectCompleteDate,A.ConstructionState,A.ProjectCheckState,A.SalesCheckState,A.CustomerCheckState,
A.ProcessState,A.IsCanceled,A.IsHurry,A.DraftPerson,U.UserName As OpUserName,A.OpDate
From Lmgl_BPM_TombConstruction A Left Join System_Users U On U.UserID=A.OpUserID" + Where(condition), null);
        }

        public DataTable ConstructionTombSearch(string condition, EnumsUtil.OperateType type)
        {
            // Passes the enum's underlying integer, so the export shape is chosen only when that
            // value equals 1.
            return ConstructionTombSearch(condition, (int)type);
        }

        public DataTable ConstructionTombPatternSearch(string condition, int export)
        {
            if (export == 1)
                return BusinessBase.GetTable("Select " + ExportColumns + @"A.CustomerUserName As 使用人,A.TombAddress As 墓位,A.TombDesign As 墓式,A.TombPattern As 墓型,
A.Remark As 备注,convert(varchar(10),A.ProjectCompleteDate,120) As 完工日期," + StateName + @" As 状态,
Case A.IsCanceled When 0 Then '有效' Else '无效' End As 有效,Case A.IsHurry When 1 Then '加急' Else '普通' End As 加急,A.DraftPerson As 拟稿人
From Lmgl_BPM_TombPatternConstruction A" + Where(condition), null);
            return BusinessBase.GetTable(@"Select A.ID,A.TaskID,A.OrderID,A.CreateDate,A.Proposer,A.CustomerUserName,A.ContactPhone,A.TombBuyID,A.ContractID,A.ContractDate,
A.TombAddress,A.TombDesign,A.TombPattern,A.Remark,A.ProjectCompleteDate,A.ProcessState,A.IsCanceled,A.IsHurry,A.DraftPerson,U.UserName As OpUserName,A.OpDate
From Lmgl_BPM_TombPatternConstruction A Left Join System_Users U On U.UserID=A.OpUserID" + Where(condition), null);
        }

        /// <summary>
        /// 落葬单；落葬人为 SingleUserName，墓式(IsArt)与墓型取自合同的墓位
        /// </summary>
        public DataTable BurySearch(string condition, EnumsUtil.OperateType type)
        {
            // The pattern comes from the contract's RoomPatternID, or from the room's own pattern
            // when that is null. The art-style name is found by matching IsArt, cast to text,
            // against ParamValue.
            const string from = @" From Lmgl_BPM_Bury A Left Join Lmgl_Charge_TombBuy B On B.ID=A.TombBuyID Left Join CRM_RoomInfo R On R.HouseID=B.HouseID
Left Join System_ParamValue D On D.ParamTypeID=20400505 And D.ParamValue=cast(R.IsArt as varchar(10))
Left Join CRM_RoomPattern P On P.ID=IsNull(B.RoomPatternID,R.RoomPatternID)";
            // Unlike the two construction searches, this one chooses the export shape by comparing
            // with OperateType.Create rather than with an integer flag.
            if (type == EnumsUtil.OperateType.Create)
                return BusinessBase.GetTable("Select " + ExportColumns + @"dbo.Lmgl_BuryUserNameList(A.TaskID) As 落葬人,A.TombAddress As 墓位,D.ParamValueName As 墓式,
P.RoomPatternName As 墓型,convert(varchar(10),A.BuryDate,120) As 落葬日期,A.BuryContent As 落葬内容,convert(varchar(10),A.ProjectCompleteDate,120) As 完成日期," + StateName + @" As 状态,
Case A.IsCanceled When 0 Then '有效' Else '无效' End As 有效,Case A.IsHurry When 1 Then '加急' Else '普通' End As 加急,A.DraftPerson As 拟稿人" + from + Where(condition), null);
            // SingleUserName comes from the database function called with the TaskID, so the
            // burial users arrive as one value per order.
            return BusinessBase.GetTable(@"Select A.ID,A.TaskID,A.OrderID,A.CreateDate,A.Proposer,A.ContactPhone,dbo.Lmgl_BuryUserNameList(A.TaskID) As SingleUserName,
A.TombBuyID,A.ContractID,A.ContractDate,A.TombAddress,D.ParamValueName As IsArt,P.RoomPatternName,A.BuryDate,A.BuryContent,A.ProjectCompleteDate,
A.ProcessState,A.IsCanceled,A.IsHurry,A.DraftPerson" + from + Where(condition), null);
        }

        /// <summary>
        /// 部门(施工单的申请部门按名称查询)：DepartmentID, DepartmentName
        /// </summary>
        public DataTable GetDepartmentList()
        {
            // Only departments with Status 1 are listed, in OrderID and then DepartmentID order.
            return BusinessBase.GetTable("Select DepartmentID,DepartmentName From System_Department Where Status=1 Order By OrderID,DepartmentID", null);
        }

        /// <summary>
        /// 墓区(ResKind 2)，pId 为 0 时全部：ID, ResName, HouseName(墓位地址的前段)
        /// </summary>
        public DataTable GetBlockList(int pId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@PID", SqlDbType.BigInt, 0, pId);
            // The @PID=0 test lets one statement serve both cases: 0 returns every block, while
            // any other value returns only that parent's children.
            return BusinessBase.GetTable("Select ID,ResName,HouseName From Crm_HouseInfo Where ResKind='2' And (@PID=0 Or ParentID=@PID) Order By OrderID,ID", p);
        }
    }
}
