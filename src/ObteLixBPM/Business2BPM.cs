using System.Collections;
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace ObteLixBPM
{
    /// <summary>
    /// 业务与流程的对应(BPM_Business2BPM)：业务是直接生效(Status 0)还是通过工作流审批(Status 1)
    /// </summary>
    public partial class Business2BPM
    {
        /// <summary>
        /// 业务代码(逗号分隔)的设置(BusinessCode, Status)
        /// </summary>
        public DataTable IsRights(string businessCodes)
        {
            string ids = PublicFuction.FormatIN(businessCodes);
            return BusinessBase.GetTable("Select BusinessCode, Status From BPM_Business2BPM Where BusinessCode In (" + (ids.Length > 0 ? ids : "0") + ")", null);
        }

        /// <summary>
        /// 业务列表，condition 以 " And ..." 开头
        /// </summary>
        public DataTable Query(string condition)
        {
            return BusinessBase.GetTable("Select A.*, 0 As BPMCount From BPM_Business2BPM A Where 1=1 " + condition + " Order By A.BusinessCode", null);
        }

        /// <summary>
        /// 设置业务的生效方式
        /// </summary>
        public ReturnCode SaveStatus(int businessCode, int status)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@BusinessCode", SqlDbType.Int, 0, businessCode);
            p.addParameter("@Status", SqlDbType.Int, 0, status);
            ReturnCode rc = DataSource.Execute("Update BPM_Business2BPM Set Status=@Status Where BusinessCode=@BusinessCode", p);
            return new ReturnCode(rc.Code >= 0 ? 100 : rc.Code, rc.Code >= 0 ? "保存成功!" : rc.Summary);
        }
    }
}

namespace ObteLixBPM.BPMGlobal
{
    /// <summary>
    /// 业务的流程名称
    /// </summary>
    public partial class Business2BPM
    {
        /// <summary>
        /// 业务(BusinessCode)对应的流程；本处没有流程设置，返回空表
        /// </summary>
        public DataTable QueryBPMForLmgl(Hashtable ht)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("BPMName");
            return dt;
        }
    }
}
