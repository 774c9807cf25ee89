/*
 * Renders every top-level department, of any status, as a lazily loaded WebFXTree. Page_Load
 * queries the rows through TeeeQuery and appends one WebFXLoadTreeItem per row to jsText. It then
 * places the script in jsPc, and expanded nodes fetch their children from QueryDepartmentChildren
 * with Action=all.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Ado;
using COSystemLib.Business;
using System.Text;


namespace WebRoot.script.OfficeManagement.Tree
{
    /// <summary>
    /// departmentTree 的摘要说明。
    /// </summary>
    public class departmentTree : BasePage
    {
        protected System.Web.UI.WebControls.PlaceHolder jsPc;

        private static string TreeText(object value)
        {
            // Encodes department names as HTML and then as a JavaScript string, for the
            // double-quoted literal they are placed in.
            return HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(Convert.ToString(value)));
        }
        protected StringBuilder jsText = new StringBuilder();

        private void Page_Load(object sender, System.EventArgs e)
        {
            SystemDepartment sdept = new SystemDepartment();
            // Top level means FatherDepartmentID is null, '' or '0'. There is no Status filter.
            string strWhere = " And IsNull(A.FatherDepartmentID,'') IN('','0') \n";
            DataTable dt = sdept.TeeeQuery(strWhere);

            this.jsText.Append("<script language=javascript> ");
            this.jsText.Append("var tree = new WebFXTree('公司部门'); ");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];

                string isFile = string.Empty;
                // Rows whose HasChild is not "1" get the file icon as both normal and open icon.
                if (!dr["HasChild"].ToString().Equals("1"))//判断是否有子结点
                    isFile = IPATH + "/images/tree/file.png";
                // The child URL carries the row's DepartmentID as ParentID. Clicking the node
                // calls listInfo with the same id.
                this.jsText.Append("tree.add(new WebFXLoadTreeItem(\"" + TreeText(dr["DepartmentName"]) + "\",\"" + IPATH + "/publicInfo/OfficeManagement/ShowSelect/QueryDepartmentChildren.aspx?Action=all&ParentID=" + dr["DepartmentID"].ToString() + "\", \"javascript:listInfo('" + dr["DepartmentID"].ToString() + "')\",\"\", \"" + isFile + "\", \"" + isFile + "\"));");
            }
            this.jsText.Append("document.write(tree); ");
            this.jsText.Append("</script>");
            jsPc.Controls.Add(new LiteralControl(jsText.ToString()));

        }

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// Page_Load runs only because InitializeComponent attaches it to Load here.
        /// </summary>
        override protected void OnInit(EventArgs e)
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
