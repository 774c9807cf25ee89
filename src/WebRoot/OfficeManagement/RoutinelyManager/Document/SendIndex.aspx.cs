/*
 * Code-behind for a page that runs no server logic of its own; only the BasePage behaviour
 * applies.
 */
using System;
using System.Web;
using System.Web.UI;

namespace WebRoot.OfficeManagement.RoutinelyManager.Document
{
	public class SendIndex : BasePage
	{
        /// <summary>
        /// Attached to the Load event by InitializeComponent, so it runs on every request but does
        /// nothing.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {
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
