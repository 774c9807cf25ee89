/*
 * Page code-behind with an empty Page_Load; nothing runs server-side here.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using BPM.Client;

public partial class Forms_TaskRule : WebRoot.BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
       
    }
}
