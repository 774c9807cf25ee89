// Stand-in for AjaxPro: RegisterTypeForAjax puts the core script and a class's client proxy on the current page.
using System;
using System.Web;
using System.Web.UI;

namespace AjaxPro
{
    public class Utility
    {
        // Adds <script src> tags for /ajaxpro/core.ashx (once a page) and for the class's proxy
        // /ajaxpro/<Namespace.Class>,<Assembly>.ashx; ASP.NET writes them just inside <form runat="server">.
        public static void RegisterTypeForAjax(Type type)
        {
            HttpContext context = HttpContext.Current;
            Page page = context == null ? null : (context.CurrentHandler ?? context.Handler) as Page;
            if (page == null)
                throw new InvalidOperationException("RegisterTypeForAjax needs to be called while a Page is handling the request.");
            ClientScriptManager cs = page.ClientScript;
            string root = VirtualPathUtility.ToAbsolute("~/ajaxpro/");
            cs.RegisterClientScriptInclude(typeof(Utility), "AjaxPro.core", root + "core.ashx");
            cs.RegisterClientScriptInclude(typeof(Utility), "AjaxPro:" + type.AssemblyQualifiedName,
                root + HttpUtility.UrlPathEncode(UrlName(type)) + ".ashx");
        }

        internal static string UrlName(Type type)
        {
            return type.FullName + "," + type.Assembly.GetName().Name;
        }
    }
}
