/*
 * Backs the published-resource list page, whose rows are fetched by client script through the
 * AjaxPro methods. Page_Load hides buttons and saves the Add, Delete and Modify rights in
 * ViewState on every request. Grid filters, slices one page and returns an escaped XML-like string
 * whose cells carry HTML in CDATA blocks. A row is selectable and editable only by its creator or
 * the admin user, and only with Modify right. Delete rechecks the Delete right and, for non-admin
 * users, ownership of every ID before deleting. GetKindName returns a kind's name for a KindID and
 * Flag.
 */
using System;
using System.Data;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using COSystemLib.Base;
using COSystemLib.Ado;
using HumanResourceLib.Recruitting;
using System.Text;

namespace WebRoot.OfficeManagement.SystemManager.system
{
    public class PublishQueryList : BasePage
    {
        protected System.Web.UI.WebControls.Label Label1;
        protected System.Web.UI.WebControls.TextBox publishTitle;
        protected System.Web.UI.WebControls.DataGrid MyDataGrid;
        protected System.Web.UI.WebControls.Label lblRecNum;
        protected System.Web.UI.WebControls.Label lblCurrentPage;
        protected System.Web.UI.WebControls.Label lblTotalPage;
        protected System.Web.UI.WebControls.DropDownList ddlCurrentPage;
        protected System.Web.UI.WebControls.LinkButton lnkFirst;
        protected System.Web.UI.WebControls.LinkButton lnkPrevious;
        protected System.Web.UI.WebControls.LinkButton lnkNext;
        protected System.Web.UI.WebControls.LinkButton lnkLast;
        protected System.Web.UI.WebControls.Button btnSave;
        protected System.Web.UI.WebControls.Button btnBack;
        protected System.Web.UI.WebControls.TextBox txt_stepID;
        protected System.Web.UI.WebControls.DropDownList txt_toStepID;
        protected System.Web.UI.WebControls.CompareValidator Comparevalidator1;
        protected System.Web.UI.WebControls.Label Label2;
        protected System.Web.UI.WebControls.TextBox txtStartDate;
        protected System.Web.UI.WebControls.Label Label4;
        protected System.Web.UI.WebControls.TextBox txtEndDate;
        protected System.Web.UI.WebControls.TextBox FormBy;
        protected System.Web.UI.WebControls.Label Label6;
        protected System.Web.UI.WebControls.DropDownList pRange;
        protected System.Web.UI.WebControls.Label Label8;
        protected System.Web.UI.WebControls.DropDownList resourceKind;
        protected System.Web.UI.WebControls.PlaceHolder jsPc;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnAdd;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnQuery;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnDel;

        /// <summary>
        /// Page-level Resource instance that Grid fills with find and reads back through Datatable.
        /// </summary>
        HumanResourceLib.Recruitting.Resource rs = new HumanResourceLib.Recruitting.Resource();
        Kind kind = new Kind();
        protected int intCurrentPage = 0;
        /// <summary>
        /// Menu codes passed to every Authorization check on this page, including the checks inside
        /// the Ajax methods.
        /// </summary>
        public string MenuID = "'101000','106000','1040300510'";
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
        /// Wired through InitializeComponent and run on every request, so the rights stored in
        /// ViewState as "1"/"0" are refreshed each time. MyDataGrid_ItemCreated reads the Delete
        /// flag from there.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            AjaxPro.Utility.RegisterTypeForAjax(typeof(PublishQueryList));  //用于Ajax访问的页面、或后台类
            AjaxPro.Utility.RegisterTypeForAjax(typeof(WebRoot.SystemManager.system.DepartmentTree)); //register your class or a page on a page which will be use ajax
            Authorization ath = new Authorization(MenuID);
            if (!ath.Add)   //增加
            {
                btnAdd.Visible = false;
            }
            if (!ath.Delete)   //删除
            {
                btnDel.Visible = false;
            } 
            ViewState["Authorization_Add"] = ath.Add ? "1" : "0";
            ViewState["Authorization_Delete"] = ath.Delete ? "1" : "0";
            ViewState["Authorization_Modify"] = ath.Modify ? "1" : "0";         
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

