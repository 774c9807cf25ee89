/*
 * Registers Page_Load on Load during OnInit, and Page_Load is empty, so this page does no
 * server-side work of its own beyond BasePage.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using AjaxPro;
using COSystemLib.Ado;
using COSystemLib.Base;
using Microsoft.JScript;
using AdministrationLib.Document;

namespace WebRoot.OfficeManagement.RoutinelyManager.Document
{
    public class ReceiveIndex : BasePage
    {
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        protected override void OnInit(System.EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(Page_Load);
        }

    }
}
