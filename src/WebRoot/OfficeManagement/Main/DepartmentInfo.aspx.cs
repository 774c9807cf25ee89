/*
 * Page whose Page_Load, attached in OnInit, does nothing, so only the markup renders.
 */
namespace WebRoot.OfficeManagement.Main
{
    using COSystemLib.Base;
    using System;

    public class DepartmentInfo : BasePage
    {
        private void Page_Load(object sender, EventArgs e)
        {
        }

        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            base.Load += Page_Load;
        }
    }
}
