using System;
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace Newsee.Web.Control
{
    /// <summary>
    /// 页面与页面上受权限控制的控件(UI_Page, UI_Control)
    /// </summary>
    public class NewseeUIData
    {
        /// <summary>
        /// 页面(别名 A)：PageID, PageName, MenuID, URL
        /// </summary>
        public DataTable GetPage(string condition)
        {
            return BusinessBase.GetTable("Select A.PageID,A.PageName,A.MenuID,A.URL From UI_Page A Where 1=1 " + condition + " Order By A.PageID", null);
        }

        /// <summary>
        /// 控件(别名 A)：ControlID, PageID, ControlName, FatherControlID
        /// </summary>
        public DataTable GetControl(string condition)
        {
            return BusinessBase.GetTable("Select A.ControlID,A.PageID,A.ControlName,A.FatherControlID From UI_Control A Where 1=1 " + condition + " Order By A.OrderID,A.ControlID", null);
        }
    }
}
