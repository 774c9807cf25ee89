/*
 * Serves a user-picker page whose department tree spans every root department regardless of Status
 * or the current user's permissions. Its child nodes are requested with Action=all. On first load
 * it writes the tree script, binds the role, post, state and business lists, and rebuilds the
 * chosen-user list from the username and uservalue query parameters by pairing names with IDs by
 * position.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using BPM;
using COSystemLib;
using System.Security.Cryptography;
using System.Text;
using COSystemLib.Ado;
using COSystemLib.Base;
namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public class UserSelectMoreAll : BasePage
    {
        protected Button btnSearch;
        protected HtmlForm Form1;
        protected PlaceHolder jsPc;
        protected DropDownList dorr;
        protected TextBox txtUserName;
        protected DropDownList RoleID;
        protected HtmlInputText txtDepartmentName;
        protected HtmlInputHidden hidDepartmentID;
        protected DropDownList States;
        protected DropDownList PostID;
        protected DropDownList BusinessID;
        protected ListBox lstAllUser;
        protected ListBox lstSUser;
        protected TextBox tmpValue;
        protected TextBox frmName;
        protected LinkButton LinkButtonHidden;

        protected string username = "";
        protected string uservalue = "";

        protected StringBuilder jsText = new StringBuilder();

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registered on every request, postbacks included, so the client-side AjaxPro proxies
            // are present.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(UserSelectMore));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.SystemManager.system.DepartmentTree));
            if (!Page.IsPostBack)
            {
                // Unlike the other pickers there is no Status filter and no department scoping, so
                // all roots, whatever their Status, are listed.
                string strSQL = " And IsNull(A.FatherDepartmentID,'') IN('','0') \n";

                DataTable dtDepartments = new SystemDepartment().TeeeQuery(strSQL);
                jsText.Append("<script language=javascript> ");
                jsText.Append("var tree = new WebFXTree('公司部门'); ");
                for (int i = 0; i < dtDepartments.Rows.Count; i++)
                {
                    DataRow row = dtDepartments.Rows[i];
                    string img = string.Empty;
                    // HasChild other than "1" gives a leaf icon.
                    if (!row["HasChild"].ToString().Equals("1")) img = IPATH + "/images/tree/file.png";
                    // The name is HTML-encoded, then JS-encoded for the script literal. Children
                    // always load with Action=all, keeping the unrestricted scope.
                    jsText.Append("tree.add(new WebFXLoadTreeItem(\"" + HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(row["DepartmentName"].ToString())) + "\", \"QueryDepartmentChildren.aspx?Action=all&ParentID=" + row["DepartmentID"].ToString() + "\", \"javascript:listInfo('" + row["DepartmentID"].ToString() + "')\", \"\", \"" + img + "\", \"" + img + "\"));");
                }
                jsText.Append("document.write(tree); ");
                jsText.Append("</script>");
                jsPc.Controls.Add(new LiteralControl(jsText.ToString()));

                // Runs only on the first request, after the tree script is queued.
                initsetDate();
            }
        }


        /// <summary>
        /// 初始化数据
        /// </summary>
        private void initsetDate()
        {
            //初始职位
            BindData bd = new BindData(null, dorr, "System_Roles", "RoleName", "RoleID", null, "");
            BindData bd1 = new BindData(null, RoleID, "System_Roles", "RoleName", "RoleID", null, "");
            BindData bd2 = new BindData("30", PostID, 1, "");
            BindData bd3 = new BindData("31", States, 1, "");
            BindData bd4 = new BindData("10400501", BusinessID, 1, null);
            username = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["username"]);
            uservalue = COSystemLib.Base.PublicFuction.CNullToStr(Request.QueryString["uservalue"]);

            // Literal "undefined" values count as empty.
            if (username == "undefined")
            {
                username = "";
            }
            if (uservalue == "undefined")
            {
                uservalue = "";
            }
            if (!username.Equals(""))
            {
                string[] arrayValue = new string[0];
                arrayValue = username.Split(',');

                string[] UserIDs = new string[0];
                UserIDs = uservalue.Split(',');

                // Non-empty IDs are packed in order, capped at the name count. For example, "3,,4"
                // gives ["3","4"].
                string[] uservalues = new string[arrayValue.Length];
                int ss = 0;
                for (int i = 0; i < UserIDs.Length; i++)
                {
                    if (UserIDs[i].Length > 0 && ss < uservalues.Length)
                    {
                        uservalues[ss] = UserIDs[i];
                        ss++;
                    }
                }
                // Pairs the i-th name with the i-th packed ID, skipping empty names. "A,B" with
                // "3,,4" gives A=3 and B=4.
                for (int i = 0; i < arrayValue.Length; i++)
                {
                    if (arrayValue[i].Length == 0) continue;
                    ListItem li = new ListItem();
                    li.Text = arrayValue[i];
                    li.Value = uservalues[i];
                    lstSUser.Items.Add(li);
                }
            }

        }

        protected override void OnInit(EventArgs e)
        {
            // InitializeComponent runs before base.OnInit, and it is empty.
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
        }
    }
}
