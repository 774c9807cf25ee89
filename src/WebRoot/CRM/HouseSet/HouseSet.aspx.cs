using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using COSystemLib;
using COSystemLib.Base;
using WebRoot.MemberCS;

namespace WebRoot.CRM.HouseSet
{
    /// <summary>
    /// Summary description for HouseSet.
    /// </summary>
    public class HouseSet : BasePage
    {
        #region 声明控件
        /// <summary>
        /// 控件：resultHolder
        /// </summary>
        protected System.Web.UI.WebControls.PlaceHolder resultHolder;
        #endregion

        #region Page_Load: 处理参数，初始化部分控件
        /// <summary>
        /// The page sets nothing here; all of its content comes from the markup.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
        }
        #endregion

        #region Web Form Designer generated code
        /// <summary>
        /// The Load handler must be attached before base.OnInit runs.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
