/*
 * Page code with no server logic. It declares two text boxes, five labels and a link button, and
 * OnInit wires an empty Page_Load, so the page only renders its declared controls.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib;
using WyglClass;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public class ConsumeCardPayTransfer : BasePage
    {
        protected System.Web.UI.WebControls.TextBox tmpValue;
        protected System.Web.UI.WebControls.TextBox frmName;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.LinkButton LinkButtonHidden;

        private void Page_Load(object sender, System.EventArgs e)
        {
        }
        #region Web 窗体设计器生成的代码
        /// <summary>
        /// InitializeComponent runs before base.OnInit so that the Load handler is attached.
        /// </summary>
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
    }
}
