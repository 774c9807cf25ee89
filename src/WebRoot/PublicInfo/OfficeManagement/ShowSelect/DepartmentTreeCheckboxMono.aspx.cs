/*
 * Builds a client-side department tree on every request and writes it into the page as one inline
 * script. It also answers an AjaxPro call that reports whether a department has child departments.
 * Page_Load opens the script, declares the root node and picks a department source. addTree then
 * recurses through that source and appends one node declaration and one attach call per department
 * to the shared jsText buffer. Page_Load closes the script and hands the text to jsPc as a single
 * literal.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Text;
using COSystemLib;
using COSystemLib.Business;
using COSystemLib.Ado;

namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public class DepartmentTreeCheckboxMono : BasePage
    {
        protected HtmlForm paramForm;
        protected PlaceHolder jsPc;

        /// <summary>
        /// Shared by Page_Load and addTree. Text appended by addTree is only valid because
        /// Page_Load has already opened the script tag and declared the root variable item before
        /// the first call.
        /// </summary>
        protected StringBuilder jsText = new StringBuilder();

        private void Page_Load(object sender, EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(DepartmentTreeCheckboxMono));
            jsText.Append("<script language=javascript> ");
            // Any non-empty fullPath query value sets the flag to 1; a missing or empty value sets
            // it to 0.
            if (string.IsNullOrEmpty(Request.QueryString["fullPath"]))
                jsText.Append("var fullPath = 0;");
            else
                jsText.Append("var fullPath = 1;");
            // The root variable is plain item with no suffix. A department whose ParentId is null
            // therefore attaches here, because addTree emits item.add for it.
            jsText.Append("var item = new WebFXTree(\"选择部门\",\"javascript:checkAll()\",\"\",\"../../../images/tree/Department.gif\",\"../../../images/tree/Department.gif\"); ");
            jsText.Append("item.setBehavior('classic'); ");

            // The match on Doc is case-sensitive, and a missing Action uses the else branch. In
            // both branches the source's Root itself is never emitted; only its children and their
            // descendants are.
            if(Request.QueryString["Action"]!= null && Request.QueryString["Action"].ToString().Equals("Doc"))
            {
                DepartmentTreeDoc tree = new DepartmentTreeDoc();
                for (int i = 0; i < tree.Root.Childs.Length; i++)
                {
                    addTree(tree.Root.Childs[i]);
                }
            }
            else
            {
                DepartmentTree tree = new DepartmentTree();
                for (int i = 0; i < tree.Root.Childs.Length; i++)
                {
                    addTree(tree.Root.Childs[i]);
                }
            }
            
            jsText.Append("document.write(item); ");
            jsText.Append("</script>");
            jsPc.Controls.Add(new LiteralControl(jsText.ToString()));
        }

        private void addTree(DepartmentItem item)
        {
            // A department with a null or empty id is skipped together with its whole subtree,
            // because the recursion below is never reached for it.
            if (item == null || item.DepartmentId == null || item.DepartmentId.Equals("")) return;
            // Example: DepartmentId 12, ParentId 3 and Layer 2 give the node action string
            // DepartmentID_12_3_2.
            string sFullPath = item.DepartmentId != null ? "DepartmentID_" + item.DepartmentId + "_" + item.ParentId + "_" + item.Layer : "";
            string sParentMenuID = item.ParentId == null ? "" : item.ParentId;

            // The name is HTML-encoded first and then JavaScript-encoded, so it can sit inside the
            // single-quoted argument. The node variable is named from the id, for example item12.
            jsText.Append("var item" + item.DepartmentId + " = new WebFXTreeItem('" +
                          HttpUtility.JavaScriptStringEncode(HttpUtility.HtmlEncode(item.DepartmentName)) + "','" + sFullPath + "','','',''" +
                          ");");

            // The parent's variable must already exist in the script. This holds because each
            // department is emitted before its children are recursed into.
            jsText.Append("item" + sParentMenuID + ".add(item" + item.DepartmentId + ");");
            for (int i = 0; i < item.Childs.Length; i++)
            {
                addTree(item.Childs[i]);
            }
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetParamValue(string DepartmentID)
        {
            // The child lookup runs only when this system parameter reads "1". Otherwise the
            // method always answers "0".
            string paraValue = new SystemParamValue().getParamValue("10400508", "1");
            if (paraValue == "1")
            {
                // A null id is treated as empty, and single quotes are doubled before the id is
                // placed inside the SQL literal.
                string strParam = " And A.FatherDepartmentID ='" + (DepartmentID ?? "").Replace("'", "''") + "' \n";
                DataTable dt = new SystemDepartment().queryDepartmentLike(null, strParam);
                // Returns "1" when at least one department names this id as its
                // FatherDepartmentID.
                if (dt.Rows.Count > 0)
                {
                    return "1";
                }
                else
                {
                    return "0";
                }
            }
            else
                return "0";
        }

        /// <summary>
        /// Page_Load is private and is attached to Load here, before the base initialisation runs.
        /// </summary>
        override protected void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(this.Page_Load);
        }
    }
}
