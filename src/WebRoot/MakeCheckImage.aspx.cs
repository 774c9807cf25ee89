/*
 * Serves a check-code image. A random four-digit code is stored in session and drawn in black on
 * an 80x25 white bitmap. That bitmap is then blended pixel by pixel onto a background picture from
 * the images folder, and the result is written to the response as JPEG. Any exception writes its
 * message as the response body instead. The static ChkImg property tells login pages whether to
 * show the image at all.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Drawing.Imaging;
using System.Drawing;
using System.Security.Cryptography;
using COSystemLib;
using COSystemLib.Log;
using COSystemLib.Ado;

namespace WebRoot
{
    /// <summary>
    /// 生成验证码图片。
    /// </summary>
    public partial class MakeCheckImage : System.Web.UI.Page
    {
        protected string imageBackFile = "\\images\\imageBack.bmp";

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Clearing first means the response carries only the image bytes or the error text.
            Response.Clear();
            try
            {
                //产生随机串
                string randNum;

                byte[] randBytes = new byte[4];
                using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                {
                    rng.GetBytes(randBytes);
                }
                // Maps a random uint into 0..9999, then pads to four digits. Example: 2147483648
                // / 4294967296 * 10000 = 5000 gives "5000"; 0 gives "0000".
                randNum = Math.Floor(BitConverter.ToUInt32(randBytes, 0) / 4294967296d * 10000).ToString().PadLeft(4, '0');
                // Stored under checkImageText so that a later request in the same session can read
                // it.
                HttpContext.Current.Session["checkImageText"] = randNum;

                System.Drawing.Bitmap imageBack = new System.Drawing.Bitmap(Request.PhysicalApplicationPath + imageBackFile);
                System.Drawing.Bitmap imageCode = new Bitmap(80, 25, PixelFormat.Format24bppRgb);

                Graphics gb = Graphics.FromImage(imageCode);
                gb.Clear(Color.White);
                gb.DrawString(randNum, new Font("Verdana", 18), new SolidBrush(Color.Black), 0, 0);
                gb.Save();

                Graphics g1 = Graphics.FromImage(imageBack);

                //限定色彩范围
                int x, y;
                int w = 80;
                int h = 25;
                // Starting at 1 skips row 0 and column 0 of the code bitmap. Each remaining pixel
                // becomes a 1x1 ellipse at the same spot on the background.
                for (x = 1; x < w; x++)
                {
                    for (y = 1; y < h; y++)
                    {
                        int o = imageCode.GetPixel(x, y).A;
                        int i = imageCode.GetPixel(x, y).R;
                        int u = imageCode.GetPixel(x, y).G;
                        int m = imageCode.GetPixel(x, y).B;

                        // The source alpha is discarded, and every copied pixel is drawn at alpha
                        // 70. Each channel drops by 50 only when the result stays above zero, so
                        // white 255 becomes 205, while black 0 and a channel of exactly 50 stay
                        // unchanged.
                        o = 70;
                        if (i - 50 > 0) i = i - 50;
                        if (u - 50 > 0) u = u - 50;
                        if (m - 50 > 0) m = m - 50;

                        g1.DrawEllipse(new Pen(new SolidBrush(Color.FromArgb(o, i, u, m))), x, y, 1, 1);
                    }
                }

                g1.Save();
                //创建图像文件给输出流
                imageBack.Save(Response.OutputStream, ImageFormat.Jpeg);
                //释放拉笔
                gb.Dispose();
                g1.Dispose();
                imageBack.Dispose();
                imageCode.Dispose();
            }
            catch (Exception ex)
            {
                Response.Write(ex.Message);
            }
            finally
            {

            }
            // Ends the response so no page markup follows the image.
            Response.End();
        }
        public static bool ChkImg
        {
            get
            {
                // True only when parameter 90100520/1 is exactly "1".
                return new SystemParamValue().getParamValue("90100520", "1").Equals("1");

            }
        }
        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            // 
            InitializeComponent();
            base.OnInit(e);
        }

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
        }
        #endregion
    }
}
