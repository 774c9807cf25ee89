/*
 * Lists the documents the current user has received, with filters by document class. On the first
 * request setData turns system parameter 10052001 into a row of class buttons held in ClassSearch.
 * The AjaxPro Grid method parses the client's condition string into a Hashtable, adds the
 * zero-based page, and lets queryMyReceive return just that page together with the total count. It
 * then renders the rows as escaped XML with read state, attachments, and comment and read-log
 * links. Del removes the checked IDs and DelAll removes everything that matches a condition, both
 * through UserDelete.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Text;
using System.Data;
using AjaxPro;
using AdministrationLib.Document;
using COSystemLib.Base;
using COSystemLib.Ado;
using Microsoft.JScript;

namespace WebRoot.OfficeManagement.RoutinelyManager.Document
{
    public class ReceiveList : BasePage
    {
        protected Label Label2;
        protected Label Label3;
        protected Label Label1;
        protected Label Label4;
        protected HtmlForm Form1;
        protected TextBox BeginDate;
        protected TextBox EndDate;

        /// <summary>
        /// This holds the HTML for the class filter buttons, built once in setData on the first,
        /// non-postback request.
        /// </summary>
        public string ClassSearch = string.Empty;

        protected void Page_Load(object sender, System.EventArgs e)
        {
             Utility.RegisterTypeForAjax(typeof(ReceiveList));
            if (!Page.IsPostBack)
            {
                setData();
               
                
            }
        }

        protected override void OnInit(System.EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
        }
        
        protected override void setData()
        {
            DataTable tb1 = new SystemParamValue().queryParam(10052001);

            StringBuilder strClass = new StringBuilder(); 
            for (int i = 0; i < tb1.Rows.Count; i++)
            {
                // Each button calls the client-side ClassSearch function with its ParamValueID;
                // the final "全部" button passes 0.
                strClass.Append("<a class=\"BTN\" href=\"#\" onclick=\"ClassSearch(" + tb1.Rows[i]["ParamValueID"].ToString() + ")\" >" + tb1.Rows[i]["ParamValueName"].ToString() + "</a>");
            }
            strClass.Append("<a class=\"BTN\" href=\"#\" onclick=\"ClassSearch(0)\" >全部</a>");
            ClassSearch = strClass.ToString();

        }

        

        /// <summary>
        /// 表格
        /// </summary>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string Grid(int PageSize, int CurrentPage, string Condition)
        {
            Hashtable Ht = PublicFunction.Str2HashTable(Condition);
            StringBuilder strXML = new StringBuilder();
           
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            // The page index is sent to the query as 0-based. Hashtable.Add throws
            // ArgumentException if the parsed condition already holds an "@Page" key.
            Ht.Add("@Page", CurrentPage);


            AdministrationLib.Document.Document document = new AdministrationLib.Document.Document();

            DataTable tb = document.queryMyReceive(Ht);



            // The total count is read from the NewSee_Count column of the first row, and an empty
            // result gives 0. Rows are not sliced here: every row the query returns is rendered.
            Int64 RecordCount = tb.Rows.Count > 0 ? PublicFuction.CNullToInt64(tb.Rows[0]["NewSee_Count"]) : 0;


            strXML.Append("<TABLE>");
            strXML.Append("<Count>" + RecordCount + "</Count>");
            strXML.Append("<PageSize>" + PageSize + "</PageSize>");
            strXML.Append("<CurrentPage>" + CurrentPage + "</CurrentPage>");

            for (int i = 0; i < tb.Rows.Count; i++)
            {
                strXML.Append("<Item>");
                // The CID attribute and the checkbox value both carry the document ID that Del
                // later receives as a comma-separated list.
                strXML.Append("<ID CLASS=\"Col0\" CID=\"" + tb.Rows[i]["ID"].ToString() + "\">");
                strXML.Append("<![CDATA[\n<input type=checkbox value='" + tb.Rows[i]["ID"].ToString() + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">");
                strXML.Append("\n]]></ID>");
                strXML.Append("<ReadNum CLASS=\"ColC\"><![CDATA[\n");
                // A positive MyReadNum shows the opened icon and a plain title; otherwise the
                // unread icon is shown and the title is bold. The title is HTML-encoded in both
                // cases.
                if (PublicFuction.CNullToInt(tb.Rows[i]["MyReadNum"]) > 0)
                {
                    strXML.Append("<img src=\"" + IPATH + "/images/icon/Open_2.gif\" alt=\"已阅读\">");
                    strXML.Append("\n]]></ReadNum>");
                    strXML.Append("<Title><![CDATA[\n");
                    strXML.Append("<a href=\"javascript:doRead(" + tb.Rows[i]["ID"].ToString() + ");\" >" + System.Web.HttpUtility.HtmlEncode(tb.Rows[i]["Title"].ToString()) + "</a>");

                }
                else
                {
                    strXML.Append("<img src=\"" + IPATH + "/images/icon/Open_1.gif\" alt=\"未阅读\">");
                    strXML.Append("\n]]></ReadNum>");
                    strXML.Append("<Title><![CDATA[\n");
                    strXML.Append("<b><a href=\"javascript:doRead(" + tb.Rows[i]["ID"].ToString() + ");\" >" + System.Web.HttpUtility.HtmlEncode(tb.Rows[i]["Title"].ToString()) + "</a></b>");
                }

                // The attachment icon appears only when FileNum is positive, and its alt text
                // shows the number of attachments.
                if (PublicFuction.CNullToInt(tb.Rows[i]["FileNum"]) > 0)
                {
                    strXML.Append("<img src=\"" + IPATH + "/images/icon/math.gif\" alt=\"包含" + tb.Rows[i]["FileNum"].ToString() + "个附件\">");
                }
                strXML.Append("\n]]></Title>");
                strXML.Append("<ClassName><![CDATA[\n");
                strXML.Append(tb.Rows[i]["ClassName"].ToString());

                strXML.Append("\n]]></ClassName>");
                strXML.Append("<SendOrg><![CDATA[\n");
                strXML.Append(tb.Rows[i]["SendOrg"].ToString());
              
                strXML.Append("\n]]></SendOrg>");
                strXML.Append("<SendUserName><![CDATA[\n");
                strXML.Append(tb.Rows[i]["SendUserName"].ToString());
              
                strXML.Append("\n]]></SendUserName>");
                strXML.Append("<SendDate><![CDATA[\n");
                strXML.Append(PublicFuction.CNullToDate(tb.Rows[i]["SendDate"]).ToString("yyyy-MM-dd HH:mm"));
               
                strXML.Append("\n]]></SendDate>");
                strXML.Append("<Action CLASS=\"ColC\"><![CDATA[\n");
                // The comment link is bold when NotCommentReadNum is positive; the two links show
                // CommentNum and ReadNum.
                strXML.Append("<a href=\"javascript:doComment(" + tb.Rows[i]["ID"].ToString() + ");\" " + (PublicFuction.CNullToInt(tb.Rows[i]["NotCommentReadNum"]) > 0 ? " style=\"font-weight:bolder\" " : "") + ">评论(" + tb.Rows[i]["CommentNum"].ToString() + ")</a> <a href=\"javascript:doReadLog(" + tb.Rows[i]["ID"].ToString() + ");\" >阅读记录(" + tb.Rows[i]["ReadNum"].ToString() + ")</a>");

                strXML.Append("\n]]></Action>");

                strXML.Append("</Item>");
            }
            strXML.Append("</TABLE>");
            return GlobalObject.escape(strXML.ToString());
        }


        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="CID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public  int Del(string CID)
        {


            // The input is the comma-separated ID list taken from the checked boxes.
            string[] IDArr = CID.Split(',');     //分割字符串 获得数组


            string DID = string.Empty;     //要拼成的字符传先

            for (int i = 0; i < IDArr.Length; i++)      //遍历数组  然后拼装字符串
            {

                // Each entry goes through CStrToInt, and an entry whose conversion throws is
                // skipped. For example, "12,7" becomes "12,7".
                try
                {
                    if (i == IDArr.Length - 1)  //判断循环到最后一项时    去掉 逗号分隔符  
                    {

                        DID += PublicFuction.CStrToInt(IDArr[i]);
                    }
                    else
                    {

                        DID += PublicFuction.CStrToInt(IDArr[i]) + ",";
                    }
                }
                catch
                {
                   
                }

            }

            // If no entry was added, -1 is returned and nothing is deleted.
            if (DID.Length < 1) //如果 拼装的字符串小于1  
            {
                return -1;//说明没有选中任何人 
            }

            //调用数据库 执行删除语句
            UserDelete userDelete = new UserDelete();

            // The result of DelDocument is passed straight back to the client.
            return userDelete.DelDocument(DID);
        }

        /// <summary>
        /// 批量删除
        /// </summary>
        /// <param name="Condition"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string DelAll(string Condition)
        {
            // The condition is parsed the same way as in Grid, and the delete result is returned
            // as a string.
            Hashtable Ht = PublicFunction.Str2HashTable(Condition);

          

            // 调用数据库 执行删除语句
            UserDelete userDelete = new UserDelete();

            return userDelete.DelDocumentAll(Ht).ToString();
        }
    }
}
