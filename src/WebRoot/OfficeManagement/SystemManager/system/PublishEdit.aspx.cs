/*
 * Loads one published resource record into an edit form and writes the edited values back. On the
 * first request, setData reads the record, either by the RID query value matched against
 * ResourceID or by the id query value held in ViewState. It then fills the fields, the permission
 * radio buttons and the hidden ID lists. On save, getData gathers the posted form into pageData,
 * and save_ServerClick builds two hashtables and passes them to Resource.Edit. ViewState carries
 * Id, fileID and SID from the loading request to the saving postback, and pRange decides the
 * argument clearKind uses to rebuild the kind list.
 */
using System.IO;
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WebRoot.OfficeManagement.RoutinelyManager.Document;
using COSystemLib.Base;
using COSystemLib.Ado;
using HumanResourceLib.Recruitting;
using AdministrationLib.Document;

namespace WebRoot.OfficeManagement.SystemManager.system
{
    /// <summary>
    /// Page code-behind for the edit form; the Save button is shown only when the user has Modify
    /// right on the menu codes '101000','106000'.
    /// </summary>
    public class PublishEdit : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlTableRow bb;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnRead;
        protected System.Web.UI.HtmlControls.HtmlForm myForm;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnSave;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnBack;
        protected System.Web.UI.WebControls.Label titleLab;
        protected System.Web.UI.WebControls.TextBox title;
        protected System.Web.UI.WebControls.RequiredFieldValidator RequiredTitle;
        protected System.Web.UI.WebControls.Label Label5;
        protected System.Web.UI.WebControls.TextBox keyWords;
        protected System.Web.UI.WebControls.RadioButtonList rblTopPoint;
        protected System.Web.UI.WebControls.RadioButtonList rblIsScroll;
        protected System.Web.UI.WebControls.RadioButtonList rblIsNew;
        protected System.Web.UI.WebControls.TextBox txtNewLastDays;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.DropDownList pRange;
        protected System.Web.UI.WebControls.DropDownList resourceKind;
        protected System.Web.UI.WebControls.CompareValidator Comparevalidator1;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.TextBox shedule;
        protected System.Web.UI.WebControls.Label Label7;
        protected System.Web.UI.WebControls.TextBox fromBy;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox IsMessageSend;
        protected System.Web.UI.HtmlControls.HtmlTextArea MessageContent;
        protected System.Web.UI.WebControls.TextBox txtPublicDate;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator11;
        protected System.Web.UI.WebControls.Label lblStartDate;
        protected System.Web.UI.WebControls.TextBox txtStartDate;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator1;
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox txtValidDays;
        protected System.Web.UI.WebControls.RequiredFieldValidator Requiredfieldvalidator2;
        protected System.Web.UI.WebControls.CompareValidator CompareValidator2;
        protected System.Web.UI.WebControls.RangeValidator RangeValidator1;
        protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
        protected System.Web.UI.WebControls.Panel affixLab;
        protected System.Web.UI.WebControls.Label Label8;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton Type_0;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton Type_1;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton Type_2;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton Type_3;
        protected System.Web.UI.HtmlControls.HtmlInputRadioButton Type_51;
        protected System.Web.UI.HtmlControls.HtmlTextArea PowerUser;
        protected System.Web.UI.HtmlControls.HtmlInputHidden iUserID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden iDepartmentID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden iRoleID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden iTrainClassID;
        protected System.Web.UI.HtmlControls.HtmlInputHidden Content;
        protected FredCK.FCKeditorV2.FCKeditor FCKeditor1;
        protected System.Web.UI.WebControls.PlaceHolder pHolder;

        /// <summary>
        /// Page-level Resource instance: setData loads the current record into it, and
        /// save_ServerClick uses it only to call getMaxShedule when the link field is left blank.
        /// </summary>
        HumanResourceLib.Recruitting.Resource rs = new HumanResourceLib.Recruitting.Resource();
        string fileID = "";
        FileInfo[] fileInfos = new FileInfo[20];
        string[] fileExt = new string[2];
        string[] arrUploadFile = new string[4];
        /// <summary>
        /// Inline style fragment emitted into the markup: empty when the message-send option is
        /// enabled, otherwise a display:none attribute. Only setData assigns it, so it keeps its
        /// empty default on postbacks.
        /// </summary>
        protected string IsMessageStyle = string.Empty;

        private class FileInfo
        {
            public string ID = "";
            public string URL = "";
        }

