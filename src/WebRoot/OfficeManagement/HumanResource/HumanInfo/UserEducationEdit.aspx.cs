/*
 * Renders the education-history editor for one user on the first request only: the user id from
 * the query string is kept in view state, two parameter lists are fetched by type, and getSelect
 * and setData turn them, plus that user's education rows, into client script and table-row markup
 * added to the two placeholders. getSelect publishes both lists as JavaScript arrays, while
 * setData repeats them as the options of every row's two drop-downs, so both lists must be loaded
 * before either method runs. Action links are collected into BTN from an authorization object's
 * flags unless a View parameter is present.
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

namespace WebRoot.OfficeManagement.HumanResource.HumanInfo
{
    public class UserEducationEdit : BasePage
    {
        protected PlaceHolder bsPc;
        protected HtmlForm myForm;
        protected PlaceHolder jsPc;

        COSystemLib.Ado.SystemParamValue spv = new COSystemLib.Ado.SystemParamValue();
        /// <summary>
        /// Parameter list that feeds tmpArray in getSelect and the changeLevel options in setData.
        /// </summary>
        DataTable dtValue = new DataTable();
        /// <summary>
        /// Parameter list that feeds tmpArray1 in getSelect and the degree options in setData.
        /// </summary>
        DataTable dtValue1 = new DataTable();
        HumanResourceLib.HumanInfo.Education edu = new HumanResourceLib.HumanInfo.Education();

        //页面授权－－－－－开始
        public string BTN = string.Empty;
        //页面授权－－－－－结束
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                // Held in view state because setData reads the id from there rather than from the
                // query string.
                ViewState["userID"] = Request.QueryString["userid"].ToString();
                dtValue = spv.findByType("5");
                dtValue1 = spv.findByType("10400535");
                getSelect();
                setData();
                // With a View parameter no links are appended, so BTN stays empty.
                if (Request["View"] != null)
                {

                }
                else
                {
                    //页面授权－－－－－开始
                    COSystemLib.Base.Authorization ath = new COSystemLib.Base.Authorization("1040051015");
                    // Each granted flag appends its own link, so BTN holds zero to three links,
                    // always in add, save, delete order.
                    if (ath.Add == true)
                    {
                        this.BTN += "<a href=\"javascript:void(0);\" class=\"btn\" onclick=\"addRow1(LessonTable);\">增加</a>";
                    }
                    if (ath.Modify == true)
                    {
                        this.BTN += "<a href=\"javascript:void(0);\" class=\"btn\" onclick=\"parent.SaveUserInfo(null);\">保存</a>";
                    }
                    if (ath.Delete == true)
                    {
                        this.BTN += "<a href=\"javascript:void(0);\"class=\"btn\" onclick=\"javascript:if(isdel()){deleteRow('check_type1',LessonTable);}\">删除</a>";
                    }
                    //页面授权－－－－－结束
                }
            }
        }



        /// <summary>
        /// Emits one script block declaring tmpArray and tmpArray1, indexed from zero in the order
        /// of the rows in dtValue and dtValue1. An empty table still declares its array, leaving it
        /// empty.
        /// </summary>
        private void getSelect()
        {
            StringBuilder str = new StringBuilder();
            str.Append("<script language=javascript>\r\n");
            str.Append("var tmpArray = new Array();\r\n");
            str.Append("var tmpArray1 = new Array();\r\n");
            string value, text;
            for (int i = 0; i < dtValue.Rows.Count; i++)
            {
                value = dtValue.Rows[i]["ParamValueName"].ToString();
                text = dtValue.Rows[i]["ParamValue"].ToString();
                str.Append("tmpArray[" + i + "]='" + Js(value + "-" + text) + "'\r\n");
            }

            for (int i = 0; i < dtValue1.Rows.Count; i++)
            {
                value = dtValue1.Rows[i]["ParamValueName"].ToString();
                text = dtValue1.Rows[i]["ParamValue"].ToString();
                str.Append("tmpArray1[" + i + "]='" + Js(value + "-" + text) + "'\r\n");
            }

            str.Append("</script>");
            bsPc.Controls.Add(new LiteralControl(str.ToString()));
        }

        /// <summary>
        /// HTML-encodes the text and also turns apostrophes into &amp;#39;, because every attribute
        /// this page writes is single-quoted. Null becomes an empty string.
        /// </summary>
        private static string Html(string s)
        {
            return HttpUtility.HtmlEncode(s ?? string.Empty).Replace("'", "&#39;");
        }

        private static string Js(string s)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in s ?? string.Empty)
            {
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9'))
                    sb.Append(c);
                else
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
            }
            return sb.ToString();
        }

        protected override void setData()
        {
            // Writes one table row per stored education record. Nothing is rendered, and rowindex1
            // is not set, when the lookup returns null or no rows.
            DataTable dt = edu.findByUserID(ViewState["userID"].ToString());
            if (dt != null && dt.Rows.Count > 0)
            {
                // i advances together with j, so it equals the zero-based row number used in every
                // field name of that row.
                int i = 0;
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    jsPc.Controls.Add(new LiteralControl("<tr>"));
                    // The checkbox value is the row number, which deleteRow receives through the
                    // shared check_type1 name.
                    jsPc.Controls.Add(new LiteralControl("<td><input type='checkbox' name='check_type1' id='check_type1' value=" + i + "></td>"));

                    // Fields are named type1_{row}_{column}. For example, row 2's school is
                    // type1_2_graduateSchool.
                    jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type1_" + i + "_graduateDate' id='type1_" + i + "_graduateDate' value='" + Html(dt.Rows[j]["graduateDate"].ToString()) + "' style='width=98%'></td>"));
                    jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type1_" + i + "_graduateSchool' id='type1_" + i + "_graduateSchool' value='" + Html(dt.Rows[j]["graduateSchool"].ToString()) + "' style='width=98%'></td>"));
                    jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type1_" + i + "_graduateMajor' id='type1_" + i + "_graduateMajor' value='" + Html(dt.Rows[j]["graduateMajor"].ToString()) + "' style='width=98%'></td>"));


                    jsPc.Controls.Add(new LiteralControl("<td><select name='type1_" + i + "_changeLevel' id='type1_" + i + "_changeLevel' style='width=98%'><option value='0'>---请选择---</option>"));
                    for (int k = 0; k < dtValue.Rows.Count; k++)
                    {
                        jsPc.Controls.Add(new LiteralControl("<option value='" + Html(dtValue.Rows[k]["ParamValue"].ToString()) + "'>" + Html(dtValue.Rows[k]["ParamValueName"].ToString()) + "</option>"));
                    }
                    // Selects the stored changeLevel after the options are written. The value is
                    // Js-escaped because it sits inside a single-quoted script string.
                    jsPc.Controls.Add(new LiteralControl("<script>eval(\"myForm.type1_" + i + "_changeLevel\").value='" + Js(dt.Rows[j]["changeLevel"].ToString()) + "';</script> \r\n"));
                    jsPc.Controls.Add(new LiteralControl("</select></td>"));

                    jsPc.Controls.Add(new LiteralControl("<td><select name='type1_" + i + "_degree' id='type1_" + i + "_degree' style='width=98%'><option value='0'>---请选择---</option>"));
                    for (int k = 0; k < dtValue1.Rows.Count; k++)
                    {
                        jsPc.Controls.Add(new LiteralControl("<option value='" + Html(dtValue1.Rows[k]["ParamValue"].ToString()) + "'>" + Html(dtValue1.Rows[k]["ParamValueName"].ToString()) + "</option>"));
                    }
                    jsPc.Controls.Add(new LiteralControl("<script>eval(\"myForm.type1_" + i + "_degree\").value='" + Js(dt.Rows[j]["degree"].ToString()) + "';</script> \r\n"));
                    jsPc.Controls.Add(new LiteralControl("</select></td>"));

                    // With no stored file (FileID converts to 0 or less), the cell offers only an
                    // upload link. Otherwise it shows a download link and an update link. The
                    // encrypted id is Js-escaped for the script call, then HTML-encoded for the
                    // double-quoted href.
                    jsPc.Controls.Add(new LiteralControl("<td><input type='hidden' name='type1_" + i + "_FileID' id='type1_" + i + "_FileID' value='" + Html(dt.Rows[j]["FileID"].ToString()) + "' />"
                        + "<input type='hidden' name='type1_" + i + "_FileName' id='type1_" + i + "_FileName' value='" + Html(dt.Rows[j]["FileName"].ToString()) + "' >"
                        + (COSystemLib.Base.PublicFuction.CNullToInt64(dt.Rows[j]["FileID"]) <= 0 ? "<span  id='type1_" + i + "_file'><a href=\"javascript:void(0);\" onclick='upload(\"edu\",document.getElementById(\"type1_" + i + "_file\"),\"type1_" + i + "_FileID\",\"type1_" + i + "_FileName\")'  >上传附件</a></span>" :
                           "<span  id='type1_" + i + "_file'><a href=\"javascript:_File.Download('" + Html(Js(COSystemLib.Base.PublicFuction.Encrypt(dt.Rows[j]["FileID"].ToString()))) + "')\"  >" + Html(dt.Rows[j]["FileName"].ToString()) + "</a>"
                           + "<a href=\"javascript:void(0);\" onclick='upload(\"edu\",document.getElementById(\"type1_" + i + "_file\"),\"type1_" + i + "_FileID\",\"type1_" + i + "_FileName\")'  >更新附件</a></span>")
                         +
                        "</td>"));

                    jsPc.Controls.Add(new LiteralControl("<td><input type='input' name='type1_" + i + "_foreignLang' id='type1_" + i + "_foreignLang' value='" + Html(dt.Rows[j]["foreignLang"].ToString()) + "' style='width=98%'></td>"));

                    jsPc.Controls.Add(new LiteralControl("</tr>"));
                    i++;
                }
                // Records how many rows were rendered. For example, three records give
                // rowindex1='3'.
                jsPc.Controls.Add(new LiteralControl("<script>rowindex1='" + i + "';</script>"));
            }
        }

        /// <summary>
        /// InitializeComponent runs before base.OnInit, so anything it sets up is in place for the
        /// base initialization.
        /// </summary>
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
