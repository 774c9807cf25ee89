/*
 * Backs the form for adding a blacklisted person who is not in the employee records. The page
 * script submits through the AjaxPro Save method. Save checks the Add right and rejects an ID
 * number that an employee already holds or that is already on the blacklist; when no ID number is
 * given, it rejects a duplicate name. A separate server-side path, btnSave_Click calling save,
 * which first calls getData, creates an employee record through SystemUsers.addInfo and then
 * redirects to the employee editor.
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
using WorkFlowLib;
using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Ado;

using AjaxPro;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    /// <summary>
    /// BlacklistAdd 的摘要说明。
    /// </summary>
    public class BlacklistAdd : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm myForm;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnSave, btnBack;
        protected System.Web.UI.WebControls.Label userNameLab;
        protected System.Web.UI.WebControls.TextBox userName;
        protected System.Web.UI.WebControls.TextBox remark;
        protected System.Web.UI.WebControls.Label postTitleLab;
        protected System.Web.UI.WebControls.TextBox postTitle;
        //权限判断
        public string MenuID = "10400550";
        /// <summary>
        /// One SystemUsers instance serves both the duplicate checks and addInfo.
        /// </summary>
        private SystemUsers su = new SystemUsers();

        protected void Page_Load(object sender, System.EventArgs e)
        {
            //在此处放置用户代码以初始化页面
            AjaxPro.Utility.RegisterTypeForAjax(typeof(BlacklistAdd));
            // This only hides the save button; Save checks the Add right again on every call.
            if (!IsPostBack)
            {
                Authorization auth = new Authorization(MenuID);
                if (!auth.Add)
                {
                    btnSave.Visible = false;
                }
            }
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
        /// <summary>
        /// SaveString holds the form fields in the format Str2HashTable reads, optionally followed
        /// by '№' and further data that is ignored here. htPageData must contain postTitle and
        /// userName, since ToString on a missing key throws. On success the positive Code is
        /// returned as its digits; otherwise the Summary text is returned.
        /// </summary>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Save(string SaveString)
        {
            Authorization auth = new Authorization(MenuID);
            if (!auth.Add)
            {
                return "没有新增权限！";
            }
            
            string[] arrayStr = SaveString.Split('№');

            Hashtable htPageData = PublicFunction.Str2HashTable(arrayStr[0]);            
            Hashtable htHistories = new Hashtable();
            
            string postTitle = htPageData["postTitle"].ToString();
            string userName = htPageData["userName"].ToString();

            //身份证验证员工系统中是否存在

            if (postTitle != "")
            {
                // An ID number already held by an employee is rejected before the blacklist is
                // consulted.
                if (su.findUser(null, null, postTitle))
                {
                    return "系统中已经存在该身份证编号的员工！";
                }

                //身份证验证黑名单系统中是否存在
                DataTable dt = new BlackList().Query(" and postTitle= '" + postTitle.Replace("'", "''") + "' ");
                // Single quotes are doubled so the value stays inside its SQL literal, and any
                // existing row with this ID number blocks the add.
                if (dt.Rows.Count > 0)
                {
                    return "黑名单列表里已经存在该身份证编号的人员！";
                }
            }
            //没有填写身份证的时候情况（只有姓名）
            else {
                //验证黑名单系统中是否存在
                DataTable dt = new BlackList().Query(" and postTitle is null and userName= '" + userName.Replace("'", "''") + "' ");
                // Without an ID number, duplicates are judged by name only among entries that also
                // lack one, so two entries with the same name but different ID numbers can
                // coexist.
                if (dt.Rows.Count > 0)
                {
                    return "黑名单列表里已经存在该姓名的人员！";
                }
            }
            // htHistories stays empty when adding.
            ReturnCode rc = new BlackList().Add(htPageData, htHistories);
            if (rc.Code > 0)
            {
                return rc.Code.ToString();
            }
            else
                return rc.Summary;
        }
        #endregion
        /// <summary>
        /// Copies the name, ID number and remark text boxes into the BasePage pageData collection
        /// that save reads.
        /// </summary>
        protected override void getData()
        {
            pageData.add("userName", userName.Text);
            pageData.add("postTitle", postTitle.Text);
            pageData.add("remark", remark.Text);
        }

        /// <summary>
        /// 数据存储
        /// </summary>
        /// <returns>正数:ID值；负数:失败</returns>
        private long save()
        {
            // getData must run first, because every value below is read from pageData.
            getData();
            DataTable dt = new DataTable();
            ReturnCode rc = new ReturnCode();
            string varParamTypeID = "10400550";
            string strUseSysOrOldPositionNo = "0";
            rc = DataSource.Query("select ParamValue from System_ParamValue where ParamValueID = 1 and ParamTypeID = '" + varParamTypeID + "'", null, dt);
            // The flag becomes "1" only when the query succeeds, returns a row and that row's
            // ParamValue is "1". Otherwise the plain findUser check below is used.
            if (rc.Code > 0) { if (dt != null && dt.Rows.Count > 0) { if (dt.Rows[0]["ParamValue"].ToString() == "1") { strUseSysOrOldPositionNo = "1"; } } }
            if (strUseSysOrOldPositionNo == "1")
            {                
                DataTable dtu = new DataTable();
                // With the setting on, the matching employee's isBlackList flag decides which
                // refusal message is shown. Either way save returns -1 and nothing is added.
                dtu = su.Query("and A.PostTitle='" + PublicFuction.CNullToStr(pageData.getValue("postTitle")).Replace("'", "''") + "' ");
                if (dtu.Rows.Count > 0)
                {
                    if (dtu.Rows[0]["isBlackList"].ToString() == "1")//如果此员工为黑名单
                    {
                        PublicFuction.PopMsg("系统中已经存在该身份证编号的员工【" + dtu.Rows[0]["UserName"].ToString() + "】！ 并且【" + dtu.Rows[0]["UserName"].ToString() + "】为黑名单员工，不予录用！");
                        return -1;
                    }
                    else {
                        PublicFuction.PopMsg("系统中已经存在该身份证编号的员工【" + dtu.Rows[0]["UserName"].ToString() + "】！ 并且【" + dtu.Rows[0]["UserName"].ToString() + "】可复职，请联系总部！或者进行复职操作！");
                        return -1;
                    }
                }
            }
            else
            {
                //身份证验证系统中是否存在
                if (su.findUser(null, null, pageData.getValue("postTitle")))
                {
                    PublicFuction.PopMsg("系统中已经存在该身份证编号的员工！");
                    return -1;
                }
            }
            long addResult = 0;
            // Creates the employee record from mostly null arguments, passing the name, sex,
            // birthday, ID number, "-1" and the current company ID. btnSave_Click treats the
            // returned value as the new UserID.
            addResult = su.addInfo(null,null,null,null,null,null,null,null,
                                    pageData.getValue("userName"),//姓名                                   
                                    pageData.getValue("sex"),

                                    null,
                                    pageData.getValue("birthday"),
                                    null,null,null,
                                    null,null,
                                    "-1",
                                    null,null,null,null,
                                    pageData.getValue("postTitle"),
                                    null,null,
                                    null,null,null,null,null,
                                    null,null,null,null,null,
                                    null,null,null,null,null,
                                    null,null,null,
                                    null, null,
            new SystemCompany().CompanyID.ToString());
            return addResult;
        }
        /// <summary>
        /// 保存并进入员工基本信息编辑界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void btnSave_Click(object sender, System.EventArgs e)
        {
            long result = save();
            // Only a positive result redirects; on -1 the popped message stays on the page.
            if (result > 0)
            {
                //页面跳转到员工基本信息编辑界面
                Response.Redirect("UserBasicInfoEdit.aspx?UserID=" + PublicFuction.CNullToStr(result) + "&Action=Add");
            }
        }

    }
}
