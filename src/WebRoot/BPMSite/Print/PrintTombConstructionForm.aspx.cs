/*
 * Renders a printable tomb construction form for a posted task id, on the first request only. It
 * runs one query that returns the main record together with its charge lines packed as XML.
 * InitTxtValue copies the record into HTML-encoded labels and builds the picture download paths
 * and image placeholders. It turns the XML into table rows and fills four sign-off labels from the
 * workflow data that SetTagValue reads. Any failure along the way ends in the same invalid-entry
 * message.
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
using System.Xml;
using NewSeeBPM;

namespace webroot.BPMSite.Print
{
    /// <summary>
    ///墓碑制作流程单打印页
    /// </summary>
    public class PrintTombConstructionForm : System.Web.UI.Page
    {
        protected HtmlForm form1;
        protected Label lbOrderId;
        protected Label lbDraftPerson;
        protected Label lbCreateDate;
        protected Label lbDepartment;
        protected Label lbProposer;
        protected Label lbCustomerUserName;
        protected Label lbContactPhone;
        protected Label lbTombAddress;
        protected Label lbContractID;
        protected Label lbContractDate;
        protected Label lbConstructionContent;
        protected PlaceHolder phDetails;
        protected Label lbTotalMoney;
        protected Label lbTombDesign;
        protected Label lbFrontFile;
        protected Label lbBackFile;
        protected Label lbFrontGild;
        protected Label lbBackGild;
        protected Label lbFrontFont;
        protected Label lbBackFont;
        protected Label lbTombLid;
        protected Label lbTombLidGild;
        protected Label lbTombLidFont;
        protected Label lbProjectCompleteDate;
        protected Label lbProjectDutyPerson;
        protected Label lbProjectCheckPerson;
        protected Label lbSalesDeptCheckPerson;
        protected Label lbCustomerCheckPerson;

        /// <summary>
        /// taskId is set before InitData runs, and SetTagValue later reads it again through
        /// InitTxtValue.
        /// </summary>
        public int taskId = 0;
        /// <summary>
        /// These strings stay empty unless a record is found, and the picture fields also stay
        /// empty when their file name is missing.
        /// </summary>
        protected string fFileName = string.Empty;
        protected string bFileName = string.Empty;
        protected string fPath = string.Empty;
        protected string bPath = string.Empty;
        protected string fHtml = string.Empty;
        protected string bHtml = string.Empty;
        protected void Page_Load(object sender, EventArgs e)
        {
            // Loading runs only on the first request, not on postbacks.
            if (!IsPostBack)
            {
                try
                {
                    // The catch covers both the parse and everything InitData does, so any
                    // failure, including a query or XML error, resets taskId to 0 and shows the
                    // message.
                    taskId = int.Parse(Request.Form["taskid"]);
                    InitData(taskId);
                }
                catch
                {
                    taskId = 0;
                }
                if (taskId == 0)
                {
                    COSystemLib.Base.PublicFuction.PopMsg("对不起，您没有通过正规途径来打印页面！");
                    Response.Write("<script language='javascript'>window.close();</script>");
                }

            }
        }
        /// <summary>
        /// 绑定模版
        /// </summary>
        /// <param name="taskId"></param>
        private void InitData(int taskId)
        {
            DataTable dt = new DataTable();

            StringBuilder strSql = new StringBuilder();
            strSql.Append(" select a.*, ");
            // The correlated subquery packs all detail rows into one XML string of the form
            // <root><detail ChargeItem=".." .../></root>. ISNULL keeps the ChargeItem and Remark
            // attributes present, because FOR XML RAW leaves out attributes whose value is NULL.
            strSql.Append(" (select isnull(ChargeItem,'') as ChargeItem,Number,Price,Amount,isnull(Remark,'') as Remark from Lmgl_BPM_TombConstructionDetail where a.TaskID = TaskID for xml raw('detail'),root('root')) as Details  ");
            strSql.AppendFormat(" from Lmgl_BPM_TombConstruction a where a.TaskID = {0} ", taskId);

            COSystemLib.DataSource.Query(strSql.ToString(), null, dt);

            // When no record matches, every label keeps its default text and no detail rows are
            // added.
            if (dt != null && dt.Rows.Count > 0)
            {
                InitTxtValue(dt);
            }
           
        }
        /// <summary>
        /// 绑定页面内容
        /// </summary>
        /// <param name="dt"></param>
        private void InitTxtValue(DataTable dt)
        {
            // Label text is rendered without encoding, so values are HTML-encoded first. Columns
            // without an IsNull guard rely on DBNull.ToString returning an empty string.
            lbOrderId.Text = dt.Rows[0].IsNull("OrderID") ? "" : HttpUtility.HtmlEncode(dt.Rows[0]["OrderID"].ToString());
            lbDraftPerson.Text = HttpUtility.HtmlEncode(dt.Rows[0]["DraftPerson"].ToString());
            lbCreateDate.Text = HttpUtility.HtmlEncode(dt.Rows[0]["CreateDate"].ToString());
            lbDepartment.Text = HttpUtility.HtmlEncode(dt.Rows[0]["Department"].ToString());
            lbProposer.Text = HttpUtility.HtmlEncode(dt.Rows[0]["Proposer"].ToString());
            lbCustomerUserName.Text = HttpUtility.HtmlEncode(dt.Rows[0]["CustomerUserName"].ToString());
            lbContactPhone.Text = dt.Rows[0].IsNull("ContactPhone") ? "" : HttpUtility.HtmlEncode(dt.Rows[0]["ContactPhone"].ToString());
            lbTombAddress.Text = HttpUtility.HtmlEncode(dt.Rows[0]["TombAddress"].ToString());
            lbContractID.Text = HttpUtility.HtmlEncode(dt.Rows[0]["ContractID"].ToString());
            lbContractDate.Text = HttpUtility.HtmlEncode(dt.Rows[0]["ContractDate"].ToString());
            lbConstructionContent.Text = dt.Rows[0].IsNull("ConstructionContent") ? "" : HttpUtility.HtmlEncode(dt.Rows[0]["ConstructionContent"].ToString());
            lbTotalMoney.Text = HttpUtility.HtmlEncode(dt.Rows[0]["TotalMoney"].ToString());
            lbTombDesign.Text = HttpUtility.HtmlEncode(dt.Rows[0]["TombDesign"].ToString());
            fFileName = dt.Rows[0].IsNull("FrontPic") ? "" : dt.Rows[0]["FrontPic"].ToString(); ;
            bFileName = dt.Rows[0].IsNull("BackPic") ? "" : dt.Rows[0]["BackPic"].ToString(); 
            // These are relative paths two levels up that differ only in storepath: 1 for the
            // front files and 2 for the back files.
            fPath = string.Format("../../FileUpload/DownloadFile.aspx?md=task&tid={0}&did=&storepath=1", dt.Rows[0]["TaskID"].ToString());
            bPath = string.Format("../../FileUpload/DownloadFile.aspx?md=task&tid={0}&did=&storepath=2", dt.Rows[0]["TaskID"].ToString());
            // The image placeholder, with src "#" and a fixed 200x180 size, is produced only when
            // a file name exists.
            if (!string.IsNullOrEmpty(fFileName))
                fHtml = "<img src=\"#\" id=\"lbFrontPic\" alt=\"#\" width=\"200px\" height=\"180px\" />";
            if (!string.IsNullOrEmpty(bFileName))
                bHtml = "<img src=\"#\" id=\"lbBackPic\" alt=\"#\" width=\"200px\" height=\"180px\" />";
            lbFrontFile.Text = dt.Rows[0].IsNull("FrontFile") ? "" : HttpUtility.HtmlEncode(dt.Rows[0]["FrontFile"].ToString());
            lbBackFile.Text = dt.Rows[0].IsNull("BackFile") ? "" : HttpUtility.HtmlEncode(dt.Rows[0]["BackFile"].ToString());
            lbFrontGild.Text = HttpUtility.HtmlEncode(dt.Rows[0]["FrontGild"].ToString());
            lbBackGild.Text = HttpUtility.HtmlEncode(dt.Rows[0]["BackGild"].ToString());
            lbFrontFont.Text = HttpUtility.HtmlEncode(dt.Rows[0]["FtontFont"].ToString());
            lbBackFont.Text = HttpUtility.HtmlEncode(dt.Rows[0]["BackFont"].ToString());
            lbTombLid.Text = HttpUtility.HtmlEncode(dt.Rows[0]["TombLid"].ToString());
            lbTombLidGild.Text = HttpUtility.HtmlEncode(dt.Rows[0]["TombLidGild"].ToString());
            lbTombLidFont.Text = HttpUtility.HtmlEncode(dt.Rows[0]["TombLidFont"].ToString());
            // The Details column becomes table-row HTML that is already encoded, and it is added
            // as a literal so it is not encoded a second time.
            string strXml = ParseXmlData(dt.Rows[0].IsNull("Details") ? "" : dt.Rows[0]["Details"].ToString());
            phDetails.Controls.Add(new LiteralControl(strXml));
            lbProjectCompleteDate.Text = dt.Rows[0]["ProjectCompleteDate"].ToString();
            // The four labels take the first four "|"-separated parts in the order ReadDataInfo
            // lists the matching entries. "a|b|c|d|" splits into five parts, and the last part is
            // empty. With fewer than four matches the indexing throws, which reaches the catch in
            // Page_Load.
            string strTagValue= SetTagValue(taskId);
            string[] getTagValue = strTagValue.Split('|');
            lbProjectDutyPerson.Text = getTagValue[0];
            lbProjectCheckPerson.Text = getTagValue[1];
            lbSalesDeptCheckPerson.Text = getTagValue[2];
            lbCustomerCheckPerson.Text = getTagValue[3]; ;
        }
        /// <summary>
        /// Null or empty input gives no rows. Otherwise each detail element becomes one table row
        /// with five encoded cells. Clearing XmlResolver stops the loader from fetching any
        /// external resource.
        /// </summary>
        private string ParseXmlData(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return "";
            }
            else
            {
                StringBuilder strBuilder = new StringBuilder();
                XmlDocument xmldoc = new XmlDocument();
                xmldoc.XmlResolver = null;
                xmldoc.LoadXml(xml);

                XmlNodeList nodeLists = xmldoc.GetElementsByTagName("detail");

                if (nodeLists.Count > 0)
                {
                    for (int i = 0; i < nodeLists.Count; i++)
                    {
                        strBuilder.Append("<tr id=\"auto_tr\">");
                        strBuilder.AppendFormat("<td class=\"newLeftSplit\" id=\"tdChargeItem\" width=\"25%\">{0}</td>", HttpUtility.HtmlEncode(nodeLists[i].Attributes["ChargeItem"].Value));
                        strBuilder.AppendFormat("<td class=\"newMiddleSplit\" id=\"tdNumber\" width=\"10%\">{0}</td>", HttpUtility.HtmlEncode(nodeLists[i].Attributes["Number"].Value));
                        strBuilder.AppendFormat("<td class=\"newMiddleSplit\" id=\"tdNumber\" width=\"15%\">{0}</td>", HttpUtility.HtmlEncode(nodeLists[i].Attributes["Price"].Value));
                        strBuilder.AppendFormat("<td class=\"newMiddleSplit\" id=\"tdNumber\" width=\"15%\">{0}</td>", HttpUtility.HtmlEncode(nodeLists[i].Attributes["Amount"].Value));
                        strBuilder.AppendFormat("<td class=\"newMiddleSplit\" style=\" border-right:none;\" id=\"tdNumber\" width=\"35%\">{0}</td>", HttpUtility.HtmlEncode(nodeLists[i].Attributes["Remark"].Value));
                        strBuilder.Append("</tr>");
                    }
                }

                return strBuilder.ToString();
            }
        }

        /// <summary>
        /// ReadDataInfo's output is split on "$$$" into entries of the form name###value, and only
        /// the four names in the switch are kept. Each kept value is HTML-encoded, then each CRLF
        /// becomes &lt;br&gt;, and a "|" is added. An entry whose value is "a\r\nb" adds
        /// "a&lt;br&gt;b|". Encoding comes before the replace so the inserted &lt;br&gt; tags stay
        /// as markup.
        /// </summary>
        public string SetTagValue(int TaskID)
        {
            string strTagValue = string.Empty;
            FormProcess fp = new FormProcess();
            string titaldata = fp.ReadDataInfo(Request.Form["hdnPrintBookmark"], Request.Form["hdnCommentBookmark"], TaskID, this);
            foreach (string tagEntry in titaldata.Split(new string[] { "$$$" }, StringSplitOptions.None))
            {
                string[] tagParts = tagEntry.Split(new string[] { "###" }, StringSplitOptions.None);
                // Entries with any other name are skipped, so the result holds only these four
                // kinds, in the order they appear.
                switch (tagParts[0].ToString())
                {
                    case "工程施工":
                            strTagValue = strTagValue + HttpUtility.HtmlEncode(tagParts[1].ToString()).Replace("\r\n", "<br>") + "|";

                            break;
                    case "工程部验收":
                            strTagValue = strTagValue + HttpUtility.HtmlEncode(tagParts[1].ToString()).Replace("\r\n", "<br>") + "|";
                        break;
                    case "营销部验收":
                            strTagValue = strTagValue + HttpUtility.HtmlEncode(tagParts[1].ToString()).Replace("\r\n", "<br>") + "|";
                        break;
                    case "客户验收":
                            strTagValue = strTagValue + HttpUtility.HtmlEncode(tagParts[1].ToString()).Replace("\r\n", "<br>") + "|";
                        break;
                }
            }
            return strTagValue;
        }
    }
}
