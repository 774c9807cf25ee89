/*
 * Renders the top-level departments as a lazily loaded WebFXTree, with three modes chosen from the
 * Action query value. ManagerDepartment limits the rows to departments on the ancestor paths of
 * the session's managed departments. DocDepartment does the same with the user's document
 * department ids, and Department applies no permission or status filter. Each mode queries through
 * TeeeQuery, appends one WebFXLoadTreeItem per row to jsText, and passes its own Action value in
 * the child-loading URL. Page_Load then adds the script to jsPc.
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
    /// DepartmentUserTree 的摘要说明。
    /// </summary>
    public class DepartmentUserTree : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm Form1;
        protected System.Web.UI.WebControls.PlaceHolder jsPc;

        private static string TreeText(object value)
        {
            return HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(Convert.ToString(value)));
        }
        /// <summary>
        /// Filled by whichever mode runs. Page_Load calls exactly one mode, so the builder holds a
        /// single script block.
        /// </summary>
        protected StringBuilder jsText = new StringBuilder();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // A missing Action becomes "", which the switch sends to ManagerDepartment.
            string Action = Request.QueryString["Action"] != null ? Request.QueryString["Action"].ToString() : "";
            switch (Action)
            {
                case "Doc":
                    this.DocDepartment();
                    break;
                case "Con":
                    // For "Con", a system parameter value selects the mode: "1" is DocDepartment,
                    // "2" is ManagerDepartment, and anything else is Department.
                    string strValue = new SystemParamValue().getParamValue("10109015", "1");
                    if (strValue != null)
                    {
                        switch (strValue)
                        {
                            case "1":
                                this.DocDepartment();
                                break;
                            case "2":
                                this.ManagerDepartment();
                                break;
                            default:
                                this.Department();
                                break;
                        }
                    }
                    else
                    {
                        // No parameter value means the unfiltered Department mode.
                        this.Department();
                    }
                    break;
                default:
                    this.ManagerDepartment();
                    break;

            }
            jsPc.Controls.Add(new LiteralControl(jsText.ToString()));

        }
        /// <summary>
        ///  管理部门
        /// </summary>
        private void ManagerDepartment()
        {
            // Active (Status 1) departments whose FatherDepartmentID is null, '' or '0', meaning
            // the top level.
            string strWhere = " And A.Status IN(1) And IsNull(A.FatherDepartmentID,'') IN('','0') \n";
            // Requires ManageDepartmentsID in the session. ToIdList turns it into comma-separated
            // integers before it is placed in the SQL text.
            string strSessionManageDepartmentsID = ToIdList(System.Web.HttpContext.Current.Session["ManageDepartmentsID"].ToString());
            // Added only for a non-empty id list. It keeps a top-level department if its id
            // appears pipe-delimited in a managed department's ancestorid plus its own id. For
            // example, ancestorid |3|8| on department 20 gives |3|8|20|, which keeps department 3.
            if (strSessionManageDepartmentsID.Length > 0)
            strWhere += " And A.DepartmentID IN(\n Select b.departmentid from system_department a \n     left join system_department b on a.ancestorid+convert(varchar(20),a.departmentid)+'|' like '%|'+convert(varchar(20),b.departmentid)+'|%' \n     where a.departmentid in (" + strSessionManageDepartmentsID + ") \n) \n";

            SystemDepartment ado = new SystemDepartment();
            DataTable dt = ado.TeeeQuery(strWhere);
            this.jsText.Append("<script language=javascript> ");
            // Clicking the root calls listInfo with an empty id.
            this.jsText.Append("var tree = new WebFXTree('公司部门',\"javascript:listInfo('')\",\"\",\"\",\"\"); ");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];

                string isFile = string.Empty;
                // A HasChild value other than "1" marks a leaf, and the file icon fills both icon
                // arguments.
                if (!dr["HasChild"].ToString().Equals("1"))//判断是否有子结点
                    isFile = IPATH + "/images/tree/file.png";
                // Children load from QueryDepartmentChildren with an empty Action and this row's
                // DepartmentID as ParentID.
                this.jsText.Append("tree.add(new WebFXLoadTreeItem(\"" + TreeText(dr["DepartmentName"]) + "\", \"" + IPATH + "/publicInfo/OfficeManagement/ShowSelect/QueryDepartmentChildren.aspx?Action=&ParentID=" + dr["DepartmentID"].ToString() + "\", \"javascript:listInfo('" + dr["DepartmentID"].ToString() + "')\", \"\", \"" + isFile + "\", \"" + isFile + "\"));");
            }
            this.jsText.Append("document.write(tree); ");
            this.jsText.Append("</script>");

        }

        private void DocDepartment()
        {
            // Falls back to "0" when the session has no UserID.
            string strSessionUserID = System.Web.HttpContext.Current.Session["UserID"] != null ? System.Web.HttpContext.Current.Session["UserID"].ToString() : "0";
            SystemUserPermission PermissionAdo = new SystemUserPermission();
            // The user's document department ids come from SystemUserPermission, trimmed and then
            // normalised by ToIdList.
            string strDocDepartmentsID = ToIdList(PermissionAdo.getDocDepartmentsID(strSessionUserID).Trim());
            string strWhere = " And A.Status IN(1) And IsNull(A.FatherDepartmentID,'') IN('','0') \n";
            // The same ancestor-path subquery as ManagerDepartment, driven by the document
            // department ids instead of the managed ones.
            if (strDocDepartmentsID.Length > 0)
            strWhere += " And A.DepartmentID IN(\n Select b.departmentid from system_department a \n     left join system_department b on a.ancestorid+convert(varchar(20),a.departmentid)+'|' like '%|'+convert(varchar(20),b.departmentid)+'|%' \n     where a.departmentid in (" + strDocDepartmentsID + ") \n) \n";

            SystemDepartment ado = new SystemDepartment();
            DataTable dt = ado.TeeeQuery(strWhere);
            this.jsText.Append("<script language=javascript> ");
            // No root action is given here, unlike the managed mode.
            this.jsText.Append("var tree = new WebFXTree('公司部门'); ");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];

                string isFile = string.Empty;
                if (!dr["HasChild"].ToString().Equals("1"))//判断是否有子结点
                    isFile = IPATH + "/images/tree/file.png";
                // Passes Action=Doc, so expanded nodes load their children in document mode.
                this.jsText.Append("tree.add(new WebFXLoadTreeItem(\"" + TreeText(dr["DepartmentName"]) + "\", \"" + IPATH + "/publicInfo/OfficeManagement/ShowSelect/QueryDepartmentChildren.aspx?Action=Doc&ParentID=" + dr["DepartmentID"].ToString() + "\", \"javascript:listInfo('" + dr["DepartmentID"].ToString() + "')\", \"\", \"" + isFile + "\", \"" + isFile + "\"));");
            }
            this.jsText.Append("document.write(tree); ");
            this.jsText.Append("</script>");

        }
        private void Department()
        {
            SystemDepartment sdept = new SystemDepartment();
            // No Status condition, so top-level departments of any status are listed.
            string strWhere = " And IsNull(A.FatherDepartmentID,'') IN('','0') \n";
            DataTable dt = sdept.TeeeQuery(strWhere);

            this.jsText.Append("<script language=javascript> ");
            this.jsText.Append("var tree = new WebFXTree('公司部门'); ");
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                DataRow dr = dt.Rows[i];

                string isFile = string.Empty;
                if (!dr["HasChild"].ToString().Equals("1"))//判断是否有子结点
                    isFile = IPATH + "/images/tree/file.png";
                // Passes Action=all to the child loader.
                this.jsText.Append("tree.add(new WebFXLoadTreeItem(\"" + TreeText(dr["DepartmentName"]) + "\", \"" + IPATH + "/publicInfo/OfficeManagement/ShowSelect/QueryDepartmentChildren.aspx?Action=all&ParentID=" + dr["DepartmentID"].ToString() + "\", \"javascript:listInfo('" + dr["DepartmentID"].ToString() + "')\", \"\", \"" + isFile + "\", \"" + isFile + "\"));");
            }
            this.jsText.Append("document.write(tree); ");
            this.jsText.Append("</script>");

        }

        /// <summary>
        /// Keeps only comma-separated parts that parse as long, after trimming spaces and single
        /// quotes. For example, "'4','x', 9" gives "4,9". Null or empty input returns "", and then
        /// the caller adds no id filter.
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
            // When no part parses, "0" is returned instead of "". The caller then still adds the
            // subquery, limited to department id 0.
            return list.Count > 0 ? string.Join(",", list.ToArray()) : "0";
        }

    }
}
