/*
 * Stores instant messages in System_Message and keeps a cache of unread messages per user in the
 * static Message table, keyed by the user ID as a string. add inserts a message and returns its
 * new identity. SetMessage reloads one user's unread list into the cache. ReadMessage takes the
 * current user's unread messages from one sender, marks them read and calls SetMessage, so
 * GetMessageUserCount reflects the change at once. History and sender grouping read the table
 * directly and leave the cache alone.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 即时消息(System_Message)
    /// </summary>
    public class SystemMessage : BusinessBase
    {
        /// <summary>
        /// 用户ID -> 该用户未读消息表(ID, SendUserID, UserName, Content, WakeTime, ByValName)
        /// </summary>
        public static Hashtable Message = Hashtable.Synchronized(new Hashtable());

        public SystemMessage()
            : base("System_Message", "ID", "ID")
        {
        }

        /// <summary>
        /// 当前用户的未读消息数
        /// </summary>
        public static int GetMessageUserCount
        {
            get
            {
                // The key is the current user ID as a string, the same form ReadMessage passes to
                // SetMessage; a user whose list was never loaded counts as 0, not an error.
                DataTable dt = Message[SystemUsers.UserID.ToString()] as DataTable;
                return dt == null ? 0 : dt.Rows.Count;
            }
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        public void add(string sendUserId, string content, string toUserId, string byValName, out long id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@SendUserID", SqlDbType.BigInt, 0, sendUserId);
            p.addParameter("@ToUserID", SqlDbType.BigInt, 0, toUserId);
            p.addParameter("@Content", SqlDbType.NVarChar, 0, content);
            p.addParameter("@ByValName", SqlDbType.NVarChar, 100, byValName);
            // SCOPE_IDENTITY in the same batch returns the identity of the row just inserted;
            // WakeTime comes from the database clock and IsRead starts at 0.
            DataTable dt = GetTable(@"Insert Into System_Message(SendUserID,ToUserID,Content,WakeTime,ByValName,IsRead)
Values (@SendUserID,@ToUserID,@Content,GetDate(),@ByValName,0)
Select SCOPE_IDENTITY() As ID", p);
            // id is 0 when the batch returns no row; otherwise the identity is converted through
            // CNullToInt64.
            id = dt.Rows.Count > 0 ? PublicFuction.CNullToInt64(dt.Rows[0][0]) : 0;
        }

        /// <summary>
        /// 读取用户的未读消息到 Message[用户ID]
        /// </summary>
        public void SetMessage(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            // The user's whole cached table is replaced, not merged, so the cache matches the
            // database at this moment; IsNull counts a null IsRead as unread.
            Message[userId] = GetTable(@"Select A.ID,A.SendUserID,B.UserName,A.Content,A.WakeTime,A.ByValName
From System_Message A Left Join System_Users B On A.SendUserID=B.UserID
Where A.ToUserID=@UserID And IsNull(A.IsRead,0)=0 Order By A.WakeTime,A.ID", p);
        }

        /// <summary>
        /// 给该用户发了未读消息的发送人
        /// </summary>
        public DataTable getMessageGroundSendUser(string userId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            // Group By gives one row per sender, however many unread messages that sender has.
            return GetTable("Select SendUserID From System_Message Where ToUserID=@UserID And IsNull(IsRead,0)=0 Group By SendUserID", p);
        }

        /// <summary>
        /// 当前用户阅读 sendUserId 发来的未读消息(读后置为已读)
        /// </summary>
        public DataTable ReadMessage(string sendUserId)
        {
            string me = SystemUsers.UserID.ToString();
            ParameterList p = new ParameterList();
            p.addParameter("@SendUserID", SqlDbType.BigInt, 0, sendUserId);
            p.addParameter("@UserID", SqlDbType.BigInt, 0, me);
            // The query covers unread messages from this sender to the current user only, oldest
            // first by WakeTime and then ID.
            DataTable dt = GetTable(@"Select A.ID,A.SendUserID,B.UserName,A.Content,A.WakeTime,A.ByValName
From System_Message A Left Join System_Users B On A.SendUserID=B.UserID
Where A.SendUserID=@SendUserID And A.ToUserID=@UserID And IsNull(A.IsRead,0)=0 Order By A.WakeTime,A.ID", p);
            // With no unread messages no update runs, but the cache is still refreshed below.
            if (dt.Rows.Count > 0)
            {
                // The ID of the last row bounds the update, so a message that arrives after the
                // select, with a larger ID, stays unread for the next read.
                p.addParameter("@MaxID", SqlDbType.BigInt, 0, dt.Rows[dt.Rows.Count - 1]["ID"]);
                Exec("Update System_Message Set IsRead=1,ReadTime=GetDate() Where SendUserID=@SendUserID And ToUserID=@UserID And IsNull(IsRead,0)=0 And ID<=@MaxID", p);
            }
            // Reloads the cache so the unread count drops by the messages just marked read.
            SetMessage(me);
            return dt;
        }

        /// <summary>
        /// 两个用户之间的消息记录(新的在前)
        /// </summary>
        public DataTable getHistoryMessage(string userId, string otherUserId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@UserID", SqlDbType.BigInt, 0, userId);
            p.addParameter("@OtherUserID", SqlDbType.BigInt, 0, otherUserId);
            // Matches both directions between the two users, newest first; ToUserID is included so
            // the caller can tell sent from received.
            return GetTable(@"Select A.ID,A.SendUserID,B.UserName,A.ToUserID,A.Content,A.WakeTime,A.ByValName
From System_Message A Left Join System_Users B On A.SendUserID=B.UserID
Where (A.SendUserID=@UserID And A.ToUserID=@OtherUserID) Or (A.SendUserID=@OtherUserID And A.ToUserID=@UserID)
Order By A.WakeTime Desc,A.ID Desc", p);
        }
    }
}
