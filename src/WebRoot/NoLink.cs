/*
 * Serves files from an upload area only to callers that pass a check, and sends everyone else to
 * the site's Default.aspx. ProcessRequest asks IsCheck, which reads the session UserID, the
 * referrer and the request URL. It then either calls Real, which streams the file back with a
 * content type chosen from its extension, or issues a redirect. Jpg renders a short text as an
 * image and ends the response. errorLink decides from configured regular expressions and the
 * referrer whether a link counts as blocked.
 */
using System.Web.SessionState;
using System;
using System.Configuration;
using System.Drawing.Drawing2D;
using System.Drawing;
using System.IO;
using System.Web;
using System.Text.RegularExpressions;

namespace WebRoot
{
	/// <summary>
	/// IRequiresSessionState gives the handler access to Session, which IsCheck reads for UserID.
	/// </summary>
	public class NoLink : IHttpHandler,IRequiresSessionState, IReadOnlySessionState
    {
		public NoLink()
		{

		}

        /// <summary>
        /// These settings are filled from app settings each time errorLink runs. Because IsReusable
        /// is true, one instance and these fields serve many requests.
        /// </summary>
        private string eWebapp_NoLink=string.Empty ;//当前目录为非法，无法使用
        private string eWebapp_AllowLink=string.Empty ;//当前目录为合法，可以使用这里的是例外
        private bool eWebapp_AllowOnlyFile=false ;//是否允许不同源网址访问合法目录的文件（文件名后面添加?使可以访问）
        private string eWebapp_NoLink_Message=string.Empty;
		public void ProcessRequest(HttpContext context) 
		{
            // The check runs before any file is touched, and Real ends the response after writing
            // the file.
            if (IsCheck()) 
            {
                Real(context.Response, context.Request);                  
            }
            else 
            {
                // Example: ApplicationPath "/App/Upload" is lowercased to "/app/upload", loses
                // "/upload" and gives "/app/Default.aspx". The root path is handled separately so
                // the target does not become "//Default.aspx".
                if (!context.Request.ApplicationPath.Equals("/"))
                {
                    context.Response.Redirect(context.Request.ApplicationPath.ToLower().Replace("/upload", "") + "/Default.aspx");
                }
                else 
                {
                    context.Response.Redirect("/Default.aspx");                
                }
            }
        }

        /// <summary>
        /// Grants access when any one of three holds: a UserID in session, a referrer whose text
        /// contains the server name anywhere, or a request URL with no "upload" in it (compared in
        /// lower case). A request under an upload path with no session user and no matching
        /// referrer gets false.
        /// </summary>
        private bool IsCheck() 
        {
            if (HttpContext.Current.Session["UserID"] != null)
            {
                return true;
            }            
            else if (HttpContext.Current.Request.UrlReferrer != null &&
                HttpContext.Current.Request.UrlReferrer.ToString().IndexOf(HttpContext.Current.Request.ServerVariables["SERVER_NAME"].ToString()) >= 0) 
            {
                return true;
            }
            else if(HttpContext.Current.Request.ServerVariables["URL"].ToLower().IndexOf("upload") < 0)
            {
                return true;
            }
            else if (HttpContext.Current.Session["UserID"] == null)
            {
                return false;
            }
            else return true;
        }
	

		/// <summary>
		/// True lets ASP.NET reuse one instance for many requests, so the eWebapp fields are shared
		/// between them.
		/// </summary>
		public bool IsReusable
		{
			get
			{
				return true ;
			}
		}
		/// <summary>
		/// Draws _word in red 9-point Arial at (3,3) on a white bitmap, encodes it as JPEG, writes
		/// the bytes and ends the response. The default width is 15 pixels per character, so 10
		/// characters give 150 by 16. Positive eWebapp_Error_Width and eWebapp_Error_Height
		/// settings replace those sizes. A missing or zero setting keeps the default, and so does
		/// an unparsable one, because its conversion error is swallowed.
		/// </summary>
		private void Jpg(HttpResponse Response,string _word)
		{
						
            int width = _word.Length*15;
            int height =16 ;
            int vTempWidth;
            try
            { 
                vTempWidth = Convert.ToInt32(ConfigurationSettings.AppSettings["eWebapp_Error_Width"]);
                if (vTempWidth >0) {
                    width = vTempWidth;
                }
            }
            catch
            {
            }

            int vTempHeight;
            try
            {
                vTempHeight = Convert.ToInt32(ConfigurationSettings.AppSettings["eWebapp_Error_Height"]);
                if (vTempHeight >0) {
                    height = vTempHeight;
                }
            }
            catch
            {
            }
			
			Bitmap map=null;
			Graphics map2=null;
			MemoryStream mStream=null;
			map=new Bitmap(width,height);
			map2=Graphics.FromImage(map);
			map2.Clear(Color.White);
			Font fnt=new Font("Arial",9);
			SolidBrush fcl=new SolidBrush(Color.Red);
			map2.DrawString(_word,fnt,fcl,3,3);
			
			mStream=new MemoryStream();
			map.Save(mStream,System.Drawing.Imaging.ImageFormat.Jpeg);
			
			Response.ClearContent();
			Response.ContentType = "image/Gif";
			Response.BinaryWrite(mStream.ToArray());
			// The Graphics and Bitmap are released before Response.End, which stops the request
			// from going further.
			map2.Dispose();
			map.Dispose();
			Response.End();
			
		}


