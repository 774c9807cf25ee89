/*
 * Reads and changes reminder settings in System_WakeSetup and runs the desk overview procedure for
 * a user. Lookups, inserts and deletes go through the inherited GetTable, which throws when a
 * query fails. The procedure call goes straight to DataSource.RunProc.
 */
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 提醒设置(System_WakeSetup)：提醒类型、接收的角色与提前时间
    /// </summary>
    public class SystemWakeSetup : BusinessBase
    {
        public SystemWakeSetup()
            : base("System_WakeSetup", "ID", "ID")
        {
        }

        /// <summary>
        /// 首页概况的计数(CountNum、GroupNum、Unit、Title、Name、Number)，行位固定
        /// </summary>
        public DataTable DeskOverviewProc(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(userId));
            DataTable dt = new DataTable();
            DataSource.RunProc("System_DeskOverview", p, dt);
            return dt;
        }

        /// <summary>
        /// 某提醒类型的设置
        /// </summary>
        public DataTable find(string wakeType)
        {
            ParameterList p = new ParameterList();
            // An empty wakeType becomes NULL in ParameterList, so WakeType=NULL matches no row and
            // the table comes back empty.
            p.addParameter("@WakeType", SqlDbType.Int, 0, wakeType);
            return GetTable("Select * From System_WakeSetup Where WakeType=@WakeType Order By ID", p);
        }

        /// <summary>
        /// 增加一条提醒设置(RolesID 为 ",角色编号," 列表，TimeType 0 提前天数、1 本周、2 本月)，返回新记录的编号
        /// </summary>
        public long add(string WakeType, string RolesID, string RolesName, string TimeType, string BeforeDays)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@WakeType", SqlDbType.Int, 0, WakeType);
            p.addParameter("@Roles", SqlDbType.VarChar, 0, RolesID);
            p.addParameter("@RolesName", SqlDbType.NVarChar, 0, RolesName);
            // These two are converted here, so empty or invalid TimeType and BeforeDays are stored
            // as 0. An empty WakeType, converted only by ParameterList, becomes NULL instead.
            p.addParameter("@TimeType", SqlDbType.Int, 0, PublicFuction.CNullToInt(TimeType));
            p.addParameter("@BeforeDays", SqlDbType.Int, 0, PublicFuction.CNullToInt(BeforeDays));
            // SCOPE_IDENTITY in the same batch yields the ID that this insert generated.
            DataTable dt = GetTable(@"Insert Into System_WakeSetup(WakeType,Roles,RolesName,TimeType,BeforeDays) Values(@WakeType,@Roles,@RolesName,@TimeType,@BeforeDays)
Select SCOPE_IDENTITY() As ID", p);
            return PublicFuction.CNullToInt64(dt.Rows[0][0]);
        }

        /// <summary>
        /// 删除编号列表(逗号分隔)中的提醒设置，返回删除的条数
        /// </summary>
        public int delall(string ids)
        {
            // Non-numeric items are dropped; when none remain, no statement runs and 0 comes back.
            string list = IdString(ids);
            if (list.Length == 0)
                return 0;
            // @@ROWCOUNT read right after the delete counts the removed rows: "4,x,4,9" becomes IN
            // (4,9) and returns at most 2.
            DataTable dt = GetTable("Delete From System_WakeSetup Where ID IN (" + list + ")\nSelect @@ROWCOUNT", null);
            return PublicFuction.CNullToInt(dt.Rows[0][0]);
        }

        /// <summary>
        /// 提醒设置列表(别名 A)，condition 为 " And A.WakeType = 1" 形式的条件
        /// </summary>
        public DataTable query(string condition)
        {
            // The left join keeps settings that have no matching name row, leaving WakeTypeName
            // NULL, and a NULL TimeType reads as 提前天数 just like 0. An empty condition lists every
            // setting.
            return GetTable(@"Select A.ID,A.WakeType,B.ParamValueName As WakeTypeName,A.Roles,A.RolesName As RoleName,A.TimeType,
Case IsNull(A.TimeType,0) When 1 Then '本周' When 2 Then '本月' Else '提前天数' End As TimeTypeName,A.BeforeDays
From System_WakeSetup A Left Join System_ParamValue B On B.ParamTypeID=90100515 And B.ParamValue=Convert(varchar(20),A.WakeType)
Where 1=1" + condition + " Order By A.WakeType,A.ID", null);
        }
    }
}
