/*
 * Stores meeting rooms. findAll lists them with the status name from system parameter type 12. add
 * numbers a new room one above the current highest, and update changes a room by its record
 * number. Both share Fields for their parameters and turn a negative Execute code into -1, and
 * anything else into 100.
 */
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 会议室(System_MeetingRoom)：ID 为记录号，RoomID 为会议室编号，RoomStatus 为系统参数 12(状态)的值
    /// </summary>
    public class SystemMeetingRoom : BusinessBase
    {
        public SystemMeetingRoom()
            : base("System_MeetingRoom", "ID", "RoomID")
        {
        }

        /// <summary>
        /// 全部会议室，StatusName 为状态名称
        /// </summary>
        public override ReturnCode findAll()
        {
            // The left join keeps rooms whose status matches no parameter value, with a null
            // StatusName.
            return Fill(@"Select A.ID,A.RoomID,A.RoomName,A.RoomStatus,B.ParamValueName As StatusName,A.RoomEquipment,A.Summary
From System_MeetingRoom A Left Join System_ParamValue B On B.ParamTypeID=12 And B.ParamValue=A.RoomStatus Order By A.RoomID", null);
        }

        /// <summary>
        /// 新增会议室，编号取最大值加一；成功返回 100
        /// </summary>
        public int add(string roomName, string roomStatus, string roomEquipment, string summary)
        {
            // The next RoomID is computed inside the Insert itself: an empty table gives 1, and
            // rooms numbered 1, 2 and 5 give 6.
            ReturnCode rc = DataSource.Execute(@"Insert Into System_MeetingRoom(RoomID,RoomName,RoomStatus,RoomEquipment,Summary)
Select IsNull(Max(RoomID),0)+1,@RoomName,@RoomStatus,@RoomEquipment,@Summary From System_MeetingRoom", Fields(roomName, roomStatus, roomEquipment, summary));
            return rc.Code < 0 ? -1 : 100;
        }

        /// <summary>
        /// 修改会议室(按记录号)；成功返回 100
        /// </summary>
        public int update(string roomName, string roomStatus, string roomEquipment, string summary, long id)
        {
            ParameterList p = Fields(roomName, roomStatus, roomEquipment, summary);
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            // RoomID is not changed here; only the descriptive fields of the record with this ID
            // are.
            ReturnCode rc = DataSource.Execute(@"Update System_MeetingRoom Set RoomName=@RoomName,RoomStatus=@RoomStatus,RoomEquipment=@RoomEquipment,Summary=@Summary
Where ID=@ID", p);
            return rc.Code < 0 ? -1 : 100;
        }

        /// <summary>
        /// Null text becomes empty, and the values are bound as VarChar with the lengths shown.
        /// </summary>
        private static ParameterList Fields(string roomName, string roomStatus, string roomEquipment, string summary)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@RoomName", SqlDbType.VarChar, 100, roomName ?? "");
            p.addParameter("@RoomStatus", SqlDbType.VarChar, 20, roomStatus ?? "");
            p.addParameter("@RoomEquipment", SqlDbType.VarChar, 500, roomEquipment ?? "");
            p.addParameter("@Summary", SqlDbType.VarChar, 1000, summary ?? "");
            return p;
        }
    }
}
