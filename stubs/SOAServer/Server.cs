// Stand-in for the SOA server library: the endpoint hands it the current request (Connect); no SOA services are
// hosted here, so it answers every request that the server is reached and that it offers no service.
using System.Web;

namespace SOAServer
{
    public class Server
    {
        public void Connect()
        {
            HttpResponse response = HttpContext.Current.Response;
            response.ContentType = "text/xml";
            response.Write("<?xml version=\"1.0\" encoding=\"utf-8\"?><SOAServer><Connected>true</Connected><Services/></SOAServer>");
        }
    }
}
