/*
 * Builds a user's customised desktop by loading each desk module as a user control into one of
 * three columns: Left, Middle and Right. On first load, loadUserControl reads the modules for the
 * session UserID and places each one in the column named by its Area. When Area is blank, the
 * module goes to the column that has received the fewest modules so far, which getMin finds from a
 * shared counter array. Save passes the client's XML to SystemRoleDesk.SaveUser and returns the
 * escaped result.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using COSystemLib.Base;
using COSystemLib.Ado;
namespace WebRoot.OfficeManagement
{
    /// <summary>
    /// 办公管理中的用户自定义桌面
    /// </summary>
    public partial class UserDesk : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration runs on every request so the client proxy for Save is always emitted,
            // while the columns are filled only on first load.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(UserDesk));  //ajax method
            //出当页面首次加载时才添加
            if (!this.Page.IsPostBack)
            {
                loadUserControl();
            }
        }

        /// <summary>
        /// 加载页面中的内嵌容器
        /// </summary>
        private void loadUserControl()
        {
            // num[0], num[1] and num[2] count the modules already placed in Left, Middle and
            // Right; only blank-Area rows read them, but rows with an explicit Area of 0 to 2
            // still add to them.
            int[] num = new int[3] { 0, 0, 0 };  //用户控件计数器
            DataTable dt = (new SystemRoleDesk()).QueryUserDesk(getSession("UserID").ToString());
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                string Area = "0";  //用户控件展示区
                if (!dt.Rows[i]["Area"].ToString().Equals(""))
                {
                    Area = dt.Rows[i]["Area"].ToString();
                }
                else
                {
                    // For a blank Area the emptiest column is chosen: with counts {2,1,1} getMin
                    // returns 1, so the module goes to Middle.
                    Area = this.getMin(num).ToString();
                }
                switch (Area)
                {
                    case "0":
                        num[0]++;
                        // Each module is wrapped in an LI carrying the row's UserID, ModuleID and
                        // Flag as attributes, and the control at ModuleUrl is loaded between the
                        // opening and closing literals.
                        this.Left.Controls.Add(new LiteralControl("<LI class=\"Desk_M\" RoleID=\"" + dt.Rows[i]["UserID"].ToString() +
                           "\" ModuleID=\"" + dt.Rows[i]["ModuleID"].ToString() +
                           "\" Flag=\"" + dt.Rows[i]["Flag"].ToString() + "\">"));
                        this.Left.Controls.Add(LoadControl(dt.Rows[i]["ModuleUrl"].ToString()));
                        this.Left.Controls.Add(new LiteralControl("</LI>"));
                        break;
                    case "1":
                        num[1]++;
                        this.Middle.Controls.Add(new LiteralControl("<LI class=\"Desk_M\" RoleID=\"" + dt.Rows[i]["UserID"].ToString() +
                           "\" ModuleID=\"" + dt.Rows[i]["ModuleID"].ToString() +
                           "\" Flag=\"" + dt.Rows[i]["Flag"].ToString() + "\">"));
                        this.Middle.Controls.Add(LoadControl(dt.Rows[i]["ModuleUrl"].ToString()));
                        this.Middle.Controls.Add(new LiteralControl("</LI>"));
                        break;
                    case "2":
                        num[2]++;
                        this.Right.Controls.Add(new LiteralControl("<LI class=\"Desk_M\" RoleID=\"" + dt.Rows[i]["UserID"].ToString() +
                          "\" ModuleID=\"" + dt.Rows[i]["ModuleID"].ToString() +
                          "\" Flag=\"" + dt.Rows[i]["Flag"].ToString() + "\">"));
                        this.Right.Controls.Add(LoadControl(dt.Rows[i]["ModuleUrl"].ToString()));
                        this.Right.Controls.Add(new LiteralControl("</LI>"));
                        break;
                    // Any Area value other than 0, 1 or 2 lands in Left without incrementing a
                    // counter, so such modules do not affect where blank-Area modules go.
                    default:
                        this.Left.Controls.Add(new LiteralControl("<LI class=\"Desk_M\" RoleID=\"" + dt.Rows[i]["UserID"].ToString() +
                           "\" ModuleID=\"" + dt.Rows[i]["ModuleID"].ToString() +
                           "\" Flag=\"" + dt.Rows[i]["Flag"].ToString() + "\">"));
                        this.Left.Controls.Add(LoadControl(dt.Rows[i]["ModuleUrl"].ToString()));
                        this.Left.Controls.Add(new LiteralControl("</LI>"));
                        break;
                }
            }
        }
        
        /// <summary>
        /// Returns the index of the smallest element and keeps the first one on ties because the
        /// comparison is strict; {0,0,0} gives 0, so the first blank-Area module goes to Left.
        /// </summary>
        private int getMin(int[] L)
        {
            int locmin = L[0];
            int loc = 0;
            for (int i = 0; i < L.Length; i++)
            {
                if (L[i] < locmin)
                {
                    locmin = L[i];
                    loc = i;
                }
            }
            return loc;
        }
        #region ajax method 保存客户端修改完的信息
        //ajax method 保存客户端修改完的信息
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Save(string UserDeskXML)
        {
            string rtn = "";
            try
            {
                rtn = (new SystemRoleDesk()).SaveUser(UserDeskXML).ToString();

            }
            catch (Exception ex)
            {
                rtn = ex.Message;
            }
            // Either the SaveUser result or the exception message is returned through JScript
            // escape, so the client receives an escaped string in both cases.
            return Microsoft.JScript.GlobalObject.escape(rtn);
        }
        //ajax method
        #endregion
        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法  不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
        }
        #endregion
    }
}
