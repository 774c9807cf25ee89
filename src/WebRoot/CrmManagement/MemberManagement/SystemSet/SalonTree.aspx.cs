/*
 * Writes one JavaScript tree.add call per top-level salon (ParentID = 0) into jsHolder, where page
 * script builds a WebFXLoadTreeItem tree. Each item loads its children from QueryChildren.aspx by
 * salon ID and calls listInfo with that ID when clicked. ObjectsCount holds the number of root
 * salons for the markup and stays 0 when there are none.
 */
using System;
using System.Data;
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
    public class SalonTree : BasePage
    {
        protected System.Web.UI.WebControls.PlaceHolder jsHolder;

        protected int ObjectsCount = 0;


        private void Page_Load(object sender, System.EventArgs e)
        {
            //成员类型
            string sql = "select ID, SalonName from CRM_SalonInfo where ParentID = 0";
            DataTable dt = new DataTable();
            DataSource.Query(sql, null, dt);
            if (dt != null && dt.Rows.Count > 0)
            {
                ObjectsCount = dt.Rows.Count;

                for (int i = 0; i < ObjectsCount; i++)
                {
                    // Columns are read by position, so the select list must keep ID first and
                    // SalonName second.
                    string ID = dt.Rows[i][0].ToString();
                    string Name = dt.Rows[i][1].ToString();
                    // Name is JavaScript-string encoded for its double-quoted literal; ID is
                    // URL-encoded inside the query string and JavaScript-encoded inside the
                    // listInfo call.
                    jsHolder.Controls.Add(new LiteralControl("tree.add(new WebFXLoadTreeItem(\"" + HttpUtility.JavaScriptStringEncode(Name) + "\", \"../MemberSalonSet/QueryChildren.aspx?ParentID=" + HttpUtility.UrlEncode(ID) + "\", \"javascript:listInfo(" + HttpUtility.JavaScriptStringEncode(ID) + ")\", \"\", \"../../../../images/CrmManagement/MemberManagement/home.gif\", \"../../../../images/CrmManagement/MemberManagement/home.gif\"));"));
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
