/*
 * Renders the company department tree as a WebFXTree script block on the first request. It also
 * exposes GetStoreHouseNames as an AjaxPro method that lists storehouses for a department. A
 * DepartmentTree supplies the root, and addTree walks its children recursively, appending to the
 * shared jsText string. The finished script goes into the jsPc placeholder.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;
using COSystemLib.Ado;
using WyglClass.StoreHouse;
using COSystemLib.Business;


namespace WebRoot.publicInfo.OfficeManagement.ShowSelect
{
    public class StoreHouseSelectMore : BasePage
    {
        protected System.Web.UI.WebControls.PlaceHolder jsPc;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.DropDownList dorr;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.TextBox UserName;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.DropDownList RoleID;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.DropDownList DepartmentID;
        protected System.Web.UI.WebControls.Label Label3;
        protected System.Web.UI.WebControls.DropDownList States;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.DropDownList PostID;
        protected System.Web.UI.WebControls.Label Label7;
        protected System.Web.UI.WebControls.DropDownList BusinessID;
        protected System.Web.UI.WebControls.ListBox lstAllUser;
        protected System.Web.UI.WebControls.ListBox lstSUser;
        protected System.Web.UI.WebControls.TextBox tmpValue;
        protected System.Web.UI.WebControls.TextBox frmName;
        protected System.Web.UI.WebControls.LinkButton LinkButtonHidden;

		protected string jsText = "";
		private void Page_Load(object sender, System.EventArgs e)
		{
            // Registration runs on every request, so the client proxy for GetStoreHouseNames is
            // always emitted.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(StoreHouseSelectMore));
            if (!this.Page.IsPostBack)
            {

                DepartmentTree deptree = new DepartmentTree();

                jsText += "<script language=javascript> ";
                // item is the root variable. Because a node is added to the variable named item
                // plus its ParentId, top-level departments reach the root only when their ParentId
                // is empty.
                jsText += "var item = new WebFXTree('公司部门'); ";
                jsText += "item.setBehavior('classic'); ";
                for (int i = 0; i < deptree.Root.Childs.Length; i++)
                {
                    addTree(deptree.Root.Childs[i]);
                }
                jsText += "document.write(item); ";
                jsText += "</script>";

                jsPc.Controls.Add(new LiteralControl(jsText));
            }
		}

        private void addTree(DepartmentItem item)
        {
            // A department with a null or empty DepartmentId is skipped together with its subtree.
            if (item == null || item.DepartmentId == null || item.DepartmentId.Equals(""))
                return;
            // treeIndex comes from Id, not DepartmentId, and is passed as the third constructor
            // argument.
            string treeIndex = System.Convert.ToString(item.Id);
            string itcode = item.DepartmentId == null ? "" : item.DepartmentId;
            string parentcode = item.ParentId == null ? "" : item.ParentId;

            // The name is HTML-encoded and then passed through ShowGrantedHouse.JsString before
            // going inside single quotes; Remark gets only JsString. The variable name uses the
            // raw DepartmentId, e.g. item42.
            jsText += "var item" + itcode + " = new WebFXTreeItem('" + WebRoot.CrmManagement.MemberManagement.SystemSet.ShowGrantedHouse.JsString(HttpUtility.HtmlEncode(item.DepartmentName)) + "','" + itcode + "','" + treeIndex + "','" + item.UserId + "','" + WebRoot.CrmManagement.MemberManagement.SystemSet.ShowGrantedHouse.JsString(item.Remark) + "','javascript:itemAction(item" + itcode + ")');";
            // The recursion emits a parent before its children, so the parent variable exists when
            // add runs.
            jsText += "item" + parentcode + ".add(item" + itcode + ");";
            for (int i = 0; i < item.Childs.Length; i++)
            {
                addTree(item.Childs[i]);
            }
        }

        /// <summary>
        /// The Ajax call can read session state but not write it.
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetStoreHouseNames(string CID)
        {
            string strWhere = "";          
            // A null or empty CID adds no filter, so every storehouse is returned. Otherwise a row
            // matches when A.DepartmentID or B.FatherDepartmentID equals CID, with quotes doubled.
            if (CID != null && CID.Length > 0)
                strWhere += " And (A.DepartmentID = '" + CID.Replace("'", "''") + "' OR B.FatherDepartmentID='" + CID.Replace("'", "''") + @"') 
";
            DataTable dt = new WyglClass.StoreHouse.StoreHouse().QueryStoreHouse(strWhere);

            string name = "";
            for (int i = 0; i <= dt.Rows.Count - 1; i++)
            {
                // Builds id:name pairs joined by &, e.g. 3:North&5:South; the trailing & is
                // trimmed below.
                name = name + dt.Rows[i]["ID"] + @":" + dt.Rows[i]["StoreHouseName"] + "&";
            }
            if (name.Length > 0)
            {
                name = name.Substring(0, name.Length - 1);
            }

            // Encoded with JScript escape so the client can take it apart with unescape. With no
            // rows the result is an empty string.
            return Microsoft.JScript.GlobalObject.escape(name);
        }
		#region Web 窗体设计器生成的代码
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
