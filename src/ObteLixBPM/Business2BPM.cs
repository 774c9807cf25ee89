/*
 * Reads and sets whether each business takes effect at once or goes through workflow approval, and
 * counts its configured processes. A separate class of the same name in the nested BPMGlobal
 * namespace queries processes by a hashtable value. A second namespace holds an empty subclass, so
 * its name reaches the same members as this class.
 */
using System.Collections;
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace ObteLixBPM
{
    /// <summary>
    /// 业务与工作流的对应(BPM_Business2BPM)：某业务(BusinessCode)是直接生效(Status 0)还是走工作流审批(1)
    /// </summary>
    public partial class Business2BPM
    {
        /// <summary>
        /// 所列业务编号(逗号分隔)的设置：BusinessCode, Status
        /// </summary>
        public DataTable IsRights(string businessCodes)
        {
            // Wrapping both sides in commas makes the match exact: for codes "12,30" the text
            // ",12,30," contains ",12," but not ",2,", so business 2 is not returned.
            return BusinessBase.GetTable("Select BusinessCode,Status From BPM_Business2BPM Where CharIndex(','+Convert(varchar(10),BusinessCode)+',', ','+@Codes+',')>0",
                Codes(businessCodes));
        }

        /// <summary>
        /// 业务列表(条件由 PublicFrame.FormatCondition 组成)，BPMCount 为设置的流程数
        /// </summary>
        public DataTable Query(string condition)
        {
            // BPMCount is a correlated count of each business's process rows, 0 when it has none.
            return BusinessBase.GetTable("Select A.*,(Select Count(*) From BPM_Business2BPMProcess P Where P.BusinessCode=A.BusinessCode) As BPMCount From BPM_Business2BPM A Where 1=1 "
                + condition + " Order By A.BusinessCode", null);
        }

        public ReturnCode SaveStatus(int businessCode, int status)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@BusinessCode", SqlDbType.Int, 0, businessCode);
            p.addParameter("@Status", SqlDbType.Int, 0, status);
            return DataSource.Execute("Update BPM_Business2BPM Set Status=@Status Where BusinessCode=@BusinessCode", p);
        }

        private static ParameterList Codes(string codes)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@Codes", SqlDbType.VarChar, 0, codes);
            return p;
        }
    }

    namespace BPMGlobal
    {
        /// <summary>
        /// 业务可选的工作流(BPM_Business2BPMProcess)
        /// </summary>
        public partial class Business2BPM
        {
            public DataTable QueryBPMForLmgl(Hashtable vars)
            {
                ParameterList p = new ParameterList();
                // The hashtable value is bound as it stands; a missing key gives null for the
                // parameter.
                p.addParameter("@BusinessCode", SqlDbType.Int, 0, vars["BusinessCode"]);
                return BusinessBase.GetTable("Select * From BPM_Business2BPMProcess Where BusinessCode=@BusinessCode", p);
            }
        }
    }
}

namespace NewSeeBPM
{
    /// <summary>
    /// 同一业务工作流设置在另一命名空间下的名称
    /// </summary>
    public class Business2BPM : ObteLixBPM.Business2BPM
    {
    }
}
