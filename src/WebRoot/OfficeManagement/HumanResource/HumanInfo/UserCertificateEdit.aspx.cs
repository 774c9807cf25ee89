/*
 * Builds the certificate editing grid for one user. On first load it reads two parameter lists,
 * writes them out as JavaScript arrays, and renders one HTML table row per stored certificate into
 * a placeholder. Each row holds select lists, date pickers and upload widgets, and every field is
 * named type4_{row}_{field}. The final row count is passed to script as rowindex4, so client code
 * can keep numbering the rows it adds. Two AjaxPro methods let the page fetch the name list for a
 * chosen type and reserve new file IDs without a postback. Page_Load must fill dtValue and
 * dtValue3 before getSelect and setData, because both read them.
 */
namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    using AjaxPro;
    using COSystemLib;
    using COSystemLib.Ado;
    using COSystemLib.Base;
    using HumanResourceLib.HumanInfo;
    using System;
    using System.Data;
    using System.Text;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;

    public class UserCertificateEdit : BasePage
    {
        /// <summary>
        /// Receives the script block written by getSelect, while jsPc receives the generated table
        /// rows.
        /// </summary>
        protected PlaceHolder bsPc;
        /// <summary>
        /// Supplies the user's stored certificate rows through findByUserID in setData.
        /// </summary>
        private Certificate cf = new Certificate();
        /// <summary>
        /// Holds HTML action links built in Page_Load from the user's rights. It stays empty on
        /// postbacks, in view mode, or when no right is granted, and it is public so the markup can
        /// output it.
        /// </summary>
        public string BTN = string.Empty;
        protected PlaceHolder jsPc;
        /// <summary>
        /// Loads parameter value lists by type code for dtValue and dtValue3.
        /// </summary>
        private SystemParamValue spv = new SystemParamValue();
        /// <summary>
        /// Type options. This field is recreated on every request and filled only on the first
        /// load, so it is empty during postbacks and Ajax calls.
        /// </summary>
        private DataTable dtValue = new DataTable();
        /// <summary>
        /// Level options, filled and reset in the same way as dtValue.
        /// </summary>
        private DataTable dtValue3 = new DataTable();

        /// <summary>
        /// Writes both option lists as JavaScript arrays of "name-value" strings in row order. For
        /// example, a first row with ParamValueName A and ParamValue 1 becomes tmpArray4[0]='A-1';.
        /// </summary>
        private void getSelect()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("<script language=javascript>\r\n");
            builder.Append("var tmpArray4 = new Array();\r\n");
            for (int i = 0; i < this.dtValue.Rows.Count; i++)
            {
                string str = this.dtValue.Rows[i]["ParamValueName"].ToString();
                string paramValue = this.dtValue.Rows[i]["ParamValue"].ToString();
                builder.Append(string.Concat(new object[] { "tmpArray4[", i, "]='", str, "-", paramValue, "';\r\n" }));
            }
            // The second array holds the dtValue3 entries, indexed from zero in the same way.
            builder.Append("var tmpArrayTL = new Array();\r\n");
            for (int j = 0; j < this.dtValue3.Rows.Count; j++)
            {
                string paramName = this.dtValue3.Rows[j]["ParamValueName"].ToString();
                string paramValue = this.dtValue3.Rows[j]["ParamValue"].ToString();
                builder.Append(string.Concat(new object[] { "tmpArrayTL[", j, "]='", paramName, "-", paramValue, "';\r\n" }));
            }
            builder.Append("</script>");
            this.bsPc.Controls.Add(new LiteralControl(builder.ToString()));
        }

        /// <summary>
        /// Returns the child options whose parent type and parent value equal the arguments, with
        /// null parents compared as '0'. A TypeName of "0" selects rows of one ParamTypeID, and any
        /// other value selects rows of the other. Two matches yield
        /// ({Item:[{TypeCode:"5",TypeName:"x"},{...}]}), and no match yields ({Item:[]}).
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.Read)]
        public string GetComboList(string TypeCode, string TypeName)
        {
            StringBuilder builder = new StringBuilder();
            string condition = " And isnull(A.fatherParamTypeID,'0')='" + PublicFuction.CStrToSqlStr(TypeCode) + "' and isnull(A.fatherParamValueID,'0')='" + PublicFuction.CStrToSqlStr(TypeName) + "' " + (TypeName.Equals("0") ? " and A.ParamTypeID='10400537' " : " and A.ParamTypeID='10400538' ");
            DataTable table = this.QueryArea(condition);
            int index = 0;
            while (index < table.Rows.Count)
            {
                DataRow row = table.Rows[index];
                // A comma is written only before the second and later items, so the array literal
                // has no leading or trailing separator.
                builder.Append((index > 0) ? "," : string.Empty);
                // Double quotes in names are backslash-escaped so the JavaScript string literal
                // stays intact. The ID is written unchanged.
                builder.Append("{TypeCode:\"" + row["ParamValueID"].ToString() + "\",TypeName:\"" + row["ParamValueName"].ToString().Replace("\"", "\\\"") + "\"}");
                index++;
            }
            // The whole literal is passed through JScript escape, so the client must unescape it
            // before evaluating it.
            return Microsoft.JScript.GlobalObject.escape("({Item:[" + builder.ToString() + "]})");
        }

        /// <summary>
        /// Reserves a new file ID through SystemFile.getFileId and returns it as an escaped string.
        /// The session is opened read-write for this call.
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string uploadFile()
        {
            long fileId = new SystemFile().getFileId();
            return PublicFunction.escape(PublicFuction.CNullToStr(fileId));
        }

        private void Page_Load(object sender, EventArgs e)
        {
            // Registration runs on every request so the AjaxPro client proxies are always emitted,
            // postbacks included.
            Utility.RegisterTypeForAjax(typeof(UserCertificateEdit));
            if (!IsPostBack)
            {
                // The userid query value must be present, because QueryString returns null for a
                // missing key and ToString then throws. It is kept in ViewState, where setData
                // reads it.
                this.ViewState["userID"] = Request.QueryString["userid"].ToString();
                // Both lists must be loaded before getSelect and setData, which build options from
                // them.
                this.dtValue = this.spv.findByType("10405010");
                this.dtValue3 = this.spv.findByType("10400538");
                this.getSelect();
                this.setData();
                // Any View parameter makes the page read-only, so no action links are built.
                if (Request["View"] == null)
                {
                    // Each granted right (add, modify, delete) appends its own link to BTN, in
                    // that order.
                    Authorization authorization = new Authorization("1040051030");
                    if (authorization.Add)
                    {
                        this.BTN = this.BTN + "<a href=\"javascript:void(0);\" class=\"btn\" onclick=\"addRow4(LessonTable4);\">增加</a>";
                    }
                    if (authorization.Modify)
                    {
                        this.BTN = this.BTN + "<a href=\"javascript:void(0);\" class=\"btn\" onclick=\"parent.SaveUserInfo(null);\">保存</a>";
                    }
                    if (authorization.Delete)
                    {
                        this.BTN = this.BTN + "<a href=\"javascript:void(0);\"class=\"btn\" onclick=\"javascript:if(isdel()){deleteRow('check_type4',LessonTable4);}\">删除</a>";
                    }
                }
            }
        }

        /// <summary>
        /// Load is wired before base.OnInit runs, so Page_Load is attached before the page raises
        /// its Load event.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            this.InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new EventHandler(this.Page_Load);
        }

        /// <summary>
        /// Appends Condition verbatim after "Where 1=1", so callers begin it with " And". A null or
        /// empty condition returns every row. Results are ordered by type, OrderID, then value ID.
        /// </summary>
        public DataTable QueryArea(string Condition)
        {
            string sqlText = "Select * From system_paramvalue A Where 1=1 \n";
            if (!string.IsNullOrEmpty(Condition))
            {
                sqlText = sqlText + Condition;
            }
            sqlText = sqlText + " Order By A.[ParamTypeID],A.OrderID,A.ParamValueID";
            DataTable table = new DataTable();
            DataSource.Query(sqlText, null, table);
            return table;
        }

        /// <summary>
        /// Emits one table row per certificate, with rowIndex equal to the loop index. A null or
        /// empty result writes nothing, and rowindex4 is then left unset.
        /// </summary>
        protected override void setData()
        {
            int paramIndex;
            DataTable table = this.cf.findByUserID(this.ViewState["userID"].ToString());
            if ((table != null) && (table.Rows.Count > 0))
            {
                int rowIndex = 0;
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    string validDateStart = string.Empty;
                    string validDateEnd = string.Empty;
                    // Dates are formatted only when the stored text is non-empty, so blank values
                    // render as empty inputs.
                    if (!table.Rows[i]["ValidDateStart"].ToString().Equals(""))
                    {
                        validDateStart = PublicFuction.CNullToDateString(table.Rows[i]["ValidDateStart"]);
                    }
                    if (!table.Rows[i]["ValidDate"].ToString().Equals(""))
                    {
                        validDateEnd = PublicFuction.CNullToDateString(table.Rows[i]["ValidDate"]);
                    }
                    this.jsPc.Controls.Add(new LiteralControl("<tr>"));
                    this.jsPc.Controls.Add(new LiteralControl("<td><input type='checkbox' name='check_type4' id='check_type4' value=" + rowIndex + "></td>"));
                    // The type select calls ChangeComboList on change. Its leading option has
                    // value '0', which is also treated as "no type".
                    this.jsPc.Controls.Add(new LiteralControl("<td><select onmouseover=\"this.title=this.options[this.selectedIndex].text;\" name='type4_" + rowIndex + "_certificateType' id='type4_" + rowIndex + "_certificateType' style='width=98%' onchange=\"ChangeComboList(this)\" ><option value='0'>---请选择---</option>"));
                    for (paramIndex = 0; paramIndex < this.dtValue.Rows.Count; paramIndex++)
                    {
                        string str = this.dtValue.Rows[paramIndex]["ParamValue"].ToString();
                        string text = table.Rows[i]["certificateType"].ToString();
                        // The stored type is matched against ParamValue. A type with no match
                        // leaves the leading option selected.
                        if ((text != null) && str.Equals(text))
                        {
                            this.jsPc.Controls.Add(new LiteralControl("<option title='" + this.dtValue.Rows[paramIndex]["ParamValueName"].ToString() + "' value='" + this.dtValue.Rows[paramIndex]["ParamValue"].ToString() + "' selected>" + this.dtValue.Rows[paramIndex]["ParamValueName"].ToString() + "</option>"));
                        }
                        else
                        {
                            this.jsPc.Controls.Add(new LiteralControl("<option title='" + this.dtValue.Rows[paramIndex]["ParamValueName"].ToString() + "' value='" + this.dtValue.Rows[paramIndex]["ParamValue"].ToString() + "'>" + this.dtValue.Rows[paramIndex]["ParamValueName"].ToString() + "</option>"));
                        }
                    }
                    string disabledAttribute = "";
                    // The name select starts disabled when no type is stored, whether the value is
                    // empty or "0".
                    if ((table.Rows[i]["certificateType"].ToString() == "") || (table.Rows[i]["certificateType"].ToString() == "0"))
                    {
                        disabledAttribute = "disabled=\"disabled\"";
                    }
                    string certificateType = table.Rows[i]["certificateType"].ToString();
                    string certificateName = table.Rows[i]["certificateName"].ToString();
                    // Name options are the children of the stored type under a single ParamTypeID.
                    // Unlike GetComboList, they are not also filtered by parent value.
                    string sqlText = " And isnull(A.fatherParamTypeID,'0')='" + PublicFuction.CStrToSqlStr(certificateType) + "'  and A.ParamTypeID='10400537' ";
                    DataTable table2 = this.QueryArea(sqlText);
                    StringBuilder builder = new StringBuilder();
                    builder.Append("<select onmouseover=\"this.title=this.options[this.selectedIndex].text;\" name='type4_" + rowIndex + "_certificateName' id='type4_" + rowIndex + "_certificateName' style='width=98%' " + disabledAttribute + ">");
                    builder.Append("<option value='0'>---请选择---</option>");
                    int nameIndex = 0;
                    // paramIndex is reused here to hold table2's row count, and nameIndex is the
                    // actual cursor.
                    for (paramIndex = table2.Rows.Count; nameIndex < paramIndex; nameIndex++)
                    {
                        // Names are matched by ParamValueID, whereas types and levels are matched
                        // by ParamValue.
                        if (table2.Rows[nameIndex]["ParamValueID"].ToString() == table.Rows[i]["certificateName"].ToString())
                        {
                            builder.Append(" <option title='" + table2.Rows[nameIndex]["ParamValueName"].ToString() + "' value='" + table2.Rows[nameIndex]["ParamValueID"].ToString() + "' selected>" + table2.Rows[nameIndex]["ParamValueName"].ToString() + "</option>");
                        }
                        else
                        {
                            builder.Append(" <option title='" + table2.Rows[nameIndex]["ParamValueName"].ToString() + "' value='" + table2.Rows[nameIndex]["ParamValueID"].ToString() + "'>" + table2.Rows[nameIndex]["ParamValueName"].ToString() + "</option>");
                        }
                    }
                    builder.Append("</select>");
                    this.jsPc.Controls.Add(new LiteralControl("<td>" + builder.ToString() + "</td>"));
                    // The level select is filled from dtValue3 and matched on ParamValue.
                    this.jsPc.Controls.Add(new LiteralControl("<td><select name='type4_" + rowIndex + "_certificateLevel' id='type4_" + rowIndex + "_certificateLevel' style='width=98%'><option value='0'>---请选择---</option>"));
                    for (paramIndex = 0; paramIndex < this.dtValue3.Rows.Count; paramIndex++)
                    {
                        string levelValue = this.dtValue3.Rows[paramIndex]["ParamValue"].ToString();
                        string certificateLevel = table.Rows[i]["certificateLevel"].ToString();
                        if ((certificateLevel != null) && levelValue.Equals(certificateLevel))
                        {
                            this.jsPc.Controls.Add(new LiteralControl("<option value='" + this.dtValue3.Rows[paramIndex]["ParamValue"].ToString() + "' selected>" + this.dtValue3.Rows[paramIndex]["ParamValueName"].ToString() + "</option>"));
                        }
                        else
                        {
                            this.jsPc.Controls.Add(new LiteralControl("<option value='" + this.dtValue3.Rows[paramIndex]["ParamValue"].ToString() + "'>" + this.dtValue3.Rows[paramIndex]["ParamValueName"].ToString() + "</option>"));
                        }
                    }
                    // Free-text fields are HTML-encoded before being placed in value attributes.
                    this.jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type4_" + rowIndex + "_certificateNo' id='type4_" + rowIndex + "_certificateNo' value='" + HttpUtility.HtmlEncode(table.Rows[i]["certificateNo"].ToString()) + "' style='width=98%'></td>"));
                    this.jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type4_" + rowIndex + "_transferDate' id='type4_" + rowIndex + "_transferDate' style='width=98%' value='" + PublicFuction.CNullToDateString(table.Rows[i]["transferDate"]) + "' onfocus=\"WdatePicker({dateFmt:'yyyy-MM-dd'});\" class=\"DTB Wdate\"></td>"));
                    this.jsPc.Controls.Add(new LiteralControl("<td>从<input type='input' name='type4_" + rowIndex + "_validDateStart' id='type4_" + rowIndex + "_validDateStart' style='width=85%' value='" + validDateStart + "' onfocus=\"WdatePicker({dateFmt:'yyyy-MM-dd'});\" class=\"DTB Wdate\" >"));
                    this.jsPc.Controls.Add(new LiteralControl("<br/>至<input type='input' name='type4_" + rowIndex + "_validDate' id='type4_" + rowIndex + "_validDate' style='width=85%' value='" + validDateEnd + "' onfocus=\"WdatePicker({dateFmt:'yyyy-MM-dd'});\" class=\"DTB Wdate\"></td>"));
                    DataRow row = table.Rows[i];
                    // When a row has no FileID, a new ID is reserved so the upload widget has one
                    // to bind to. The ID posts back through the hidden field, and each render of
                    // such a row reserves a fresh ID.
                    string fileId = row["FileID"].ToString() == "" ? PublicFuction.CNullToStr(new SystemFile().getFileId()) : row["FileID"].ToString();
                    string editList = new SystemFile().GetEditList(PublicFuction.CNullToInt64(fileId));
                    // One ns_swfupload instance per row binds to BtnUpLoad_{row} and
                    // fsUploadProgress_{row}, using the same numeric file ID.
                    this.jsPc.Controls.Add(new LiteralControl("<td><input type='hidden' name='type4_" + rowIndex + "_FileID' id='type4_" + rowIndex + "_FileID' value='" + fileId + "' />" + "<span id='BtnUpLoad_" + rowIndex + "'></span>" + editList + "<div id='fsUploadProgress_" + rowIndex + "'></div></td>" + "" + "<script type=\"text/javascript\">" + "new ns_swfupload({" + " ID: \"BtnUpLoad_" + rowIndex + "\"" + ", UploadProgress: \"fsUploadProgress_" + rowIndex + "\"" + ", Path: \"\\\\upload\\\\user\\\\\"" + ", FileID: " + PublicFuction.CNullToInt64(fileId) + ", Encrypt: false" + "});" + "</script>"));
                    // The contract attachment repeats the same scheme with its own column and
                    // Ctr-suffixed element IDs, so the two widgets do not collide.
                    string contractFileId = row["FileIDByContract"].ToString() == "" ? PublicFuction.CNullToStr(new SystemFile().getFileId()) : row["FileIDByContract"].ToString();
                    editList = new SystemFile().GetEditList(PublicFuction.CNullToInt64(contractFileId));
                    this.jsPc.Controls.Add(new LiteralControl("<td><input type='hidden' name='type4_" + rowIndex + "_FileIDByContract' id='type4_" + rowIndex + "_FileIDByContract' value='" + contractFileId + "' />" + "<span id='BtnUpLoadCtr_" + rowIndex + "'></span>" + editList + "<div id='fsUploadProgressCtr_" + rowIndex + "'></div></td>" + "" + "<script type=\"text/javascript\">" + "new ns_swfupload({" + " ID: \"BtnUpLoadCtr_" + rowIndex + "\"" + ", UploadProgress: \"fsUploadProgressCtr_" + rowIndex + "\"" + ", Path: \"\\\\upload\\\\user\\\\\"" + ", FileID: " + PublicFuction.CNullToInt64(contractFileId) + ", Encrypt: false" + "});" + "</script>"));
                    this.jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type4_" + rowIndex + "_byDep' id='type4_" + rowIndex + "_byDep' value='" + HttpUtility.HtmlEncode(table.Rows[i]["byDep"].ToString()) + "' style='width=98%'></td>"));
                    this.jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type4_" + rowIndex + "_remark' id='type4_" + rowIndex + "_remark' value='" + HttpUtility.HtmlEncode(table.Rows[i]["remark"].ToString()) + "' style='width=98%'></td>"));
                    // Amount inputs accept at most 14 characters and filter keystrokes through
                    // check_number2.
                    this.jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type4_" + rowIndex + "_reimburseAmount' id='type4_" + rowIndex + "_reimburseAmount' value='" + table.Rows[i]["reimburseAmount"].ToString() + "'  style='width:98%;text-align:right' MaxLength=\"14\" onkeypress=\"return check_number2();\"></td>"));
                    this.jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type4_" + rowIndex + "_TrainingRule' id='type4_" + rowIndex + "_TrainingRule' value='" + HttpUtility.HtmlEncode(table.Rows[i]["TrainingRule"].ToString()) + "' style='width=98%'></td>"));
                    this.jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type4_" + rowIndex + "_deductionAmount' id='type4_" + rowIndex + "_deductionAmount' value='" + table.Rows[i]["deductionAmount"].ToString() + "'  style='width:98%;text-align:right' MaxLength=\"14\" onkeypress=\"return check_number2();\"></td>"));
                    this.jsPc.Controls.Add(new LiteralControl("<td>从<input type='input' name='type4_" + rowIndex + "_serviceTimeStart' id='type4_" + rowIndex + "_serviceTimeStart' value='" + PublicFuction.CNullToDateString(table.Rows[i]["serviceTimeStart"]) + "' onfocus=\"WdatePicker({dateFmt:'yyyy-MM-dd'});\" class=\"DTB Wdate\" style='width=85%'>"));
                    this.jsPc.Controls.Add(new LiteralControl("<br/>至<input type='input' name='type4_" + rowIndex + "_serviceTimeEnd' id='type4_" + rowIndex + "_serviceTimeEnd' value='" + PublicFuction.CNullToDateString(table.Rows[i]["serviceTimeEnd"]) + "' onfocus=\"WdatePicker({dateFmt:'yyyy-MM-dd'});\" class=\"DTB Wdate\" style='width=85%'></td>"));
                    this.jsPc.Controls.Add(new LiteralControl("</tr>"));
                    rowIndex++;
                }
                // rowindex4 receives the number of rows rendered. For example, three certificates
                // give rows 0 to 2 and rowindex4='3', the index the next added row would use.
                this.jsPc.Controls.Add(new LiteralControl("<script>rowindex4='" + rowIndex + "';</script>"));
            }
        }
    }
}
