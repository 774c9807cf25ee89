/*
 * On first load, shows how many customer-care items exist for care types 1 to 5, with one label
 * per type.
 */
namespace WebRoot.OfficeManagement.Main
{
    using COSystemLib.Base;
    using System;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class CustomerCare : BasePage
    {
        protected Label lblCareType1;
        protected Label lblCareType2;
        protected Label lblCareType3;
        protected Label lblCareType4;
        protected Label lblCareType5;
        protected HtmlForm Form1;

        private void BindControl()
        {
            // Each count comes from a fresh CustomerCare instance, queried with the type code "1"
            // to "5" as a string.
            lblCareType1.Text = new WyglClass.Tenement.CustomerCare().GetCustomerCareCountForContract("1").ToString();
            lblCareType2.Text = new WyglClass.Tenement.CustomerCare().GetCustomerCareCountForContract("2").ToString();
            lblCareType3.Text = new WyglClass.Tenement.CustomerCare().GetCustomerCareCountForContract("3").ToString();
            lblCareType4.Text = new WyglClass.Tenement.CustomerCare().GetCustomerCareCountForContract("4").ToString();
            lblCareType5.Text = new WyglClass.Tenement.CustomerCare().GetCustomerCareCountForContract("5").ToString();
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Counts are queried only on the first request; postbacks do not refresh them.
            if (!IsPostBack)
            {
                BindControl();
            }
        }
    }
}
