/*
 * Empty Page_Load; this page's code-behind performs no work.
 */
using System;

public partial class Forms_TaskRuleEditor : WebRoot.BasePage
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
}
