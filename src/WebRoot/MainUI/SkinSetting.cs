/*
 * Saves the chosen skin in a cookie named "skin" on the current response.
 */
using System;
using System.Web;

namespace WebRoot.MainUI
{
    /// <summary>
    /// 应用皮肤：存于 Cookie "skin"(与登录时 LoadSkin 相同)
    /// </summary>
    public class SkinSetting
    {
        public void SetSkin(string skin)
        {
            HttpCookie ckSkin = new HttpCookie("skin", skin);
            // DateTime.MaxValue makes the cookie persistent rather than ending with the browser
            // session.
            ckSkin.Expires = DateTime.MaxValue;
            HttpContext.Current.Response.AppendCookie(ckSkin);
        }
    }
}
