/*
 * Renders the session user's login details as list items. UserInfo runs the System_GetUserLogin
 * procedure with the user ID and turns each row into a caption and content pair. Page_Load stores
 * the result in PageString on first load only, for the markup to output.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using System.Data.SqlClient;



namespace WebRoot.OfficeManagement
{
	public partial class TwoHomeUserInfo :  BasePage
    {
        protected string PageString = string.Empty;
        protected System.Web.UI.HtmlControls.HtmlForm form1;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.IsPostBack)
            {
                PageString = this.UserInfo();
            }
        }

        public string UserInfo()
        {
            COSystemLib.Base.ParameterList parameterList = new COSystemLib.Base.ParameterList();
            // The session UserID string is passed as a BigInt parameter, so Session["UserID"] must
            // be set.
            parameterList.addParameter("@UserID", System.Data.SqlDbType.BigInt, 0, System.Web.HttpContext.Current.Session["UserID"].ToString());

            DataTable tb = new DataTable();
            COSystemLib.DataSource.RunProc("System_GetUserLogin", parameterList, tb);

            // This local builder hides the PageString field, which receives its text in Page_Load.
            StringBuilder PageString = new StringBuilder();

            for (int i = 0; i < tb.Rows.Count; i++)
            {
                System.Data.DataRow dr = tb.Rows[i];
                PageString.Append("<li class=\"C2\">");
                PageString.Append("<div>");
                // Values are appended as objects, so a DBNull column becomes empty text.
                PageString.Append("<span class=\"Caption\">" + dr["UserLoginName"] + "</span>");
                PageString.Append("<span class=\"Content\">" + dr["UserLoginValue"] + "</span>");
                PageString.Append("</div>");
                PageString.Append("</li>");
            }
            return PageString.ToString();
        }
    }
}
