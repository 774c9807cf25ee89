/*
 * Writes the scrolling notices from Resource.GetScroll as bare <li> fragments for the page to
 * insert. GetNoticeJson builds the same data as a script literal, but Page_Load only uses the HTML
 * form.
 */
using System;
using System.Text;
using COSystemLib.Ado;
using COSystemLib.Base;
using HumanResourceLib.Recruitting;
using System.Data;
using System.Web;

namespace WebRoot.SystemManagement.Message
{
	/// <summary>
	/// 滚动公告
	/// </summary>
	public class ScrollNotice : BasePage
	{
		protected void Page_Load(object sender, EventArgs e)
		{
			Response.Write(this.GetNoticeHtml());
		}

		/// <summary>
		/// json 
		/// </summary>
		/// <returns></returns>
		private string GetNoticeJson()
		{		
			DataTable dt= new Resource().GetScroll();
			StringBuilder stb = new StringBuilder();
			
			// The output is a JavaScript object literal with unquoted keys and single-quoted
			// strings, not strict JSON. Commas go only between items.
			stb.AppendLine("{notice:[");
			for(int i=0;i< dt.Rows.Count;i++)
			{	
				if(i>0)
				{
					stb.AppendLine(",");
				}
				stb.AppendLine("{id:"+dt.Rows[i]["id"].ToString()+",");     
				stb.AppendLine("title:'"+dt.Rows[i]["title"].ToString()+"',");
				stb.AppendLine("publicDate:'"+dt.Rows[i]["publicDate"].ToString()+"'");
				stb.AppendLine("}");
			}

			stb.AppendLine("]}");

			return stb.ToString();
		}

		private string GetNoticeHtml()
		{	
			DataTable dt= new Resource().GetScroll();
			StringBuilder stb = new StringBuilder();
			// With no rows the result is an empty string.
			if(dt.Rows.Count>0)
			{
				for(int i=0;i< dt.Rows.Count;i++)
				{
						stb.AppendLine("<li>");
						// A notice whose ShowNewImage is "1" gets the NewNoticeImg marker.
						if(dt.Rows[i]["ShowNewImage"].ToString()=="1")
						{
							stb.AppendLine(" <div class=\"NewNoticeImg\"></div>");
						}

					stb.AppendLine("     <a href='#' title=\""+HttpUtility.HtmlEncode(dt.Rows[i]["title"].ToString())+"\" onclick=\"ScrollNotice.ShowNotice('"+dt.Rows[i]["id"].ToString()+"')\">");  
					// Titles longer than 13 characters are cut to 13 plus "..." before encoding.
					// The full title stays in the tooltip attribute.
					stb.AppendLine(HttpUtility.HtmlEncode(dt.Rows[i]["title"].ToString().Length>13?dt.Rows[i]["title"].ToString().Substring(0,13)+"...":dt.Rows[i]["title"].ToString()));     
					// The publish date uses a fixed yyyy/MM/dd pattern through CNullToDate.
					stb.AppendLine(PublicFuction.CNullToDate(dt.Rows[i]["publicDate"],"yyyy/MM/dd"));      
					stb.AppendLine("     </a>");   
					stb.AppendLine("</li>");   
				}
			}
			return stb.ToString();
		}

		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
