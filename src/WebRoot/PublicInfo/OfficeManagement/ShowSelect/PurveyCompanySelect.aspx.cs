/*
 * AjaxPro-backed supplier search. queryajax takes a name fragment and calls Query, which runs a
 * LIKE search on CRM_PurveyCompany. The results are packed as ID|ID|CompanyName records joined
 * with $ and escaped for the client. Any failure, including a missing session user, makes
 * queryajax return an empty string.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;
using AjaxPro;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
	/// <summary>
	/// PurveyCompanySelect 的摘要说明。
	/// </summary>
	public class PurveyCompanySelect : BasePage
	{
		protected System.Web.UI.WebControls.ListBox lstAllUser;

		private void Page_Load(object sender, System.EventArgs e)
		{
			Utility.RegisterTypeForAjax( typeof(PurveyCompanySelect));
			
		}

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string queryajax(string CustomerName)
        {
            try
            {
                string RStr = "";
                // Session["UserID"].ToString() throws when there is no user in session; the catch
                // below turns that into an empty result.
                DataTable tb = Query(CustomerName, Session["UserID"].ToString());
                if (tb.Rows.Count > 0)
                {
                    for (int i = 0; i < tb.Rows.Count; i++)
                    {
                        RStr = RStr + tb.Rows[i]["ID"].ToString() + "|";
                        // The ID is written twice, so each record has three fields, e.g.
                        // "5|5|Acme".
                        RStr = RStr + tb.Rows[i]["ID"].ToString() + "|";
                        RStr += tb.Rows[i]["CompanyName"].ToString();
                        if (i != tb.Rows.Count - 1)
                        {
                            RStr += "$";//结尾
                        }
                    }
                }
                return Microsoft.JScript.GlobalObject.escape(RStr);
            }
            catch
            {
                // Errors and "no matches" both produce an empty string, so the client cannot tell
                // them apart.
                return string.Empty;
            }
        }

        /// <summary>
        /// 查询供应商信息
        /// </summary>
        /// <param name="CustomerName"></param>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public DataTable Query(string CustomerName, string UserID)
        {
            try
            {
                // where 1=1 lets the optional clause begin with "and".
                string strSql = "  select a.ID,a.CompanyName from CRM_PurveyCompany  a \n where 1=1 ";
                // An empty name matches every company. A null name also passes this test and
                // becomes '%%' through ?? "", which likewise matches every company.
                if (CustomerName != "")
                {
                    strSql += " and a.CompanyName like '%" + (CustomerName ?? "").Replace("'", "''") + "%'";
                }
                DataTable dt = new DataTable();
                ReturnCode rc = DataSource.Query(strSql, null, dt);
                // A negative rc.Code means the query failed; its message is carried into the
                // thrown exception.
                if (rc.Code < 0)
                    throw new Exception("查询信息失败！原因：" + rc.Message);

                return dt;
            }
            catch (Exception ex)
            {
                // The rethrow keeps only the message, not the original exception type or stack.
                throw new Exception(ex.Message);
            }
        }
	}
}
