/*
 * Returns one page of lesson records through AjaxPro, in the same tagged, CDATA-wrapped and
 * JScript-escaped format as the class list. Page_Load registers the type and checks the menu
 * permission on first load. Grid formats the caller filter, appends a fixed status clause and runs
 * LessonQuery. It builds markup only for the rows of the requested page.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using AjaxPro; 
using COSystemLib;
using COSystemLib.Base;
using Microsoft.JScript;


namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    /// <summary>
    /// StudyLesson 的摘要说明。
    /// </summary>
    public class StudyLesson : BasePage
    {
        //权限ID
        public string MenuID = "10400510";
        protected System.Web.UI.HtmlControls.HtmlForm myForm;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnBack;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(StudyLesson));
            if (!this.Page.IsPostBack)
            {
                COSystemLib.Base.Authorization a = new Authorization(MenuID);
            }
        }

        /// <summary>
        /// 课程列表
        /// </summary>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Grid(int PageSize, int CurrentPage, string Condition)
        {
            Condition = PublicFrame.FormatCondition(Condition);
            Condition += " And B.Status IN(1) \n";
            StringBuilder sb = new StringBuilder();
            // A PageSize of zero or less falls back to 20, and the 1-based page becomes 0-based,
            // with anything below 1 treated as the first page.
            PageSize = (PageSize <= 0) ? 20 : PageSize;		//默认PageSize=20;
            CurrentPage = (CurrentPage - 1 >= 0) ? CurrentPage - 1 : 0;	
            DataTable dt = new TrainingManagerLib.CaseStudy().LessonQuery(Condition);
            // Past the end, start moves to the last partial page: with 25 rows, PageSize 10 and
            // page 5, 40 > 25, so start is 25-5=20 and rows 21 to 25 come back.
            int startIndex = (CurrentPage * PageSize > dt.Rows.Count) ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize;
            int endIndex = ((startIndex + PageSize) > dt.Rows.Count) ? dt.Rows.Count : startIndex + PageSize;
            //仅生成当前需要显示行的HTML
            sb.Append("<TABLE>");
            sb.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            sb.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            sb.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
            for (int i = startIndex; i < endIndex; i++)
            {
                sb.Append("<Item>");
                sb.Append("<ID CLASS=\"Col0\"><![CDATA[\n");
                // Row number across the whole result, not within the page.
                sb.Append((i + 1).ToString());
                sb.Append("\n]]></ID>");

                sb.Append("<UserName><![CDATA[\n");
                sb.Append(dt.Rows[i]["UserName"].ToString());
                sb.Append("\n]]></UserName>");


                sb.Append("<LessonName ><![CDATA[\n");
                // Names over 13 characters show their first 10 plus an ellipsis, with the full
                // name in the span's title; a 12-character name is shown whole. Both forms are
                // HTML-encoded because the span is emitted as markup.
                if (dt.Rows[i]["LessonName"].ToString().Length > 13)
                {
                    sb.Append("<span title=\"" + HttpUtility.HtmlEncode(dt.Rows[i]["LessonName"].ToString()) + "\">" + 
                        HttpUtility.HtmlEncode(dt.Rows[i]["LessonName"].ToString().Substring(0,10)) + "...</span>");
                
                }
                else
                {
                    sb.Append("<span>" + HttpUtility.HtmlEncode(dt.Rows[i]["LessonName"].ToString()) + "</span>");
                }
                sb.Append("\n]]></LessonName>");

                sb.Append("<ClassName><![CDATA[\n");
                sb.Append(dt.Rows[i]["ClassName"].ToString());
                sb.Append("\n]]></ClassName>");

                sb.Append("<AttendScore><![CDATA[\n");
                // AttendScore is shown with the hours suffix.
                sb.Append(dt.Rows[i]["AttendScore"].ToString() + "小时");
                sb.Append("\n]]></AttendScore>");

                sb.Append("<StudiesMinute><![CDATA[\n");
                // There is no empty fallback here, so a blank value shows only the minutes suffix.
                sb.Append(dt.Rows[i]["StudiesMinute"].ToString() + "分钟");
                sb.Append("\n]]></StudiesMinute>");

                sb.Append("<FinishDate><![CDATA[\n");
                sb.Append(PublicFuction.CNullToDate(dt.Rows[i]["FinishDate"], "yyyy-MM-dd HH:mm"));
                sb.Append("\n]]></FinishDate>");

                sb.Append("<Status><![CDATA[\n");
                // Only status 2 is completed; every other value shows the elective-in-progress
                // label.
                switch (dt.Rows[i]["Status"].ToString())
                {
                    case "2":
                        sb.Append("已完成");
                        break;
                    default:
                        sb.Append("选修中");
                        break;
                }
                sb.Append("\n]]></Status>");

                sb.Append("<Score><![CDATA[\n");
                sb.Append(dt.Rows[i]["Score"]  .ToString());
                sb.Append("\n]]></Score>");

                sb.Append("</Item>");
            }
            sb.Append("</TABLE>");
            // The client has to unescape the result before reading the tags.
            return Microsoft.JScript.GlobalObject.escape(sb.ToString());
        }
    }
}
