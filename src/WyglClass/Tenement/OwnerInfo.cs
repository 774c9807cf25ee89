using COSystemLib;

namespace WyglClass.Tenement
{
    /// <summary>
    /// 业主信息；智能楼宇(IBMS)接口数据转为系统提醒
    /// </summary>
    public class OwnerInfo
    {
        /// <summary>
        /// 设备日常巡检提醒：IBMS送来的未提醒巡检记录转为提醒消息
        /// </summary>
        public static void IBMS_FixInfoToReminder()
        {
            DataSource.Execute(@"Insert Into System_TimeMessage(SendUserName,ToUserID,TypeID,Title,Content,WakeDateTime,BusinessDateTime,IsWake,IsRead,IsFinish)
Select 'IBMS',UserID,0,'设备日常巡检提醒',EquipName+' '+FixContent,GetDate(),FixDate,0,0,0 From IBMS_FixInfo Where IsReminded=0
Update IBMS_FixInfo Set IsReminded=1 Where IsReminded=0");
        }

        /// <summary>
        /// 能耗抄表提醒：IBMS送来的未提醒抄表记录转为提醒消息
        /// </summary>
        public static void IBMS_BAToReminder()
        {
            DataSource.Execute(@"Insert Into System_TimeMessage(SendUserName,ToUserID,TypeID,Title,Content,WakeDateTime,BusinessDateTime,IsWake,IsRead,IsFinish)
Select 'IBMS',UserID,0,'能耗抄表提醒',MeterName,GetDate(),ReadDate,0,0,0 From IBMS_BA Where IsReminded=0
Update IBMS_BA Set IsReminded=1 Where IsReminded=0");
        }
    }
}
