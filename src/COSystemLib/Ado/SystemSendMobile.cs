/*
 * Queues a text message by inserting it into System_SendMobile with IsSend 0, taking the sender
 * from SystemUsers.UserID; nothing is sent by this code.
 */
using System.Data;
using COSystemLib.Base;

namespace COSystemLib.Ado
{
    /// <summary>
    /// 短信发送(System_SendMobile)：待发短信记入发件箱，由短信网关取走发送
    /// </summary>
    public class SystemSendMobile : BusinessBase
    {
        public SystemSendMobile()
            : base("System_SendMobile", "ID", "ID")
        {
        }

        public void SysSend(string mobile, string content)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@Mobile", SqlDbType.VarChar, 50, mobile);
            p.addParameter("@Content", SqlDbType.NVarChar, 1000, content);
            p.addParameter("@UserID", SqlDbType.BigInt, 0, SystemUsers.UserID);
            // CreateDate comes from the database clock, and whatever Exec returns is ignored.
            Exec("Insert Into System_SendMobile(Mobile,Content,UserID,CreateDate,IsSend) Values(@Mobile,@Content,@UserID,GetDate(),0)", p);
        }
    }
}
