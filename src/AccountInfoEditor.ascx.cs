/*
 * Shows and saves the signed-in user's profile. Loading happens in OnPreRender, which runs after
 * click handlers, so after SaveUInfo_Click updates the server the form is refilled from the stored
 * data. Each property that the self-maintenance setting marks as not writable has its control
 * disabled and restyled. SaveUInfo_Click sends every field back, turning an empty radio choice or
 * unparsable date text into defaults before the update.
 */
using System;
using System.Web.UI.WebControls;
using System.Collections.Generic;

public partial class Controls_AccountInfoEditor : System.Web.UI.UserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {
        this.Page.ClientScript.RegisterClientScriptInclude("MyScript", this.ResolveClientUrl("../Scripts/Main.js"));
        // Items 0 and 1 must exist in the radio list; their captions are replaced with localized
        // text on every request.
        _rdoSex.Items[0].Text = Resources.BPMResource.Com_Male;
        _rdoSex.Items[1].Text = Resources.BPMResource.Com_Female;
    }

    protected override void OnPreRender(EventArgs e)
    {
        BPM.Client.BPMConnection connection = new BPM.Client.BPMConnection();

        #region 加载数据
        try
        {
            connection.WebOpen(this.Page);
            // The user record and the self-maintenance setting come from the same open connection,
            // which finally closes even if loading throws.
            BPM.Client.User user = BPM.Client.User.FromAccount(connection, AspxHelper.LoginUserAccount);
            BPM.Client.UserInfoSelfMantSetting setting = new BPM.Client.UserInfoSelfMantSetting();
            setting.Load(connection);

            _labAccount.Text = user.Account;
            _txtFullName.Text = user.DisplayName;
            _txtDesc.Text = user.Description;
            // Unspecified leaves the radio list unselected; otherwise the enum member name becomes
            // the selected value, the same string SaveUInfo_Click parses back.
            if (user.Sex != BPM.Sex.Unspecified)
                _rdoSex.SelectedValue = user.Sex.ToString();
            _txtBirthday.Text = AspxHelper.DateToString(user.Birthday);
            _txtHRID.Text = user.HRID;
            _txtDateHired.Text = AspxHelper.DateToString(user.DateHired);
            _txtOffice.Text = user.Office;
            _txtCostCenter.Text = user.CostCenter;
            _txtTel.Text = user.OfficePhone;
            _txtHTel.Text = user.HomePhone;
            _txtMTel.Text = user.Mobile;
            _txtEMail.Text = user.EMail;
            _txtWebSite.Text = user.WWWHomePage;

            // Collects the controls whose properties the setting does not allow the user to write;
            // each one is then disabled and given the INPD class. Account is shown in a label and
            // is never frozen.
            List<WebControl> freezeControls = new List<WebControl>();
            if (!setting.CanWrite(BPM.UserProperty.DisplayName)) freezeControls.Add(_txtFullName);
            if (!setting.CanWrite(BPM.UserProperty.Description)) freezeControls.Add(_txtDesc);
            if (!setting.CanWrite(BPM.UserProperty.Sex)) freezeControls.Add(_rdoSex);
            if (!setting.CanWrite(BPM.UserProperty.Birthday)) freezeControls.Add(_txtBirthday);
            if (!setting.CanWrite(BPM.UserProperty.HRID)) freezeControls.Add(_txtHRID);
            if (!setting.CanWrite(BPM.UserProperty.DateHired)) freezeControls.Add(_txtDateHired);
            if (!setting.CanWrite(BPM.UserProperty.Office)) freezeControls.Add(_txtOffice);
            if (!setting.CanWrite(BPM.UserProperty.CostCenter)) freezeControls.Add(_txtCostCenter);
            if (!setting.CanWrite(BPM.UserProperty.OfficePhone)) freezeControls.Add(_txtTel);
            if (!setting.CanWrite(BPM.UserProperty.HomePhone)) freezeControls.Add(_txtHTel);
            if (!setting.CanWrite(BPM.UserProperty.Mobile)) freezeControls.Add(_txtMTel);
            if (!setting.CanWrite(BPM.UserProperty.EMail)) freezeControls.Add(_txtEMail);            
            if (!setting.CanWrite(BPM.UserProperty.WWWHomePage)) freezeControls.Add(_txtWebSite);
            foreach (WebControl control in freezeControls)
            {
                control.Enabled = false;
                control.CssClass = "INPD";
            }
        }
        finally
        {
            connection.Close();
        }
        #endregion

        base.OnPreRender(e);
    }

    protected void SaveUInfo_Click(object sender, EventArgs e)
    {
        #region 加载数据
        DateTime d;
        // A new User object is filled from every input on the form, whether or not OnPreRender
        // froze it, and sent as a whole.
        BPM.Client.User user = new BPM.Client.User();
        user.Account = AspxHelper.LoginUserAccount;
        user.DisplayName = _txtFullName.Text;
        user.Description = _txtDesc.Text;
        // No selected radio item maps to Unspecified; a selected value is parsed by enum name, the
        // inverse of the ToString used in OnPreRender.
        if (string.IsNullOrEmpty(_rdoSex.SelectedValue))
            user.Sex = BPM.Sex.Unspecified;
        else
            user.Sex = (BPM.Sex)System.Enum.Parse(typeof(BPM.Sex), _rdoSex.SelectedValue);
        // Empty or unparsable text, such as "" or "abc", becomes DateTime.MinValue; DateHired
        // below follows the same rule.
        if (DateTime.TryParse(_txtBirthday.Text, out d))
            user.Birthday = d;
        else
            user.Birthday = DateTime.MinValue;
        user.HRID = _txtHRID.Text;
        if (DateTime.TryParse(_txtDateHired.Text, out d))
            user.DateHired = d;
        else
            user.DateHired = DateTime.MinValue;
        user.Office = _txtOffice.Text;
        user.CostCenter = _txtCostCenter.Text;
        user.OfficePhone = _txtTel.Text;
        user.HomePhone = _txtHTel.Text;
        user.Mobile = _txtMTel.Text;
        user.EMail = _txtEMail.Text;
        user.WWWHomePage = _txtWebSite.Text;
        #endregion

        BPM.Client.BPMConnection connection = new BPM.Client.BPMConnection();
        try
        {
            connection.WebOpen(this.Page);
            // The account is passed separately from the user object. A failure propagates after
            // finally closes the connection, so the success label is set only when Update returns.
            BPM.Client.User.Update(connection,AspxHelper.LoginUserAccount, user);
            _labUInfoCaption.ForeColor = System.Drawing.Color.Red;
            _labUInfoCaption.Text = Resources.BPMResource.MSG_ChgUserInfo_Success;
        }
        finally
        {
            connection.Close();
        }
    }
}
