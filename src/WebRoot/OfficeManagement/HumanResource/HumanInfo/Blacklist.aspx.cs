/*
 * Drives the blacklist list page, whose browser script calls the AjaxPro methods on this class.
 * Grid returns one page of matching people as an escaped XML-like table. Add and Del mark or
 * unmark comma-separated employee IDs, and DelNew removes one standalone entry by its ID. Rows
 * come in two kinds, told apart by isInnerUser: "0" rows are employee records keyed by UserID, and
 * "1" rows are blacklist entries keyed by ID, which the edit page opens. Each AJAX method builds
 * its own Authorization from MenuID and checks rights again, because hiding buttons in Page_Load
 * does not stop script from calling the methods.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using HumanResourceLib.HumanInfo;
using COSystemLib;
using COSystemLib.Base;

using AjaxPro;
using WebRoot.SystemManager.system;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    /// <summary>
    /// Blacklist 的摘要说明。
    /// </summary>
    public class Blacklist : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm myForm;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnQuery;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnAddNew,btnReset;
        protected System.Web.UI.HtmlControls.HtmlInputButton btnAdd,btnGroupDel;
        protected System.Web.UI.HtmlControls.HtmlInputText txtDepartmentName;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hidDepartmentID;
        protected System.Web.UI.HtmlControls.HtmlInputText  BusinessName;
        protected System.Web.UI.HtmlControls.HtmlInputHidden BusinessID;
        protected System.Web.UI.WebControls.TextBox userName;
        protected System.Web.UI.WebControls.TextBox postTitle;
        protected System.Web.UI.WebControls.DropDownList userType;
        //权限判断
        public string MenuID = "10400550";

        protected System.Web.UI.WebControls.DropDownList FireType;
        public string PageID = "10400510_01"; //员工基本信息
        
        protected void Page_Load(object sender, System.EventArgs e)
        {
            //在此处放置用户代码以初始化页面
            AjaxPro.Utility.RegisterTypeForAjax(typeof(Blacklist));
            // DepartmentTree is registered as well, so script on this page can also call
            // DepartmentTree's AJAX methods.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(DepartmentTree));

            // Button visibility and dropdown binding happen only on the first request, and
            // postbacks do not redo them.
            if (!Page.IsPostBack)
            {
                Authorization auth = new Authorization(MenuID);
                // Hiding the add buttons is cosmetic only; Add checks the same right again on the
                // server.
                if (!auth.Add)
                {
                    btnAddNew.Visible = false;
                    btnAdd.Visible = false;
                }
                if (!auth.Delete)
                    btnGroupDel.Visible = false;             
                // clearData overrides the BasePage hook and binds the employee-type and
                // dismissal-type dropdowns.
                clearData();
            }

        }

        /// <summary>
        /// 初始化清空
        /// </summary>
        protected override void clearData()
        {
            //员工类型
            new BindData("10405009", userType ,1 ,"");  //绑定员工类型            
            //离职类型
            new BindData("22", FireType, 1, "");
        }

        #region "列进入黑名单"
        /// <summary>
        /// Marks the listed employees as blacklisted. Each comma-separated part of CID goes through
        /// CStrToInt and is rejoined, so BlackList receives only converted integer text, and a part
        /// whose conversion throws is skipped without notice. A missing right returns plain,
        /// unescaped text instead of escaped JSON, so the calling script must handle both forms.
        /// </summary>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string Add(string CID)
        {
            Authorization auth = new Authorization(MenuID);
            if (!auth.Add)
                return "您没有添加黑名单权限。";
            string eString = CID;

            // Split always yields at least one element, so an empty CID gives a single empty part.
            string[] tmpArr = eString.Split(',');
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < tmpArr.Length; i++)
            {
                try
                {
                    // The last part is written without a separator and every earlier part is
                    // followed by a comma, which keeps the list comma-separated when every part
                    // converts.
                    if (i == tmpArr.Length - 1)
                    {
                        sb.Append(PublicFuction.CStrToInt(tmpArr[i]).ToString());
                    }
                    else
                    {
                        sb.Append(PublicFuction.CStrToInt(tmpArr[i]).ToString() + ",");
                    }
                }
                catch { }
            }

            ReturnCode rc = new ReturnCode();
            // sb is empty only when no part produced any text; in that case the Code is -1 and
            // BlackList is never called.
            if (sb.ToString().Length < 1)
            {
                rc.Code = -1;
                rc.Summary = "未知的员工编号！";
            }
            else
            {
                rc = new BlackList().AddBlackList(sb.ToString());
            }
            // Code2Json serialises the ReturnCode, and escape percent-encodes it for the AJAX
            // reply, so the client has to unescape it before parsing.
            return Microsoft.JScript.GlobalObject.escape(PublicFunction.Code2Json(rc));
        }
        #endregion

        #region "将列入黑名单的客户移除黑名单"
        /// <summary>
        /// Does the reverse of Add: it requires the Delete right, normalises CID in the same way
        /// and passes the joined list to DelBlackList.
        /// </summary>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string Del(string CID)
        {
            Authorization auth = new Authorization(MenuID);
            if (!auth.Delete)
                return "您没有移除权限。";
            string eString = CID;

            string[] tmpArr = eString.Split(',');
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < tmpArr.Length; i++)
            {
                try
                {
                    if (i == tmpArr.Length - 1)
                    {
                        sb.Append(PublicFuction.CStrToInt(tmpArr[i]).ToString());
                    }
                    else
                    {
                        sb.Append(PublicFuction.CStrToInt(tmpArr[i]).ToString() + ",");
                    }
                }
                catch { }
            }
            ReturnCode rc = new ReturnCode();
            if (sb.ToString().Length < 1)
            {
                rc.Code = -1;
                rc.Summary = "未知的员工编号！";
            }
            else
            {
                rc = new BlackList().DelBlackList(sb.ToString());
            }
            return Microsoft.JScript.GlobalObject.escape(PublicFunction.Code2Json(rc));
        }
        #endregion

        #region 删除新的黑名单人员信息
        /// <summary>
        /// 删除新的黑名单人员信息
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string DelNew(long ID)
        {
            // Deletes a single standalone entry, an isInnerUser "1" row, whose ID Grid puts into
            // that row's delete link. It is guarded by the same Delete right as Del.
            Authorization auth = new Authorization(MenuID);
            if (!auth.Delete)
                return "您没有移除权限。";

            ReturnCode rc = new ReturnCode();
            if (ID.ToString().Length < 1)
            {
                rc.Code = -1;
                rc.Summary = "未知的员工编号！";
            }
            else
            {
                rc = new BlackList().DelNew(ID);
            }
            return Microsoft.JScript.GlobalObject.escape(PublicFunction.Code2Json(rc));

        }
        #endregion

        #region "载入数据列表"
        /// <summary>
        /// Returns one page of blacklist rows as an escaped XML-like table for the client grid.
        /// Condition holds '§'-separated filter clauses, which are sorted into three clause sets
        /// for QueryForBlack: general filters, isInnerUser filters, and filters that also apply to
        /// standalone entries.
        /// </summary>
        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.Read)]
        public string Grid(int PageSize, int CurrentPage, string Condition)
        {
            string Section = "", SectionNew = "", SectionIsInner = "", SectionIsBlack = "",
                strCondition = Condition; //搜索条件

            // An empty Condition still yields one empty segment, and the loop below handles it
            // like any other segment.
            string[] arrConditions = strCondition.Split('§');

            for (int nIndex = 0; nIndex < arrConditions.Length; nIndex++)
            {
                // IndexOf > 0 requires the field name to appear after the first character, so a
                // clause that begins exactly with the name does not match.
                if (arrConditions[nIndex].ToString().IndexOf("isInnerUser") > 0)//员工状态
                {
                    SectionIsInner += arrConditions[nIndex] + "§";
                }
                else
                {
                    // Every clause that does not name isInnerUser goes into Section, including
                    // name and ID-number clauses.
                    Section += arrConditions[nIndex] + "§";
                }
                //新版本的黑名单，搜索时候不显示原来老的黑名单，故在SectionNew中将员工离职状态在修改为黑名单中。
                if (arrConditions[nIndex].ToString().IndexOf("userName") > 0)//查询姓名等于不空的时候
                {
                    // Name and postTitle clauses are copied into SectionNew as well, so a search
                    // by name or ID number also reaches standalone entries.
                    SectionNew += arrConditions[nIndex] + "§";
                }

                if (arrConditions[nIndex].ToString().IndexOf("postTitle") > 0)//查询姓名身份证号等于不空的时候
                {
                    SectionNew += arrConditions[nIndex] + "§";
                }
                //姓名， 身份证号都不空的时候, 或者员工身份不是 离职以外状态的时候，新增的黑名单人员不需要查询，设置 SectionNew条件为1 = 2
                if (arrConditions[nIndex].ToString().IndexOf("userName") < 0
                    && arrConditions[nIndex].ToString().IndexOf("postTitle") < 0
                    && arrConditions[nIndex].ToString().IndexOf("isInnerUser") < 0
                    && ((arrConditions[nIndex].ToString().IndexOf("isBlackList") > 0 && arrConditions[nIndex].ToString().IndexOf("1") < 0)
                    || arrConditions[nIndex].ToString().IndexOf("isBlackList") < 0)
                    && arrConditions[nIndex].ToString().IndexOf("ζ") < 0)
                {
                    // Any other clause turns standalone entries off by adding an always-false "
                    // and 1=2 ". The test passes for a clause without userName, postTitle,
                    // isInnerUser or 'ζ' that either lacks isBlackList or names it with no '1' in
                    // the clause. An empty segment also passes, including the single one from an
                    // empty Condition, so an unfiltered query lists no standalone entries.
                    SectionIsBlack = " and 1=2 ";
                }
            }
            Section = PublicFrame.FormatCondition(Section);
            SectionNew = PublicFrame.FormatCondition(SectionNew + SectionIsBlack);
            SectionNew = SectionNew + SectionIsBlack;
            SectionIsInner = PublicFrame.FormatCondition(SectionIsInner);

            //定义单元格操作权限等
            Authorization auth = new Authorization(MenuID);
            SystemPageControlRoleRights pageRights = new SystemPageControlRoleRights(PageID, "薪资等级");

            StringBuilder results = new StringBuilder();
            // A PageSize of zero or less falls back to 20.
            PageSize = (PageSize > 0) ? PageSize : 20;
            //third -1 和JsSet.js信息传递一致
            CurrentPage--;
            // CurrentPage arrives 1-based and is made 0-based, with anything below 0 clamped to 0.
            CurrentPage = (CurrentPage < 0) ? 0 : CurrentPage;

            //写入数据
            DataTable dt = new BlackList().QueryForBlack(Section, SectionNew, SectionIsInner);
            // A page past the end is clamped to the start of the last partial page. For example,
            // with 45 rows, PageSize 20 and requested page 5: CurrentPage is 4, 80 > 45, so first
            // = 45 - 5 = 40 and last = min(60, 45) = 45.
            int first = (CurrentPage * PageSize > dt.Rows.Count) ? dt.Rows.Count - (dt.Rows.Count % PageSize) : CurrentPage * PageSize;
            int last = (first + PageSize > dt.Rows.Count) ? dt.Rows.Count : first + PageSize;
            results.Append("<TABLE>");
            // These header elements let the client work out the page count. The CurrentPage echoed
            // here is the requested 0-based index, not the clamped one.
            results.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            results.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            results.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            for (int i = first; i < last; i++)
            {
                DataRow myRow = dt.Rows[i];
                int IsDifficulty = PublicFuction.CNullToInt(myRow["IsDifficulty"]);
                results.Append("<Item>");
                results.Append("<UserID CLASS=\"Col0\" ><![CDATA[\n");
                // For "0" rows the first cell is a checkbox named UserID whose value is the row's
                // UserID; "1" rows get an empty cell.
                if (myRow["isInnerUser"].ToString() == "0")
                {
                    results.Append("<input type=\"checkbox\" value='" + myRow["UserID"] + "' id=\"UserID\" name=\"UserID\" >");
                }
                else if (myRow["isInnerUser"].ToString() == "1")
                {
                    results.Append("");
                }
                results.Append("\n]]></UserID>");
                results.Append("<ID CLASS=\"ColC\" >");
                // The number shown is the row's 1-based position in the whole result, so page 3 of
                // 20 starts at 41.
                results.Append("<![CDATA[\n<span style=\"width:22px;text-align:center;\">" + (i + 1).ToString() + "</span>");
                results.Append("\n]]></ID>");
                results.Append("<DepartmentName><![CDATA[\n");
                // The department cell shows the name with AncestorName as its hover title, and
                // both are HTML-encoded.
                results.Append("<span title=\""+ Server.HtmlEncode(myRow["AncestorName"].ToString())+"\">"+Server.HtmlEncode(myRow["DepartmentName"].ToString())+"</span>");
                results.Append("\n]]></DepartmentName>");
                results.Append("<UserName><![CDATA[\n");
                if (myRow["isInnerUser"].ToString() == "0")
                {
                    // Only employee rows link to OpenUser with their UserID; standalone entries
                    // show the name as plain text.
                    results.Append("<a href=\"javascript:OpenUser(" + myRow["UserID"] + ");\">" + Server.HtmlEncode(myRow["UserName"].ToString()) + "</a>");
                }
                else if (myRow["isInnerUser"].ToString() == "1")
                    results.Append(Server.HtmlEncode(myRow["UserName"].ToString()));
                results.Append("\n]]></UserName>");
                results.Append("<PostTitle><![CDATA[\n");
                results.Append(Server.HtmlEncode(myRow["PostTitle"].ToString()));
                
                results.Append("\n]]></PostTitle>");
                results.Append("<WorkDate><![CDATA[\n");
                // An empty WorkDate stays empty; any other value is formatted as yyyy-MM-dd.
                results.Append(myRow["WorkDate"].ToString()=="" ? "" : PublicFuction.CNullToDate(myRow["WorkDate"], "yyyy-MM-dd"));
                results.Append("\n]]></WorkDate>");
                results.Append("<BusinessName><![CDATA[\n");
                results.Append(Server.HtmlEncode(myRow["BusinessName"].ToString()));
                results.Append("\n]]></BusinessName>");
                results.Append("<Children><![CDATA[\n");
                results.Append(myRow["Children"].ToString()==""?"":PublicFuction.CNullToDateString(myRow["Children"].ToString()));
                results.Append("\n]]></Children>");
                results.Append("<fireTypeName><![CDATA[\n");
                results.Append(myRow["fireTypeName"].ToString());
                results.Append("\n]]></fireTypeName>");
                results.Append("<DimissionReason><![CDATA[\n");
                // Long text is shortened by byte count under Encoding.Default rather than by
                // characters, so wide characters count for more. A reason over 30 bytes shows the
                // first 27 bytes of its encoded text followed by "...", with the full text in the
                // title.
                if (Encoding.Default.GetByteCount(dt.Rows[i]["DimissionReason"].ToString().Trim()) > 30)
                {
                    results.Append("<span title=\"" + Server.HtmlEncode(dt.Rows[i]["DimissionReason"].ToString()) + "\">" + SubstringB(Server.HtmlEncode(dt.Rows[i]["DimissionReason"].ToString()), 27) + "...</span>");
                }
                else
                {
                    results.Append(Server.HtmlEncode(dt.Rows[i]["DimissionReason"].ToString()));
                }
                results.Append("\n]]></DimissionReason>");
                results.Append("<remark><![CDATA[\n");
                // Remarks follow the same scheme with a 25-byte threshold and a 22-byte cut.
                if (Encoding.Default.GetByteCount(dt.Rows[i]["remark"].ToString().Trim()) > 25)
                {
                    results.Append("<span title=\"" + Server.HtmlEncode(dt.Rows[i]["remark"].ToString()) + "\">" + SubstringB(Server.HtmlEncode(dt.Rows[i]["remark"].ToString()), 22) + "...</span>");
                }
                else
                {
                    results.Append(Server.HtmlEncode(dt.Rows[i]["remark"].ToString()));
                }
                results.Append("\n]]></remark>");
                results.Append("<IsblackListStr CLASS=\"ColC\"><![CDATA[\n");
                if (myRow["isInnerUser"].ToString() == "0")
                {
                    // An employee row shows yes or no from IsblackList, while a standalone entry
                    // is always shown as blacklisted.
                    if (myRow["IsblackList"].ToString() == "1")
                        results.Append("是");
                    if (myRow["IsblackList"].ToString() == "0")
                        results.Append("否");
                }
                else if (myRow["isInnerUser"].ToString() == "1")
                {
                    results.Append("是");
                }
                results.Append("\n]]></IsblackListStr>");

                results.Append("<Action CLASS=\"ColC\"><![CDATA[\n");
                // An employee row gets at most one action, cancel or add, chosen by its current
                // flag and the matching right. A standalone row gets edit with Modify, otherwise
                // view with Read, plus delete with Delete, all keyed by ID.
                if (myRow["isInnerUser"].ToString() == "0")
                {
                    if (auth.Delete && myRow["IsblackList"].ToString() == "1")
                    {
                        results.Append("<a href=\"javascript:doDel('" + myRow["UserID"] + "');\" >取消</a>");
                    }
                    if (auth.Add && myRow["IsblackList"].ToString() == "0")
                    {
                        results.Append("<a href=\"javascript:doAdd('" + myRow["UserID"] + "');\" >列入</a>");
                    }
                }
                else if (myRow["isInnerUser"].ToString() == "1")
                {
                    if (auth.Modify)
                    {
                        results.Append("<a href=\"javascript:doEditNew('" + myRow["ID"] + "');\" >修改</a>");
                    }
                    else
                    {
                        if (auth.Read)results.Append("<a href=\"javascript:doEditNew('" + myRow["ID"] + "');\" >查看</a>");
                    }
                    if (auth.Delete)
                    {
                        results.Append("<a href=\"javascript:doDelNew('" + myRow["ID"] + "');\" >删除</a>");
                    }
                }
                results.Append("\n]]></Action>");

                results.Append("</Item>");
            }
            results.Append("</TABLE>");
            // The whole table is escaped in the same way as the JSON replies of the other methods.
            return Microsoft.JScript.GlobalObject.escape(results.ToString());
        }
        #endregion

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
        /// <summary>
        /// Builds the longest prefix of Str whose Encoding.Default byte count stays within Length,
        /// adding one character at a time. With Length 27 and two-byte characters, 13 characters
        /// make 26 bytes and the 14th would make 28, so 13 are kept. Callers pass only text already
        /// found to be longer than the threshold; an empty Str would make the first Substring
        /// throw.
        /// </summary>
        private string SubstringB(string Str, int Length)
        {
            string Position = Str.Substring(0, 1);
            string Pad = "";
            int ByteLen = 0;
            for (int i = 0; i < Str.Length; i++)
            {
                Position = Str.Substring(i, 1);
                ByteLen += Encoding.Default.GetByteCount(Position);
                if (ByteLen < Length + 1)
                {
                    Pad += Position;
                }
                else
                {
                    return Pad;
                }
            }
            return Pad;
        }
    }
}
