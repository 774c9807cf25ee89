/*
 * Lists training classes for browser script: Page_Load registers the page with AjaxPro so script
 * can call Query. Query filters classes by the caller's condition, narrows them to the session
 * user's classes unless that user is the admin, and returns each class's ID and name as one
 * escaped string.
 */
namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    using AjaxPro;
    using RegisterManagerLib;
    using System.Data;
    using System.Text;
    using System;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;

    public class TrainingClassSelectMono : BasePage
    {
        protected HtmlForm Form1;
        protected TextBox frmName;
        protected ListBox lstAllUser;
        protected ListBox lstSUser;
        protected LinkButton LinkButtonHidden;
        protected TextBox TrainingClassName;
        protected TextBox tmpValue;

        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(TrainingClassSelectMono));
        }

        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string Query(string Condition, string userId, string userName)
        {
            //按登录的用户，不按调用方传来的
            userId = COSystemLib.Base.PublicFuction.CNullToStr(Session["UserID"]);
            userName = COSystemLib.Base.PublicFuction.CNullToStr(Session["EmailUserID"]);
            string commandText = COSystemLib.PublicFrame.FormatCondition(Condition);
            // The membership subquery is skipped only when the session user ID is "1" and the
            // email user ID is "admin" in any letter case; if either differs, it is appended.
            if ((userId != "1") || (userName.ToLower() != "admin"))
            {
                commandText = commandText + " and ID in( select ClassID from Register_ClassSystemUser where UserID = " + COSystemLib.Base.PublicFuction.CNullToInt64(userId).ToString() + " )";
            }
            DataTable dt = new TrainingClass().Query(commandText);
            StringBuilder strXML = new StringBuilder();
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Example: rows (5, "A") and (7, "B") give "5∝A§7∝B§", so every entry, the last
                // included, ends with §; no rows give an empty string.
                strXML.Append(dt.Rows[i]["ID"].ToString() + "∝" + dt.Rows[i]["TrainingClassName"].ToString() + "§");
            }
            return Microsoft.JScript.GlobalObject.escape(strXML.ToString());
        }
    }
}
