/*
 * Lists an employee's contracts and lets a user with modify rights delete one. The user ID comes
 * from the query string and is kept in ViewState for the navigation buttons. The grid is filled
 * through Gird, which AjaxPro exposes to the page and which returns an escaped XML-like table of
 * all matching contracts. Only the last row gets edit and delete links, in line with the edit page
 * refusing changes to any but the latest contract.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.SessionState;
using System.Web.Caching;
using AjaxPro;
using COSystemLib;
using COSystemLib.Ado;
using COSystemLib.Base;
using HumanResourceLib.HumanInfo;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public class ContractList : BasePage
    {
        protected HtmlForm myForm;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnNewAdd;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnLog;
        protected Button btnUserInfo;
        protected Button btnContract;
        protected Button btnAssiInfo;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            if (!IsPostBack)
            {
                AjaxPro.Utility.RegisterTypeForAjax(typeof(ContractList));
                // Stored on first load so postbacks from the navigation buttons still know whose
                // records to open; CNullToStr is applied because the query value may be absent.
                this.ViewState.Add("userId", PublicFuction.CNullToStr(Request.QueryString["userid"]));
                COSystemLib.Base.Authorization jurisdiction = new COSystemLib.Base.Authorization("10400510");
                if (!jurisdiction.Modify)
                {
                    btnNewAdd.Visible = false;
                }

                Juge();
            }
        }
        /// <summary>
        /// Builds the grid payload: a header with Count, PageSize and the zero-based CurrentPage,
        /// then one Item per row with values wrapped in CDATA. Every row from Begin 0 to the row
        /// count is written, so the page values are only reported back to the client.
        /// </summary>
        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Gird(int PageSize, int CurrentPage, string Condition)
        {
            Condition = PublicFrame.FormatCondition(Condition);

            StringBuilder Str = new StringBuilder();
            // Page size falls back to 20 when zero or negative; the page number arrives one-based
            // and is made zero-based and floored at 0, so 1 and 0 both become 0 and 3 becomes 2.
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage--;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            DataTable MyIList;
            Contract MyCon = new Contract();
            MyIList = MyCon.Query(Condition);

            int Begin = 0;
            int Last = MyIList.Rows.Count;
            COSystemLib.Base.Authorization MyRet = new COSystemLib.Base.Authorization("10400510");

            Str.Append("<TABLE>");

            Str.Append("<Count>" + MyIList.Rows.Count.ToString() + "</Count>");
            Str.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            Str.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = Begin; i < Last; i++)
            {
                Str.Append("<Item>");

                // The ID column shows the running row number i+1, not the contract ID; the
                // contract ID appears only inside the action links.
                Str.Append("<ID CLASS=\"Col0\"><![CDATA[\n");Str.Append((i+1).ToString());Str.Append("\n]]></ID>");
                Str.Append("<UserName>");
                Str.Append("<![CDATA[\n" + MyIList.Rows[i]["UserName"].ToString() + "\n]]>");
                Str.Append("</UserName>");
                Str.Append("<ContractCode>");
                Str.Append("<![CDATA[\n" + MyIList.Rows[i]["ContractCode"].ToString() + "\n]]>"); 
                Str.Append("</ContractCode>");
                Str.Append("<ContractTypeName>");
                Str.Append("<![CDATA[\n" + MyIList.Rows[i]["ContractTypeName"].ToString() + "\n]]>");
                Str.Append("</ContractTypeName>");
                Str.Append("<SignStatusName CLASS=\"ColC\"><![CDATA[\n"); Str.Append(MyIList.Rows[i]["SignStatusName"].ToString()); Str.Append("\n]]></SignStatusName>");
                Str.Append("<Number>");
                Str.Append("<![CDATA[\n" + MyIList.Rows[i]["Number"].ToString() + "\n]]>");
                Str.Append("</Number>");
                Str.Append("<NumAfter2008>");
                Str.Append("<![CDATA[\n" + MyIList.Rows[i]["NumAfter2008"].ToString() + "\n]]>");
                Str.Append("</NumAfter2008>");
                Str.Append("<SignDate><![CDATA[\n"); Str.Append(PublicFuction.CNullToDate(MyIList.Rows[i]["SignDate"], "yyyy-MM-dd")); Str.Append("\n]]></SignDate>");
                Str.Append("<BeginDate><![CDATA[\n"); Str.Append(PublicFuction.CNullToDate(MyIList.Rows[i]["BeginDate"], "yyyy-MM-dd")); Str.Append("\n]]></BeginDate>");
                Str.Append("<EndDate><![CDATA[\n"); Str.Append(PublicFuction.CNullToDate(MyIList.Rows[i]["EndDate"], "yyyy-MM-dd")); Str.Append("\n]]></EndDate>");
                Str.Append("<StatusName CLASS=\"ColC\"><![CDATA[\n");Str.Append(MyIList.Rows[i]["StatusName"].ToString()); Str.Append("\n]]></StatusName>");
                Str.Append("<Action CLASS=\"ColC\"><![CDATA[\n");
                // The links go only on the final row and only with modify rights; with three rows
                // only i = 2 gets them, so the row order from Query decides which contract can be
                // edited or deleted.
                if (MyRet.Modify && i+1 == MyIList.Rows.Count )//最后一个数据才能修改，删除
                {
                    Str.Append("<a href=\"javascript:doEdit(" + MyIList.Rows[i]["ID"].ToString() + ");\">修改</a>");
                    Str.Append("<a href=\"javascript:doDel(" + MyIList.Rows[i]["ID"].ToString() + ");\">删除</a>");
                }
                Str.Append("\n]]></Action>");

                Str.Append("</Item>");

            }

            Str.Append("</TABLE>");
            return Microsoft.JScript.GlobalObject.escape(Str.ToString());
        }

        [AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Del(long ID)
        {
            COSystemLib.Base.Authorization MyRet = new COSystemLib.Base.Authorization("10400510");
            if (!MyRet.Modify)
            {
                throw new UnauthorizedAccessException();
            }
            DataTable dtObj = new Contract().Query(" And A.ID=" + ID);
            if (dtObj.Rows.Count > 0)
            {
                DataRow dr = dtObj.Rows[0];
                string str = "删除合同信息,合同类型:\"" + dr["ContractTypeName"].ToString() + "\"合同编号:\"" + dr["ContractCode"].ToString() + "\"签订日期:\"" + PublicFuction.CNullToDate(dr["signDate"], "yyyy-MM-dd") + "\"";
                new SystemOperationLog().add(str, "1040051050", "UserID", PublicFuction.CNullToInt64(dr["UserID"]));
            }

            return new Contract().delete(ID).ToString();
        }
        private void Juge()
        {
        }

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


        protected void btnUserInfo_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("UserInfo.aspx?userid=" + this.ViewState["userId"].ToString());
        }

        protected void btnContract_Click(object sender, System.EventArgs e)
        {

            // Redirects to this same page for the same user, reloading the list.
            Response.Redirect("ContractList.aspx?userid=" + this.ViewState["userId"].ToString());
        }
        protected void btnAssiInfo_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("InsuranceList.aspx?userid=" + this.ViewState["userId"].ToString());
        }
}
}
