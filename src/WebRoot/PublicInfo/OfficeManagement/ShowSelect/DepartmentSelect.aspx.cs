/*
 * Department list picker. On the first request it fills ListBox1 from System_Department through
 * COSystemLib.BindData, showing DepartmentName and carrying DepartmentID as the value. ListBox2
 * starts empty.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public class DepartmentSelect : BasePage
    {
        protected System.Web.UI.WebControls.ListBox ListBox1;
        protected System.Web.UI.WebControls.ListBox ListBox2;
        protected System.Web.UI.HtmlControls.HtmlForm House_Block_Index;

        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                this.setData();
            }
        }

        /// <summary>
        /// Overrides the BasePage hook. Here it is called only from Page_Load on the first request.
        /// </summary>
        protected override void setData()
        {
            #region 部门信息绑定
            new COSystemLib.BindData(null, this.ListBox1, "System_Department", "DepartmentName", "DepartmentID", null, "");
            #endregion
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
    }
}