         private void Button2_Click(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// For item, alternating and edit rows only, the btnDelete link gets a confirm prompt when
        /// the stored Delete right is "1" and is hidden otherwise. Other item types are left
        /// untouched.
        /// </summary>
        private void MyDataGrid_ItemCreated(object sender, DataGridItemEventArgs e)
        {
            switch (e.Item.ItemType)
            {
                case ListItemType.Item:
                case ListItemType.AlternatingItem:
                case ListItemType.EditItem:
                    LinkButton linkDelete = ((LinkButton)e.Item.FindControl("btnDelete"));
                    if (ViewState["Authorization_Delete"].ToString().Equals("1"))
                    {
                        linkDelete.Attributes.Add("onclick", "return confirm('你是否确定删除？')");
                    }
                    else
                    {
                        linkDelete.Visible = false;
                    }
                    break;
            }
        }
        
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
        private void pRange_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Grid(int PageSize,int CurrentPage,string Condition)
        {
            string[] cd = Condition.Split('ζ');
            Condition = COSystemLib.PublicFrame.FormatCondition(cd[0].ToString());
            if (cd.Length > 1)
            {
                // The Flag part is parsed to an integer and written back as digits.
                Condition = Condition + " And  B.Flag=" + PublicFuction.CStrToInt(cd[1].ToString()).ToString() + " ";     
            }
            if (cd.Length > 2)
            {
                // Wrapping the value in bars matches it only as a whole |-delimited segment:
                // against a path text of '|1|14|', a value of 14 matches '%|14|%', while 4 does
                // not. Quotes are doubled before the value is placed in the pattern.
                Condition = Condition + " And  B.AncestorID+B.kindID+'|' like '%|" + cd[2].ToString().Replace("'", "''") + "|%'" ;     
            }
            System.Text.StringBuilder sb = new StringBuilder();
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage = CurrentPage - 1;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            rs.find(Condition);
            DataTable data = new DataTable();
            data = rs.Datatable;
            if (data == null)
            {
                sb.Append("<TABLE>");
                sb.Append("<Count>0</Count>");
                sb.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
                sb.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
                sb.Append("</TABLE>");
                return Microsoft.JScript.GlobalObject.escape(sb.ToString());
            }
            else
            {
                // A page past the end is pulled back to the last full-page boundary. With 45 rows,
                // PageSize 20 and CurrentPage 5, 100 > 45, so Cstart = 45 - 45 % 20 = 40 and Cend
                // = 45, which gives rows 41 to 45.
                int Cstart = (CurrentPage * PageSize) > data.Rows.Count ? (data.Rows.Count - (data.Rows.Count % PageSize)) : (CurrentPage * PageSize);
                int Cend = (Cstart + PageSize > data.Rows.Count) ? data.Rows.Count : (Cstart + PageSize);
                sb.Append("<TABLE>");
                sb.Append("<Count>" + data.Rows.Count.ToString() + "</Count>");
                sb.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
                sb.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");
                COSystemLib.Base.Authorization auth = new Authorization(MenuID);
                for (int i = Cstart; i < Cend; i++)
                {
                    sb.Append("<Item>");
                    sb.Append("<ID CLASS=\"Col0\" CID=\"" + data.Rows[i]["ID"].ToString() + "\">");
                    // A row is editable only with Modify right and when its CreateBy equals the
                    // session UserID or the session user name is admin in any letter case. This
                    // one flag controls the checkbox, the title link and the edit action.
                    bool Modify = auth.Modify && (data.Rows[i]["CreateBy"].ToString().Equals(getSession("UserID").ToString()) || Session["UserName"].ToString().ToLower().Equals("admin"));
                    if (Modify)
                    {
                        // Only editable rows carry their ResourceID as the checkbox value, which
                        // is what the client sends to Delete. Other rows get a disabled box with
                        // no value.
                        sb.Append("<![CDATA[\n<input type=checkbox value='" + data.Rows[i]["ResourceID"].ToString() + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">");
                    }
                    else
                    {
                        sb.Append("<![CDATA[\n<input type=checkbox disabled  ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">");
                    }
                    sb.Append("\n]]></ID>");

                    #region 显示列
                    sb.Append("<ID CLASS=\"Col0\" >");
                    // Numbering continues across pages because i is the absolute row index.
                    sb.Append("<![CDATA[\n" + (i + 1).ToString());
                    sb.Append("\n]]></ID>");
                    sb.Append("<Top WIDTH=\"10px\" ><![CDATA[\n");
                    // A positive TopPoint adds the pinned icon.
                    if (PublicFuction.CNullToInt(data.Rows[i]["TopPoint"]) > 0)
                    {
                        sb.Append("<img alt=\"置顶\" src=\"" + IPATH + "/images/icon/top.gif\" />");
                    }
                    sb.Append("\n]]></Top>");
                    sb.Append("<Title><![CDATA[\n");
                    if (Modify)
                    {
                        sb.Append("<a href=\"javascript:doEdit(" + data.Rows[i]["ID"].ToString() + ");\" >");
                        // Titles are HTML-encoded before they go into the CDATA block; TypeName,
                        // Fromby and Status are written as stored.
                        sb.Append(HttpUtility.HtmlEncode(data.Rows[i]["Title"].ToString()));
                        sb.Append("</a>");
                    }
                    else
                    {
                        sb.Append(HttpUtility.HtmlEncode(data.Rows[i]["Title"].ToString()));
                    }
                    sb.Append("\n]]></Title>");
                    sb.Append("<TypeName><![CDATA[\n");
                    sb.Append(data.Rows[i]["TypeName"].ToString());
                    sb.Append("\n]]></TypeName>");
                    sb.Append("<Fromby><![CDATA[\n");
                    sb.Append(data.Rows[i]["Fromby"].ToString());
                    sb.Append("\n]]></Fromby>");
                    sb.Append("<fStartData><![CDATA[\n");
                    sb.Append(PublicFuction.CNullToDate(data.Rows[i]["fStartData"]).ToString("yyyy-MM-dd"));
                    sb.Append("\n]]></fStartData>");
                    sb.Append("<Status><![CDATA[\n");
                    sb.Append(data.Rows[i]["Status"].ToString());
                    sb.Append("\n]]></Status>");

                    #endregion
                    #region 操作列
                    sb.Append("<Action CLASS=\"ColC\"><![CDATA[\n");
                    if (Modify)
                    {
                        sb.Append("<a href=\"javascript:doEdit(" + data.Rows[i]["ID"].ToString() + ");\" >修改</a>");
                    }
                    // The read-record link is added for every row, whatever the rights.
                    sb.Append("<a href=\"javascript:doLog(" + data.Rows[i]["ResourceID"].ToString() + ");\" >阅读记录</a>");
                    sb.Append("\n]]></Action>");
                    sb.Append("</Item>");
                    #endregion
                }
                sb.Append("</TABLE>");
                return Microsoft.JScript.GlobalObject.escape(sb.ToString());
            }
        }
        /// <summary>
        /// 删除信息
        /// </summary>
        /// <param name="CID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string Delete(string CID)
        {
            Authorization auth = new Authorization(MenuID);
            if (!auth.Delete)
            {
                return "-1";
            }
            string[] str = CID.Split(',');
            
            string IDs = string.Empty;
            for (int i = 0; i < str.Length; i++)
            {
                try
                {
                    if (i == str.Length - 1)
                    {
                        IDs = IDs + PublicFuction.CStrToInt(str[i]).ToString();
                    }
                    else
                    {
                        IDs = IDs + PublicFuction.CStrToInt(str[i]).ToString() + ",";
                    }
                }
                catch
                {
                }
            }
            if (IDs.Length < 1)
            {
                return "-1";
            }
            else
            {
                //只能删除自己发布的信息(与列表中可勾选的一致)，admin 不限
                if (!PublicFuction.CNullToStr(Session["UserName"]).ToLower().Equals("admin"))
                {
                    HumanResourceLib.Recruitting.Resource rsOwn = new HumanResourceLib.Recruitting.Resource();
                    // Re-queries only the listed IDs that were created by the caller, using the
                    // session UserID as CreateBy.
                    rsOwn.find(" And A.ResourceID In (" + IDs + ") And A.CreateBy=" + PublicFuction.CNullToInt64(getSession("UserID")).ToString() + " ");
                    System.Collections.Generic.HashSet<string> own = new System.Collections.Generic.HashSet<string>();
                    if (rsOwn.Datatable != null)
                        foreach (DataRow dr in rsOwn.Datatable.Rows)
                            own.Add(dr["ResourceID"].ToString());
                    // Compared as text, so each ID built above must equal the ResourceID string
                    // returned by the ownership query.
                    foreach (string id in IDs.Split(','))
                    {
                        if (!own.Contains(id))
                            return "-1";
                    }
                }
                HumanResourceLib.Recruitting.Resource rsDel = new HumanResourceLib.Recruitting.Resource();
                int res = rsDel.del(IDs);
                return Microsoft.JScript.GlobalObject.escape(res.ToString());
            }
        }

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.Read)]
        public string GetKindName(string KindID, string Flag)
        {
            Kind kind = new Kind();
            DataTable dt = kind.Query(" And A.KindID='" + (KindID ?? "").Replace("'", "''") + "' And A.Flag='" + (Flag ?? "").Replace("'", "''") + "' ");
            string Name = "";
            if (dt.Rows.Count > 0) Name = dt.Rows[0]["KindName"].ToString();
            return Microsoft.JScript.GlobalObject.escape(Name);
        }

    }
}
