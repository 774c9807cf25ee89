/*
 * Backs a page for editing one blacklist record. On first load it checks the menu permission, then
 * loads the record named by the ID query value and fills the name, ID-card and remark fields.
 * Saving goes through the AjaxPro method Save instead of a postback. Save checks the permission
 * again and rejects duplicates: by ID card against employees and other blacklist rows, or by name
 * when no ID card is given. It then passes the parsed field and history tables to BlackList.Edit.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using HumanResourceLib.HumanInfo;
using COSystemLib.Base;
using COSystemLib.Ado;
using AjaxPro;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    /// <summary>
    /// BlacklistEdit 的摘要说明。
    /// </summary>
    public class BlacklistEdit : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm myForm;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnSave ,btnBack;
        protected System.Web.UI.WebControls.Label userNameLab;
        protected System.Web.UI.WebControls.TextBox userName;
        protected System.Web.UI.WebControls.TextBox remark;
        protected System.Web.UI.WebControls.Label postTitleLab; 
        protected System.Web.UI.WebControls.TextBox postTitle;
        //权限判断
        public string MenuID = "10400550";
        /// <summary>
        /// Used by Save to look up whether an employee already exists with the given ID-card
        /// number.
        /// </summary>
        private SystemUsers su = new SystemUsers();

        /// <summary>
        /// FormInit fills this with text such as {BlackID: 5}, holding the loaded row's ID; it
        /// stays empty when no row is found.
        /// </summary>
        public System.Text.StringBuilder JsonDate = new System.Text.StringBuilder();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            //在此处放置用户代码以初始化页面
            AjaxPro.Utility.RegisterTypeForAjax(typeof(BlacklistEdit));
            // Postbacks skip loading because saving is done through the Ajax Save call.
            if (!IsPostBack)
            {
                Authorization auth = new Authorization(MenuID);
                if (!auth.Modify)
                {
                    btnSave.Visible = false;
                }
              // A missing ID query value becomes "-1", which FormInit then queries like any other
              // value.
              string strUserID =Request.QueryString["ID"] != null ? PublicFuction.CNullToStr(Request.QueryString["ID"]) : "-1";
                FormInit(strUserID.Trim());
            }
        }


        private void FormInit(string IDCard)
        {
            // Single quotes are doubled before the value is placed inside the quoted query text.
            DataTable dt = new BlackList().Query("And A.ID='" + IDCard.Replace("'", "''") + "' \n");
            // With no matching row, the page shows a message, closes itself and returns before any
            // field is filled.
            if (!(dt.Rows.Count > 0))
            {
                PublicFuction.PopMsg("传入的参数有误!");
                PublicFunction.StrToScript("window.close();try{parent.back();}catch(e){;};");
                return;
            }
            DataRow row = dt.Rows[0];
            userName.Text = row["userName"].ToString();
            postTitle.Text = row["postTitle"].ToString();

            JsonDate.Append("{BlackID: " + row["ID"].ToString() + "}");
            // The name field is locked for editing once a record is loaded.
            userName.Enabled = false;
            remark.Text = row["remark"].ToString();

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
        }
        #endregion

        #region "保存"
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Save(string SaveString,long ID)
        {
            // The permission is checked again here because hiding btnSave only affects the
            // rendered page.
            if (!new AuthorizationNoMsg(MenuID).Modify)
                return "没有修改权限！";

            // The first part before '№' holds page fields and an optional second part holds
            // history values; any parts beyond two are ignored.
            string[] arrayStr = SaveString.Split('№');

            Hashtable htPageData = PublicFunction.Str2HashTable(arrayStr[0]);
            Hashtable htHistories = new Hashtable();
            if (arrayStr.Length == 2)
            {
                htHistories = PublicFunction.Str2HashTable(arrayStr[1]);
            }
            string postTitle = htPageData["postTitle"].ToString();
            string userName = htPageData["userName"].ToString();

            //身份证验证员工系统中是否存在
            if (postTitle != "")
            {
                if (su.findUser(null, null, postTitle))
                {
                    return "系统中已经存在该身份证编号的员工！";
                }

                //身份证验证黑名单中是否存在
                DataTable dt = new BlackList().Query(" and postTitle= '" + postTitle.Replace("'", "''") + "' and A.ID<>" + ID);
                if (dt.Rows.Count > 0)
                {
                    return "黑名单列表里已经存在该身份证编号的人员！";
                }
            }
            //没有填写身份证的时候情况（只有姓名）
            else {
                //验证黑名单中是否存在
                DataTable dt = new BlackList().Query(" and postTitle is null and userName= '" + userName.Replace("'", "''") + "' and A.ID<>" + ID);
                if (dt.Rows.Count > 0)
                {
                    return "黑名单列表里已经存在该姓名的人员！请填写身份证或者删除此记录！";
                }
            }
            ReturnCode rc = new BlackList().Edit(htPageData, htHistories, ID);
            // A positive code is returned as its number text; otherwise the caller gets the
            // Summary text.
            if (rc.Code>0)
            {                
                return rc.Code.ToString();
            }
            else
                return rc.Summary;
        }
        #endregion

    }
}
