/*
 * Fills lstCodeRole on the first request with the System_ParamValue rows of one fixed parameter
 * type, ordered by OrderID. Each item shows ParamValueName and carries ParamValue. Page_Load first
 * stores the Rolefix query value in a protected field, then binds. Any failure is shown to the
 * user through PopMsg instead of an error page.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WyglClass.Tenement;
using WyglClass;
using COSystemLib.Base;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public class CodeRoleSelect : BasePage
    {
        protected System.Web.UI.WebControls.ListBox lstCodeRole;
        protected string Rolefix = string.Empty;
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                try
                {
                    // If Rolefix is absent, the indexer returns null and ToString throws. The
                    // catch then shows a popup and BindRole never runs.
                    Rolefix = Request.QueryString["Rolefix"].ToString();
                    BindRole();
                }
                catch (Exception ex)
                {
                    COSystemLib.Base.PublicFuction.PopMsg(ex.Message);
                }

            }
        }
        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
        private void BindRole()
        {
            string strsql = "select * from System_ParamValue where ParamTypeID='90100505' order by OrderID";
            System.Data.DataTable dt = new System.Data.DataTable();
            try
            {
                ReturnCode RetC = COSystemLib.DataSource.Query(strsql, null, dt);
                // A negative code signals a failed query; its message is appended to the error
                // text.
                if (RetC.Code < 0)
                {
                    throw (new Exception("查询业务编码规则失败！原因：" + RetC.Message));
                }

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string value = dt.Rows[i]["ParamValue"].ToString();
                    string name = dt.Rows[i]["ParamValueName"].ToString();
                    ListItem li = new ListItem(name, value);
                    lstCodeRole.Items.Add(li);
                }
            }
            catch (Exception ex)
            {
                // Only the message is carried over, and Page_Load's catch turns it into the popup.
                throw (new Exception(ex.Message));
            }
        }
    }
}
