/*
 * Lists users currently active on the server, in a table with a check cell per user. Page_Load
 * sends unauthenticated requests to the login page. It then fetches the active users and their
 * count over one connection that is closed before rendering, and writes a caption, a header row,
 * one row per user and a closing separator. Every user-supplied value is HTML-encoded before it is
 * placed in a cell.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;
using BPM.Client;

public partial class Controls_ActiveUsersList : ListBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The return keeps the data load and table build from running for an anonymous request.
        if (!AspxHelper.IsAuthenticated)
        {
            FormsAuthentication.RedirectToLoginPage();
            return;
        }

        this.Page.ClientScript.RegisterClientScriptInclude("MyScript", this.ResolveClientUrl("../Scripts/Main.js"));

        #region 加加数据
        BPMConnection connection = new BPMConnection();
        ActiveUserCollection users = null;
        int count = 0;
        try
        {
            connection.WebOpen();
            // Both calls pass the same value, 20, so the list and the count are asked for with the
            // same argument.
            users = LoginManager.GetActiveUsers(connection, 20);
            count = LoginManager.GetActiveUserCount(connection, 20);
        }
        finally
        {
            connection.Close();
        }
        #endregion

        #region 构建显示

        // The count and users.Count go into the caption as separate numbers wrapped in red font
        // tags; the resource string supplies the surrounding text.
        _labCaption1.Text = "&nbsp;" + string.Format(Resources.BPMResource.Admin_CtrlAU_Caption1, "<font color=\"#cc0000\">" + count + "</font>", "<font color=\"#cc0000\">" + users.Count + "</font>");

        TableRow tableRow = CreateHeaderRow(); _table.Rows.Add(tableRow);

        tableRow.Cells.Add(CreateCheckColumn());
        tableRow.Cells.Add(CreateSepratorColumn());

        TableCell cell = CreateColumn(Resources.BPMResource.Com_Account, 180); cell.Style.Add("text-align", "left"); tableRow.Cells.Add(cell);
        tableRow.Cells.Add(CreateSepratorColumn());
        cell = CreateColumn(Resources.BPMResource.Com_FullName, 120); cell.Style.Add("text-align", "left"); tableRow.Cells.Add(cell);
        tableRow.Cells.Add(CreateSepratorColumn());
        cell = CreateColumn(Resources.BPMResource.ActMgr_Tel, 120); cell.Style.Add("text-align", "left"); tableRow.Cells.Add(cell);
        tableRow.Cells.Add(CreateSepratorColumn());
        cell = CreateColumn(Resources.BPMResource.ActMgr_EMail, -120); cell.Style.Add("text-align", "left"); tableRow.Cells.Add(cell);
        tableRow.Cells.Add(CreateSepratorColumn());
        cell = CreateColumn(Resources.BPMResource.ActiveUser_LastActive, 160); cell.Style.Add("text-align", "left"); tableRow.Cells.Add(cell);

        if (users != null)
        {
            foreach (ActiveUser user in users)
            {
                tableRow = CreateItemRow(); _table.Rows.Add(tableRow);

                tableRow.Cells.Add(CreateCheckCell(user));

                cell = CreateCell(HttpUtility.HtmlEncode(user.Account), 1); tableRow.Cells.Add(cell);
                tableRow.Cells.Add(CreateEmptyCell(1));
                cell = CreateCell(HttpUtility.HtmlEncode(user.DisplayName), 1); tableRow.Cells.Add(cell);
                tableRow.Cells.Add(CreateEmptyCell(1));
                cell = CreateCell(HttpUtility.HtmlEncode(user.OfficePhone), 1); tableRow.Cells.Add(cell);
                tableRow.Cells.Add(CreateEmptyCell(1));
                cell = CreateCell(HttpUtility.HtmlEncode(user.EMail), 1); tableRow.Cells.Add(cell);
                tableRow.Cells.Add(CreateEmptyCell(1));
                cell = CreateCell(AspxHelper.DateToStringL(user.LastActiveDate), 1); tableRow.Cells.Add(cell);
            }
        }

        // 11 equals the header row's cell count: the check column, five titled columns and five
        // separators.
        _table.Rows.Add(CreateHSeprator1(11));

        #endregion

        base.OnPreRender(e);
    }

    protected TableCell CreateCheckCell(BPM.Client.User user)
    {
        // The base helper builds the cell; its first control takes the account as ID, so each
        // row's check control can be traced back to its user.
        TableCell cell = CreateCheckCell();
        cell.Controls[0].ID = user.Account;

        return cell;
    }
}
