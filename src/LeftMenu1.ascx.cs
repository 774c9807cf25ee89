/*
 * Provides a captioned side-menu control and three small controls that fill it with fixed links.
 * Controls_LeftMenu1 styles its Menu in Page_Load and exposes Caption and Items. Each of the other
 * controls sets that caption, clears the Items, and adds its own entries (text, icon, target page)
 * in its own Page_Load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class Controls_LeftMenu1 : System.Web.UI.UserControl
{
	protected System.Web.UI.WebControls.Label _labCaption;
	protected System.Web.UI.WebControls.Menu _mainMenu;

	protected void Page_Load(object sender, EventArgs e)
	{
		// Static items get a leading non-breaking space; Menu1 is the normal class and Menu2
		// applies on hover.
		_mainMenu.StaticItemFormatString = "&nbsp;{0}";
		_mainMenu.CssClass = "Menu1";
		_mainMenu.StaticHoverStyle.CssClass = "Menu2";
	}

	public string Caption
	{
		get { return _labCaption.Text; }
		set { _labCaption.Text = value; }
	}

	/// <summary>
	/// Exposes the inner Menu's own collection, so the host controls' Clear and Add calls act on
	/// the rendered menu.
	/// </summary>
	public MenuItemCollection Items
	{
		get { return _mainMenu.Items; }
	}
}

public class Controls_LeftMenuAccount : System.Web.UI.UserControl
{
	protected Controls_LeftMenu1 _mainMenu;

	protected void Page_Load(object sender, EventArgs e)
	{
		_mainMenu.Caption = Resources.BPMResource.ActMgr_ActMgr;
		// Clearing first means only these four entries appear, whatever the collection already
		// held.
		_mainMenu.Items.Clear();
		_mainMenu.Items.Add(new MenuItem(Resources.BPMResource.ActMsg_Menu_UserInfo, null, "../Images/userinfo16.gif", "../Common/AccountInfo.aspx"));
		_mainMenu.Items.Add(new MenuItem(Resources.BPMResource.ActMsg_Menu_ChgPWD, null, "../Images/key16.gif", "../Common/AccountChgPwd.aspx"));
		_mainMenu.Items.Add(new MenuItem(Resources.BPMResource.ActMsg_Menu_SetupMails, null, "../Images/mail16.gif", "../Common/AccountNotify.aspx"));
		_mainMenu.Items.Add(new MenuItem(Resources.BPMResource.ActMsg_Menu_TaskRule, null, "../Images/mail16.gif", "../Common/TaskRule.aspx"));
	}
}

public class Controls_LeftMenuCommon1 : System.Web.UI.UserControl
{
	protected Controls_LeftMenu1 _mainMenu;

	protected void Page_Load(object sender, EventArgs e)
	{
		_mainMenu.Caption = Resources.BPMResource.Admin_MenuCS_Caption;
		// Same pattern with a single administration entry.
		_mainMenu.Items.Clear();
		_mainMenu.Items.Add(new MenuItem(Resources.BPMResource.Admin_MenuCS_ActiveUsers, null, "../Images/userinfo16.gif", "../Admin/ActiveUsers.aspx"));
	}
}

public class Controls_LeftMenuCommon2 : System.Web.UI.UserControl
{
	protected Controls_LeftMenu1 _mainMenu;

	protected void Page_Load(object sender, EventArgs e)
	{
		_mainMenu.Caption = Resources.BPMResource.Admin_MenuLog_Caption;
		// Same pattern with a single log entry.
		_mainMenu.Items.Clear();
		_mainMenu.Items.Add(new MenuItem(Resources.BPMResource.Admin_MenuLog_AppLog, null, "../Images/userinfo16.gif", "../Admin/AppLog.aspx"));
	}
}
