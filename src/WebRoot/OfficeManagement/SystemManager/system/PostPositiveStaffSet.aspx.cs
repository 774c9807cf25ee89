/*
 * Builds a table of every post from queryAll. Each row shows a sequence number, the HTML-encoded
 * post name linking to PostPositiveStaffSetEdit.aspx by APostID, and a yes/no flag that reads no
 * when the row's ID is empty. The save button is hidden when the authorization for the fixed code
 * lacks Add rights.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using HumanResourceLib.Config;

namespace WebRoot.OfficeManagement.SystemManager.system
{
    public class PostPositiveStaffSet : BasePage
    {
        protected System.Web.UI.WebControls.Button btnSave;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnBack;
        protected System.Web.UI.WebControls.PlaceHolder jsPc;

        /// <summary>
        /// Attached in InitializeComponent, which OnInit calls before base.OnInit, so the handler
        /// is registered before the Load event fires.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            //按人员类型设置编码	90104025
            COSystemLib.Base.Authorization Auth = new COSystemLib.Base.Authorization("90104025");
            // The check runs on every request, postbacks included, so the save button stays hidden
            // for users without Add rights.
            if (!Auth.Add)
            {
                this.btnSave.Visible = false;
            }
            if (!IsPostBack)
            {
                // The rows are added only on first load; on postbacks the PlaceHolder is not
                // refilled here.
                BandData();
            }
        }

        //绑定页面
        private void BandData()
        {
            HumanResourceLib.Config.PostPositiveStaffSet obj = new HumanResourceLib.Config.PostPositiveStaffSet();

            DataTable dt = obj.queryAll(null);
            //绑定栏目标头
            jsPc.Controls.Add(new LiteralControl("<tr Class='Head'>\r\n"));
            jsPc.Controls.Add(new LiteralControl("<td class=\"Col0\">序</td>\r\n"));
            jsPc.Controls.Add(new LiteralControl("<td width=>岗位名称</td>\r\n"));
            jsPc.Controls.Add(new LiteralControl("<td width=50>设置情况</td>\r\n"));
            jsPc.Controls.Add(new LiteralControl("</tr>\r\n"));

            for (int i = 0; i < dt.Rows.Count; i++)
            {

                jsPc.Controls.Add(new LiteralControl("<tr >\r\n"));
                jsPc.Controls.Add(new LiteralControl("<td class=\"Col0\">" + (i + 1).ToString() + "</td>\r\n"));
                jsPc.Controls.Add(new LiteralControl("<td ><a href=\"PostPositiveStaffSetEdit.aspx?PostID=" + dt.Rows[i]["APostID"].ToString() + "\"  >" + HttpUtility.HtmlEncode(dt.Rows[i]["PostName"].ToString()) + "</a></td>\r\n"));
                // A missing ID, including a database null whose ToString is empty, shows 否 (no);
                // any other value shows 是 (yes).
                string seetNum = dt.Rows[i]["ID"].ToString().Equals("") ? "否" : "是" ;
                jsPc.Controls.Add(new LiteralControl("<td >" + seetNum + "</td>\r\n"));
                jsPc.Controls.Add(new LiteralControl("</tr>\r\n"));
            }


        }


        
        #region Web 窗体设计器生成的代码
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
