/*
 * Runs a user picker page. Choosing in dar switches dorr between departments (index 0) and roles.
 * Choosing in dorr fills lstAllUser with that department's or role's users. btnAdd copies the
 * selected user into lstSUser, and btnDele removes one. After each change both buttons rebuild the
 * hidden uToUserID and uToUserName fields as comma lists. On first load, setData fills dorr with
 * departments and preloads lstSUser from the username and uservalue query strings.
 */
namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    using COSystemLib;
    using COSystemLib.Ado;
    using COSystemLib.Base;
    using COSystemLib.Business;
    using System;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class UserSelect : BasePage
    {
        protected DropDownList dar;
        protected DropDownList dorr;
        protected Label Label1;
        protected Label Label2;
        protected ListBox lstAllUser;
        protected ListBox lstSUser;
        protected Button btnAdd;
        protected Button btnDele;
        protected HtmlInputHidden uToUserName;
        protected HtmlInputHidden uToUserID;
        private SystemUsers su = new SystemUsers();
        private SystemRoleUser sru = new SystemRoleUser();
        /// <summary>
        /// username and uservalue are read from the query string only on the first request. On
        /// postbacks they stay empty.
        /// </summary>
        protected string username = string.Empty;
        protected string uservalue = string.Empty;

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Nothing happens unless an item is selected in lstAllUser.
            if ((this.lstAllUser.Items.Count > 0) && (this.lstAllUser.SelectedIndex > -1))
            {
                // A user already in lstSUser with the same value is not added again; an alert is
                // written instead.
                if (this.lstSUser.Items.FindByValue(this.lstAllUser.SelectedItem.Value.ToString()) == null)
                {
                    this.lstSUser.Items.Add(this.lstAllUser.SelectedItem);
                    if (this.lstSUser.Items.Count > 0)
                    {
                        // The hidden fields are rebuilt from scratch each time, with a trailing
                        // comma after every entry. Two users give "1,2," and "A,B,".
                        this.uToUserID.Value = "";
                        this.uToUserName.Value = "";
                        for (int j = 0; j < this.lstSUser.Items.Count; j++)
                        {
                            HtmlInputHidden uToUserID = this.uToUserID;
                            uToUserID.Value = uToUserID.Value + this.lstSUser.Items[j].Value + ",";
                            HtmlInputHidden uToUserName = this.uToUserName;
                            uToUserName.Value = uToUserName.Value + this.lstSUser.Items[j].Text + ",";
                        }
                    }
                }
                else
                {
                    base.Response.Write("<script language=javascript>alert('此用户名已存在')</script>");
                }
            }
        }

        private void btnDele_Click(object sender, EventArgs e)
        {
            if (this.lstSUser.Items.Count > 0)
            {
                this.lstSUser.Items.Remove(this.lstSUser.SelectedItem);
            }
            // Clearing before the rebuild means an emptied list leaves both hidden fields as "".
            this.uToUserID.Value = "";
            this.uToUserName.Value = "";
            if (this.lstSUser.Items.Count > 0)
            {
                for (int i = 0; i < this.lstSUser.Items.Count; i++)
                {
                    HtmlInputHidden uToUserID = this.uToUserID;
                    uToUserID.Value = uToUserID.Value + this.lstSUser.Items[i].Value + ",";
                    HtmlInputHidden uToUserName = this.uToUserName;
                    uToUserName.Value = uToUserName.Value + this.lstSUser.Items[i].Text + ",";
                }
            }
        }

        private void dar_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 binds dorr to departments. Any other index binds it to roles.
            if (this.dar.SelectedIndex == 0)
            {
                new BindData(null, this.dorr, "System_Department", "DepartmentName", "DepartmentID", null, "");
            }
            else
            {
                new BindData(null, this.dorr, "System_Roles", "RoleName", "RoleID", null, "");
            }
        }

        private void dorr_SelectedIndexChanged(object sender, EventArgs e)
        {
            // dar's index decides which kind of id dorr holds, so this branch has to mirror
            // dar_SelectedIndexChanged.
            if (this.dar.SelectedIndex == 0)
            {
                this.ViewState["departmentID"] = this.dorr.Items[this.dorr.SelectedIndex].Value;
                this.su.findByDepartment(this.ViewState["departmentID"].ToString(), null);
                if (this.su.RowsCount != 0)
                {
                    this.lstAllUser.DataMember = "System_Users";
                    this.lstAllUser.DataSource = this.su.Datatable;
                    this.lstAllUser.DataTextField = "UserName";
                    this.lstAllUser.DataValueField = "UserID";
                    this.lstAllUser.DataBind();
                }
                else
                {
                    // A department with no users clears the list rather than leaving the previous
                    // department's users.
                    this.lstAllUser.Items.Clear();
                }
            }
            else
            {
                // The role branch always binds, even when the role has no users. Its text field is
                // "userName".
                this.ViewState["roleID"] = this.dorr.Items[this.dorr.SelectedIndex].Value;
                this.sru.findByRole(this.ViewState["roleID"].ToString());
                this.lstAllUser.DataMember = "System_RoleUser";
                this.lstAllUser.DataSource = this.sru.Datatable;
                this.lstAllUser.DataTextField = "userName";
                this.lstAllUser.DataValueField = "UserID";
                this.lstAllUser.DataBind();
            }
        }

        private void InitializeComponent()
        {
            this.dar.SelectedIndexChanged += new EventHandler(this.dar_SelectedIndexChanged);
            this.dorr.SelectedIndexChanged += new EventHandler(this.dorr_SelectedIndexChanged);
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnDele.Click += new EventHandler(this.btnDele_Click);
            base.Load += new EventHandler(this.Page_Load);
        }

        private void Page_Load(object sender, EventArgs e)
        {
            if (!base.Page.IsPostBack)
            {
                this.username = PublicFuction.CNullToStr(base.Request.QueryString["username"]);
                this.uservalue = PublicFuction.CNullToStr(base.Request.QueryString["uservalue"]);
                this.setData();
            }
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        protected override void setData()
        {
            new Department().DepSelect(this.dorr, null);
            // The literal text "undefined" is treated as empty.
            if (this.username == "undefined")
            {
                this.username = "";
            }
            if (this.uservalue == "undefined")
            {
                this.uservalue = "";
            }
            if (!this.username.Equals(""))
            {
                string[] tmpNames = new string[0];
                string[] tmpValues = new string[0];
                // Values are split without RemoveEmptyEntries and then compacted below. Names drop
                // empty entries here.
                tmpValues = this.uservalue.Split(new char[] { ',' });
                tmpNames = this.username.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                // Sized to the longer array so that index i is valid for every name.
                string[] arrayTmpValue = new string[Math.Max(tmpNames.Length, tmpValues.Length)];
                int tt = 0;
                for (int p = 0; p < tmpValues.Length; p++)
                {
                    if (tmpValues[p].Length > 0)
                    {
                        // Empty values are skipped. For username "A,B," and uservalue "1,,2",
                        // arrayTmpValue becomes [1,2,null], giving A=1 and B=2.
                        arrayTmpValue[tt] = tmpValues[p];
                        tt++;
                    }
                }
                for (int i = 0; i < tmpNames.Length; i++)
                {
                    ListItem user = new ListItem();
                    user.Text = tmpNames[i];
                    // A name with no matching non-empty value gets a null value.
                    user.Value = arrayTmpValue[i];
                    this.lstSUser.Items.Add(user);
                }
            }
        }
    }
}
