/*
 * Defines a page whose Load handler is wired by hand in InitializeComponent and does nothing.
 */
using System;
using System.Web;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public partial class UserMuster : System.Web.UI.Page
    {
        private void Page_Load(object sender, EventArgs e)
        {
        }

        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// Subscribes Page_Load to the Load event during OnInit.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
    }
}
