/*
 * Builds a two-list role picker. Roles already chosen arrive as comma-separated RoleName and
 * RoleID query values and go into ListBox2. ListBox1 is bound to every role whose id is not among
 * them. setData runs only on the first request, and ToIDList reduces the RoleID list to plain
 * numbers before it enters the exclusion filter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;
using COSystemLib.Ado;
using COSystemLib.Business;


namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public class RoleSelect : BasePage
    {
        protected System.Web.UI.WebControls.ListBox ListBox1;
        protected System.Web.UI.WebControls.ListBox ListBox2;
        protected System.Web.UI.HtmlControls.HtmlForm House_Block_Index;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                //属性初始化调用
                this.setData();
            }
        }
        /// <summary>
        /// 绑定数据
        /// </summary>
        protected override void setData()
        {

            // Both values default to empty. RoleName drives the selected list; RoleID supplies
            // both the selected values and the exclusion.
            string RoleNames = Request.QueryString["RoleName"] != null ? Request.QueryString["RoleName"] : "";

            string RoleIDs = Request.QueryString["RoleID"] != null ? Request.QueryString["RoleID"] : "";

            if (!RoleNames.Equals(""))
            {
                string[] roleName = new string[0];
                roleName = RoleNames.Split(',');

                string[] roleID = new string[0];
                roleID = RoleIDs.Split(',');

                // Empty id entries are skipped and the rest are packed from the front, so names
                // pair with ids by position among the non-empty ids. For example, RoleID ,5,,7
                // with RoleName A,B gives A=5 and B=7.
                string[] newRoleID = new string[roleName.Length];
                int j = 0;
                for (int i = 0; i < roleID.Length; i++)
                {
                    if (roleID[i].Length > 0)
                    {
                        newRoleID[j] = roleID[i];
                        j++;
                    }
                }



                for (int i = 0; i < roleName.Length; i++)
                {

                    ListItem li = new ListItem();
                    li.Text = roleName[i];
                    li.Value = newRoleID[i];
                    ListBox2.Items.Add(li);


                }
            }


            string roleSQL = string.Empty;

            // Entries that do not parse as a number are dropped. When none remain, no filter is
            // added and ListBox1 lists every role.
            string safeRoleIDs = ToIDList(RoleIDs);
            if (!safeRoleIDs.Equals(""))
                roleSQL += " And A.RoleID Not IN(" + safeRoleIDs + @") 
";
            DataTable roleDt = new SystemRoles().query2(roleSQL);
            ListBox1.DataSource = roleDt;
            // Items show DepartmentRoleName and carry RoleID as their value.
            ListBox1.DataTextField = "DepartmentRoleName";
            ListBox1.DataValueField = "RoleID";
            ListBox1.DataBind();
        }

        /// <summary>
        /// 只保留数字ID
        /// </summary>
        private static string ToIDList(string ids)
        {
            // Each entry is trimmed, parsed as a long and written back in canonical form. For
            // example, " 12, x,007" yields "12,7".
            List<string> list = new List<string>();
            foreach (string id in ids.Split(','))
            {
                long value;
                if (long.TryParse(id.Trim(), out value))
                    list.Add(value.ToString());
            }
            return string.Join(",", list.ToArray());
        }

        #region Web 窗体设计器生成的代码

        override protected void OnInit(EventArgs e)
        {

            InitializeComponent();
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
