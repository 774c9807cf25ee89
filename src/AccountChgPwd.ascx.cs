/*
 * User control code-behind whose only handler, Page_Load, is empty.
 */
using System;
using System.Web.UI.WebControls;

public partial class Controls_AccountChgPwd : System.Web.UI.UserControl
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
}
