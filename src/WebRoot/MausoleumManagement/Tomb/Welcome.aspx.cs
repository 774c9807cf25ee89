/*
 * Builds a full-screen slideshow from every .jpg file in images/screenImage, two folders above the
 * page. InitSlide reads the folder on the first load and strips the folder path to leave file
 * names. It then hands that array to three builders, which fill PhotoHtml, HoverBoxHtml and
 * NavigationHtml for the markup. The three lists keep the same order, so the nth photo, thumbnail
 * and navigation link all point to anchor #n.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Text;
using COSystemLib.Base;

namespace webroot.MausoleumManagement.Tomb
{
    public class Welcome : System.Web.UI.Page
    {
        protected HtmlForm form1;

        protected string PhotoHtml = string.Empty;
        protected string HoverBoxHtml = string.Empty;
        protected string NavigationHtml = string.Empty;
       

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {

                InitSlide();

            }
        }

        private void InitSlide()
        {
            // The mapped path ends in a backslash, so removing it from each full path leaves bare
            // file names.
            string path = Server.MapPath(@"..\..\images\screenImage\");
            // Files are used in the order GetFiles returns them; nothing sorts them.
            string[] pics = Directory.GetFiles(path, "*.jpg");
            int picCount = pics.Length;
            for (int i = 0; i < picCount; i++)
            {
                pics[i] = pics[i].Replace(path, "");
            }

            InitScreenPic(picCount, pics);

            InitHoverBox(pics);

            InitNavigation(picCount);
        }
        /// <summary>
        /// 建立图片
        /// </summary>
        private void InitScreenPic(int picNumber, string[] pics)
        {
            StringBuilder sb = new StringBuilder();
            if (picNumber > 0)
            {
                // Each picture adds 1366 px to the strip, so three pictures give a 4098 px list.
                // With no pictures, PhotoHtml stays empty.
                sb.AppendFormat("<ul id=\"photos\" style=\" margin-left:0;width: {0}px;\">", picNumber * 1366);

                for (int i = 0; i < pics.Length; i++)
                {
                    sb.AppendFormat("<li><a href=\"javascript:void(0);\"><img src=\"../../images/screenImage/{0}\" alt=\"#\" width=\"1366\" height=\"768\"  /></a></li>", pics[i]);
                }

                sb.Append("</ul>");
            }

            PhotoHtml = sb.ToString();
        }
        /// <summary>
        /// 建立缩略图
        /// </summary>
        /// <param name="pics"></param>
        private void InitHoverBox(string[] pics)
        {
            StringBuilder sb = new StringBuilder();
            // With no pictures, this still emits an empty list.
            sb.Append("<ul>");
            for (int i = 0; i < pics.Length; i++)
            {
                // The first thumbnail gets the highlight class and an extra span. Anchors are
                // 1-based, so the third picture links to #3.
                if (i == 0)
                    sb.AppendFormat("<li><a href=\"#1\" class=\"highlight\"><img src=\"../../images/screenImage/{0}\" alt=\"#\" width=\"74\" height=\"41\" /><span></span></a></li>", pics[i]);
                else
                    sb.AppendFormat("<li><a href=\"#{0}\"><img src=\"../../images/screenImage/{1}\" alt=\"#\" width=\"74\" height=\"41\" /></a></li>", i + 1, pics[i]);
            }
            sb.Append("</ul>");

            HoverBoxHtml = sb.ToString();
        }
        /// <summary>
        /// 建立定位图片程序代码
        /// </summary>
        /// <param name="picNumber"></param>
        private void InitNavigation(int picNumber)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < picNumber; i++)
            {
                // Links are numbered like the thumbnails. Only the first carries highlight, and
                // every later link shows the same caption text.
                if (i == 0)
                    sb.Append("<li><a href=\"#1\" class=\"highlight\">Story 1</a></li>");
                else
                    sb.AppendFormat("<li><a href=\"#{0}\">Story 2</a></li>", i + 1);
            }

            NavigationHtml = sb.ToString();
        }
    }
}