		/// <summary>
		/// Streams the file at the request's physical path. FileInfo.Length throws
		/// FileNotFoundException when the file is absent, before any content is written.
		/// </summary>
		private  void Real(HttpResponse response,HttpRequest request) 
		{
            FileInfo file = new FileInfo(request.PhysicalPath);

            response.Clear();
            // Content-Disposition carries only the file name, with no attachment type, and
            // Content-Length is the file size in bytes.
            response.AddHeader("Content-Disposition", "filename=" + file.Name);
            response.AddHeader("Content-Length", file.Length.ToString());




            // The extension is lowercased and stripped of its dot, so "Photo.JPG" maps to
            // image/jpeg. Unlisted ones such as "jpeg" or "png" fall to application/octet-stream.
            switch (file.Extension.ToLower().TrimStart('.'))
            {
                case "mp3":
                    response.ContentType = "audio/mpeg3";
                    break;
                case "mpeg" :
                    response.ContentType = "video/mpeg";
                    break;
                case "jpg":
                    response.ContentType = "image/jpeg";
                    break;
                case "bmp":
                    response.ContentType = "image/bmp";
                    break;
                case "gif":
                    response.ContentType = "image/gif";
                    break;
                case "doc":
                    response.ContentType = "application/msword";
                    break;
                case "css":
                    response.ContentType = "text/css";
                    break;
                default:
                    response.ContentType = "application/octet-stream";
                    break;
            }
			
            response.WriteFile(file.FullName);
            response.End();
		}



		/// <summary>
		/// Returns true for null or an empty string; a string of spaces counts as not empty.
		/// </summary>
		private bool Empty(string _value)
		{
			if (_value == null | _value == string.Empty | _value == "")
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Returns true when the request is to be treated as a blocked outside link and false when
		/// it is allowed; _myDomain always receives SERVER_NAME. The three settings are reread on
		/// every call.
		/// </summary>
		private bool errorLink(HttpContext context,out string _myDomain)
		{
		
			HttpResponse response=context.Response;


			//===================================================
			//				取得错误域名
			//===================================================

            string _domain = context.Request.ServerVariables["SERVER_NAME"];
   			_myDomain=_domain;
			string _myIp = context.Request.UserHostAddress;

			//===================================================
			//					基本设置
			//===================================================


			eWebapp_NoLink = ConfigurationSettings.AppSettings["eWebapp_NoLink"];
			eWebapp_AllowLink = ConfigurationSettings.AppSettings["eWebapp_AllowLink"];
			try 
			{
                // Convert.ToBoolean returns false for a missing setting; an unparsable value
                // throws and is taken as true.
                eWebapp_AllowOnlyFile = Convert.ToBoolean(ConfigurationSettings.AppSettings["eWebapp_AllowOnlyFile"]);
			}
			catch
			{
				eWebapp_AllowOnlyFile=true ;
			}
			


			//===================================================
			//				外部连接非法判断程序
			//===================================================
            if (context.Request.UrlReferrer != null)
            {
                string _domain2 = context.Request.UrlReferrer.AbsoluteUri.Replace(context.Request.UrlReferrer.AbsolutePath, "");
                // The patterns below are tested against RawUrl, the path plus query. Before that,
                // a referrer origin containing this server's name or the requester's address
                // counts as local and is allowed.
                string _str2 = context.Request.RawUrl;

                //来自本站，不作处理
                if (_domain2.IndexOf(_myIp) >= 0 | _domain2.IndexOf(_domain) >= 0)
                {
                    return false;
                }


                //------------------正则判断--------------
                try
                {
                    //不正则判断例外的连接
                    if (!Empty(eWebapp_AllowLink))
                    {
                        Regex r1 = new Regex(eWebapp_AllowLink);
                        // The allow pattern is checked first, so a URL matching both patterns is
                        // allowed.
                        if (r1.IsMatch(_str2))
                        {
                            return false;
                        }
                    }


                    //正则判断阻止连接
                    if (!Empty(eWebapp_NoLink))
                    {
                        Regex r = new Regex(eWebapp_NoLink);
                        if (r.IsMatch(_str2)) //正则判断
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        // With no block pattern configured, every outside referrer is blocked.
                        return true;
                    }
                }
                catch
                {
                    // An invalid pattern makes the Regex constructor throw, and the request is
                    // then treated as blocked.
                    return true;
                }
            }
            else
            {
                // Without a referrer, the result is the inverse of eWebapp_AllowOnlyFile.
                if (eWebapp_AllowOnlyFile)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }

		}


		
    }
}
