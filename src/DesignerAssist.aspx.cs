/*
 * Replies with only an HTML comment that holds the request's scheme, host and port plus the
 * application path, which is empty for a root application.
 */
using System;

public class Forms_DesignerAssist : System.Web.UI.Page
{
	protected void Page_Load(object sender, EventArgs e)
	{
		Response.Clear();

        string _baseUrl = this.Page.Request.Url.GetLeftPart(UriPartial.Authority);
        string _appDir = System.Web.HttpRuntime.AppDomainAppVirtualPath;
        if (_appDir == "/")
            _appDir = string.Empty;

		Response.Write("<!--" + _baseUrl + _appDir + "-->");
	}
}
