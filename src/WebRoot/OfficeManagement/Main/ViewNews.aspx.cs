/*
 * Shows one published resource item chosen by the id query value. On first load it renders the
 * company logo and fills the title, author, date and source from getResource. It also writes the
 * body into jsPc, records a read in ReadLog and keeps the attachment ID in view state. GetAffix
 * later turns that stored attachment ID into a download list for the markup.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Data.SqlClient;

namespace WebRoot.OfficeManagement.Main
{
    /// <summary>
    ///ViewNews 的摘要说明。
    /// </summary>
    public partial class ViewNews : BasePage
    {
        /// <summary>
        /// Source of the resource row loaded in setData.
        /// </summary>
        private HumanResourceLib.Recruitting.Resource rs = new HumanResourceLib.Recruitting.Resource();
        private string fileID = "";
        #region 文件结构
        /// <summary>
        /// 文件集合类
        /// </summary>
        private FileInfo[] fileInfos = new FileInfo[20];
        #region 内部类 Class FileInfo
        /// <summary>
        /// 文件结构
        /// </summary>
        private class FileInfo
        {
            /// <summary>
            /// 文件名称
            /// </summary>
            public string ID = "";

            /// <summary>
            /// URL
            /// </summary>
            public string URL = "";
        }
        #endregion
        #endregion

        protected System.Web.UI.WebControls.Label titleLab;
        protected System.Web.UI.WebControls.Label contentLab;
        protected System.Web.UI.WebControls.Label Label9;
        protected System.Web.UI.WebControls.Panel affixLab;
        protected System.Web.UI.WebControls.Panel affix;
        protected System.Web.UI.WebControls.PlaceHolder jsPc;
        protected System.Web.UI.WebControls.PlaceHolder jsFirst;

        /// <summary>
        /// HTML-encoded title for the page markup, empty until setData finds a row.
        /// </summary>
        public string htmlTitle = string.Empty;

        protected System.Web.UI.WebControls.Label Author;
        protected System.Web.UI.WebControls.Label DateAndTime;
        /// <summary>
        /// Empty when the source is blank. Otherwise it holds a label followed by the HTML-encoded
        /// source.
        /// </summary>
        public string FromBy=string.Empty;
        /// <summary>
        /// Wired to Load in InitializeComponent rather than by name.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.IsPostBack)
            {

                //获取记录编号 -  int 型，如：/Pages/Info.aspx?id=16
                this.ViewState["ID"] = Request.QueryString["id"].ToString();
                // The id query value must be present, since it is read with ToString. The work
                // runs only on first load, and later posts rely on view state.
                setData();



            }
        }

        /// <summary>
        /// Overrides BasePage.setData.
        /// </summary>
        protected override void setData()
        {
            COSystemLib.Ado.SystemCompany sc = new COSystemLib.Ado.SystemCompany();
            sc.findAll();
            string jsp = "";
            // The logo is rendered only when the Logo field is non-null and non-empty. Its path is
            // taken relative to two folders up from this page. Otherwise jsFirst receives an empty
            // literal.
            if (sc.fieldByName("Logo") != null && !sc.fieldByName("Logo").ToString().Equals(""))
            {
                jsp = "<div class=\"First\"><img src=\"../../" + sc.fieldByName("Logo").ToString()+"\"></div>";
            }
            jsFirst.Controls.Add(new LiteralControl(jsp));
            

            // Converts the stored id with CNullToInt64 before the lookup.
            DataTable dt = rs.getResource(COSystemLib.Base.PublicFuction.CNullToInt64(this.ViewState["ID"]));
            // With no row, no field is filled and ViewState["fileID"] is never set. GetAffix reads
            // that value with ToString, so it relies on this lookup finding a row.
            if (dt.Rows.Count == 0)
            {
            }
            else
            {
                //标题
                titleLab.Text = HttpUtility.HtmlEncode(dt.Rows[0]["Title"].ToString());
                htmlTitle = HttpUtility.HtmlEncode(dt.Rows[0]["Title"].ToString());
                //主编作者
                Author.Text = HttpUtility.HtmlEncode(dt.Rows[0]["CreateUserName"].ToString()); 
                //发布时间
                DateAndTime.Text = COSystemLib.Base.PublicFuction.CNullToDate(dt.Rows[0]["PublicDate"]).ToString("yyyy-MM-dd"); 
                

                //文本
                string content = dt.Rows[0]["Content"].ToString();
                FromBy=dt.Rows[0]["FromBy"].ToString().Equals("")?"":"信息来源："+HttpUtility.HtmlEncode(dt.Rows[0]["FromBy"].ToString());
                    // Unlike the encoded fields, the content is added as markup so that its HTML
                    // renders.
                    jsPc.Controls.Add(new LiteralControl(content));

                //附件ID
                this.ViewState["fileID"] = dt.Rows[0]["fileID"].ToString();
                AdministrationLib.Document.ReadLog rl = new AdministrationLib.Document.ReadLog();
                // Records the read against WEB_Resource, using the row's ResourceID.
                rl.add("WEB_Resource", dt.Rows[0]["ResourceID"].ToString());
            }
        }

        public string GetAffix
        {
            get
            {
                // Builds the download list again on every read of the property, from the
                // attachment ID stored in setData.
                return new COSystemLib.Ado.SystemFile().GetDowloadList(COSystemLib.Base.PublicFuction.CNullToInt64(this.ViewState["fileID"].ToString()));
            }
        }

		#region Web 窗体设计器生成的代码
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
			//
			InitializeComponent();
			// The Load handler is attached in InitializeComponent before base initialization.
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
