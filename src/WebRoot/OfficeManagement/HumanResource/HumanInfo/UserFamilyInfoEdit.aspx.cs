/*
 * Renders the family-member editor for one user on the first request only: the user id from the
 * query string goes into view state, and setData reads it to write one editable table row per
 * stored family record into jsPc. Unless a View parameter is present, BTN collects add, save and
 * delete links, each one only when the authorization object grants that action.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public class UserFamilyInfoEdit : BasePage
    {
        protected PlaceHolder bsPc;
        protected HtmlForm myForm;
        protected PlaceHolder jsPc;

        HumanResourceLib.HumanInfo.FamilyInfo fi = new HumanResourceLib.HumanInfo.FamilyInfo();
        public string BTN = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Held in view state because setData reads the id from there rather than from the
                // query string.
                ViewState["userID"] = Request.QueryString["userid"].ToString();
                setData();
                if (Request["View"] != null)
                {
                  
                }
                else
                {
                    //页面授权－－－－－开始
                    COSystemLib.Base.Authorization ath = new COSystemLib.Base.Authorization("1040051035");
                    // Each granted flag appends one link, so BTN ends with zero to three links,
                    // always in add, save, delete order.
                    if (ath.Add == true)
                    {
                        this.BTN += "<a href=\"javascript:void(0);\" class=\"btn\" onclick=\"addRow5(LessonTable5);\">增加</a>";
                    }
                    if (ath.Modify == true)
                    {
                        this.BTN += "<a href=\"javascript:void(0);\" class=\"btn\" onclick=\"parent.SaveUserInfo(null);\">保存</a>";
                    }
                    if (ath.Delete == true)
                    {
                        this.BTN += "<a href=\"javascript:void(0);\"class=\"btn\" onclick=\"javascript:if(isdel()){deleteRow('check_type5',LessonTable5);}\">删除</a>";
                    }
                    //页面授权－－－－－结束
                }
            }
        }

        /// <summary>
        /// Writes one table row per family record. Nothing is rendered, and rowindex5 is not set,
        /// when the lookup returns null or no rows.
        /// </summary>
        protected override void setData()
        {
            DataTable dt = fi.findByUserID(ViewState["userID"].ToString());
            if (dt != null && dt.Rows.Count > 0)
            {
                // i advances together with j and becomes the row number in each field name,
                // type5_{row}_{column}. For example, row 0's phone is type5_0_phone.
                int i = 0;
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    jsPc.Controls.Add(new LiteralControl("<tr>"));
                    // The checkbox value is the row number, which deleteRow receives through the
                    // shared check_type5 name.
                    jsPc.Controls.Add(new LiteralControl("<td><input type='checkbox' name='check_type5' id='check_type5' value=" + i + "></td>"));
                    jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type5_"+i+"_memberName' id='type5_"+i+"_memberName' value='" + Html(dt.Rows[j]["memberName"].ToString()) + "' style='width=98%'></td>"));
                    jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type5_" + i + "_relation' id='type5_" + i + "_relation' value='" + Html(dt.Rows[j]["relation"].ToString()) + "' style='width=98%'></td>"));
                    jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type5_" + i + "_age' id='type5_" + i + "_age' value='" + Html(dt.Rows[j]["age"].ToString()) + "' style='width=98%'></td>"));
                    jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type5_" + i + "_workDep' id='type5_" + i + "_workDep' value='" + Html(dt.Rows[j]["workDep"].ToString()) + "' style='width=98%'></td>"));
                    jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type5_" + i + "_phone' id='type5_" + i + "_phone' value='" + Html(dt.Rows[j]["phone"].ToString()) + "' style='width=98%'></td>"));
                    jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type5_" + i + "_mobile' id='type5_" + i + "_mobile' value='" + Html(dt.Rows[j]["mobile"].ToString()) + "' style='width=98%'></td>"));
                    jsPc.Controls.Add(new LiteralControl("</tr>"));
                    i++;
                }
                // Records how many rows were rendered. For example, two records give
                // rowindex5='2'.
                jsPc.Controls.Add(new LiteralControl("<script>rowindex5='" + i + "';</script>"));
            }
        }

        /// <summary>
        /// HTML-encodes the text and also turns apostrophes into &amp;#39;, because the input
        /// values are single-quoted attributes. Null becomes an empty string.
        /// </summary>
        private static string Html(string s)
        {
            return HttpUtility.HtmlEncode(s ?? string.Empty).Replace("'", "&#39;");
        }

        protected override void OnInit(EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
        }
    }
}
