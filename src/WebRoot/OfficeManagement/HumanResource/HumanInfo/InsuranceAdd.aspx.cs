/*
 * Adds or edits one insurance record for an employee, either starting cover or ending it, and
 * links each ending record back to the cover it closes. On first load the page keeps the
 * query-string values in ViewState, fills the two dropdowns, and either blanks the form or loads
 * the record named by id. Saving gathers the controls into pageData through getData and checks the
 * new status against the employee's latest other record of the same type. It then writes the
 * record through Insurance and, for a status other than "1", marks the earlier record with an out
 * date and a link. A successful save, return code 100, writes an operation log and sends the
 * browser back to InsuranceList.aspx.
 */
using System;
using System.Data;
using System.Collections;
using COSystemLib;
using COSystemLib.Base;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using COSystemLib.Ado;
using HumanResourceLib;
using WorkFlowLib;
using Microsoft.JScript;
using AjaxPro;
using HumanResourceLib.HumanInfo;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public class InsuranceAdd : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm myForm;
        protected System.Web.UI.WebControls.Button btnSave;
        protected System.Web.UI.WebControls.Button btnBack;
        protected System.Web.UI.WebControls.Label insuranceTypeLab;
        protected System.Web.UI.WebControls.DropDownList insuranceType;
        protected System.Web.UI.WebControls.CompareValidator checkinsuranceType;
        protected System.Web.UI.WebControls.Label beginDateLab;
        protected System.Web.UI.WebControls.DropDownList issuranceInfo;
        protected System.Web.UI.WebControls.Label endDateLab;
        protected System.Web.UI.WebControls.TextBox endDate;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator3;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected System.Web.UI.WebControls.Label moneyLab;
        protected System.Web.UI.WebControls.TextBox money;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator4;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox ChargeDate;
        protected System.Web.UI.WebControls.Label remarkLab;
        protected System.Web.UI.WebControls.TextBox remark;
        /// <summary>
        /// Shared by setData, which loads the edited record into it through findById, and by
        /// btnSave_Click for add, update and the query of the record as stored before an update.
        /// </summary>
        Insurance isu = new Insurance();
        /// <summary>
        /// User lookup used only by bindType to read the employee's AssuranceInfo field.
        /// </summary>
        COSystemLib.Ado.SystemUsers su = new SystemUsers();
        protected string iStyle = string.Empty;
    
        #region 页面载入
        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!this.IsPostBack)
            {
                #region 页面传值处理

                // Query-string values are copied into ViewState on the first request only, so
                // postbacks such as the save click still see them; userId is the employee,
                // registerPerson the signed-in user taken from the session.
                ViewState.Add("userId", PublicFuction.CNullToStr(Request.QueryString["userid"]));
                ViewState.Add("registerPerson", getSession("userid").ToString());
                ViewState.Add("isAdd", PublicFuction.CNullToStr(Request.QueryString["isAdd"]));
                ViewState.Add("jugeVisible", PublicFuction.CNullToStr(Request.QueryString["jugeVisible"]));
                #endregion
                // The status dropdown is filled here, before setData runs, because setData selects
                // the stored status among these items.
                BindData bd = new BindData("10405008", issuranceInfo, 1,"");
                // jugeVisible "1" gives a read-only view by hiding the save button.
                if (ViewState["jugeVisible"].ToString().Equals("1"))
                {
                    btnSave.Visible = false;
                }

                #region 页面数据绑定

                // The back button steps back through browser history on the client; btnBack_Click
                // redirects to the list when the form does post back.
                this.btnBack.Attributes.Add("onclick", "javascript:history.go(-1);");
                // isAdd "1" starts a new record; any other value edits the record whose id comes
                // from the query string.
                if (ViewState["isAdd"].ToString().Equals("1"))
                {
                    #region 新增时数据处理

                    clearData();

                    #endregion
                }
                else
                {
                    #region 非新增时

                    ViewState.Add("Id", PublicFuction.CNullToStr(Request.QueryString["id"]));
                    setData();

                    #endregion
                }
                #endregion
                #region 权限设置
                // Without modify rights the save button is hidden, whichever mode was chosen
                // above.
                Authorization au = new Authorization("10400510");
                if (!au.Modify)
                {
                    btnSave.Visible = false;
                }

                #endregion


            }
        }
        #endregion
        /// <summary>
        /// Fills the type list from the parameter values whose codes appear in the employee's
        /// AssuranceInfo field, then appends a placeholder item with value "0". With General given
        /// and found in the list, that item is selected; with General null or empty, the
        /// placeholder, being the last item, is selected. If General is given but not in the list,
        /// neither a placeholder nor a selection change is made. If AssuranceInfo is blank no query
        /// runs, dt stays empty and only the placeholder is added.
        /// </summary>
        private void bindType(ListControl ddlTmp, string General)
        {
            ListItem li = new ListItem();

            su.findByUser(ViewState["userId"].ToString());
            string assuranceInfo = PublicFuction.CNullToStr(su.fieldByName("AssuranceInfo"));
            DataTable dt = new DataTable();
            // AssuranceInfo supplies the contents of the IN list, so a value such as "1,3" limits
            // the list to those two parameter values.
            if (!string.IsNullOrEmpty(assuranceInfo.Trim()))
            {
                DataSource.Query(" select * from system_paramvalue where ParamTypeId=10400503 and paramvalue in (" + assuranceInfo + ") ",null, dt);
            }
            if (dt != null && dt.Rows.Count > 0)
            {
                ddlTmp.DataMember = "System_ParamValue";
                ddlTmp.DataSource = dt;
                ddlTmp.DataTextField = "ParamValueName";
                ddlTmp.DataValueField = "ParamValue";
                ddlTmp.DataBind();
            }
            if (ddlTmp is DropDownList)
            {
                if (General != null && General != "")
                {
                    li = ddlTmp.Items.FindByValue(General);
                    if (li != null)
                    {
                        // ClearSelection comes first because a DropDownList allows only one
                        // selected item.
                        ddlTmp.ClearSelection();
                        ddlTmp.Items.Add(new ListItem("---请选择---", "0"));
                        li.Selected = true;
                    }
                }
                else
                {
                    ddlTmp.Items.Add(new ListItem("---请选择---", "0"));
                    ddlTmp.SelectedIndex = ddlTmp.Items.Count - 1;
                }
            }

        }

        /// <summary>
        /// Reduces a value to a whole-number string before it is spliced into SQL text: "42" comes
        /// back as "42", while anything that does not parse as a long, such as "12a", becomes "0".
        /// </summary>
        private static string SqlNumber(object value)
        {
            long number;
            return long.TryParse(PublicFuction.CNullToStr(value), out number) ? number.ToString() : "0";
        }

        #region 清空数据
        /// <summary>
        /// New-record defaults: the type list gets its placeholder selected, money starts at 0.00
        /// and the date and remark are blank; ChargeDate is not cleared here.
        /// </summary>
        protected override void clearData()
        {
            bindType(insuranceType, null);

            money.Text = "0.00";
            endDate.Text = "";

            remark.Text = "";
        }
        #endregion

        #region 设置数据
        /// <summary>
        /// Loads the record held in ViewState["Id"] into isu and copies its fields into the
        /// controls; Page_Load must have bound issuranceInfo before this runs.
        /// </summary>
        protected override void setData()
        {

            isu.findById(ViewState["Id"].ToString());

            bindType(insuranceType, isu.fieldByName("insuranceType").ToString());

            money.Text = isu.fieldByName("money").ToString();
            // Keeps only the text before the first space of the stored date, dropping the time
            // part, so the stored value is expected to contain a space.
            endDate.Text = isu.fieldByName("endDate").ToString().Substring(0,isu.fieldByName("endDate").ToString().IndexOf(" "));
            // An empty ChargeDate stays blank; any other value is shown in yyyy-MM-dd form.
            ChargeDate.Text = isu.fieldByName("ChargeDate").ToString().Equals("") ? "" : PublicFuction.CNullToDate(isu.fieldByName("ChargeDate")).ToString("yyyy-MM-dd");
            remark.Text = isu.fieldByName("remark").ToString();

            issuranceInfo.ClearSelection();
            // Selects the stored status by value; that value has to be among the items bound in
            // Page_Load.
            issuranceInfo.Items.FindByValue(isu.fieldByName("insuranceinfo").ToString()).Selected = true;
          
        }
        #endregion

        #region 从页面控件内获取数据
        /// <summary>
        /// btnSave_Click reads every value back through pageData.getValue with these same keys, so
        /// renaming a key here breaks the save.
        /// </summary>
        protected override void getData()
        {
            pageData.add("insuranceType", insuranceType.SelectedItem.Value);
            pageData.add("issuranceInfo", issuranceInfo.SelectedItem.Value);
            pageData.add("money", money.Text);
            pageData.add("endDate", endDate.Text);
            pageData.add("ChargeDate", ChargeDate.Text);
           
            pageData.add("remark", remark.Text);
        }
        #endregion

        #region Web 窗体设计器生成的代码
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
        #endregion

        #region 保存ــــــــــ修改
        /// <summary>
        /// Saves the form as a new record (isAdd "1") or as an update of ViewState["Id"]. Both
        /// paths apply the same rules against the employee's latest other record of this type:
        /// status "1" may not follow "1"; any other status may not follow a non-"1" one, nor start
        /// with no earlier record; and endDate may not be earlier than that record's EndDate. Any
        /// failure pops a message and saves nothing.
        /// </summary>
        protected void btnSave_Click(object sender, System.EventArgs e)
        {
            getData();
            // ID of the latest earlier record; Edit marks this row when the saved status is not
            // "1".
            long userOutID = 0;
            if (ViewState["isAdd"].ToString().Equals("1"))
            {
                #region 新增数据处理
                Insurance instr = new Insurance();
                // All records of this employee and type; the last row of the result is treated as
                // the most recent.
                DataTable userInstrnce = instr.Query(" And A.UserID=" + SqlNumber(ViewState["userId"]) + " And A.InsuranceType='" + pageData.getValue("insuranceType") + "' \n");
                if (userInstrnce.Rows.Count > 0)
                {
                    DataRow lastRow = userInstrnce.Rows[userInstrnce.Rows.Count - 1];
                    //投保

                    if (!lastRow["InsuranceInfo"].ToString().Equals("1") && !pageData.getValue("issuranceInfo").Equals("1"))
                    {
                        PublicFuction.PopMsg("退保有误！当前员工的" + lastRow["TypeName"].ToString() + "已经" + lastRow["InfoName"].ToString() + "！");
                        return;
                    }
                    else if (lastRow["InsuranceInfo"].ToString().Equals("1") && pageData.getValue("issuranceInfo").Equals("1"))
                    {
                        PublicFuction.PopMsg("参保有误！当前保险已在参保中！");
                        return;
                    }
                    // Dates are compared as dates, so a new endDate equal to the last one is
                    // allowed.
                    if (PublicFuction.CNullToDate(pageData.getValue("endDate")) < PublicFuction.CNullToDate(lastRow["EndDate"]))
                    {
                        PublicFuction.PopMsg("当前保险的发生日期不能小于上次发生日期！");
                        return;
                    }

                    userOutID = PublicFuction.CNullToInt64(lastRow["ID"]);
                }
                // With no earlier record only status "1" can be added; this branch has no return,
                // and the else below is what skips the save.
                if (userInstrnce.Rows.Count == 0 && !pageData.getValue("issuranceInfo").Equals("1"))
                {
                    PublicFuction.PopMsg("退保有误！当前员工还没有参保！");
                }
                else
                {
                    // For type "1" with status "1", the user's privadeCash is filled from
                    // postTitle only while privadeCash is still null or empty, so an existing
                    // value is kept.
                    if (pageData.getValue("insuranceType").Equals("1") && pageData.getValue("issuranceInfo").Equals("1"))
                    {
                        DataSource.Execute("Update System_Users Set privadeCash=postTitle Where UserID='" + SqlNumber(ViewState["userId"]) + "' And IsNull(privadeCash,'')='' ",null);

                    }
                   

                    // iRtn is compared with 100 below to decide whether to log and redirect.
                    int iRtn = isu.add(pageData.getValue("insuranceType"), ViewState["userId"].ToString(), pageData.getValue("issuranceInfo"), pageData.getValue("endDate"), pageData.getValue("ChargeDate"), pageData.getValue("money"), ViewState["registerPerson"].ToString(), pageData.getValue("remark"));
                    // For a status other than "1", the records are re-read and the last row's ID,
                    // taken as the row just added, becomes LinkID on the earlier record userOutID
                    // together with OutDate and OutInfo. This runs before iRtn is checked.
                    if (!pageData.getValue("issuranceInfo").Equals("1"))
                    {
                        Insurance instrance = new Insurance();
                        DataTable insInfo = instrance.Query(" And A.UserID=" + SqlNumber(ViewState["userId"]) + " And A.InsuranceType='" + pageData.getValue("insuranceType") + "' \n");
                        Hashtable htInfo = new Hashtable();
                        htInfo.Add("OutDate", pageData.getValue("endDate"));
                        htInfo.Add("OutInfo", pageData.getValue("issuranceInfo"));
                        htInfo.Add("LinkID", insInfo.Rows[insInfo.Rows.Count - 1]["ID"]);
                        new Insurance().Edit(htInfo, userOutID);
                    }
                    if (iRtn == 100)
                    {
                        // The redirect is written as client script, with the employee id
                        // URL-encoded into the list address.
                        string iLog = "新增保险记录,保险类型" + insuranceType.SelectedItem.Text + ",参保情况:"
                            + issuranceInfo.SelectedItem.Text + ",发生日期:" + endDate.Text + ",金额:" + money.Text
                            + ",费用发生日期:" + ChargeDate.Text;
                        new SystemOperationLog().add(iLog, "1040051053", "UserID",PublicFuction.CNullToInt64(ViewState["userId"]));
                        PublicFunction.StrToScript("window.location=\"InsuranceList.aspx?userid=" + HttpUtility.UrlEncode(ViewState["userId"].ToString()) + "\";");
                    }
                }
                #endregion

            }
            else
            {
                #region 更新数据处理
                // The record as stored before this update, kept so the log below can show old and
                // new values.
                DataRow dr = isu.Query(" And A.ID=" + SqlNumber(ViewState["Id"]) + " \n").Rows[0];

                Insurance instr = new Insurance();
                // Same rule check as for a new record, except the record being edited is excluded
                // so it is not compared with itself.
                DataTable userInstrnce = instr.Query(" And A.UserID=" + SqlNumber(ViewState["userId"]) 
                    + " And A.InsuranceType='" + pageData.getValue("insuranceType") + "' And A.ID Not IN(" + SqlNumber(ViewState["Id"]) + ") \n");
                if (userInstrnce.Rows.Count > 0)
                {
                    DataRow lastRow = userInstrnce.Rows[userInstrnce.Rows.Count - 1];

                    if (!lastRow["InsuranceInfo"].ToString().Equals("1") && !pageData.getValue("issuranceInfo").Equals("1"))
                    {
                        PublicFuction.PopMsg("退保有误！当前员工的" + lastRow["TypeName"].ToString() + "已经" + lastRow["InfoName"].ToString() + "！");
                        return;
                    }
                    else if (lastRow["InsuranceInfo"].ToString().Equals("1") && pageData.getValue("issuranceInfo").Equals("1"))
                    {
                        PublicFuction.PopMsg("参保有误！当前保险已在参保中！");
                        return;
                    }
                    if (PublicFuction.CNullToDate(pageData.getValue("endDate")) < PublicFuction.CNullToDate(lastRow["EndDate"]))
                    {
                        PublicFuction.PopMsg("当前保险的发生日期不能小于上次发生日期！");
                        return;
                    }

                    userOutID = PublicFuction.CNullToInt64(lastRow["ID"]);

                    // Changing this record to status "1" clears OutDate, OutInfo and LinkID on any
                    // record whose LinkID points to it, so no record stays closed by this one.
                    if (pageData.getValue("issuranceInfo").Equals("1"))
                    {
                        DataSource.Execute("Update HR_Insurance Set OutDate=Null,OutInfo=Null,LinkID=Null Where LinkID=" + SqlNumber(ViewState["Id"]), null);
                    }

                }
                // Without another record of this type, only status "1" is accepted.
                if (userInstrnce.Rows.Count == 0 && !pageData.getValue("issuranceInfo").Equals("1"))
                {
                    PublicFuction.PopMsg("退保有误！当前保险还没有参保！");
                }
                else
                {
                    int iRtn = isu.update(pageData.getValue("insuranceType"), pageData.getValue("issuranceInfo"), pageData.getValue("endDate"), pageData.getValue("ChargeDate"), pageData.getValue("money"), pageData.getValue("remark"), ViewState["Id"].ToString());
                    // Marks the latest other record as closed by this one, using this record's own
                    // Id as LinkID.
                    if (!pageData.getValue("issuranceInfo").Equals("1"))
                    {
                        Hashtable htInfo = new Hashtable();
                        htInfo.Add("OutDate", pageData.getValue("endDate"));
                        htInfo.Add("OutInfo", pageData.getValue("issuranceInfo"));
                        htInfo.Add("LinkID", ViewState["Id"].ToString());
                        new Insurance().Edit(htInfo, userOutID);
                    }
                    if (iRtn == 100)
                    {
                        // Each field adds an old-to-new fragment only when it changed; money is
                        // compared as decimal, so 100 and 100.00 count as equal, and dates as
                        // yyyy-MM-dd strings, so time parts are ignored.
                        string iLog = "修改保险信息" 
                            + (dr["insuranceType"].ToString().Equals(insuranceType.SelectedValue)?"":",保险类型:\"" + dr["TypeName"].ToString() + "\"调整为\"" + insuranceType.SelectedItem.Text + "\"")
                            + (dr["InsuranceInfo"].ToString().Equals(issuranceInfo.SelectedValue)?"":",参保情况:\"" + dr["InfoName"].ToString() + "\"调整为\"" + issuranceInfo.SelectedItem.Text + "\"")
                            + (PublicFuction.CNullToDate(dr["endDate"],"yyyy-MM-dd").Equals(PublicFuction.CNullToDate(endDate.Text,"yyyy-MM-dd"))?"":",发生日期:\"" + PublicFuction.CNullToDate(dr["endDate"],"yyyy-MM-dd") + "\"调整为\"" + endDate.Text + "\"")
                            + (PublicFuction.CNullToDec(dr["money"]) == PublicFuction.CNullToDec(pageData.getValue("money")) ? "" : ",金额:\"" + dr["money"].ToString() + "\"调整为\"" + pageData.getValue("money") + "\"")
                            + (PublicFuction.CNullToDate(dr["ChargeDate"],"yyyy-MM-dd").Equals(PublicFuction.CNullToDate(ChargeDate.Text,"yyyy-MM-dd"))?"":",费用发生日期:\"" + PublicFuction.CNullToDate(dr["ChargeDate"],"yyyy-MM-dd") + "\"调整为\"" + ChargeDate.Text + "\"");
                        new SystemOperationLog().add(iLog, "1040051053", "UserID", PublicFuction.CNullToInt64(ViewState["userId"]));
                        PublicFunction.StrToScript("window.location=\"InsuranceList.aspx?userid=" + HttpUtility.UrlEncode(ViewState["userId"].ToString()) + "\";");
                    }
                }
                #endregion
            }
         
        }
        protected void btnBack_Click(object sender, System.EventArgs e)
        {
            // Returns to the list for the same employee.
            Response.Redirect("InsuranceList.aspx?userid=" + ViewState["userId"].ToString());
        }
        #endregion
    }
}
