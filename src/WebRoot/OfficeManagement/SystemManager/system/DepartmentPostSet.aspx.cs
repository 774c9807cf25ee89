/*
 * Edits the planned and actual headcount of each post in one department. On first load it fetches
 * that department's posts and writes an HTML table of hidden and text inputs named
 * type_{row}_{field}, followed by a RowCount field. btnSave_Click reads those same names back by
 * row index. Rows that have a hidden ID update an existing record, and the others add a new one,
 * all under the department code kept in ViewState["DepartmentID"]. The page then transfers back to
 * itself with that code.
 */
using System;
using System.Data;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;

namespace WebRoot.OfficeManagement.SystemManager.system
{
	/// <summary>
	/// DepartmentPostSet 的摘要说明
	/// </summary>
	public class DepartmentPostSet : BasePage
	{
		/// <summary>
		/// One data object serves both the findAll query and the add and update calls in
		/// btnSave_Click.
		/// </summary>
		SystemDepartmentPost sd = new SystemDepartmentPost();

		protected System.Web.UI.WebControls.Button btnSave;
		protected System.Web.UI.WebControls.DataGrid MyDataGrid;
		protected System.Web.UI.WebControls.Button btnDelete;
		protected System.Web.UI.WebControls.PlaceHolder jsPc;
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Without Add permission only the Save button is hidden; the table is still built.
            Authorization Auth = new Authorization("90104020");            
            if (!Auth.Add)
            {
                btnSave.Visible = false;
            }
            if (!IsPostBack)
            {
                // Without a departmentid the page shows "请选择左侧部门" (choose a department on the
                // left), hides Save and builds no table or RowCount field.
                if (Request.QueryString["departmentid"] != null && !Request.QueryString["departmentid"].ToString().Equals(""))
                {
                    this.ViewState["DepartmentID"] = Request.QueryString["departmentid"].ToString();
                }
                else
                {
                    this.btnSave.Visible = false;
                    this.jsPc.Controls.Add(new System.Web.UI.LiteralControl("请选择左侧部门！\r\n"));
                    return;
                }
                DataTable dt = sd.findAll(this.ViewState["DepartmentID"].ToString());

                this.jsPc.Controls.Add(new System.Web.UI.LiteralControl("<TABLE cellpadding=\"0\" cellspacing=\"0\" Class=\"Grid\" border=\"0\" width=\"100%\">\r\n"));
                this.jsPc.Controls.Add(new System.Web.UI.LiteralControl("<tr Class='Head'>\r\n"));
                this.jsPc.Controls.Add(new System.Web.UI.LiteralControl("<td width=30%>岗位名称</td>\r\n"));
                this.jsPc.Controls.Add(new System.Web.UI.LiteralControl("<td width=50>现有人数</td>\r\n"));
                this.jsPc.Controls.Add(new System.Web.UI.LiteralControl("<td width=60>定员人数</td>\r\n"));
                this.jsPc.Controls.Add(new System.Web.UI.LiteralControl("<td width=60>实际人数</td>\r\n"));
                this.jsPc.Controls.Add(new System.Web.UI.LiteralControl("<td width=*>备注</td>\r\n"));
                this.jsPc.Controls.Add(new System.Web.UI.LiteralControl("</tr>\r\n"));
                if (dt != null && dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Row classes alternate from the first row: row 0 gets RowNo2, row 1 gets
                        // RowNo1, and so on.
                        string RowNo = (i % 2) == 0 ? "RowNo2" : "RowNo1";
                        this.jsPc.Controls.Add(new System.Web.UI.LiteralControl("<tr class='" + RowNo + "' style=\"height:22\">\r\n"));
                        // Field names carry the row index; for example, row 2 produces type_2_ID
                        // and type_2_PostID, which btnSave_Click rebuilds from the same index, so
                        // both sides must change together.
                        this.jsPc.Controls.Add(new System.Web.UI.LiteralControl("<td ><input  type='hidden' name='type_" + i + "_ID' value='" + dt.Rows[i]["ID"].ToString() + "'>"));
                        this.jsPc.Controls.Add(new System.Web.UI.LiteralControl("<input  type='hidden' name='type_" + i + "_PostID' value='" + dt.Rows[i]["PostID"].ToString() + "' >" + HttpUtility.HtmlEncode(dt.Rows[i]["PostName"].ToString()) + "</td>\r\n"));
                        // OnPeopleNumber is shown as plain text and is not posted back, so saving
                        // never changes it.
                        this.jsPc.Controls.Add(new System.Web.UI.LiteralControl("<td  style='text-align:center;'>" + dt.Rows[i]["OnPeopleNumber"].ToString() + "</td>\r\n"));
                        // PeopleNumber and ShijiNum are the editable counts; keypresses are
                        // checked by the client function check_number.
                        this.jsPc.Controls.Add(new System.Web.UI.LiteralControl("<td ><input  type='input'  name='type_" + i + "_PeopleNumber' value='" + dt.Rows[i]["PeopleNumber"].ToString() + "'  style='width:50;padding-right:3;text-align:right;' onkeypress='return check_number();'  ></td>\r\n"));
                        this.jsPc.Controls.Add(new System.Web.UI.LiteralControl("<td ><input  type='input'  name='type_" + i + "_ShijiNum' value='" + dt.Rows[i]["ShijiNum"].ToString() + "'  style='width:50;padding-right:3;text-align:right;' onkeypress='return check_number();'  ></td>\r\n"));
                        // Single quotes are removed from the remark so the value stays inside the
                        // single-quoted value attribute.
                        this.jsPc.Controls.Add(new System.Web.UI.LiteralControl("<td ><input  type='input'  name='type_" + i + "_Remark' value='" + dt.Rows[i]["Remark"].ToString().Replace("'", "") + "' style='width:100%' ></td>\r\n"));
                        this.jsPc.Controls.Add(new System.Web.UI.LiteralControl("</tr>\r\n"));

                    }
                }
                this.jsPc.Controls.Add(new System.Web.UI.LiteralControl("</TABLE>\r\n"));
                // RowCount tells btnSave_Click how many type_{row} groups to read.
                this.jsPc.Controls.Add(new System.Web.UI.LiteralControl("<input  type='hidden' name='RowCount' value='" + dt.Rows.Count.ToString() + "'>"));
            }
           
        }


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
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            this.Load += new System.EventHandler(this.Page_Load);

        }

        private void btnSave_Click(object sender, System.EventArgs e)
        {
            // Each index from 0 to RowCount minus 1 must have all five posted fields.
            int rowCount = PublicFuction.CStrToInt( Request.Form["RowCount"].ToString());
            for (int i = 0; i < rowCount; i++)
            {
                // A non-empty hidden ID means the post already has a record for this department
                // and it is updated by that ID; an empty ID adds a new record, so row 0 with ID 15
                // is updated and row 1 with an empty ID is added.
                if (!Request.Form["type_" + PublicFuction.CNullToStr(i) + "_ID"].ToString().Equals(""))
                {
                   
                    string type = Request.Form["type_" + PublicFuction.CNullToStr(i) + "_PostID"].ToString();                
                    string num = Request.Form["type_" + PublicFuction.CNullToStr(i) + "_PeopleNumber"].ToString();
                    string actualNumber = Request.Form["type_" + PublicFuction.CNullToStr(i) + "_ShijiNum"].ToString();
                    string main = Request.Form["type_" + PublicFuction.CNullToStr(i) + "_Remark"].ToString();
                    string ID = Request.Form["type_" + PublicFuction.CNullToStr(i) + "_ID"].ToString();
                    sd.update(ViewState["DepartmentID"].ToString(), type, num, actualNumber, main, ID);
                }
                else
                {
                    string type = Request.Form["type_" + PublicFuction.CNullToStr(i) + "_PostID"].ToString();
                    string num = Request.Form["type_" + PublicFuction.CNullToStr(i) + "_PeopleNumber"].ToString();
                    string actualNumber = Request.Form["type_" + PublicFuction.CNullToStr(i) + "_ShijiNum"].ToString();
                    string main = Request.Form["type_" + PublicFuction.CNullToStr(i) + "_Remark"].ToString();
                    string ID = Request.Form["type_" + PublicFuction.CNullToStr(i) + "_ID"].ToString();
                    sd.add(ViewState["DepartmentID"].ToString(), type, num, actualNumber, main);
                }
            }
            PublicFuction.PopMsg("保存成功");
            // Hands the request to this page again with the same departmentid.
            Server.Transfer("DepartmentPostSet.aspx?departmentid=" + ViewState["DepartmentID"].ToString());           
        }
    }
}
