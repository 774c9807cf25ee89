/*
 * Maintains one department record and switches between an add mode with an empty form and an edit
 * mode with a loaded record, chosen on first load by the departmentid query value. getData copies
 * form fields into the inherited pageData store, which btnSave_Click and btnEdit_Click read.
 * OrderID, NCCode, AncestorName, KindID and LevelID are read straight from the controls, and most
 * of them are written in a second call. ViewState carries the department code from the query
 * string, the row key ID and DepartmentName that setData stores, and later handlers depend on
 * these values. Save, Del and Status are AjaxPro methods that check authorization themselves and
 * return escaped JSON text.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;
using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Ado;
using Newsee.DataAccess.Oracle;

namespace WebRoot.OfficeManagement.SystemManager.system
{
    public class DepartmentAdd : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm myFrom;
        protected System.Web.UI.WebControls.Button btnAdd;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnSave;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnEdit;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnDelete;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnStatus;
        protected System.Web.UI.WebControls.Button btnPower;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnBack;
        protected System.Web.UI.WebControls.Button btnSyn;
        protected System.Web.UI.HtmlControls.HtmlInputHidden ID;
        protected System.Web.UI.WebControls.TextBox departmentID;
        protected System.Web.UI.WebControls.RequiredFieldValidator vrftxtdepartmentID;
        protected System.Web.UI.WebControls.RegularExpressionValidator RegularExpressionValidator1;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected System.Web.UI.WebControls.TextBox departmentName;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredfieldepartmentName;
        protected System.Web.UI.WebControls.TextBox deptAbbreviation;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredFielddeptAbbreviation;
        protected System.Web.UI.WebControls.TextBox managerName;
        protected System.Web.UI.WebControls.TextBox managerID;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;
        protected System.Web.UI.WebControls.TextBox fixedPersons;
        protected System.Web.UI.HtmlControls.HtmlInputText txtDepartmentName;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidDepartmentID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden TypeID;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton TypeID_1;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton TypeID_2;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton TypeID_3;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton TypeID_4;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton TypeID_5;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton TypeID_0;
        protected System.Web.UI.WebControls.RadioButtonList KindID;
        protected System.Web.UI.HtmlControls.HtmlSelect LevelID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden IsManage;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton IsManage_0;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton IsManage_1;
        protected System.Web.UI.WebControls.TextBox NCCode;
        protected System.Web.UI.WebControls.TextBox OrderID;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator2;
        protected System.Web.UI.WebControls.TextBox AncestorName;
        protected System.Web.UI.WebControls.TextBox remark;        
        /// <summary>
        /// Shared instance used for add, UpdateDID, update, Update and delete, while lookups create
        /// a fresh SystemDepartment each time.
        /// </summary>
        SystemDepartment sd = new SystemDepartment();
  

        protected void Page_Load(object sender, EventArgs e)
        {
            // Registration lets client script call the [AjaxMethod] members of both types.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.SystemManager.system.DepartmentTree));
            AjaxPro.Utility.RegisterTypeForAjax(typeof(DepartmentAdd)); 
            if (!IsPostBack)
            {
                // A missing query value becomes "", so the test below treats absent and empty the
                // same way and selects add mode.
                this.ViewState["departmentID"] = Request.QueryString["departmentid"] == null ? "" : Request.QueryString["departmentid"].ToString();

                if (this.ViewState["departmentID"]== null ||this.ViewState["departmentID"].Equals(""))
                {
                    clearData();
                    addStatus();
                }
                else
                {
                    setData();
                    // The code can't be changed once a record is loaded, but btnEdit_Click still
                    // reads it and checks it for duplicates.
                    departmentID.Enabled = false;
                    editStatus();
                }

                //无数据库链接时隐藏同步按钮
                if (OracleHelper.ConnectionString == "")
                    btnSyn.Visible = false;
            }
            // Runs on every request, and on first load it runs after addStatus or editStatus, so
            // it can hide buttons those methods made visible.
            Authorization Auth = new Authorization("90104005");
            if (!Auth.Add)
            {
                btnAdd.Visible = false;
                btnSave.Visible = false;
            }
            if (!Auth.Modify)
            {
                btnEdit.Visible = false;
            }
            if (!Auth.Delete)
            {
                btnDelete.Visible = false;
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
        }

        /// <summary>
        /// Copies the form into pageData under fixed keys that the save and edit handlers read
        /// back.
        /// </summary>
        protected override void getData()
        {
            pageData.add("departmentID", departmentID.Text);
            pageData.add("departmentName", departmentName.Text);
            pageData.add("deptAbbreviation", deptAbbreviation.Text);
            pageData.add("managerID", managerID.Text);
            pageData.add("remark", remark.Text);
            pageData.add("fixedPersons", fixedPersons.Text);
            pageData.add("FatherDepartmentID", hidDepartmentID.Value);
            // The first checked radio wins, and if none of TypeID_1 to TypeID_5 is checked the
            // type falls back to "0"; for example, TypeID_3 checked gives "3".
            if (TypeID_1.Checked)
            {
                pageData.add("TypeID", "1");
            }
            else if (TypeID_2.Checked)
            {
                pageData.add("TypeID", "2");
            }
            else if (TypeID_3.Checked)
            {
                pageData.add("TypeID", "3");
            }
            else if (TypeID_4.Checked)
            {
                pageData.add("TypeID", "4");
            }
            else if (TypeID_5.Checked)
            {
                pageData.add("TypeID", "5");
            }
            else 
            {
                pageData.add("TypeID", "0");
            }
        }

        protected override void setData()
        {
            // Looks the record up by the code kept in ViewState, converted to a number with
            // CNullToInt64.
            DataTable t = new SystemDepartment().Query(" And A.DepartmentID=" + PublicFuction.CNullToInt64(ViewState["departmentID"].ToString()));
            // A missing record pops a message and returns, leaving the controls as they were and
            // ViewState["ID"] unset.
            if (t == null || t.Rows.Count <= 0)
            {
                PublicFuction.PopMsg("此组织不存在或已删除！");
                return;
            }

            DataRow dr = t.Rows[0];

            ID.Value = dr["ID"].ToString();
            // ViewState["ID"] is the row key that btnEdit_Click and btnDelete_Click use later, so
            // a record must be loaded before those handlers run.
            ViewState["ID"] = dr["ID"].ToString();
            // Kept so btnAdd_Click can prefill this department as the parent of a new one.
            this.ViewState["DepartmentName"] = dr["DepartmentName"].ToString();
            hidDepartmentID.Value = dr["FatherDepartmentID"].ToString();
            // A parent value of "" or "0" leaves the parent name empty; any other value looks up
            // the parent and takes the name from its first row.
            txtDepartmentName.Value = !dr["FatherDepartmentID"].ToString().Equals("") && !dr["FatherDepartmentID"].ToString().Equals("0") ? new SystemDepartment().findDepName(dr["FatherDepartmentID"].ToString()).Rows[0]["DepartmentName"].ToString() : string.Empty;
            departmentID.Text = dr["DepartmentID"].ToString();
            departmentName.Text = dr["DepartmentName"].ToString();
            deptAbbreviation.Text = dr["deptAbbreviation"].ToString();
            remark.Text = dr["Remark"].ToString();
            managerID.Text = dr["UserID"].ToString();
            OrderID.Text = dr["OrderID"].ToString();
            NCCode.Text = dr["NCCode"].ToString();
            AncestorName.Text = dr["AncestorName"].ToString();
            // This mirrors getData: a trimmed "1" to "5" checks the matching radio, and any other
            // value, including empty, checks TypeID_0.
            if (dr["TypeID"].ToString().Trim() == "1")
            {
                TypeID_0.Checked = false;
                TypeID_1.Checked = true;
                TypeID_2.Checked = false;
                TypeID_3.Checked = false;
                TypeID_4.Checked = false;
                TypeID_5.Checked = false;
            }
            else if (dr["TypeID"].ToString().Trim() == "2")
            {
                TypeID_0.Checked = false;
                TypeID_1.Checked = false;
                TypeID_2.Checked = true;
                TypeID_3.Checked = false;
                TypeID_4.Checked = false;
                TypeID_5.Checked = false;
            }
            else if (dr["TypeID"].ToString().Trim() == "3")
            {
                TypeID_0.Checked = false;
                TypeID_1.Checked = false;
                TypeID_2.Checked = false;
                TypeID_3.Checked = true;
                TypeID_4.Checked = false;
                TypeID_5.Checked = false;
            }
            else if (dr["TypeID"].ToString().Trim() == "4")
            {
                TypeID_0.Checked = false;
                TypeID_1.Checked = false;
                TypeID_2.Checked = false;
                TypeID_3.Checked = false;
                TypeID_4.Checked = true;
                TypeID_5.Checked = false;
            }
            else if (dr["TypeID"].ToString().Trim() == "5")
            {
                TypeID_0.Checked = false;
                TypeID_1.Checked = false;
                TypeID_2.Checked = false;
                TypeID_3.Checked = false;
                TypeID_4.Checked = false;
                TypeID_5.Checked = true;
            }
            else
            {
                TypeID_0.Checked = true;
                TypeID_1.Checked = false;
                TypeID_2.Checked = false;
                TypeID_3.Checked = false;
                TypeID_4.Checked = false;
                TypeID_5.Checked = false;
            }

            // The manager name is looked up only for a positive UserID, and a failed lookup is
            // swallowed, so managerName keeps its current text.
            if (PublicFuction.CNullToInt64(dr["UserID"]) > 0)
            {
                try
                {
                    SystemUsers user = new SystemUsers();
                    user.findByfldName("UserID",dr["UserID"].ToString());
                    managerName.Text = user.fieldByName("UserName").ToString();
                }
                catch
                {
                }
            }
            // A positive IsManage checks IsManage_0, and zero or empty checks IsManage_1, the same
            // default that clearData sets.
            if (PublicFuction.CNullToInt(dr["IsManage"]) > 0)
            {
                IsManage_0.Checked = true;
                IsManage_1.Checked = false;
            }
            else
            {
                IsManage_0.Checked = false;
                IsManage_1.Checked = true;
            }
            // Fills the KindID and LevelID lists and preselects the stored values.
            new BindData("90104001", KindID, 7, dr["KindID"].ToString());
            new BindData("90104002", LevelID, 7,dr["LevelID"].ToString());
            fixedPersons.Text = dr["fixedPersons"].ToString();
            btnStatus.Visible = true;
            // Status "1" labels the button "停用" (disable) and any other status labels it "启用"
            // (enable); btnStatus_Click turns this label back into the new status.
            btnStatus.Value = dr["Status"].ToString().Equals("1") ? "停用" : "启用";
            btnPower.Visible = true;
        }

        /// <summary>
        /// Resets the form for a new record and hides the status and power buttons, because both
        /// act on an existing department.
        /// </summary>
        protected override void clearData()
        {
            hidDepartmentID.Value = "";
            txtDepartmentName.Value = "";
            ID.Value = "";
            departmentID.Text = "";
            departmentName.Text = "";
            deptAbbreviation.Text = "";
            remark.Text = "";
            fixedPersons.Text = "";
            managerID.Text = "";
            managerName.Text = "";
            btnStatus.Visible = false;
            btnPower.Visible = false;
            // A new record starts with OrderID "0", IsManage off, KindID preselected to "1" and no
            // LevelID selection.
            OrderID.Text = "0";
            AncestorName.Text = "";
            IsManage_0.Checked = false;
            IsManage_1.Checked = true;
            NCCode.Text = "";
            new BindData("90104001", KindID, 7, "1");
            new BindData("90104002", LevelID, 7, "");
        }
        /// <summary>
        /// Button layout used after a delete: Add and Save are visible, Edit and Delete are hidden.
        /// </summary>
        protected override void saveStatus()
        {
            btnAdd.Visible = true;

            btnSave.Visible = true;
            btnEdit.Visible = false;
            btnDelete.Visible = false;
            RegularExpressionValidator1.Enabled = false;
        }

        /// <summary>
        /// Edit mode shows Add, Edit and Delete but hides Save.
        /// </summary>
        protected override void editStatus()
        {
            btnAdd.Visible = true;

            btnSave.Visible = false;
            btnEdit.Visible = true;
            btnDelete.Visible = true;
            RegularExpressionValidator1.Enabled = false;
        }

        /// <summary>
        /// Add mode shows only Save and is the only mode that enables RegularExpressionValidator1.
        /// </summary>
        protected  void addStatus()
        {
            btnAdd.Visible = false;

            btnSave.Visible = true;
            btnEdit.Visible = false;
            btnDelete.Visible = false;
            btnStatus.Visible = false;
            btnPower.Visible = false;
            RegularExpressionValidator1.Enabled = true;
        }

        protected void btnSave_Click(object sender, EventArgs e)
        {
            getData();

            // Rejects a code that already exists; single quotes are doubled so a code such as A'1
            // is matched as the literal A'1.
            DataTable t = new SystemDepartment().Query(" And A.DepartmentID='" + (pageData.getValue("departmentID") ?? "").Replace("'", "''") + "' ");
            if (t.Rows.Count > 0)
            {
                // On a duplicate the handler stops here without changing mode or refreshing the
                // tree.
                PublicFuction.PopMsg("已经存在编号为‘" + pageData.getValue("departmentID") + "’的组织！");
            }
            else
            {
                int i = sd.add(pageData.getValue("departmentID"), pageData.getValue("departmentName"), pageData.getValue("FatherDepartmentID"), pageData.getValue("managerID"), pageData.getValue("remark"), pageData.getValue("fixedPersons"), pageData.getValue("TypeID"), OrderID.Text, NCCode.Text, pageData.getValue("deptAbbreviation"));
                // Only a return value of 100 counts as success; only then are the extra fields
                // written, permissions added and the form cleared.
                if (i == 100)
                {
                    Hashtable ht = new Hashtable();
                    ht.Add("OrderID", OrderID.Text);
                    ht.Add("AncestorName", AncestorName.Text);
                    ht.Add("KindID",KindID.SelectedValue);
                    ht.Add("LevelID", LevelID.Value);
                    // The extra fields are written in a second call keyed by the department code,
                    // because add takes no OrderID, AncestorName, KindID or LevelID.
                    sd.UpdateDID(ht, pageData.getValue("departmentID"));
                    new SystemUserPermission().addPower(pageData.getValue("departmentID"), pageData.getValue("departmentName"));
                    clearData();
                }
                // The page returns to add mode and the tree frame reloads even when add did not
                // return 100.
                addStatus();
                Response.Write("<script language=javascript>parent.left.location='../../tree/departmentTree.aspx'</script>");
            }
        }

        protected void btnAdd_Click(object sender, EventArgs e)
        {
            // clearData wipes the parent fields, so the currently shown department is restored as
            // the parent afterwards.
            clearData();
            addStatus();
            departmentID.Enabled = true;
            //将上级部门记录带过来
            hidDepartmentID.Value = this.ViewState["departmentID"] != null ? this.ViewState["departmentID"].ToString() : string.Empty;
            txtDepartmentName.Value = this.ViewState["DepartmentName"] != null ? this.ViewState["DepartmentName"].ToString() : string.Empty;
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Save(string SaveString)
        {
            // SaveString is parsed into "@"-prefixed keys; @FatherDepartmentID and @DepartmentID
            // must both be present, because the self-parent check below dereferences them.
            Hashtable ht = PublicFunction.Str2HashTable(SaveString);
            ReturnCode rc = new ReturnCode();
            Authorization Auth = new Authorization("90104005");
            // Either Add or Modify permission is enough, because Save covers both creating and
            // updating.
            if (!Auth.Add && !Auth.Modify)
            {
                rc.Code = -1;
                rc.Summary = "没有权限！";
                return PublicFunction.escape(PublicFunction.Code2Json(rc));
            }
            //如果上级部门就是本部门，则返回错误
            if (ht["@FatherDepartmentID"].ToString().Equals(ht["@DepartmentID"].ToString()))
            {
                rc.Code = -1;
                rc.Summary = "上级部门不能设置为本部门!";
                return PublicFunction.escape(PublicFunction.Code2Json(rc));
            }           
            return PublicFunction.escape(PublicFunction.Code2Json(new SystemDepartment().Save(ht)));
        }

        protected void btnEdit_Click(object sender, EventArgs e)
        {
            getData();
            // A department can't be its own parent; the check compares the two codes as strings.
            if (pageData.getValue("FatherDepartmentID").Equals(pageData.getValue("departmentID")))
            {
                PublicFuction.PopMsg("上级部门不能设置为本部门！");
                return;
            }

            // The duplicate check leaves out the current row by its ID, so keeping the same code
            // is allowed.
            DataTable t = new SystemDepartment().Query(" And A.DepartmentID='" + (pageData.getValue("departmentID") ?? "").Replace("'", "''") + "' And A.ID Not IN(" + ViewState["ID"].ToString() + ") ");
            if (t.Rows.Count > 0)
            {
                PublicFuction.PopMsg("已经存在编号为\"" + pageData.getValue("departmentID") + "\"的部门！");
                return;
            }
            // Permissions are updated with the new code and name before the department row itself
            // is updated.
            new SystemUserPermission().UpdatePower(pageData.getValue("departmentID"), pageData.getValue("departmentName"), ViewState["ID"].ToString());
             sd.update(pageData.getValue("departmentName"), pageData.getValue("managerID"), pageData.getValue("remark"), pageData.getValue("fixedPersons"), pageData.getValue("FatherDepartmentID"), pageData.getValue("departmentID"), pageData.getValue("TypeID"),NCCode.Text,PublicFuction.CNullToInt64(ViewState["ID"].ToString()), pageData.getValue("deptAbbreviation"));

             Hashtable ht = new Hashtable();
             ht.Add("OrderID", OrderID.Text);
             ht.Add("AncestorName", AncestorName.Text);
             ht.Add("KindID", KindID.SelectedValue);
             // LevelID is read from the raw request form here, unlike btnSave_Click, which reads
             // LevelID.Value.
             ht.Add("LevelID", Request["LevelID"].ToString());
             // The extra fields are written keyed by the row ID, while btnSave_Click keys them by
             // code.
             sd.Update(ht, ViewState["ID"].ToString());
             editStatus();
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Del(long id)
        {
            // Uses the same authorization code as Page_Load, and deletion needs the Delete right.
            if (!new Authorization("90104005").Delete)
            {
                return Microsoft.JScript.GlobalObject.escape("({code:-1,remark:\"没有权限！\"})");
            }
            // A true result means staff are still assigned to this department or a sub-department,
            // as the message says, and deletion is refused.
            if(new SystemDepartment().CheckDel(id))
            {
                return Microsoft.JScript.GlobalObject.escape("({code:-1,remark:\"还有员工设置在当前部门或者下级部门中,请先转移后再来删除当前部门！\"})");
            }

            // Permissions for the department are removed before the department row is deleted.
            new SystemUserPermission().DelPower(id.ToString());

            ReturnCode rc = new SystemDepartment().Del(id);
            // The JSON-like reply is built by hand from rc.Code and rc.Message and escaped for the
            // client.
            return Microsoft.JScript.GlobalObject.escape("({code:" + rc.Code.ToString() + ",remark:\"" + rc.Message + "\"})");
        }

        protected void btnDelete_Click(object sender, EventArgs e)
        {
            //删除设置
            new SystemUserPermission().DelPower(ViewState["ID"].ToString());
            // Deletes by the row ID that setData stored, after its permissions are removed; only a
            // result of 100 clears the form.
            int i = sd.delete(PublicFuction.CNullToInt64(ViewState["ID"].ToString()));
            if (i == 100)
                clearData();
            saveStatus();

            // Reloads the tree frame with an empty departmentid.
            Response.Write("<script language=javascript>parent.left.location='../../tree/departmentTree.aspx?departmentid='</script>");
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Status(string SaveString)
        {
            if (!new Authorization("90104005").Modify)
            {
                ReturnCode rc = new ReturnCode();
                rc.Code = -1;
                rc.Summary = "没有权限！";
                return PublicFunction.escape(PublicFunction.Code2Json(rc));
            }
            Hashtable ht = PublicFunction.Str2HashTable(SaveString);
            // The current user from SystemUsers.UserID is added as @UserID before SetStatus is
            // called.
            ht.Add("@UserID", SystemUsers.UserID);
            return PublicFunction.escape( PublicFunction.Code2Json(new SystemDepartment().SetStatus(ht)));
        }

        protected void btnStatus_Click(object sender, EventArgs e)
        {
            // The label decides the new status: "启用" (enable) sends "1", and anything else,
            // normally "停用", sends "0".
            string statusID = this.btnStatus.Value.Equals("启用") ? "1" : "0";
            Hashtable ht = new Hashtable();
            ht.Add("@DepartmentID", this.ViewState["departmentID"].ToString());
            ht.Add("@Status",statusID);
            ht.Add("@UserID", Session["UserID"].ToString());
            ReturnCode rc = new SystemDepartment().SetStatus(ht);
            // A positive code counts as success; either way the alert reuses the label, and the
            // tree and the page reload.
            if (rc.Code > 0)
            {
                Response.Write("<script language=javascript>alert('" + btnStatus.Value + "成功');parent.left.location='../../tree/departmentTree.aspx?departmentid=';window.location=window.location;</script>");
            }
            else
            {
                Response.Write("<script language=javascript>alert('" + btnStatus.Value + "失败');parent.left.location='../../tree/departmentTree.aspx?departmentid=';window.location=window.location;</script>");
            }           
        }

        protected void btnPower_Click(object sender, EventArgs e)
        {
            // Passes the department code from the query string, not the row ID.
            Response.Redirect("DepartmentUserPower.aspx?DepartmentID=" + this.ViewState["departmentID"].ToString());
        }

        protected void btnSyn_Click(object sender, EventArgs e)
        {
            //更新部门和人员
            ReturnCode rc = new Newsee.Interface.SolvoZaOAOrg().SynDepartmentUsers(Session["UserID"].ToString());
            // A negative code means failure and its Message is shown; any other code reports
            // success.
            if (rc.Code < 0)
                PublicFuction.PopMsg("同步失败，" + rc.Message + "！");
            else
                PublicFuction.PopMsg("同步成功！");
        }
    }
}
