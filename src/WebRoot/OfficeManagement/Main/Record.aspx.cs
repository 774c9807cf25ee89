/*
 * Produces up to eight HTML table rows of call-center records, which the page markup reads through
 * the MyRecord property. GetMyRecord builds a subquery of records that are either flagged for
 * checking or assigned to the session user with no task, leaving out status 3 and 4. It runs the
 * subquery through Record.Query and turns each row into a javascript link whose target depends on
 * the record's handler and service id.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using COSystemLib.Base;
using ServiceLib.CallCenter;
using COSystemLib.Ado;
namespace WebRoot.OfficeManagement.Main
{
	public class Record : BasePage
	{
		protected System.Web.UI.HtmlControls.HtmlForm Form1;

		protected void Page_Load(object sender, System.EventArgs e)
		{
			// 在此处放置用户代码以初始化页面
		}

        /// <summary>
        /// Every read runs the query again and rebuilds the markup.
        /// </summary>
        public string MyRecord
		{
			get
			{
				return GetMyRecord().ToString();
			}
		}

		public string GetMyRecord()
		{
			StringBuilder sb = new StringBuilder();
            
			string strWhere = string.Empty;


            // The first branch takes records with IsEffective 0 and a non-zero IsToCheck. The
            // second takes records with IsEffective 2, no TaskID, and the session user as
            // DealUserID.
            strWhere += "  and A.ID IN( \n"+
                        "Select A.ID From CRM_Record A Where A.IsEffective IN( 0) " +
                        " And A.IsToCheck <> 0 And A.Status not in (3,4) \n"+
                        "Union \n"+
                        "Select A.ID From CRM_Record A Where a.IsEffective = 2 and TaskID is null "+
                        "And A.Status not in (3,4) "+ //会出现流程已经结束的情况
                        "And  a.DealUserID = " + Session["UserID"].ToString() + " \n" +
                        ") \n";//问题跟踪情况
            ServiceLib.CallCenter.Record records = new ServiceLib.CallCenter.Record();

            DataTable dt = records.Query(strWhere);

            // The parameter value read here is passed through unchanged as doToService's third
            // argument.
            string ShowDetail = new SystemParamValue().getParamValue("60300005", "1");

            // Stops after eight rows even when more records match.
            for (int i = 0; i < dt.Rows.Count && i < 8; i++)
            {
                DataRow row = dt.Rows[i];
                string _title = row["Title"].ToString();
                
                string href;
                // Records dealt by another user open doEffective. The user's own records with a
                // ServiceID of 0 or less open doToService with the kind and ShowDetail. All other
                // records open doService with their ServiceID.
                if (!row["DealUserID"].ToString().Equals(Session["UserID"].ToString()))
                    href = " doEffective(" + row["ID"].ToString() + ")";
                else if (PublicFuction.CNullToInt64(row["ServiceID"].ToString()) <= 0)
                    href = " doToService(" + dt.Rows[i]["ID"].ToString() +",'"+ 
                        dt.Rows[i]["KindID"].ToString() + "','" + ShowDetail + "') ";
                else
                    href = " doService(" + row["ServiceID"].ToString() + ",'0') ";

                sb.Append("<tr>");
                // Titles longer than 23 characters show their first 20 characters plus "...". A
                // 30-character title therefore shows 20 characters and the ellipsis, and the full
                // title stays in the encoded title attribute.
                sb.Append("<td><div class=\"L\"><a href=\"javascript:" + href + "\" class=class title=\"" + HttpUtility.HtmlEncode(_title) + "\">" +
                    "<span class=\"C\">" + HttpUtility.HtmlEncode((_title.Length > 23) ? _title.Substring(0, 20) + "..." : _title) + "</span>");
                sb.Append("</a></div></td>");
                sb.Append("</tr>");


            }
            return sb.ToString();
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
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
