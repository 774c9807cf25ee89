/*
 * Code-behind for the certificate index page, whose load handler does nothing.
 */
namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    using System;

    public class UserCertificateIndex : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
