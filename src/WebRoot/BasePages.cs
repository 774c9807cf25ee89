/*
 * Declares BasePage under the COSystemLib.Base namespace as a subclass of WebRoot.BasePage. It
 * also declares NewBasePage, which can queue reminder messages in System_TimeMessage.
 */
using System.Data;
using COSystemLib.Ado;

namespace COSystemLib.Base
{
    /// <summary>
    /// 页面基类：与 WebRoot.BasePage 相同(会话超时、pageData、getSession、IPATH)，供以此名引用的页面继承
    /// </summary>
    public partial class BasePage : WebRoot.BasePage
    {
    }

    /// <summary>
    /// 页面基类，另可按提醒设置发送业务提醒
    /// </summary>
    public class NewBasePage : WebRoot.BasePage
    {
        /// <summary>
        /// 按提醒类型 type 的设置，给其角色的用户提醒员工 userId 在 date 的事项(提前 BeforeDays 天提醒)
        /// </summary>
        protected void messagewake(string type, string date, string userId)
        {
            // One insert creates a message for each distinct user holding a role listed in the
            // matching System_WakeSetup row. Roles is matched as a comma-wrapped list, so role 5
            // matches ",3,5," but not ",15,". WakeDateTime is the date minus BeforeDays (0 when
            // null), and nothing is inserted when the date is null. The sender name comes from
            // Session["UserName"].
            ParameterList p = new ParameterList();
            p.addParameter("@WakeType", SqlDbType.Int, 0, PublicFuction.CNullToInt(type));
            p.addParameter("@Date", SqlDbType.DateTime, 0, date);
            p.addParameter("@UserID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(userId));
            p.addParameter("@SendUserName", SqlDbType.VarChar, 50, PublicFuction.CNullToStr(Session["UserName"]));
            DataSource.Execute(@"Insert Into System_TimeMessage(SendUserName,ToUserID,TypeID,Title,Content,Location,WakeDateTime,BusinessDateTime)
Select Distinct @SendUserName,R.UserID,10400510,T.ParamValueName,U.UserName+' '+T.ParamValueName+'：'+Convert(varchar(10),@Date,120),
'OfficeManagement/HumanResource/HumanInfo/UserInfo.aspx?userid='+Convert(varchar(20),@UserID),DateAdd(dd,-IsNull(W.BeforeDays,0),@Date),@Date
From System_WakeSetup W
Inner Join System_RoleUser R On W.Roles Like '%,'+Convert(varchar(20),R.RoleID)+',%'
Inner Join System_Users U On U.UserID=@UserID
Left Join System_ParamValue T On T.ParamTypeID=90100515 And T.ParamValueID=W.WakeType
Where W.WakeType=@WakeType And @Date Is Not Null", p);
        }
    }
}
