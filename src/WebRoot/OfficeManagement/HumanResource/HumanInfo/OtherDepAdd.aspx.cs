/*
 * Edits one extra department assignment for an employee. On first load, the page either fills the
 * form from an existing record (query string ID) or takes the post default from the user named by
 * UserID. Page script then sends the form through the AjaxPro Save method instead of a postback.
 * Save repeats the permission check, then updates or inserts through UserDepartment depending on
 * whether an ID above zero was sent. On success it writes an operation-log entry built from
 * department and post name lookups. The caller gets back the ReturnCode value as text, or "-100".
 */
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using COSystemLib;
using COSystemLib.Base;
using COSystemLib.Ado;

using System.Data.SqlClient;
using System.Collections.Generic;
using HumanResourceLib.HumanInfo;
using HumanResourceLib;
using WebRoot.SystemManager.system;
using AjaxPro;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
	/// <summary>
    /// 名称: OtherDepAdd
	/// 功能: 员工兼职记录新增记
	/// </summary> 
	public class OtherDepAdd : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm myForm;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnSave;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnClose;
        protected System.Web.UI.HtmlControls.HtmlInputText txtDepartmentName;
        /// <summary>
        /// Holds the DepartmentID key that goes back in SaveString, while txtDepartmentName only
        /// shows that department's AncestorName.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidDepartmentID;
        protected System.Web.UI.WebControls.DropDownList BusinessID;

        //关键字段 ：	ID
        /// <summary>
        /// 页面初始化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Registering both types exposes their AjaxMethod members to page script; Save on this
            // page is reached this way.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(DepartmentTree));//自动调用异步方法
            AjaxPro.Utility.RegisterTypeForAjax(typeof(OtherDepAdd));//自动调用异步方法
            

            //检查权限  
            Authorization auth = new Authorization("10400510");
            // Hiding the button only affects the form; Save checks auth.Modify again on the server
            // because script can call it directly.
            if (!auth.Modify)
            {
                this.btnSave.Visible = false;//无修改权限就表示没有保存权限
            }
            // Values are set only on the first request; an ID in the query string means edit mode,
            // otherwise defaults come from the user named by UserID.
            if (!IsPostBack)
            {
                if (Request.QueryString["ID"] != null)
                    setData();
                else
                    clearData();
            }
        }

        //清空数据
        protected override void clearData()
        {
            // A missing UserID becomes 0, and the query then runs with that value.
            long UserID = Request.QueryString["UserID"] != null ? PublicFuction.CNullToInt64(Request.QueryString["UserID"]) : 0;

            // The condition is appended as a raw " And ..." fragment; UserID is a long here, so
            // only digits reach the SQL text.
            System.Data.DataTable dt = new SystemUsers().Query(" And A.UserID=" + UserID);
            if (dt.Rows.Count < 1)
                PublicFuction.PopMsg("传有的参数有误");
            else
            {
                System.Data.DataRow dr = dt.Rows[0];

                 // A new record starts with the post dropdown, filled from parameter type
                 // "10400501", set to the user's own Business value.
                 new BindData("10400501", BusinessID, 1, dr["Business"].ToString());
            }
        }

        //填充数据
        protected override void setData()
        {
            // The query string ID is used only when it converts to a value above zero; otherwise 0
            // is queried, and the popup appears if no row matches.
            long ID = Request.QueryString["ID"] != null && PublicFuction.CNullToInt64(Request.QueryString["ID"]) > 0 ? PublicFuction.CNullToInt64(Request.QueryString["ID"]) : 0;
            System.Data.DataTable dt = new UserDepartment().Query(" And A.ID=" + ID);
            if (dt.Rows.Count < 1)
                PublicFuction.PopMsg("传有的参数有误");
            else
            {
                System.Data.DataRow dr = dt.Rows[0];
                // The stored BusinessID selects the dropdown item, and the hidden field keeps
                // DepartmentID for the next save.
                new BindData("10400501", BusinessID, 1, dr["BusinessID"].ToString());
                hidDepartmentID.Value = dr["DepartmentID"].ToString();
                txtDepartmentName.Value = dr["AncestorName"].ToString();
            }
        }

        /// <summary>
        /// Lets page script call Save with read-only access to session state.
        /// </summary>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public  string Save(string SaveString)
        {
            //检查权限
            Authorization auth = new Authorization("10400510");
            // "-100" is the denial code; the caller also receives it when UserID is missing.
            if (!auth.Modify)
            {
                return "-100";//无修改权限就表示没有保存权限
            }
            // SaveString becomes key/value pairs that are handed to UserDepartment; UserID must be
            // present even when editing.
            Hashtable table = PublicFunction.Str2HashTable(SaveString);
            if (table["UserID"] != null)
            {
                #region 判断修改还是新增
                // Only an ID converting above zero edits; an ID that is absent, zero or not a
                // number takes the insert branch.
                if (PublicFuction.CNullToInt64(table["ID"]) > 0)
                {
                    #region 修改
                    long pkValue = PublicFuction.CNullToInt64(table["ID"]);

                    //获取修改前某一列值，写入日志时用
                    System.Data.DataTable dt = new UserDepartment().Query(" and A.ID = " + pkValue);

                    //调用方法修改
                    table.Remove("ID"); //移除主键键值对信息
                    // After removing ID and UserID, Update receives only the editable columns,
                    // with the key passed separately; an edit cannot move a record to another
                    // user.
                    table.Remove("UserID"); //移除主键键值对信息
                    ReturnCode returnCode = new ReturnCode();
                    // Update's result replaces the empty ReturnCode; Code >= 0 counts as success
                    // and enables logging.
                    returnCode = new UserDepartment().Update(table, pkValue);
                    //写操作日志
                    if (returnCode.Code >= 0)
                    {
                        // With no old row nothing is logged, but the update result is still
                        // returned.
                        if (dt.Rows.Count > 0)
                        {
                            SystemDepartment depment =new SystemDepartment();
                            System.Data.DataTable dtDepment=new System.Data.DataTable();
                            // DepartmentID and BusinessID must be in SaveString here because both
                            // are read with ToString(); quotes are doubled since DepartmentID sits
                            // inside quoted SQL text.
                            dtDepment = depment.Query(" and a.DepartmentID='" + table["DepartmentID"].ToString().Replace("'", "''") + "'");
                            // "<空>" is logged when the department is not found.
                            string DepartmentName = dtDepment.Rows.Count > 0 ? dtDepment.Rows[0]["AncestorName"].ToString() : "<空>";

                            SystemParamValue psv = new SystemParamValue();
                            System.Data.DataTable dtPsv = new System.Data.DataTable();
                            // An empty BusinessID is looked up as 0; any other value passes
                            // through CNullToInt64, so "12" queries ParamValue=12.
                            dtPsv = psv.query(" and A.ParamTypeID=10400501 and A.ParamValue=" + ((table["BusinessID"].ToString() == "") ? "0" : PublicFuction.CNullToInt64(table["BusinessID"]).ToString()));
                            // With no matching parameter, the raw BusinessID is logged instead,
                            // except "0", which shows as "<空>"; an empty BusinessID logs as an
                            // empty name.
                            string PostName = dtPsv.Rows.Count > 0 ? dtPsv.Rows[0]["ParamValueName"].ToString() : (table["BusinessID"].ToString() == "0" ? "<空>" : table["BusinessID"].ToString());

                            // Old names come from the row read before the update; new names come
                            // from the lookups above.
                            string Memo = "修改员工【" + dt.Rows[0]["UserName"].ToString() + "】的任职部门（记录ID为[" + pkValue
                                            + "]）：部门：由【" + dt.Rows[0]["AncestorName"].ToString() + "】改为【" + DepartmentName
                                            + "】，职位：由【" + dt.Rows[0]["BusinessName"].ToString() + "】改为【" + PostName + "】.";
                            SystemOperationLog log = new SystemOperationLog();
                            // The entry is filed under the UserID of the edited record.
                            log.add(Memo, null, "UserID", PublicFuction.CStrToInt64(dt.Rows[0]["UserID"].ToString()));

                        }
                        // 写入日志END
                    }
                    return returnCode.Code.ToString();

                    #endregion
                }
                else
                {
                    #region 新增
                    //newID用来保存新增成功后返回的标识ID
                    long newID = 0;
                    //移除主键键值对信息
                    if (table["ID"] != null) table.Remove("ID");

                    //调用方法添加
                    ReturnCode returnCode = new ReturnCode();
                    // Add returns the new key through newID; UserID stays in the table so the new
                    // row belongs to that employee.
                    returnCode = new UserDepartment().Add(table, ref newID);

                    //写操作日志
                    if (returnCode.Code >= 0)
                    {
                        // The inserted row is read back only to get the employee's UserName and
                        // UserID for the log.
                        System.Data.DataTable dt = new UserDepartment().Query(" and A.ID = " + newID);
                        if (dt.Rows.Count > 0)
                        {
                            SystemDepartment depment = new SystemDepartment();
                            System.Data.DataTable dtDepment = new System.Data.DataTable();
                            dtDepment = depment.Query(" and a.DepartmentID='" + table["DepartmentID"].ToString().Replace("'", "''") + "'");
                            string DepartmentName = dtDepment.Rows.Count > 0 ? dtDepment.Rows[0]["AncestorName"].ToString() : "<空>";

                            SystemParamValue psv = new SystemParamValue();
                            System.Data.DataTable dtPsv = new System.Data.DataTable();
                            dtPsv = psv.query(" and A.ParamTypeID=10400501 and A.ParamValue=" + ((table["BusinessID"].ToString() == "") ? "0" : PublicFuction.CNullToInt64(table["BusinessID"]).ToString()));
                            string PostName = dtPsv.Rows.Count > 0 ? dtPsv.Rows[0]["ParamValueName"].ToString() : (table["BusinessID"].ToString() == "0" ? "<空>" : table["BusinessID"].ToString());


                            string Memo = "新增员工【" + dt.Rows[0]["UserName"].ToString() + "】的任职部门（记录ID为[" + newID
                                        + "]）：部门：【" + DepartmentName
                                        + "】，职位：【" + PostName + "】.";
                            SystemOperationLog log = new SystemOperationLog();
                            log.add(Memo, null, "UserID", PublicFuction.CStrToInt64(dt.Rows[0]["UserID"].ToString()));

                        }
                        // 写入日志END
                    }

                    // The insert result is returned whether or not a log entry was written.
                    return returnCode.Code.ToString();
                    #endregion
                }
                #endregion
            }
            else
            {
                // A missing UserID gives the same "-100" as a denied permission.
                return "-100";
            }
        }
    }
}
