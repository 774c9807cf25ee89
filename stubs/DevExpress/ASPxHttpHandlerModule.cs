// Stand-in for the DevExpress web controls: the HTTP module that web.config registers. The real one
// serves the controls' scripts and callbacks; the stand-in controls need none, so it does nothing.
using System.Web;

namespace DevExpress.Web.ASPxClasses
{
    public class ASPxHttpHandlerModule : IHttpModule
    {
        public void Init(HttpApplication context)
        {
        }

        public void Dispose()
        {
        }
    }
}
