/*
 * Backs the list of sent documents. ClassSearch renders the category filter buttons into the page.
 * The AJAX method Grid returns one page of documents as escaped XML whose cells carry prebuilt
 * HTML for the client grid. Delete removes documents given as a comma-separated ID list, and
 * DelAll removes every record matching a filter; both work on Office_Document_Send. Grid and
 * DelAll pass the client filter through PublicFrame.FormatCondition before using it.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;
using AdministrationLib.Document;
using AjaxPro;

namespace WebRoot.OfficeManagement.RoutinelyManager.Document
{
	public class SendList : BasePage
	{
        protected TextBox BeginDate;
        protected TextBox EndDate;
        protected Label Label2;

        private void Page_Load(object sender, System.EventArgs e)
		{
            // Registered on every request so the client script can call Grid, Delete and DelAll.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(SendList));
        }

        /// <summary>
        /// 绑定分类查询sql
        /// </summary>
        public string ClassSearch
        {
            // Each category parameter row becomes a button that calls ClassSearch with that row's
            // ParamValueID. A final button passes 0 for the all-categories choice.
            get
            {
                //绑定分类查询
                DataTable dt = new SystemParamValue().queryParam(10052001);
                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    sb.Append("<a class=\"BTN\" href=\"#\" onclick=\"ClassSearch(" + dt.Rows[i]["ParamValueID"].ToString() + ")\" >" + dt.Rows[i]["ParamValueName"].ToString() + "</a>");
                }
                sb.Append("<a class=\"BTN\" href=\"#\" onclick=\"ClassSearch(0)\" >全部</a>");

                return sb.ToString();
            }
        }
        
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Grid(int PageSize, int CurrentPage, string Condition)
        {
            Condition = PublicFrame.FormatCondition(Condition);
            #region 格式化查询获的的数据集
            StringBuilder sbDataXML = new StringBuilder();

            // CurrentPage arrives 1-based. A non-positive PageSize falls back to 20, and the page
            // is turned into a 0-based index with negatives clamped to 0. The 0-based value is
            // what gets echoed back in CurrentPage.
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            // Create Object
            DataTable dt = new AdministrationLib.Document.Document().query(Condition);
            // The whole filtered result is loaded and the page is sliced out in memory; a start
            // past the end snaps back to the last partial page. Example: with 45 rows and PageSize
            // 20, page 3 gives Start 40 and End 45. Page 5 gives 80, which exceeds 45, so Start
            // becomes 45 - 5 = 40.
            int Start = (CurrentPage * PageSize) > dt.Rows.Count ? dt.Rows.Count - (dt.Rows.Count % PageSize) : (CurrentPage * PageSize);
            int End = ((Start + PageSize) > dt.Rows.Count) ? dt.Rows.Count : (Start + PageSize);

            // Format
            sbDataXML.Append("<TABLE>");
            // Count carries the total number of matching rows, not just this page's.
            sbDataXML.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            sbDataXML.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            sbDataXML.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = Start; i < End; i++)
            {
                sbDataXML.Append("<Item>");

                sbDataXML.Append("<ID CLASS=\"Col0\" CID=\"" + dt.Rows[i]["ID"].ToString() + "\">");
                // The first cell holds a checkbox whose value is the document ID. Delete takes a
                // comma-separated list of such IDs.
                sbDataXML.Append("<![CDATA[\n" + "<input type=checkbox value='" + dt.Rows[i]["ID"].ToString() + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">");
                sbDataXML.Append("\n]]></ID>");

                sbDataXML.Append("<ID CLASS=\"Col0\" >");
                // The row number is i + 1, so numbering continues across pages; at size 20, page 3
                // starts with row 41.
                sbDataXML.Append("<![CDATA[\n" + (i + 1).ToString());
                sbDataXML.Append("\n]]></ID>");

                sbDataXML.Append("<Title><![CDATA[\n");
                // Only the title is HTML-encoded; the other cells are written as stored.
                sbDataXML.Append(HttpUtility.HtmlEncode(dt.Rows[i]["Title"].ToString()));
                sbDataXML.Append("\n]]></Title>");

                sbDataXML.Append("<ClassName><![CDATA[\n");
                sbDataXML.Append(dt.Rows[i]["ClassName"].ToString());
                sbDataXML.Append("\n]]></ClassName>");

                sbDataXML.Append("<CreateDate><![CDATA[\n");
                sbDataXML.Append(PublicFuction.CNullToDate(dt.Rows[i]["CreateDate"]).ToString("yyyy-MM-dd HH:mm"));
                sbDataXML.Append("\n]]></CreateDate>");

                sbDataXML.Append("<Action CLASS=\"ColC\"><![CDATA[\n");
                sbDataXML.Append("<a href=\"javascript:doEdit(" + dt.Rows[i]["ID"].ToString() + ");\" >修改</a>");
                // The delete link appears only for Status "0", the draft value used by
                // SendDocument. Sent documents can be edited from here but not deleted.
                if (dt.Rows[i]["Status"].ToString().Equals("0"))
                {
                    sbDataXML.Append("<a href=\"javascript:doDel(" + dt.Rows[i]["ID"].ToString() + ");\" >删除</a>");
                }
                // The comment link is bold when NotCommentReadNum is above zero. The comment count
                // and the read count are shown in the link text.
                sbDataXML.Append("<a href=\"javascript:doComment(" + dt.Rows[i]["ID"].ToString() + ");\" " + (PublicFuction.CNullToInt(dt.Rows[i]["NotCommentReadNum"]) > 0 ? " style=\"font-weight:bolder\" " : "") + ">评论(" + dt.Rows[i]["CommentNum"].ToString() + ")</a>" +
                    "<a href=\"javascript:doReadLog(" + dt.Rows[i]["ID"].ToString() + ");\" >阅读记录(" + dt.Rows[i]["ReadNum"].ToString() + ")</a>");

                sbDataXML.Append("\n]]></Action>");

                sbDataXML.Append("</Item>");
            }

            sbDataXML.Append("</TABLE>");
            #endregion

            // The XML is percent-encoded with JScript escape, like the other AJAX results in this
            // folder.
            return Microsoft.JScript.GlobalObject.escape(sbDataXML.ToString());
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="CID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Delete(string CID)
        {
            // Each comma-separated part goes through PublicFuction.CStrToInt. A part whose
            // conversion throws is skipped by the empty catch, and the rest are joined with
            // commas.
            string[] St = CID.Split(',');
            string ID = string.Empty;
            for (int i = 0; i < St.Length; i++)
            {
                try
                {
                    if (i == St.Length - 1)
                    {
                        ID += PublicFuction.CStrToInt(St[i]).ToString();
                    }
                    else
                    {
                        ID += PublicFuction.CStrToInt(St[i]).ToString() + ",";
                    }
                }
                catch
                {
                }
            }
            // "-1" means no ID was collected; otherwise the Del result is returned as text.
            if (ID.Length < 1)
            {
                return "-1";
            }
            else
            return new UserDelete().Del(ID, "Office_Document_Send").ToString();
        }

        /// <summary>
        /// 删除所有查询参数条件下的记录
        /// </summary>
        /// <param name="Condition"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string DelAll(string Condition)
        {
            Condition = PublicFrame.FormatCondition(Condition);
            // Deletes every record matching the formatted condition, not just the rows shown on
            // the current page.
            return new UserDelete().DelCondtion(Condition, "Office_Document_Send").ToString();
        }

		#region Web 窗体设计器生成的代码
        /// <summary>
        /// 引发 Init 事件。
        /// </summary>
        /// <param name="e">包含事件数据的 System.EventArgs</param>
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
