/*
 * Data classes for meetings, their agendas and their minute items, each bound to its table through
 * the BusinessBase constructor. Meeting fills itself from the row with a given meeting number. The
 * agenda and note classes list all rows of one meeting through the shared ByMeeting helper.
 */
using System.Data;
using COSystemLib.Base;

namespace MeetingManagerLib
{
    /// <summary>
    /// 会议(Meeting_Meeting)：MeetingID 为会议编号，FlowID 为会议流程(WF_Flow)，RoomID 为会议室，FileID 为附件组
    /// </summary>
    public class Meeting : BusinessBase
    {
        public Meeting()
            : base("Meeting_Meeting", "ID", "MeetingID")
        {
        }

        public ReturnCode findbyMeetingId(string meetingId)
        {
            ParameterList p = new ParameterList();
            // The meeting number arrives as text and is converted to a 64-bit integer before it is
            // bound.
            p.addParameter("@MeetingID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(meetingId));
            return Fill("Select * From Meeting_Meeting Where MeetingID=@MeetingID", p);
        }
    }

    /// <summary>
    /// 会议议程(Meeting_Schedule)：IsPublic 为 1 时公开
    /// </summary>
    public class MeetingSchedule : BusinessBase
    {
        public MeetingSchedule()
            : base("Meeting_Schedule", "ID", "ID")
        {
        }

        public DataTable findBymid(string meetingId)
        {
            return ByMeeting("Meeting_Schedule", meetingId);
        }

        internal static DataTable ByMeeting(string table, string meetingId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@MeetingID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(meetingId));
            // Works for any table with a MeetingID column; the Meeting_Schedule and Meeting_Note
            // rows of one meeting both come back in ID order.
            return GetTable("Select * From " + table + " Where MeetingID=@MeetingID Order By ID", p);
        }
    }

    /// <summary>
    /// 会议纪要的事项(Meeting_Note)：执行人、督办人与起止日期
    /// </summary>
    public class MeetingNote : BusinessBase
    {
        public MeetingNote()
            : base("Meeting_Note", "ID", "ID")
        {
        }

        public DataTable findBymid(string meetingId)
        {
            return MeetingSchedule.ByMeeting("Meeting_Note", meetingId);
        }
    }
}
