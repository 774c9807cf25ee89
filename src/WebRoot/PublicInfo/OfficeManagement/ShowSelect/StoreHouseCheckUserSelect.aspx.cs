/*
 * On the first request, fills the check-user text boxes with the signed-in user's id and name from
 * session; postbacks keep whatever the boxes hold.
 */
using System;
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
    public class StoreHouseCheckUserSelect : BasePage
    {
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.TextBox tmpValue;
        protected System.Web.UI.WebControls.TextBox frmName;
        protected System.Web.UI.WebControls.LinkButton LinkButtonHidden;
        protected System.Web.UI.WebControls.TextBox CheckUserID;
        protected System.Web.UI.WebControls.TextBox CheckUserName;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnOK;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                InitForm();				
            }
        }

        private void InitForm()
        {

            // Both session entries must exist; a missing UserID or UserName throws during load.
            CheckUserID.Text = Session["UserID"].ToString();
            CheckUserName.Text = Session["UserName"].ToString();
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
