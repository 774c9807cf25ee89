/*
 * Saves a salon posted from the edit form and answers with one script call written into jsHolder:
 * UpdateSuccess, InsertSuccess or SaveError. A nonempty SelfID updates the name and area code.
 * Otherwise, a nonempty ParentID inserts a child under that parent with the given AncestorID, and
 * with neither ID nothing is written. Field values come from the posted "param" value, and any
 * exception becomes a SaveError that carries its message.
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;
using COSystemLib;
using COSystemLib.Base;


namespace WebRoot.CrmManagement.MemberManagement.SystemSet
{
    public class SaveAction : BasePage
    {
        protected System.Web.UI.WebControls.PlaceHolder jsHolder;

        private void Page_Load(object sender, System.EventArgs e)
        {
            try
            {
                string SelfID = PublicFuction.CNullToStr(Request.QueryString["SelfID"]);
                string ParentID = PublicFuction.CNullToStr(Request.QueryString["ParentID"]);
                string AncestorID = PublicFuction.CNullToStr(Request.QueryString["AncestorID"]);
                // A missing AncestorID defaults to "|0|", the ancestor string for a direct child
                // of the root.
                if (AncestorID.Length == 0)
                {
                    AncestorID = "|0|";
                }
                string param = PublicFuction.CNullToStr(Request.Form["param"]);

                long idValue;
                // The IDs are placed into SQL without quotes, so any nonempty one must parse as a
                // long; empty ones pass because they choose between update and insert.
                if ((SelfID.Length > 0 && !long.TryParse(SelfID, out idValue))
                    || (ParentID.Length > 0 && !long.TryParse(ParentID, out idValue)))
                {
                    jsHolder.Controls.Add(new LiteralControl("SaveError('Invalid ID'); \r\n"));
                    return;
                }

                Hashtable ht = new Hashtable();
                // param is split on "|" into items and each item on "=" into key and value, so
                // "sSalonName=North|sAreaCode=021" gives two keys; an item without "=" or a
                // repeated key throws and ends in the catch below.
                string[] arrFields = param.Split('|');
                foreach (string item in arrFields)
                {
                    string[] kv = item.Split('=');
                    ht.Add(kv[0], kv[1]);
                }

                string strSQL = string.Empty;

                if (SelfID.Length > 0)
                {
                    //修改操作
                    strSQL = "update CRM_SalonInfo set "
                        + "SalonName = '" + SqlText(ht["sSalonName"].ToString()) + "'"
                        + ", AreaCode = '" + SqlText(ht["sAreaCode"].ToString()) + "'"
                        + " where ID = " + SelfID;

                    // A Code above zero counts as success; anything else sends Summary back as the
                    // error.
                    ReturnCode bRetCode = DataSource.Execute(strSQL, null);
                    if (bRetCode.Code > 0)
                    {
                        jsHolder.Controls.Add(new LiteralControl("UpdateSuccess('" + SelfID + "','" + HttpUtility.JavaScriptStringEncode(ht["sSalonName"].ToString()) + "','" + ParentID + "')")); ;
                    }
                    else
                    {
                        // Quotes and commas are stripped so the message fits inside the
                        // single-quoted SaveError argument.
                        string strErrMsg = bRetCode.Summary.Replace("'", "").Replace("\"", "").Replace(",", "");
                        jsHolder.Controls.Add(new LiteralControl("SaveError('" + strErrMsg + "'); \r\n"));
                    }

                }
                else
                {
                    //新增操作
                    if (ParentID.Length > 0)
                    {
                        strSQL = "insert into CRM_SalonInfo (SalonName, AreaCode, ParentID, AncestorID) values ('"
                            + SqlText(ht["sSalonName"].ToString()) + "','" + SqlText(ht["sAreaCode"].ToString()) + "'," + ParentID + ",'" + SqlText(AncestorID) + "') ";

                        ReturnCode bRetCode = DataSource.Execute(strSQL, null);
                        if (bRetCode.Code > 0)
                        {
                            DataTable dtForPK = new DataTable();
                            // The new row's ID and name are read back as the row with the highest
                            // ID in the table.
                            DataSource.Query("select top 1 ID, SalonName from CRM_SalonInfo order by ID desc", null, dtForPK);

                            // The new ID, its name and ParentID are passed back together so the
                            // client has all three for the new node.
                            jsHolder.Controls.Add(new LiteralControl("InsertSuccess('" + HttpUtility.JavaScriptStringEncode(dtForPK.Rows[0][0].ToString()) + "','" + HttpUtility.JavaScriptStringEncode(dtForPK.Rows[0][1].ToString()) + "','" + ParentID + "')"));

                        }
                        else
                        {
                            string strErrMsg = bRetCode.Summary.Replace("'", "").Replace("\"", "").Replace(",", "");
                            jsHolder.Controls.Add(new LiteralControl("SaveError('" + strErrMsg + "'); \r\n"));
                        }

                    }

                }

            }
            catch (Exception ex)
            {
                string strErrMsg = ex.Message.Replace("'", "").Replace("\"", "").Replace(",", "");
                jsHolder.Controls.Add(new LiteralControl("SaveError('" + strErrMsg + "'); \r\n"));
            }

        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a single-quoted SQL literal, e.g.
        /// O'Neil becomes O''Neil; null becomes empty.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        #region Web 窗体设计器生成的代码
        override protected void OnInit(EventArgs e)
        {
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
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
