/*
 * Maintains the processes a business may use. It lists them with the business name, adds one
 * unless the business already has a process of that name, and deletes one by ID.
 */
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace ObteLixBPM
{
    /// <summary>
    /// 业务可选的流程(BPM_Business2BPMProcess)：列出、添加、删除
    /// </summary>
    public partial class Business2BPM
    {
        /// <summary>
        /// 业务设置的流程(条件别名 A 为 BPM_Business2BPMProcess)：ID, BusinessName, BPMName, CreateTime
        /// </summary>
        public DataTable QueryBPM(string condition)
        {
            // The left join keeps processes whose business has no BPM_Business2BPM row, giving a
            // null name. Style 120 cut to 16 characters shows yyyy-mm-dd hh:mi. The condition
            // follows Where 1=1, so it must begin with And.
            return BusinessBase.GetTable(@"Select A.ID,A.BusinessCode,B.BusinessName,A.ProcessName As BPMName,convert(varchar(16),A.CreateTime,120) As CreateTime
From BPM_Business2BPMProcess A Left Join BPM_Business2BPM B On B.BusinessCode=A.BusinessCode Where 1=1" + condition + " Order By A.ID", null);
        }

        public ReturnCode AddBPMName(int businessCode, string bpmName)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@BusinessCode", SqlDbType.Int, 0, businessCode);
            p.addParameter("@ProcessName", SqlDbType.NVarChar, 200, bpmName ?? "");
            // A duplicate returns code 1 and adds nothing; success here is code 0.
            if (BusinessBase.GetTable("Select 1 From BPM_Business2BPMProcess Where BusinessCode=@BusinessCode And ProcessName=@ProcessName", p).Rows.Count > 0)
                return new ReturnCode(1, "该流程已设置！");
            BusinessBase.Exec("Insert Into BPM_Business2BPMProcess(BusinessCode,ProcessName) Values(@BusinessCode,@ProcessName)", p);
            return new ReturnCode(0, "添加成功！");
        }

        public ReturnCode DelBPMName(int id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            BusinessBase.Exec("Delete From BPM_Business2BPMProcess Where ID=@ID", p);
            return new ReturnCode(0, "删除成功！");
        }
    }
}
