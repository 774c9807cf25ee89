/*
 * Streams one level of the supplier-group tree as XML for a lazily loaded tree. It first lists the
 * subgroups whose ParentID matches, then the supplier companies whose GroupID matches, so folders
 * come before companies. Both queries come from PurveyCompanySelectMono, which is created here
 * only to run its query methods. Group nodes carry a src for further expansion, while company
 * nodes are leaves whose action passes the ID and an escaped name to UserSelect.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;
using COSystemLib;
using System.Xml;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect.Houset
{
	/// <summary>
	/// QueryCompanyChildren 的摘要说明。
	/// </summary>
	public class QueryCompanyChildren : BasePage
	{
		/// <summary>
		/// Icon folder under IPATH; the same IPATH prefix also builds each subgroup's src URL.
		/// </summary>
		protected string ImgPathPrefix = IPATH + "/images/tree/" ;

		private void Page_Load(object sender, System.EventArgs e)
		{
			string ParentID = PublicFuction.CNullToStr(Request.QueryString["ParentID"]);
			if(ParentID.Length > 0 )
			{

				XmlTextWriter xw = new XmlTextWriter(Response.OutputStream,System.Text.Encoding.UTF8);// 向客户端输出
				xw.WriteStartDocument();
				xw.WriteStartElement("tree");

                COSystemLib.PublicFrame pb = new COSystemLib.PublicFrame(Session );
            
				// Single quotes are doubled so the ID stays inside the SQL string literal that
				// TeeeQuery appends as-is.
				string strTmp = " And A.ParentID = '" + ParentID.Replace("'", "''") + "' ";
				// TeeeQuery marks a group with HasChild 1 when some other group names it as
				// parent.
				DataTable dt = (new PurveyCompanySelectMono()).TeeeQuery(strTmp);
				
				if(dt != null && dt.Rows.Count > 0)
				{
					for(int i = 0 ;i < dt.Rows.Count ;i++)
					{
						string ID = dt.Rows[i]["GroupID"].ToString();
						string Name = dt.Rows[i]["GroupName"].ToString();
						// Groups with children get a folder icon plus a separate open-folder icon;
						// childless groups use the file icon for both.
						string Img = dt.Rows[i]["HasChild"].ToString().Equals("1") ? ImgPathPrefix + "foldericon.png" : ImgPathPrefix + "file.png" ;
						string ImgSelect = dt.Rows[i]["HasChild"].ToString().Equals("1") ? ImgPathPrefix + "openfoldericon.png" : ImgPathPrefix + "file.png" ;

						xw.WriteStartElement("tree");
						xw.WriteAttributeString("id", ID );
						xw.WriteAttributeString("text", Name );
						xw.WriteAttributeString("src", IPATH + "/publicInfo/OfficeManagement/ShowSelect/QueryCompanyChildren.aspx?ParentID="+ID );
						xw.WriteAttributeString("action", "javascript:listInfo("+ ID +")");
						xw.WriteAttributeString("icon", Img ) ;
						xw.WriteAttributeString("openIcon", ImgSelect ) ;
						xw.WriteEndElement();
					}
				}

				// QueryCompany returns these companies ordered by ID descending.
				DataTable dt2 = (new PurveyCompanySelectMono()).QueryCompany ( " And A.GroupID='" + ParentID.Replace("'", "''") + "' \n" ) ;
				
				if(dt2 != null && dt2.Rows.Count > 0)
				{
					for(int i = 0;i < dt2.Rows.Count;i++)
					{
						DataRow dr = dt2.Rows[i];

						string ID = dr["ID"].ToString();
						string Name = dr["CompanyName"].ToString();
						string Img = ImgPathPrefix + "file.png" ;
						string ImgSelect = Img;

						xw.WriteStartElement("tree");
						xw.WriteAttributeString("id", ID );
						xw.WriteAttributeString("text", Name );
						// Companies cannot be expanded, so src holds the literal text null rather
						// than a URL.
						xw.WriteAttributeString("src", "null");
						// The name goes through JsEscape so it can sit inside the single-quoted
						// JavaScript argument.
						xw.WriteAttributeString("action", "javascript:UserSelect("+ ID +",'"+ JsEscape(Name) +"')");
						xw.WriteAttributeString("icon", Img ) ;
						xw.WriteAttributeString("openIcon", ImgSelect ) ;
						xw.WriteEndElement();
					}
				}
				xw.WriteEndElement();
				xw.WriteEndDocument();
				xw.Close();
			}
		}

		internal static string JsEscape(string s)
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			foreach (char c in s)
			{
				if (char.IsLetterOrDigit(c)) sb.Append(c);
				else sb.Append("\\u").Append(((int)c).ToString("x4"));
			}
			return sb.ToString();
		}

        #region Web form 设计器生成代码
        protected override void OnInit(EventArgs e)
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