        /// <summary>
        /// Runs on every request. It registers the AjaxPro types the page script calls and hides
        /// Save without Modify right. Only on the first request does it store the id query value
        /// (or "-1" when absent) and load the record. Postbacks keep the posted form values.
        /// </summary>
        protected void Page_Load(object sender, System.EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(PublishEdit));  //用于Ajax访问的页面、或后台类
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.SystemManager.system.DepartmentTree)); //register your class or a page on a page which will be use ajax
            AjaxPro.Utility.RegisterTypeForAjax(typeof(SendDocument));
            COSystemLib.Base.Authorization ath = new Authorization("'101000','106000'");
            if (!ath.Modify)   //修改
            {
                btnSave.Visible = false;
            } 
            if (!IsPostBack)
            {
                ViewState["Id"] = Request.QueryString["id"] != null ? Request.QueryString["id"].ToString() : "-1";   
                setData(); 
            }
        }
       
        /// <summary>
        /// Copies the form into pageData for save_ServerClick. The posted PowerType radio value
        /// picks which hidden ID list becomes PowerUser. When that list is empty, or the type is
        /// not 0, 1, 2, 3 or 51, PowerUser falls back to "0". For example, PowerType "2" with
        /// iDepartmentID "4,7" stores PowerUser "4,7"; with an empty iDepartmentID it stores "0".
        /// PowerType is always stored as posted.
        /// </summary>
        protected override void getData()
        {
            pageData.add("title", title.Text);
            pageData.add("keyWords", keyWords.Text);
            pageData.add("resourceKind", resourceKind.SelectedItem.Value);
            pageData.add("summary", FCKeditor1.Value);
            pageData.add("fromBy", fromBy.Text);
            // The PowerType radio value has to be present in the posted form, because it is read
            // with ToString() before the date, range and link fields below are added.
            switch (Request.Form["PowerType"].ToString())
            {
                case "0":
                    pageData.add("PowerUser", "0");
                    pageData.add("PowerType", Request.Form["PowerType"].ToString());
                    break;
                case "1":
                    if (iUserID.Value.Length > 0)
                    {
                        pageData.add("PowerUser", iUserID.Value);
                        pageData.add("PowerType", Request.Form["PowerType"].ToString());
                    }
                    else
                    {
                        pageData.add("PowerUser", "0");
                        pageData.add("PowerType", Request.Form["PowerType"].ToString());
                    }
                    break;
                case "2":
                    if (iDepartmentID.Value.Length > 0)
                    {
                        pageData.add("PowerUser", iDepartmentID.Value);
                        pageData.add("PowerType", Request.Form["PowerType"].ToString());
                    }
                    else
                    {
                        pageData.add("PowerUser", "0");
                        pageData.add("PowerType", Request.Form["PowerType"].ToString());
                    }
                    break;
                case "3":
                    if (iRoleID.Value.Length > 0)
                    {
                        pageData.add("PowerUser", iRoleID.Value);
                        pageData.add("PowerType", Request.Form["PowerType"].ToString());
                    }
                    else
                    {
                        pageData.add("PowerUser", "0");
                        pageData.add("PowerType", Request.Form["PowerType"].ToString());
                    }
                    break;
                case "51":
                    if (iTrainClassID.Value.Length > 0)
                    {
                        pageData.add("PowerUser", iTrainClassID.Value);
                        pageData.add("PowerType", Request.Form["PowerType"].ToString());
                    }
                    else
                    {
                        pageData.add("PowerUser", "0");
                        pageData.add("PowerType", Request.Form["PowerType"].ToString());
                    }
                    break;
                default:
                    pageData.add("PowerUser", "0");
                    pageData.add("PowerType", Request.Form["PowerType"].ToString());
                    break;
            }
            ViewState["Content"] = FCKeditor1.Value;
            pageData.add("PublicDate", txtPublicDate.Text);
            pageData.add("StartDate", txtStartDate.Text);
            pageData.add("ValidDays", txtValidDays.Text);
            pageData.add("pRange",pRange.SelectedItem.Value);
            pageData.add("shedule", shedule.Text);
        }
        #region 编辑信息
        /// <summary>
        /// Loads the record by RID (a ResourceID) when that query value is present, else by the Id
        /// in ViewState, and fills every field. It then reads the record's WEB_Resource relations
        /// to restore the permission type, the comma-joined ID list and the matching names. When no
        /// row is found, no control is filled and Id keeps the value Page_Load stored.
        /// </summary>
        protected override void setData()
        {
            if (Request.QueryString["RID"] != null)
            {
                rs.findByfldName("ResourceID", Request.QueryString["RID"]);
            }
            else
            {
                rs.findById(ViewState["Id"].ToString());
            }
            if (rs.Datatable != null && rs.Datatable.Rows.Count > 0)
            {
                // Id is replaced with the row's own ID, so a record opened by RID is still saved
                // against its ID column.
                ViewState["Id"] = rs.fieldByName("ID").ToString();
                FCKeditor1.Value = PublicFuction.CNullToStr(rs.fieldByName("content"));
                title.Text = PublicFuction.CNullToStr(rs.fieldByName("title"));
                keyWords.Text = PublicFuction.CNullToStr(rs.fieldByName("keyWords"));
                txtStartDate.Text = PublicFuction.CNullToDate(rs.fieldByName("StartDate")).ToString("yyyy-MM-dd");
                txtPublicDate.Text = PublicFuction.CNullToDate(rs.fieldByName("PublicDate")).ToString("yyyy-MM-dd");
                txtValidDays.Text = rs.fieldByName("LimitDay").ToString();
                pRange.ClearSelection();
                // State must match an item value in pRange. It is selected before clearKind
                // because clearKind builds the kind list from pRange.SelectedValue.
                pRange.Items.FindByValue(rs.fieldByName("State").ToString()).Selected = true;
                clearKind(rs.fieldByName("KindId").ToString());
                fromBy.Text = rs.fieldByName("fromBy").ToString();
                ViewState["fileID"] = rs.fieldByName("fileID").ToString();
                shedule.Text = rs.fieldByName("linkURL").ToString();
                // SID keeps the ResourceID; it is the key for the relation lookup just below and
                // for the mobile lookup in save_ServerClick.
                ViewState["SID"] = rs.fieldByName("ResourceID").ToString();
                rblIsNew.SelectedValue = PublicFuction.CNullToStr(rs.fieldByName("IsNew"));
                rblIsScroll.SelectedValue = PublicFuction.CNullToStr(rs.fieldByName("IsScroll"));
                txtNewLastDays.Text = PublicFuction.CNullToStr(rs.fieldByName("NewLastDays"));
                rblTopPoint.SelectedValue = PublicFuction.CNullToStr(rs.fieldByName("TopPoint"));
                RelateUser user = new RelateUser();
                DataTable dt = user.getRelateName(null, null, ViewState["SID"].ToString(), "WEB_Resource");
                System.Text.StringBuilder strCID = new System.Text.StringBuilder();
                System.Text.StringBuilder strCName = new System.Text.StringBuilder();
                // Joins the rows with commas and no trailing comma: rows with CID 5 and 9 give
                // "5,9", and their RelateName values are joined the same way in the same order.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if (i == dt.Rows.Count - 1)
                    {
                        strCID.Append(dt.Rows[i]["CID"].ToString());
                        strCName.Append(dt.Rows[i]["RelateName"].ToString());
                    }
                    else
                    {
                        strCID.Append(dt.Rows[i]["CID"].ToString() + ",");
                        strCName.Append(dt.Rows[i]["RelateName"].ToString() + ",");
                    }
                    
                }
                // The permission type comes from the first relation row only, and no rows means
                // type "0". The CID list goes into the hidden field for that type, the same field
                // getData reads it back from.
                string TypeID = dt.Rows.Count > 0 ? dt.Rows[0]["TypeID"].ToString().Trim() : "0";
                switch (TypeID)
                {
                    case "0":
                        Type_0.Checked = true;
                        break;
                    case "1":
                        Type_1.Checked = true;
                        iUserID.Value = strCID.ToString();
                        break;
                    case "2":
                        Type_2.Checked = true;
                        iDepartmentID.Value = strCID.ToString();
                        break;
                    case "3":
                        Type_3.Checked = true;
                        iRoleID.Value = strCID.ToString();
                        break;
                    case "51":
                        Type_51.Checked = true;
                        iTrainClassID.Value = strCID.ToString();
                        break;
                    default:
                        Type_0.Checked = true;
                        break;
                }
                PowerUser.Value = strCName.ToString();
                DataTable dtValue = new SystemParamValue().queryParam(70208005);
                // The send option is shown only when the first row of system parameter 70208005
                // has ParamValue "1". An empty result or any other value hides it.
                IsMessageStyle = dtValue.Rows.Count>0 && dtValue.Rows[0]["ParamValue"].ToString().Equals("1") ? "" : " style=\"display:none;\"";

                // Besides hiding the surrounding markup through IsMessageStyle, the checkbox
                // itself is not rendered when the option is off, so it cannot post as checked.
                IsMessageSend.Visible = IsMessageStyle.Equals("") ? true : false;
            }
        }
        #endregion
        /// <summary>
        /// 根据类型选择类别
        /// </summary>
        /// <param name="KindID"></param>
        private void clearKind(string KindID)
        {
            resourceKind.Items.Clear();
            Kind kind = new Kind();
            kind.KdSelect(resourceKind, KindID, pRange.SelectedValue);
        }
        /// <summary>
        /// 上传附件
        /// </summary>
        /// <returns></returns>
        private bool uploadFile()
        {
            long lngFileID = PublicFuction.CNullToInt64(ViewState["fileID"]) > 0 ? PublicFuction.CNullToInt64(ViewState["fileID"]) : new SystemFile().getFileId();
            return true;
        }
        /// <summary>
        /// Read from the markup; returns the attachment edit list SystemFile builds for the fileID
        /// kept in ViewState.
        /// </summary>
        public string GetEditFileList
        {
            get
            {
                return new SystemFile().GetEditList(PublicFuction.CNullToInt64(ViewState["fileID"]));
            }
        }
        #region Web 窗体设计器生成的代码
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: 该调用是 ASP.NET Web 窗体设计器所必需的。
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit so any wiring it adds is in place before
            // the page's own init handling.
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

        /// <summary>
        /// 保存
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void save_ServerClick(object sender, System.EventArgs e)
        {
            getData();
            try
            {
                //如果之前没有附件，则重新生成一个附件ID,如果存在则沿用原有的附件ID
                long lngFileID = PublicFuction.CNullToInt64(ViewState["fileID"]);
                    
                    lngFileID = lngFileID <= 0 ? new SystemFile().getFileId() : lngFileID;

                    //参数写入
                System.Collections.Hashtable has = new System.Collections.Hashtable();
                has.Add("KindId", pageData.getValue("resourceKind"));
                has.Add("Keywords", pageData.getValue("keyWords"));
                has.Add("Title", pageData.getValue("title"));
                // A blank link field is filled with rs.getMaxShedule() on the page-level instance;
                // any other text is saved as typed.
                has.Add("LinkURL",pageData.getValue("shedule").Equals("")?rs.getMaxShedule():pageData.getValue("shedule"));
                has.Add("Summary", pageData.getValue("summary"));
                // Summary and Content both end up holding the editor HTML, since getData stores
                // FCKeditor1.Value under "summary".
                has.Add("Content", FCKeditor1.Value);
                has.Add("StartDate",PublicFuction.CStrToDate(pageData.getValue("StartDate")));
                has.Add("PublicDate",PublicFuction.CStrToDate(pageData.getValue("PublicDate")));
                // Dates, days and state are converted from the raw text gathered by getData before
                // they go into the table.
                has.Add("LimitDay",PublicFuction.CStrToInt(pageData.getValue("ValidDays")));
                has.Add("State",PublicFuction.CStrToSnt(pageData.getValue("pRange")));
                has.Add("FileID",lngFileID);
                has.Add("FromBy", pageData.getValue("fromBy"));
                has.Add("IsScroll", rblIsScroll.SelectedValue);
                has.Add("IsNew", rblIsNew.SelectedValue);
                has.Add("NewLastDays", txtNewLastDays.Text);
                has.Add("TopPoint", rblTopPoint.SelectedValue);
                System.Collections.Hashtable ht = new System.Collections.Hashtable();
                ht.Add("PowerType", pageData.getValue("PowerType"));
                ht.Add("PowerUser", pageData.getValue("PowerUser"));

                //保存至数据库
                new HumanResourceLib.Recruitting.Resource().Edit(has, ht, PublicFuction.CNullToInt64(ViewState["Id"]));
                // When sending is requested, the mobile numbers related to the saved ResourceID
                // are put in Session under Document_SendMobile_Table. The written script then
                // calls Message.Send with their row count once the page has loaded. SID must have
                // been set by setData on the first request.
                if (IsMessageSend != null && IsMessageSend.Checked)
                {
                    DataTable dt = new RelateUser().getRelateUserMobile(ViewState["SID"].ToString(), "WEB_Resource");
                    Session["Document_SendMobile_Table"] = dt;
                    Response.Write("<script>window.addEventListener(\"load\",function(){setTimeout(Message.Send(" + dt.Rows.Count + "),100);});</script>");
                }
                else
                {
                    // Without sending, the user gets an alert and windowGo moves to
                    // PublishQueryList.aspx when the page loads.
                    Response.Write("<script>alert(\"保存成功！\");window.onload=function(){window.location=window.location;windowGo('PublishQueryList.aspx');};</script>");
                }
            }
            catch(Exception ee)
            {
                PublicFuction.PopMsg(ee.Message);
            }
        }

        /// <summary>
        /// Changing the range rebuilds the kind list with no kind preselected.
        /// </summary>
        protected void pRange_SelectedIndexChanged(object sender, EventArgs e)
        {
            clearKind(null);
        }
    }
}
