/*
 * Serves the per-employee insurance list: the page itself only stores the userid and shows or
 * hides the add button, while client script fetches the rows through AjaxPro calls to Gird and
 * Del. Gird returns the records matching a condition as an escaped XML-style string with edit and
 * delete links, and Del writes an operation log and removes one record. The buttons redirect to
 * the add page and to the employee's other pages, passing userid along.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using AjaxPro;
using COSystemLib;
using HumanResourceLib.HumanInfo;
using COSystemLib.Base;
using COSystemLib.Ado;
using Microsoft.JScript;
namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public class InsuranceList:BasePage
    {
        #region 成员
        SystemUsers su = new SystemUsers();
        Insurance isu = new Insurance();
        protected System.Web.UI.WebControls.Button btnFixSalary;
        
        protected System.Web.UI.HtmlControls.HtmlForm myForm;

        protected System.Web.UI.WebControls.Button btnNewAdd;

        protected int intCurrentPage = 0;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnLog;
        protected System.Web.UI.WebControls.Button btnUserInfo;
        protected System.Web.UI.WebControls.Button btnContract;
        protected System.Web.UI.WebControls.Button btnAssiInfo;
        #endregion

        #region 页面载入
        protected void Page_Load(object sender, System.EventArgs e)
        {

            // Registering the type on every request lets client script call the AjaxMethod members
            // Gird and Del.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(InsuranceList));

            if (!this.IsPostBack)
            {

                // Kept in ViewState so button clicks on postback still know which employee is
                // shown.
                ViewState.Add("userId", PublicFuction.CNullToStr(Request.QueryString["userid"]));
                Juge();
            }
        }
        #endregion

        #region 判断权限\设置对应菜单可见性
        private void Juge()
        {
            ViewState.Add("jugeVisible", 2);
            if (ViewState["jugeVisible"].ToString().Equals("1"))
            {
                btnNewAdd.Visible = false;
            }
            // The add button is hidden for users without modify rights for this module.
            Authorization au = new Authorization("10400510");
            if (!au.Modify)
            {
                btnNewAdd.Visible = false;
            }

        }
        #endregion
        #region 绑定数据
        /// <summary>
        /// Builds the grid markup: each row becomes an Item holding its row number, user name,
        /// type, status, date as yyyy-MM-dd, money and an Action cell. Every matching row is
        /// written; PageSize and CurrentPage are only echoed back, with PageSize defaulting to 20
        /// when not positive and CurrentPage made zero-based and clamped at 0 (page 1 gives 0, page
        /// 0 also gives 0).
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Gird(int PageSize, int CurrentPage, string Condition)
        {
            Condition = PublicFrame.FormatCondition(Condition);
            StringBuilder jsonString = new StringBuilder();
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage = CurrentPage - 1;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;
            // Condition is the extra WHERE text that Insurance.Query takes, in the same form as
            // the " And A.ID=..." fragments used by Del.
            DataTable dt = new Insurance().Query(Condition);
            int iStart = 0;
            int iEnd = dt.Rows.Count;
            Authorization au = new Authorization("10400510");
            jsonString.Append("<TABLE>");
            jsonString.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            jsonString.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            jsonString.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
            
            for (int i = iStart; i < iEnd; i++)
            {
                jsonString.Append("<Item>");
                jsonString.Append("<ID CLASS=\"Col0\"><![CDATA[\n");
                jsonString.Append((i + 1).ToString());
                jsonString.Append("\n]]></ID>");
                jsonString.Append("<UserName>");
                jsonString.Append("<![CDATA[\n" + dt.Rows[i]["UserName"].ToString() + "\n]]>");
                jsonString.Append("</UserName>");
                jsonString.Append("<typeName>");
                jsonString.Append("<![CDATA[\n" + dt.Rows[i]["typeName"].ToString() + "\n]]>");
                jsonString.Append("</typeName>");
                jsonString.Append("<infoName>");
                jsonString.Append("<![CDATA[\n" + dt.Rows[i]["infoName"].ToString() + "\n]]>");
                jsonString.Append("</infoName>");
                jsonString.Append("<EndDate CLASS=\"ColC\"><![CDATA[\n");
                jsonString.Append(PublicFuction.CNullToDate(dt.Rows[i]["EndDate"], "yyyy-MM-dd"));
                jsonString.Append("\n]]></EndDate>");
                jsonString.Append("<Money>");
                jsonString.Append("<![CDATA[\n" + dt.Rows[i]["Money"].ToString() + "\n]]>");
                jsonString.Append("</Money>");
                jsonString.Append("<Action CLASS=\"ColC\"><![CDATA[\n");
                // Edit and delete links appear only for users with modify rights and only on rows
                // whose IsEnd is "1"; otherwise the Action cell stays empty.
                if (au.Modify)
                {
                    if (dt.Rows[i]["IsEnd"].ToString().Equals("1"))
                    {
                        jsonString.Append("<a href=\"javascript:doEdit(" + dt.Rows[i]["ID"].ToString() + ");\">修改</a>");
                        jsonString.Append("<a href=\"javascript:doDel(" + dt.Rows[i]["ID"].ToString() + ");\">删除</a>");
                    }
                    
                }
                jsonString.Append("\n]]></Action>");
                jsonString.Append("</Item>");
            }
            jsonString.Append("</TABLE>");
            // The whole string goes through JScript escape, so the client has to unescape it
            // before parsing.
            return GlobalObject.escape(jsonString.ToString());

        }


        #endregion
        /// <summary>
        /// Deletes one record for client script. Without modify rights it returns an empty string
        /// and deletes nothing; otherwise it logs the record's details first, while they can still
        /// be read, and returns delete's result as a string.
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Del(long ID)
        {
            Authorization au = new Authorization("10400510");
            if (!au.Modify)
            {
                return string.Empty;
            }
            // ID is a long, so it enters the condition as plain digits.
            DataTable dt = new Insurance().Query(" And A.ID=" + ID);
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                string iLog = "删除保险信息,保险类型:\"" + dr["TypeName"].ToString() + "\",保险信息:\""
                    + dr["InfoName"].ToString() + "\",发生日期:\"" 
                    + PublicFuction.CNullToDate(dr["endDate"], "yyyy-MM-dd") + "\",金额:\"" + dr["money"].ToString()
                    + "\",费用发生日期:\"" + PublicFuction.CNullToDate(dr["ChargeDate"], "yyyy-MM-dd") + "\"";
                new SystemOperationLog().add(iLog, "1040051053", "UserID", PublicFuction.CNullToInt64(dr["UserID"]));
            }
            

            // delete runs even when the lookup found no row; only the log depends on that lookup.
            return new Insurance().delete(System.Convert.ToInt64(ID)).ToString();
        }
        #region  新建
        protected void btnNewAdd_Click(object sender, System.EventArgs e)
        {
            // Opens the add page in new-record mode for this employee.
            Response.Redirect("InsuranceAdd.aspx?userid=" + ViewState["userId"].ToString() + "&isAdd=1");
        }
        #endregion
        protected void btnUserInfo_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("UserInfo.aspx?userid=" + ViewState["userId"].ToString());
        }

        protected void btnContract_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("ContractList.aspx?userid=" + ViewState["userId"].ToString());
        }

        protected void btnAssiInfo_Click(object sender, System.EventArgs e)
        {
            // Reloads this list for the same employee.
            Response.Redirect("InsuranceList.aspx?userid=" + ViewState["userId"].ToString());
        }
    }
}
