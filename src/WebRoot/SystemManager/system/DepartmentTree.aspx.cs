/*
 * Answers client-side department searches through AjaxPro. Page_Load registers the class so that
 * List can be called from script. List reads a "text|flag" string, optionally limits the results
 * to departments with no child department, and returns one Item element per match inside a TABLE
 * wrapper.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib.Ado;
using COSystemLib.Base;
using AjaxPro;

namespace WebRoot.SystemManager.system
{
    /// <summary>
    /// Department 的摘要说明
    /// </summary>
    public class DepartmentTree : BasePage
    {
        /// <summary>
        /// Page_Load
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(DepartmentTree));
        }
        #region Ajax本地方法


        /// <summary>
        /// 模糊查询
        /// </summary>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string List(string value)
        {
            // s[0] always exists because Split returns at least one element. For example, "Sales
            // Dept|1" gives the search text "SalesDept" and the flag "1".
            string[] s = value.Split('|');
            value = PublicFuction.CStrToSqlStr(s[0].Replace(" ", ""));
            string condition = string.Empty;
            if (s.Length > 1)
            {
                if (s[1] == "1")
                {
                    // The restriction applies only when the flag is "1" and
                    // getParamValue("10400508", "1") returns "1".
                    if (new SystemParamValue().getParamValue("10400508", "1").Equals("1"))
                    {
                        // The left join to child rows keeps only departments that no department
                        // names as FatherDepartmentID, that is, leaf departments.
                        condition += " And A.DepartmentID IN( \n Select A.DepartmentID From System_Department A \n   Left Join System_Department B ON A.DepartmentID=B.FatherDepartmentID \n   Where B.DepartmentID Is Null    \n ) \n";
                    }

                }
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.Append("<TABLE cellsapcing=\"0\" cellspadding=\"0\" border=\"0\" width=\"100%\">");

            DataTable dt = new SystemDepartment().queryDepartmentLike(value, condition);
            // Each row gives DepartmentID as the value and AncestorName inside CDATA as the text;
            // no matches return only the TABLE tags.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                sb.Append("<Item><value>" + dt.Rows[i]["DepartmentID"].ToString() + "</value><text><![CDATA[\n" + dt.Rows[i]["AncestorName"].ToString() + "\n]]></text></Item>");

            }
            sb.Append("</TABLE>");
            return sb.ToString();
        }

        #endregion

        #region Web 窗体设计器生成的代码
        /// <summary>
        /// The Load handler is attached here, since this class has no other hookup for Page_Load.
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
