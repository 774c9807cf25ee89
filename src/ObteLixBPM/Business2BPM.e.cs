using System.Collections;
using System.Data;
using COSystemLib.Base;

namespace ObteLixBPM
{
    /// <summary>
    /// 业务与工作流(BPM_Business2BPM)：Status 1 表示该业务须经工作流审批，0 直接生效
    /// </summary>
    public partial class Business2BPM
    {
        /// <summary>
        /// 业务(逗号分隔的业务编号)的工作流开关(BusinessCode, Status)
        /// </summary>
        public DataTable IsRights(string codes)
        {
            return BusinessBase.GetTable("Select BusinessCode,Status From BPM_Business2BPM Where BusinessCode IN(" + PublicFuction.FormatIN(codes) + ")", null);
        }

        /// <summary>
        /// 业务列表(条件以 " And " 开头，A 为业务表)：StyleName 业务类别，BPMCount 已设置的流程数
        /// </summary>
        public DataTable Query(string where)
        {
            return BusinessBase.GetTable(@"Select A.BusinessCode,A.BusinessName,A.Status,A.StyleName,
(Select Count(*) From BPM_Business2BPMProcess P Where P.BusinessCode=A.BusinessCode) As BPMCount
From BPM_Business2BPM A Where 1=1 " + where + " Order By A.StyleName,A.BusinessCode", null);
        }

        /// <summary>
        /// 设置业务是否经工作流审批
        /// </summary>
        public ReturnCode SaveStatus(int businessCode, int status)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@BusinessCode", SqlDbType.Int, 0, businessCode);
            p.addParameter("@Status", SqlDbType.SmallInt, 0, status);
            return BusinessBase.Exec("Update BPM_Business2BPM Set Status=@Status Where BusinessCode=@BusinessCode", p);
        }
    }
}

namespace ObteLixBPM.BPMGlobal
{
    /// <summary>
    /// 业务的工作流
    /// </summary>
    public partial class Business2BPM
    {
        /// <summary>
        /// 业务(键 BusinessCode)已设置的流程(ID, BPMName)
        /// </summary>
        public DataTable QueryBPMForLmgl(Hashtable ht)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@BusinessCode", SqlDbType.Int, 0, PublicFuction.CNullToInt(ht["BusinessCode"]));
            return BusinessBase.GetTable("Select ID,ProcessName As BPMName From BPM_Business2BPMProcess Where BusinessCode=@BusinessCode Order By ID", p);
        }
    }
}
