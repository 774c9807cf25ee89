/*
 * Supplier picker with a group tree. On the first GET, the top-level groups (ParentID '0') are
 * written as inline script that builds a WebFXTree, and each item loads its children from
 * QueryCompanyChildren.aspx. TeeeQuery and QueryCompany are public because QueryCompanyChildren
 * also calls them. The Ajax Query method offers prefix lookup on company names and returns HTML
 * div rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base ;
using System.Web.Services ;
using AjaxPro;
 
namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
	/// <summary>
	/// PurveyCompanySelectMono 的摘要说明。
	/// </summary>
	public class PurveyCompanySelectMono : BasePage
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;
		protected string username = string.Empty; 
		protected string uservalue = string.Empty;
		protected string userid = string.Empty ;
		protected System.Web.UI.WebControls.PlaceHolder jsPc;
		/// <summary>
		/// Collects the script text in Page_Load; it is added to jsPc as one literal once the loop
		/// ends.
		/// </summary>
		protected StringBuilder jsText = new StringBuilder();
		protected string Action = string.Empty;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			Utility.RegisterTypeForAjax( typeof(PurveyCompanySelectMono));
			if(!this.Page.IsPostBack )
			{
				//打开相关的树形菜单
				string Condition = " And a.ParentID='0' ";
				DataTable dt = TeeeQuery ( Condition ) ;

				jsText.Append("<script language=javascript> ");
				jsText.Append("var tree = new WebFXTree('分组'); ");

				for (int i = 0; i < dt.Rows.Count; i++)
				{
					DataRow dr = dt.Rows[i];
					
					string ParentSrc = string.Empty ;
					// Childless groups get the file icon for both icon arguments; groups with
					// children pass an empty string.
					if( ! dr["HasChild"].ToString().Equals("1") ) 
						ParentSrc = IPATH + "/images/tree/file.png";

					// The src argument is the JavaScript value false for childless groups and an
					// empty string literal otherwise.
					string src = ( ! dr["HasChild"].ToString().Equals("1") ) ? "false" : "\"\"" ;	

					// Each item gets the group name, the child-loading URL, a listInfo action with
					// the quoted group ID, src, and the two icon arguments.
					jsText.Append("tree.add(new WebFXLoadTreeItem(\"" + dr["GroupName"].ToString() +"\", \"QueryCompanyChildren.aspx?ParentID=" + dr["GroupID"].ToString()  + "\", " +
						"\"javascript:listInfo('"+dr["GroupID"].ToString()+"')\", " + src + ", \"" + ParentSrc + "\""  + ", \"" + ParentSrc + "\"" + "));");
				}

				// document.write renders the tree where the script element sits in the page.
				jsText.Append("document.write(tree); ");
				jsText.Append("</script>");
				jsPc.Controls.Add(new LiteralControl(jsText.ToString()));
			}
		}
		
		public DataTable TeeeQuery(string Condition )
		{
			// HasChild is 1 when the group appears in the distinct list of ParentIDs, i.e. some
			// other group hangs under it. Condition is appended raw, so callers must double their
			// own quotes, as QueryCompanyChildren does. Rows are ordered by ParentID, then
			// GroupID.
			string strSql = "select A.GroupID,A.GroupName,(Case When B.ParentID Is Null Then 0 Else 1 End) As HasChild   from CRM_PurveyCompanyGroup  A \n Left Join ( Select ParentID From CRM_PurveyCompanyGroup Group By ParentID ) B On A.GroupID=B.ParentID \n where 1=1 ";
			if(Condition!=null)
			{
				strSql += Condition;
			}
			strSql += " Order By A.ParentID, A.GroupID ";
			DataTable dt = new DataTable();
			DataSource.Query(strSql, null, dt);
			return dt;
		}

        /// <summary>
        /// 通过指定条件查询供应商信息
        /// </summary>
        /// <param name="Condition"></param>
        /// <returns></returns>
        public DataTable QueryCompany(string Condition)
        {
            try
            {
                string strSql = "  select a.ID,a.CompanyName from CRM_PurveyCompany  a \n where 1=1 ";
                // A null or empty condition lists every company, newest ID first.
                if (!string.IsNullOrEmpty(Condition))
                {
                    strSql += Condition;
                }

                strSql += " Order By A.ID Desc \n";

                DataTable dt = new DataTable();
                ReturnCode rc = DataSource.Query(strSql, null, dt);
                if (rc.Code < 0)
                    throw new Exception("查询信息失败！原因：" + rc.Message);

                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        
        [AjaxMethod]
        public string Query(int PageSize ,string Condition)
		{
			// Prefix match: the typed text goes through CStrToSqlStr and is followed by %, so "Ac"
			// becomes A.CompanyName like 'Ac%'.
			Condition = " And (\n" + "A.CompanyName like '" + PublicFuction.CStrToSqlStr(Condition) + "%' \n" + ") \n" ;
			DataTable dt = QueryCompany ( Condition ) ;
			StringBuilder Result = new StringBuilder () ; 
			// Stops at PageSize rows or the end of the table, whichever comes first; a PageSize of
			// zero or less returns nothing, though all matching rows are still fetched.
			for(int i = 0 ; i < dt.Rows.Count && i < PageSize ; i++)
			{
				DataRow dr = dt.Rows[i] ;
				// Each div carries the company ID in a UserID attribute, and the name is
				// HTML-encoded.
				Result.Append ( "<div UserID=\"" + dr["ID"].ToString () + "\">" +  HttpUtility.HtmlEncode(dt.Rows[i]["CompanyName"].ToString()) +"</div>" ) ;
			}	
			return Microsoft.JScript.GlobalObject.escape ( Result ) ;
		}
	}
}
