/*
 * Shows one received document in printable form. On the first request the query-string ID goes
 * into ViewState, and setData copies the row's fields, formatted for display, into the DOC object
 * held in doc. BindAffix then fills doc.FileLink with the attachment download list. On postback
 * only BindAffix runs, using the fileID kept in ViewState.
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
using COSystemLib.Tools;
using COSystemLib.Ado;
using AdministrationLib.Document;

namespace WebRoot.OfficeManagement.RoutinelyManager.Document
{
    public class DocumentPrint : BasePage
    {
        protected HtmlForm Form1;
        /// <summary>
        /// A new DOC is created on every request, so on a postback only FileLink is filled and the
        /// other fields stay at their defaults.
        /// </summary>
        protected DocumentView.DOC doc = new DocumentView.DOC();//DOC公文类

        /// <summary>
        /// 事件处理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Registers DocumentView so its AjaxPro client proxy is available on this page.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(DocumentView));
            if (!IsPostBack)
            {
                try
                {

                    if (Request.QueryString["ID"] != null)
                    {
                        // The ID is converted to Int64 before setData puts it into the filter, for
                        // example " And A.ID IN(42)".
                        ViewState["ID"] = PublicFuction.CNullToInt64(Request.QueryString["ID"]);
                        this.setData();
                    }
                }
                catch { PublicFuction.PopMsg("出错了，请重新从正常途径进入操作！"); }
            }
            else { BindAffix(); }
        }

        /// <summary>
        /// 显示数据
        /// </summary>
        protected override void setData()
        {
            DataTable dt = new AdministrationLib.Document.Document().queryMyReceive(" And A.ID IN(" + ViewState["ID"] + ")");
            // Zero rows or more than one row is treated as a bad parameter, and nothing is shown.
            if (dt.Rows.Count != 1)
            {
                COSystemLib.Base.PublicFuction.PopMsg("传入的参数有误！");
            }
            else
            {//显示数据
                DataRow dr = dt.Rows[0];

                doc.ID = dr["ID"].ToString();
                doc.DocCode = dr["DocCode"].ToString();
                doc.Title = dr["Title"].ToString();
                doc.ChiefRelateUserName = dr["ChiefRelateUserName"].ToString();
                doc.MinorRelateUserName = dr["MinorRelateUserName"].ToString();
                doc.SendOrg = dr["SendOrg"].ToString();
                // SendDate is shown with hours and minutes, while ValidData below is shown as a
                // date only; an empty database value stays empty in both cases.
                doc.SendDate = dr["SendDate"].ToString().Equals("")?"":PublicFuction.CNullToDate(dr["SendDate"]).ToString("yyyy-MM-dd HH:mm");

                doc.ValidData = dr["ValidData"].ToString().Equals("") ? "" : PublicFuction.CNullToDate(dr["ValidData"]).ToString("yyyy-MM-dd");
                doc.SendUserName = dr["SendUserName"].ToString();
                doc.Content = dr["Content"].ToString();
                //显示附件列表
                ViewState["fileID"] = dr["FileID"].ToString();
                BindAffix();
            }
        }

        /// <summary>
        /// 绑定附件文件
        /// </summary>
        private void BindAffix()
        {
            string FileId = ViewState["fileID"].ToString();
            // When the record has no attachment group, FileLink is left unset.
            if (FileId != null && FileId != "")
            {
                doc.FileLink = new SystemFile().GetDowloadList(PublicFuction.CNullToInt64(FileId));
            }
        }
    }
}
