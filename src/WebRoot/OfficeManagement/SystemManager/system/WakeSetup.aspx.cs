/*
 * Backs a page for maintaining wake setup records, each made of a wake type, a set of roles and a
 * BeforeDays value. Page_Load binds the wake type dropdown on the first request. On every request
 * it hides the save and delete buttons whose flag the Authorization check denies. The add, Del and
 * Grid methods are called from the browser through AjaxPro once Page_Load has registered the type.
 * Each of them builds its own SystemWakeSetup and returns a string, and add and Del repeat the
 * permission check themselves.
 */
using System;
using System.Data;
using COSystemLib.Base;
using COSystemLib.Ado;
using COSystemLib;
using System.Text;

namespace WebRoot.OfficeManagement.SystemManager.system
{
	/// <summary>
	/// WakeSetup 的摘要说明。
	/// </summary>
	public class WakeSetup : BasePage
	{
        protected System.Web.UI.WebControls.Button btnSave;
        protected System.Web.UI.WebControls.Button btnDelete;
        protected System.Web.UI.WebControls.Label toolTypeLab;
        protected System.Web.UI.WebControls.CompareValidator vcvddlWaterTypeID;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.DropDownList wakeType;
        protected System.Web.UI.WebControls.TextBox rolesName;
        protected System.Web.UI.HtmlControls.HtmlInputHidden rolesID;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredtitle1;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.TextBox beforeDays;

        /// <summary>
        /// Only setDataa uses this instance; the AjaxPro methods construct their own
        /// SystemWakeSetup.
        /// </summary>
        private SystemWakeSetup sws = new SystemWakeSetup();


        private void Page_Load(object sender, System.EventArgs e)
        {
            // Registration runs on every request, postbacks included, so the client proxy for add,
            // Del and Grid is present on every rendered page.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WakeSetup));
            if (!IsPostBack)
            {
                clearData();
            }

            // This runs on postbacks too, so a denied button stays hidden after each round trip.
            // Hiding a button only affects the page, which is why add and Del repeat the same
            // check on the server.
            Authorization czqx = new Authorization("90100515");
            if (!czqx.Modify)
            {
                this.btnSave.Visible = false;
            }
            if (!czqx.Delete)
            {
                this.btnDelete.Visible = false;
            }
        }

        protected override void clearData()
        {
            // Fills wakeType through BindData using the same code string as the Authorization
            // checks; the other arguments are passed as they stand.
            new BindData("90100515", this.wakeType, 1, null);
        }

        /// <summary>
        /// Loads the record matching svalue into the form, and leaves the form and ViewState
        /// unchanged when no row comes back. The record ID goes into ViewState so it survives
        /// postbacks. The delete button is made visible whenever a record is found.
        /// </summary>
        protected void setDataa(string svalue)
        {
            DataTable dt = sws.find(svalue);
            if (dt != null && dt.Rows.Count > 0)
            {
                ViewState["ID"] = dt.Rows[0]["ID"].ToString();
                rolesName.Text = dt.Rows[0]["rolesName"].ToString();
                rolesID.Value = dt.Rows[0]["roles"].ToString();
                beforeDays.Text = dt.Rows[0]["BeforeDays"].ToString();

                btnDelete.Visible = true;

            }
        }


