/*
 * Reads single nodes of the Crm_HouseInfo tree and deletes leaf nodes with their room rows. Delete
 * checks, in order, that the node exists, has no children and has no uncancelled
 * Lmgl_Charge_Choose or Lmgl_Charge_TombBuy record. It returns -1 with a reason at the first
 * failed check.
 */
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace TombManagementLib
{
    /// <summary>
    /// 墓区结构(陵园、苑、区、排、墓位等结点，Crm_HouseInfo)
    /// </summary>
    public partial class TombArea
    {
        /// <summary>
        /// 结点
        /// </summary>
        public DataTable GetTombAreaByID(int id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            return BusinessBase.GetTable("Select * From Crm_HouseInfo Where ID=@ID", p);
        }

        /// <summary>
        /// 删除结点及其墓位状态；有下级结点或有未作废的选购、购墓合同时不删。Code 1 成功，-1 失败；记入操作日志
        /// </summary>
        public ReturnCode Delete(int id, int userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            // HouseName is read before deletion so the log entry can still name the node.
            DataTable dt = BusinessBase.GetTable("Select HouseName From Crm_HouseInfo Where ID=@ID", p);
            if (dt.Rows.Count == 0)
                return new ReturnCode(-1, "结点不存在");
            if (BusinessBase.GetTable("Select Top 1 ID From Crm_HouseInfo Where ParentID=@ID", p).Rows.Count > 0)
                return new ReturnCode(-1, "有下级结点，不能删除");
            if (BusinessBase.GetTable(@"Select 1 Where Exists(Select ID From Lmgl_Charge_Choose Where HouseID=@ID And IsCanceled=0)
Or Exists(Select ID From Lmgl_Charge_TombBuy Where HouseID=@ID And IsCanceled=0)", p).Rows.Count > 0)
                return new ReturnCode(-1, "墓位已选购或签约，不能删除");
            // The room row is deleted before the node, in one batch.
            ReturnCode rc = DataSource.Execute("Delete From CRM_RoomInfo Where HouseID=@ID Delete From Crm_HouseInfo Where ID=@ID", p);
            // Only a successful delete is logged; the ReturnCode from Execute is returned either
            // way.
            if (rc.Code > 0)
                new COSystemLib.Ado.SystemOperationLog().add(userId.ToString(), "删除墓区结点：" + dt.Rows[0]["HouseName"], "");
            return rc;
        }
    }
}
