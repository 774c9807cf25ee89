/*
 * Answers the browser's polling calls for the messaging panel: the action query value picks a
 * method, and its result is written straight into the response. Results are either JavaScript
 * object literals wrapped in parentheses or HTML fragments, and most pass through
 * GlobalObject.escape, the JavaScript escape percent-encoding, before writing. The user list is
 * built from three parallel strings kept in Application state under UserID, UserName and
 * UserOnline, all split on the same separator character. It also uses the current user's unread
 * message table in SystemMessage.Message. Reminder actions go through SystemTimeMessage for the
 * logged-in Session UserID.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using COSystemLib.Ado;
using COSystemLib.Base;
using COSystemLib.Log;
using Microsoft.JScript;

namespace WebRoot.SystemManagement.Message
{
    public class UserOnline : BasePage
    {     

        /// <summary>
        /// A missing or unknown action writes nothing. Any exception is logged under the action
        /// name and not rethrown, so the client gets whatever was written before it, often an empty
        /// body.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            try
            { 
                switch (Request.QueryString["action"])
                {
                    case "Online":
                        Response.Write(WriteUserOnlineCountXml());
                        break;
                    case "WakeCount":
                        Response.Write(GetWakeCount());
                        break;
                    case "TimeWake":
                        // Only a positive value is kept; a missing TimeID, or one CNullToInt turns
                        // into zero or less, gives 0. GetTimeWake reads 0 as "show the next
                        // pending reminder".
                        int TimeID = Request.QueryString["TimeID"] != null && PublicFuction.CNullToInt(Request.QueryString["TimeID"]) > 0 ? PublicFuction.CNullToInt(Request.QueryString["TimeID"]) : 0;
                        Response.Write(GetTimeWake(TimeID));
                        break;
                    case "ReadWake":
                        TimeID = Request.QueryString["TimeID"] != null && PublicFuction.CNullToInt(Request.QueryString["TimeID"]) > 0 ? PublicFuction.CNullToInt(Request.QueryString["TimeID"]) : 0;
                        Response.Write(ReadWake(TimeID));
                        break;
                    case "ReadAll":
                        Response.Write(GetUserReadAll());
                        break;
                    case "UserList":
                        // Flag is normalised to 1, which also lists users whose UserOnline entry
                        // is "0", or to 0.
                        int Flag =Request.QueryString["Flag"] != null && PublicFuction.CNullToInt(Request.QueryString["Flag"]) > 0 ?1:0;
                        Response.Write(GetUserList(Flag));
                        break;
                    case "WakeList"://获取提醒列表
                        Response.Write(GetWakeList());
                        break;
                    case "SetWake":
                        TimeID = Request.QueryString["TimeID"] != null && PublicFuction.CNullToInt(Request.QueryString["TimeID"]) > 0 ? PublicFuction.CNullToInt(Request.QueryString["TimeID"]) : 0;
                        Response.Write(SetWake(TimeID));
                        break;
                } 
            }
            catch(Exception err)
            {
                new Logger().LogException(Request.QueryString["action"], err);
            } 
        }
        /// <summary>
        /// [方法:取用户在线数]
        /// </summary>
        public string GetUserOnlineCount()
        {
            return WriteUserOnlineCountXml();
        }
        /// <summary>
        /// [方法:设置所有未读取的消息为已读取]
        /// </summary>
        /// <returns></returns>
        public string GetUserReadAll()
        {
            SystemTimeMessage SysActionMessage = new SystemTimeMessage();
            // Returns only the numeric Code of the ReturnCode, as text, without its Summary.
            return SysActionMessage.SetWakeAll().Code.ToString();
        }
        /// <summary>
        /// [方法:显示用户列表]
        /// </summary>
        /// <param name="Flag">是否显示全部用户</param>
        /// <returns></returns>
        public string GetUserList(int Flag)
        {
            // Escaping lets the HTML, with its quotes and non-ASCII text, travel as one plain
            // string for the client to unescape.
            return GlobalObject.escape(FromartUserList(Flag));
        }
        /// <summary>
        /// [方法:设置用户列表样式]
        /// </summary>
        /// <param name="Flag">是否显示全部用户</param>
        /// <returns></returns>
        public string FromartUserList(int Flag)
        {
            // The three lists are read together by position, so they must hold the same number of
            // entries. A shorter UserName or UserOnline list throws IndexOutOfRangeException in
            // the loops below.
            string[] UserIDList = (HttpContext.Current.Application["UserID"].ToString()).Split('ゅ');
            string[] UserNameList = (HttpContext.Current.Application["UserName"].ToString()).Split('ゅ');
            string[] EnabledList = (HttpContext.Current.Application["UserOnline"].ToString()).Split('ゅ');
            bool flag = Flag > 0;
            int vCount = 0;
            System.Text.StringBuilder strText = new System.Text.StringBuilder();
            strText.Append(" <div class=\"UserOnline2\" onMouseOver=\"UserOnline_Time_Flag=false;\" onMouseOut=\"UserOnline_Time_Flag=true;\"><table class=\"UserOnlineList\" cellspacing=\"0\" cellpadding=\"0\">");
            // Holds the current user's unread messages, keyed by Session UserID. A missing entry
            // leaves table null, so no user is flagged as having mail. Session UserID must be set,
            // or ToString throws.
            DataTable table = (DataTable)SystemMessage.Message[HttpContext.Current.Session["UserID"].ToString()]; 
            for (int y = 0; y < UserIDList.Length; y++)
            {
                string vUserID = UserIDList[y];
                string vUserName = UserNameList[y];
                // A user with an unread message gets the message icon and skips the online lookup.
                // Otherwise an online user gets the online icon, and anyone else is left out of
                // this first pass.
                bool IsMsg = table !=null && table.Select("SendUserID=" + vUserID).Length > 0 ; //判断是否有未读消息
                bool IsOnline = !IsMsg && Login.IsUserOnline(vUserID);    //判断是否在线
                if (IsOnline || IsMsg)
                {
                    // The name is JavaScript-encoded for the MessageWindowOpen argument, then
                    // attribute-encoded because it sits inside the double-quoted ondblclick.
                    strText.Append("<tr value =\"" + vUserID + "\"  style=\"cursor:hand\" onMouseOver=\"this.className='selectData';\" title=\"双击给他发送消息\" onMouseOut=\"this.className='';\" ondblclick=\"UserOnline_Time_Flag=true;MessageWindowOpen('" + vUserID + "','" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(vUserName)) + "');\" >");
                    if(IsMsg)
                        strText.Append("<td width=20 align=center height=20><span class=\"UserWake\"></span></td>");
                    else if(IsOnline)
                        strText.Append("<td width=20 align=center height=20><span class=\"UserOnlie\"></span></td>");
                    strText.Append("<td>" + HttpUtility.HtmlEncode(vUserName) + "</td><td width=*></td></tr>");
                    vCount++;
                }
            }
            // The second pass appends every user whose UserOnline entry is "0", with the
            // UserEnabled icon, and adds them to vCount.
            if(flag)//显示所有
            {
                //获取图片显示的样式
                for (int y = 0; y < UserIDList.Length; y++)
                {
                    if (EnabledList[y] == "0")
                    {
                        string vUserID = UserIDList[y];
                        string vUserName = UserNameList[y];
                        strText.Append("<tr value =\"" + vUserID + "\"  style=\"cursor:hand\" onMouseOver=\"this.className='selectData';\" title=\"双击给他发送消息\" onMouseOut=\"this.className='';\" ondblclick=\"UserOnline_Time_Flag=true;MessageWindowOpen('" + vUserID + "','" + HttpUtility.HtmlAttributeEncode(HttpUtility.JavaScriptStringEncode(vUserName)) + "');\" >");
                        strText.Append("<td width=20 align=center height=20><span class=\"UserEnabled\"></span></td>");
                        strText.Append("<td>" + HttpUtility.HtmlEncode(vUserName) + "</td><td width=*></td></tr>");
                        vCount++;
                    }
                }
            }
            strText.Append("</table><div Width=\"99.99%\" id=offLineUser></div>");
            strText.Append("</div>");
            // The header is built after the rows so it can show vCount, and the rows are then
            // appended to it. For example, 3 rows from the first pass plus 4 from the second show
            // （7）.
            System.Text.StringBuilder strText1 = new System.Text.StringBuilder();
            strText1.Append("<div class=\"UserOnline1\" ><table ><tr><td><img src=\"../images/SystemManagement/Message/msg_3.gif\"></td><td><span style=\"cursor:hand;\"");
            // The toggle link asks for the opposite mode to the one just rendered.
            strText1.Append(flag ? " onclick=\"window._SysMsg.GetList(false);\">隐藏离线用户" : " onclick=\"window._SysMsg.GetList(true);\">显示全部用户");
            strText1.Append("</span>  （" + vCount + "）&nbsp;</td></tr></table></div>");
            strText1.Append(strText);
            return strText1.ToString();
        }
        /// <summary>
        /// [方法:写入信息框中的用户在线的XML数据]
        /// </summary>
        public string WriteUserOnlineCountXml()
        {
            // Despite its name, this builds a parenthesised JavaScript object literal, not XML.
            System.Text.StringBuilder xDoc = new System.Text.StringBuilder();
            ///先判断是否允许多点登陆
            if (SystemOnline.IsUserOneOnline)
            {
                // Looks up the stored online record of the current user. If its IP differs from
                // the caller's, the reply is IsLogin:true with that other IP and its LoginDate,
                // and no counts are sent.
                DataTable dtTemp = new SystemOnline().IsUserOnline(PublicFuction.CNullToInt64(HttpContext.Current.Session["UserID"]));
                //判断dtTemp是否为空
                if (dtTemp.Rows.Count > 0)
                {
                    if (!dtTemp.Rows[0]["IP"].ToString().Equals(HttpContext.Current.Request.UserHostAddress))
                    {
                        xDoc.Append("({\n");
                        xDoc.Append("IsLogin:true,");
                        xDoc.Append("UserID:\"" + HttpContext.Current.Session["UserID"].ToString() + "\",");
                        xDoc.Append("IP:\"" + dtTemp.Rows[0]["IP"].ToString() + "\",");
                        xDoc.Append("LoginTime:\"" + PublicFuction.CNullToDate(dtTemp.Rows[0]["LoginDate"], "yyyy-MM-dd HH:mm:ss") + "\"");
                        xDoc.Append("})");
                        return xDoc.ToString();
                    }
                }
            }
            string[] UserIDList = (HttpContext.Current.Application["UserID"].ToString()).Split('ゅ');
            string[] UserNameList = (HttpContext.Current.Application["UserName"].ToString()).Split('ゅ');
            string[] EnabledList = (HttpContext.Current.Application["UserOnline"].ToString()).Split('ゅ');
            int vCount = Login.OnLineCount;
            // The normal reply is IsLogin:false with the caller's own IP and the online count from
            // Login.OnLineCount. It also carries SystemMessage.GetMessageUserCount as MessageCount
            // and the current server time as LoginTime.
            xDoc.Append("({\n");
            xDoc.Append("IsLogin:false,");
            xDoc.Append("UserID:\"" + HttpContext.Current.Session["UserID"].ToString() + "\",");
            xDoc.Append("IP:\"" + HttpContext.Current.Request.UserHostAddress + "\",");
            xDoc.Append("OnlineCount:" + vCount + ",");
            xDoc.Append("MessageCount:" + SystemMessage.GetMessageUserCount + ",");
            xDoc.Append("LoginTime:\"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\"");
            xDoc.Append("})");
            return xDoc.ToString();
        }

         /// <summary>
        /// [方法:获取新提醒的数量]
        /// </summary>
        public string GetWakeCount()
        {
            // TypeID defaults to 0, and only 1 adds extra fields.
            int TypeID = Request.QueryString["TypeID"]!=null? PublicFuction.CNullToInt(Request.QueryString["TypeID"]):0;
            System.Text.StringBuilder xDoc = new System.Text.StringBuilder();
            xDoc.Append("({");
            // UserID is written unquoted and falls back to 0 when there is no session value.
            xDoc.Append("UserID:" + (HttpContext.Current.Session["UserID"] != null ? HttpContext.Current.Session["UserID"].ToString() : "0") + ","); 
            xDoc.Append("Count:" + new SystemTimeMessage().getNoReadCount().ToString());
            switch (TypeID)
            {
                case 1://获取顶部页面是否显示提醒图标
                    // WakeShow and MoveType depend on Read permission for "100580". With
                    // permission and a stored parameter of 1, the reply is
                    // ({UserID:5,Count:2,WakeShow:1,MoveType:"1"}); without it, MoveType is an
                    // unquoted 0.
                    bool hasUserID = new COSystemLib.Base.AuthorizationNoMsg("100580").Read;//判断权限是否有查看的权限
                    xDoc.Append(",WakeShow:" + (hasUserID ? "1" : "0")+",");
                    if(hasUserID)
                    {
                        xDoc.Append("MoveType:\""+PublicFuction.CNullToInt(new SystemParamValue().getParamValue("121", "1"))+"\"");
                    }
                    else
                    {
                        xDoc.Append("MoveType:0");
                    }
                    break;
            }
            xDoc.Append("})");
            return xDoc.ToString();
        }

        /// <summary>
        /// [方法:获取提醒列表(用于弹出窗口提示)]
        /// </summary>
        public string GetWakeList()
        {
            System.Text.StringBuilder xDoc = new System.Text.StringBuilder();
            xDoc.Append("({");
            xDoc.Append("UserID:" + (HttpContext.Current.Session["UserID"] != null ? HttpContext.Current.Session["UserID"].ToString() : "0") + ",");
            // The filter is SQL text for findIMessage. It keeps unread rows, where a null IsRead
            // counts as 0, whose WakeDateTime is not later than the database server's current
            // time; 10 is passed alongside it. This reply is not run through GlobalObject.escape.
            DataTable table = new SystemTimeMessage().findIMessage(" And IsNull(A.IsRead,0)=0 And A.WakeDateTime<=getDate() " ,10); 
            xDoc.Append("Rows:" + PublicFunction.Data2Json(table) );
            xDoc.Append("})");
            return xDoc.ToString();
        }
        /// <summary>
        /// [方法:获取提醒信息]
        /// </summary>
        public string GetTimeWake(int TimeID)
        {
            // A positive TimeID fetches that reminder; otherwise ReadWakeMessage supplies the
            // pending ones. Only the first row is shown.
            DataTable table = new DataTable();
            if(TimeID>0)
            {
                table= new SystemTimeMessage().GetWakeMessage(TimeID.ToString());//指定消息
            }
            else
            {
                table = new SystemTimeMessage().ReadWakeMessage();//要提醒的消息
            }            
            System.Text.StringBuilder strText = new System.Text.StringBuilder();
            if (table.Rows.Count > 0)
            {
                DataRow dr = table.Rows[0]; 
                string vID = dr["ID"].ToString();
                string vSendUserName = dr["SendUserName"].ToString();
                string vTitle = dr["Title"].ToString();
                string vContent = dr["Content"].ToString();
                string vLocation = dr["Location"].ToString();
                // A Location that starts with "javascript", once lowercased and stripped of
                // spaces, is used as script unchanged. Anything else becomes an ActionPerform
                // call, so "Page.aspx?id=3" becomes ActionPerform('100580','提醒',
                // 'Page.aspx?id=3').
                if (vLocation.ToLower().Replace(" ", "").IndexOf("javascript", 0) != 0)
                {
                    vLocation = "ActionPerform('100580','提醒', '" + HttpUtility.JavaScriptStringEncode(vLocation) + "')";
                }
                // in a double-quoted onclick: encode &, " and < only, so the script keeps its single quotes
                vLocation = vLocation.Replace("&", "&amp;").Replace("\"", "&quot;").Replace("<", "&lt;");
                // The names cross over: vBusinessDateTime holds WakeDateTime and vWakeDateTime
                // holds BusinessDateTime. The text below shows the second one.
                string vBusinessDateTime = PublicFuction.CNullToDate(dr["WakeDateTime"], "yyyy-MM-dd HH:mm:ss");
                string vWakeDateTime = PublicFuction.CNullToDate(dr["BusinessDateTime"], "yyyy-MM-dd HH:mm:ss");
                // Both links run the location script, then mark the reminder read through
                // _Wake.GetRead and close the popup; vID is inserted unquoted.
                strText.Append("　　<a href=\"javascript:void(0);\" onclick=\"" + vLocation + ";_Wake.GetRead(" + vID + ");_Wake.Close();\" class=\"Class\"> ");
                strText.Append(HttpUtility.HtmlEncode(vSendUserName) + "提醒您，"+ vWakeDateTime + "有一项事件，<font color=#0066cc><U>" + HttpUtility.HtmlEncode(vTitle) + "</U></font>！</a>" +
                               "<div style=\"TEXT-ALIGN: right;padding-right:20;\">"+
                               "<span style=\"padding:1;border:1px solid #c0c0c0;height:18\">"+
                               "<a href=\"javascript:void(0);\" class=\"More\" onclick=\"" + vLocation + ";_Wake.GetRead(" + vID + ");_Wake.Close();\" style=\"width:50;text-align:center;\" title=\"点击阅读详细\">阅读</a>"+
                               "</span></div>");
              // The BGSOUND element asks the browser to play the message sound when the fragment
              // is shown.
              strText.Append("<BGSOUND src=\"../images/SystemManagement/Message/msg.wav\" balance=0  volume=0 loop=1></BGSOUND>");
            }
            // With no row, the escaped result is an empty string.
            return GlobalObject.escape(strText.ToString());
        }
        /// <summary>
        /// [方法:阅读指定的提醒]
        /// </summary>
        /// <param name="ID">指定的提醒ID</param>
        /// <returns></returns>
        public string  ReadWake(long ID)
        { 
            SystemTimeMessage SysActionMessage = new SystemTimeMessage();
            ReturnCode Code= SysActionMessage.ReadWakeMessage(ID.ToString());
            System.Text.StringBuilder xDoc = new System.Text.StringBuilder();
            // The reply pairs the ReturnCode's Code as value with its Summary as text, so a Code
            // of 1 gives ({value:1,text:"<Summary>"}) before escaping.
            xDoc.Append("({value:"+Code.Code+",text:\""+Code.Summary+"\"})");
            return GlobalObject.escape(xDoc.ToString());
        }
        /// <summary>
        /// [方法:设置指定的提醒]
        /// </summary>
        /// <param name="ID">指定的提醒ID</param>
        /// <returns></returns>
        public string SetWake(long ID)
        {
            SystemTimeMessage SysActionMessage = new SystemTimeMessage();
            // The reply has the same shape as ReadWake's, built from the result of SetWake.
            ReturnCode Code = SysActionMessage.SetWake(ID);
            System.Text.StringBuilder xDoc = new System.Text.StringBuilder();
            xDoc.Append("({value:" + Code.Code + ",text:\"" + Code.Summary + "\"})");
            return GlobalObject.escape(xDoc.ToString());
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent attaches Page_Load to Load before base.OnInit, so the handler is
            // in place when Load fires.
            base.OnInit(e);
        }
		
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
