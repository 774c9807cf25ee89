/*
 * Shows registration details on the About page. On first load, getSet reads them from
 * COSystemLib.Ado.Register into public string fields that the page markup displays. Any exception
 * while reading is swallowed, and the fields then stay empty strings.
 */
using System;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace WebRoot.OfficeManagement.SystemManager.system
{
	/// <summary>
	/// About 的摘要说明。
	/// </summary>
    public class About : System.Web.UI.Page
    {
        public string Ver = string.Empty;
        public string CompanyName = string.Empty;
        public string ValidityDate = string.Empty;
        public string UpgradeDate = string.Empty;
        public string MaxProject = string.Empty;
        public string MaxAccount = string.Empty;

        private void Page_Load(object sender, System.EventArgs e)
		{
            if (!this.Page.IsPostBack)
            {
                try
                {
                    getSet();
                }
                catch
                {
                }
            }
		}

        private void getSet()
        {
            COSystemLib.Ado.Register mdl = new COSystemLib.Ado.Register();

            Ver = mdl.Ver;
            CompanyName = mdl.CompanyName;
            // The upgrade date keeps the time of day, while the validity date shows only the date.
            // The numeric limits are converted to text for display.
            UpgradeDate = mdl.UpgradeDate.ToString("yyyy-MM-dd HH:mm:ss");
            ValidityDate = mdl.ValidityDate.ToString("yyyy-MM-dd");
            MaxProject = mdl.MaxProject.ToString();
            MaxAccount = mdl.MaxAccount.ToString();
        }

		#region Web 窗体设计器生成的代码
        /// <summary>
        /// 引发 Init 事件。
        /// </summary>
        /// <param name="e">包含事件数据的 System.EventArgs</param>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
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
