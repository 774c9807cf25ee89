/*
 * Queries work orders in CRM_Service for the old workflow, with BusinessBase configured for that
 * table. DocFlow only inherits this behaviour.
 */
using System.Data;
using COSystemLib.Base;

namespace WorkFlowLib
{
    /// <summary>
    /// 旧工作流：业务单据在流程中的处理
    /// </summary>
    public class WorkFlow : BusinessBase
    {
        /// <summary>
        /// Passes the table name and BusinessID as both key arguments to BusinessBase.
        /// </summary>
        public WorkFlow()
            : base("CRM_Service", "BusinessID", "BusinessID")
        {
        }

        /// <summary>
        /// 某样式的工单中等待用户处理的(catalog 为工单所属的菜单，condition 为附加条件，top 大于 0 时只取前 top 条)：
        /// BusinessID、ServicesID、Title、TitleName
        /// </summary>
        public DataTable FindServiceDetailByStyleCatalog(long styleId, string userId, string catalog, string condition, int top)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@StyleID", SqlDbType.BigInt, 0, styleId);
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(userId));
            // top adds "Top n " only when it is positive. condition is appended as raw SQL after
            // the Status filter, so it must begin with " And" or be empty. Orders whose Status is
            // 3 never appear.
            return GetTable("Select " + (top > 0 ? "Top " + top + " " : "") + @"BusinessID,ServicesID,Title,TitleName From CRM_Service
Where StyleID=@StyleID And DealUserID=@UserID And Status<>3 " + condition + " Order By CreateDate,BusinessID", p);
        }
    }

    /// <summary>
    /// 文档(工单)流程
    /// </summary>
    public class DocFlow : WorkFlow
    {
    }
}
