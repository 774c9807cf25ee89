/*
 * Prepares the detail pane for one salon tree node: it picks an icon, builds the display path and
 * the AncestorID string, and enables or disables the add, edit, delete and relation links. The
 * root (SelfID "0") allows only adding. Any other node allows edit, delete and relation, but not
 * add. The page markup reads the protected fields SelfID, ParentID, AncestorID and ImgPath after
 * Page_Load has set them.
 */
using System;
using System.Data;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Base;


namespace WebRoot.CrmManagement.MemberManagement.SystemSet
{
    public class SalonResult : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlGenericControl ParentDisplayLabel;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkAdd;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkEdit;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkDel;
        protected System.Web.UI.HtmlControls.HtmlAnchor LinkRelation;

        protected string SelfID = string.Empty;
        protected string ParentID = string.Empty;
        protected string AncestorID = string.Empty;
        /// <summary>
        /// This relative prefix climbs four folders to reach the shared images folder, so it
        /// depends on the page staying at its current depth.
        /// </summary>
        protected string ImgPathPrefix = "../../../../images/CrmManagement/MemberManagement/";
        protected string ImgPath = string.Empty;

        private void Page_Load(object sender, System.EventArgs e)
        {
            SelfID = PublicFuction.CNullToStr(Request.QueryString["SelfID"]);
            long selfIDValue;
            if (!long.TryParse(SelfID, out selfIDValue))
            {
                SelfID = string.Empty;
            }
            ImgPath = ImgPathPrefix + "house/blank.png";

            // An empty SelfID (missing or not numeric) leaves every link in the state its markup
            // gives it and keeps the blank icon.
            if (SelfID.Length > 0)
            {
                if (SelfID.Equals("0"))//根
                {
                    ImgPath = ImgPathPrefix + "house/blank.png";

                    LinkAdd.Disabled = false;
                    LinkEdit.Disabled = true;
                    LinkDel.Disabled = true;
                    LinkRelation.Disabled = true;
                }
                else//其他
                {
                    string sql = "select * from CRM_SalonInfo where ID = " + SelfID;
                    DataTable dt = new DataTable();
                    DataSource.Query(sql, null, dt);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        ArrayList names = new ArrayList();
                        ArrayList ids = new ArrayList();

                        // ParentID keeps this node's direct parent for the page, while the local
                        // parentID is overwritten during the walk.
                        ParentID = dt.Rows[0]["ParentID"].ToString();

                        string parentID = dt.Rows[0]["ParentID"].ToString();
                        string objName = dt.Rows[0]["SalonName"].ToString();

                        ids.Add(SelfID);
                        names.Add(objName);

                        while (!parentID.Equals("0"))
                        {
                            dt = new DataTable();
                            sql = "select * from CRM_SalonInfo where ID = " + parentID;
                            DataSource.Query(sql, null, dt);
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                // ids and names grow in step, so index j in both lists always
                                // refers to the same node.
                                ids.Add(parentID);
                                names.Add(dt.Rows[0]["SalonName"].ToString());
                                parentID = dt.Rows[0]["ParentID"].ToString();
                            }
                            else
                            {
                                break;
                            }
                        }

                        // The backwards walk builds the path and ancestor list root first: ids [7,
                        // 3] give AncestorID "3|7|", and the label reads name3 -> name7.
                        for (int j = names.Count - 1; j > -1; j--)
                        {
                            ParentDisplayLabel.InnerText += names[j].ToString();
                            AncestorID += ids[j].ToString();
                            AncestorID += "|";
                            if (j > 0)
                            {
                                ParentDisplayLabel.InnerText += " -> ";
                            }
                        }

                        // The leading bar turns "3|7|" into "|3|7|", so every ID sits between two
                        // bars, the same shape as the "|0|" default used in SaveAction.
                        if (AncestorID.Length > 0)
                        {
                            AncestorID = "|" + AncestorID;
                        }

                    }

                    // The links are switched for any non-root ID, even when the lookup found no
                    // row.
                    LinkAdd.Disabled = true;
                    LinkEdit.Disabled = false;
                    LinkDel.Disabled = false;
                    LinkRelation.Disabled = false;

                    // home.gif marks a non-root node; the root and the empty case keep
                    // house/blank.png.
                    ImgPath = ImgPathPrefix + "home.gif";
                }

            }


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
