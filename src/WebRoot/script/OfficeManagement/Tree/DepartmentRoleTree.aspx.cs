/*
 * Renders the top-level departments the current session manages as a lazily loaded WebFXTree.
 * ManagerDepartment builds a SQL filter from the session's managed department ids and queries
 * through TeeeQuery. It then appends one WebFXLoadTreeItem per row, whose children load from
 * QueryDepartmentChildren by ParentID. Page_Load places the finished script in jsPc.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.OleDb;
using COSystemLib.Ado;
using COSystemLib.Business;


namespace WebRoot.script.OfficeManagement.Tree
{
    /// <summary>
    /// DepartmentRoleTree 的摘要说明。
    /// </summary>
    public class DepartmentRoleTree : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.PlaceHolder jsPc;

        private static string TreeText(object value)
        {
            return HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(Convert.ToString(value)));
        }
        /// <summary>
        /// Collects the whole script, which ManagerDepartment fills before Page_Load reads it.
        /// </summary>
        protected StringBuilder jsText = new StringBuilder();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            string T_Action = Request.QueryString["Action"] != null ? Request.QueryString["Action"].ToString() : "";
           
		    ManagerDepartment();
            jsPc.Controls.Add(new LiteralControl(jsText.ToString()));

        }
        /// <summary>
        ///  管理部门
        /// </summary>
        private void ManagerDepartment()
        {
            // Base filter: departments with Status 1 whose FatherDepartmentID is null, '' or '0',
            // meaning top-level departments.
            string strWhere = " And A.Status IN(1) And IsNull(A.FatherDepartmentID,'') IN('','0') \n";
            // The session must hold ManageDepartmentsID. ToIdList reduces its value to
            // comma-separated integers before it goes into SQL.
            string strSessionManageDepartmentsID = ToIdList(System.Web.HttpContext.Current.Session["ManageDepartmentsID"].ToString());
            // Applied only when the id list is non-empty. It keeps a department b whose id appears
            // as |b| in some managed department a's ancestorid plus its own id. For example,
            // ancestorid |1|5| on department 9 gives |1|5|9|, which matches 1, 5 and 9.
            if (strSessionManageDepartmentsID.Length > 0)
            strWhere += " And A.DepartmentID IN(\n Select b.departmentid from system_department a \n     left join system_department b on a.ancestorid+convert(varchar(20),a.departmentid)+'|' like '%|'+convert(varchar(20),b.departmentid)+'|%' \n     where a.departmentid in (" + strSessionManageDepartmentsID + ") \n) \n";

            SystemDepartment ado = new SystemDepartment();
            DataTable dt = ado.TeeeQuery(strWhere);
            this.jsText.Append("<script language=javascript> ");
            // The root action calls checkAll(), and Department.gif fills both icon slots.
            this.jsText.Append("var tree = new WebFXTree('公司部门',\"javascript:checkAll()\",\"\",\"" + IPATH + "/images/tree/Department.gif\",\"" + IPATH + "/images/tree/Department.gif\"); ");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];

                string isFile = string.Empty;
                // Rows with a HasChild value other than "1" get the file icon in both icon slots.
                if (!dr["HasChild"].ToString().Equals("1"))//判断是否有子结点
                    isFile = IPATH + "/images/tree/file.png";
                // The second argument is the QueryDepartmentChildren URL with this department as
                // ParentID, from which the node's children are loaded. Clicking the node calls
                // listInfo with its DepartmentID.
                this.jsText.Append("tree.add(new WebFXLoadTreeItem(\"" + TreeText(dr["DepartmentName"]) + "\", \"" + IPATH + "/publicInfo/OfficeManagement/ShowSelect/QueryDepartmentChildren.aspx?Action=&ParentID=" + dr["DepartmentID"].ToString() + "\", \"javascript:listInfo('" + dr["DepartmentID"].ToString() + "')\", \"\", \"" + isFile + "\", \"" + isFile + "\"));");
            }
            this.jsText.Append("document.write(tree); ");
            this.jsText.Append("</script>");

        }

        /// <summary>
        /// Splits the input on commas, trims spaces and single quotes from each part, and keeps the
        /// parts that parse as long, for example "'12', 7,x" gives "12,7". A null or empty input
        /// returns "".
        /// </summary>
        private static string ToIdList(string ids)
        {
            if (string.IsNullOrEmpty(ids))
                return "";
            System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>();
            foreach (string part in ids.Split(','))
            {
                long id;
                if (long.TryParse(part.Trim().Trim('\''), out id))
                    list.Add(id.ToString());
            }
            // If nothing parses, "0" is returned, so the caller still adds the filter and it then
            // matches department id 0.
            return list.Count > 0 ? string.Join(",", list.ToArray()) : "0";
        }

    }
}