        /// <summary>
        /// 数据采集
        /// </summary>
        protected override void getData()
        {
            // SelectedItem is read directly, so the dropdown must hold a selected item when this
            // runs.
            pageData.add("wakeType", wakeType.SelectedItem.Value);
            // Wraps the ID list in commas so that every ID, the first and last included, has a
            // comma on both sides: "3,7" becomes ",3,7,".
            pageData.add("rolesID", "," + rolesID.Value + ",");
            pageData.add("rolesName", rolesName.Text);
            pageData.add("beforeDays", beforeDays.Text);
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

        
		
		/// <summary>
        /// 记录添加
        /// </summary>
        /// <param name="WakeType"></param>
        /// <param name="RolesID"></param>
        /// <param name="RolesName"></param>
        /// <param name="TimeType"></param>
        /// <param name="BeforeDays"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string add(string WakeType, string RolesID, string RolesName, string TimeType, string BeforeDays)
        {
            // "-100" is the refusal value; any other return is the result of SystemWakeSetup.add
            // turned into a string.
            if (!new Authorization("90100515").Modify)
            {
                return "-100";
            }
            return new SystemWakeSetup().add(WakeType, RolesID, RolesName, TimeType, BeforeDays).ToString();
        }


        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Del(string ID)
        {
            if (!new Authorization("90100515").Delete)
            {
                return "-100";
            }
            // A missing or empty ID gets the same "-100" as a permission refusal, so the caller
            // cannot tell the two apart.
            if (ID != null && !ID.Equals(""))
            {
                return new SystemWakeSetup().delall(ID).ToString();
            }return "-100";
        }

        /// <summary>
        /// 数据列表
        /// </summary>
        /// <param name="PageSize"></param>
        /// <param name="CurrentPage"></param>
        /// <param name="Condition"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Grid(int PageSize, int CurrentPage, string Condition)
        {
            // Builds one page of rows as an XML-like string. The whole query result is loaded and
            // the requested slice is cut out in memory. PublicFrame.FormatCondition rewrites the
            // client condition before query sees it.
            Condition = PublicFrame.FormatCondition(Condition);

            StringBuilder value = new StringBuilder();
            PageSize = PageSize > 0 ? PageSize : 20;
            // The client sends a 1-based page number. It is made 0-based and clamped at 0, and
            // that 0-based value is what goes back in CurrentPage.
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            DataTable tb = new SystemWakeSetup().query(Condition);

            // A page past the end falls back to the start of the last partial page. With 45 rows,
            // PageSize 20 and page 5, 4*20=80 exceeds 45, so start is 45-45%20=40 and end is
            // min(60,45)=45, giving rows 40 to 44.
            int start = CurrentPage * PageSize > tb.Rows.Count ? tb.Rows.Count - tb.Rows.Count % PageSize : CurrentPage * PageSize;
            int end = (start + PageSize) > tb.Rows.Count ? tb.Rows.Count : (start + PageSize);
            value.Append("<TABLE>");
            // Count is the total number of rows, not the rows on this page, so the client can work
            // out the number of pages.
            value.Append("<Count>" + tb.Rows.Count.ToString() + "</Count>");
            value.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            value.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
            for (int i = start; i < end; i++)
            {
                value.Append("<Item>");

                // The record ID is carried both in the CID attribute and as the checkbox value,
                // which lets rows be selected.
                value.Append("<ID CLASS=\"Col0\" CID=\"" + tb.Rows[i]["ID"].ToString() + "\">");
                value.Append("<![CDATA[\n<input type=checkbox value='" + tb.Rows[i]["ID"].ToString() + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">");
                value.Append("\n]]></ID>");

                value.Append("<ID CLASS=\"Col0\" ><![CDATA[\n");
                // The row number is the absolute position i+1 in the full result, so numbering
                // continues across pages.
                value.Append((i + 1).ToString());
                value.Append("\n]]></ID>");

                value.Append("<WakeTypeName><![CDATA[\n");
                value.Append(tb.Rows[i]["WakeTypeName"].ToString());
                value.Append("\n]]></WakeTypeName>");

                value.Append("<RoleName><![CDATA[\n");
                value.Append(System.Web.HttpUtility.HtmlEncode(tb.Rows[i]["RoleName"].ToString()));
                value.Append("\n]]></RoleName>");

                value.Append("<TimeTypeName><![CDATA[\n");
                value.Append(tb.Rows[i]["TimeTypeName"].ToString());
                value.Append("\n]]></TimeTypeName>");

                value.Append("<BeforeDays><![CDATA[\n");
                value.Append(tb.Rows[i]["BeforeDays"].ToString());
                value.Append("\n]]></BeforeDays>");

                value.Append("<Action CLASS=\"ColC\"><![CDATA[\n");
                // The ID goes unquoted into the client doDel call.
                value.Append("<a href=\"javascript:doDel(" + tb.Rows[i]["ID"].ToString() + ");\" >删除</a>");
                value.Append("\n]]></Action>");

                value.Append("</Item>");
            }
            value.Append("</TABLE>");
            // The whole markup goes through the JScript escape function, so the client must
            // unescape it before parsing.
            return Microsoft.JScript.GlobalObject.escape(value.ToString());
        }
    }
}
