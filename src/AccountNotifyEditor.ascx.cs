/*
 * Lets the signed-in user choose which notification providers may reach them. OnPreRender lists
 * every provider as a checkbox, ticked unless its name is in the user's rejected list, and
 * _btnSave_Click stores the unticked names as the new rejected list. The click runs before
 * OnPreRender, so the list shown after saving is rebuilt from the stored setting.
 */
using System;
using System.Web.UI.WebControls;

public partial class Controls_AccountNotifyEditor : System.Web.UI.UserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {
        this.Page.ClientScript.RegisterClientScriptInclude("MyScript", this.ResolveClientUrl("../Scripts/Main.js"));

        _labAccount.Text = AspxHelper.LoginUserAccount;
    }

    protected override void OnPreRender(EventArgs e)
    {
        BPM.Client.BPMConnection connection = new BPM.Client.BPMConnection();
        try
        {
            connection.WebOpen(this.Page);
            BPM.Client.Notify.NotifyProviderInfoCollection providers = BPM.Client.Notify.NotifyManager.GetProviders(connection);
            BPM.Client.UserCommonInfo uInfo = BPM.Client.UserCommonInfo.FromAccount(connection, AspxHelper.LoginUserAccount);
            // Clearing first means each render shows exactly the providers returned now, with no
            // items left over from the previous request.
            _chksProvider.Items.Clear();
            foreach (BPM.Client.Notify.NotifyProviderInfo p in providers)
            {
                ListItem item = new ListItem(p.Name, p.Name);
                item.Selected = !uInfo.RejectedNotifys.Contains(p.Name);
                _chksProvider.Items.Add(item);
            }
        }
        finally
        {
            connection.Close();
        }
        base.OnPreRender(e);
    }
    protected void _btnSave_Click(object sender, EventArgs e)
    {
        // The saved setting is a reject list: with providers A, B and C and only B unticked, the
        // collection holds just B.
        BPM.BPMObjectNameCollection rejectedNotifys = new BPM.BPMObjectNameCollection();
        foreach (ListItem item in _chksProvider.Items)
        {
            if (!item.Selected)
                rejectedNotifys.Add(item.Value);
        }

        BPM.Client.BPMConnection connection = new BPM.Client.BPMConnection();
        try
        {
            connection.WebOpen(this.Page);
            BPM.Client.User.SaveNotifySetting(connection, AspxHelper.LoginUserAccount, rejectedNotifys);
            _labCaption.ForeColor = System.Drawing.Color.Red;
            _labCaption.Text = Resources.BPMResource.MSG_ChgUserInfo_Success;
        }
        finally
        {
            connection.Close();
        }
    }
}
