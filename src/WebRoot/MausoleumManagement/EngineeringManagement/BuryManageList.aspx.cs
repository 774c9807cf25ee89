/*
 * Serves the burial-order list. Client script calls Query for a page of rows from
 * TombManage.BurySearch as escaped XML, and InitDepartment for a department list as JSON. A GET
 * with toexcel=1 instead runs the search and writes the result to the response as an Excel file.
 * Query marks urgent rows with a separate CSS class, maps process-state codes to text and, when
 * nothing matches, returns a single NoMsg item. Business2BPMList is registered alongside so that
 * its AjaxPro methods are callable from this page.
 */
namespace webroot.MausoleumManagement.EngineeringManagement
{
    using System;
    using System.Web.UI;
    using System.Data;
    using System.Data.OleDb;
    using System.IO;
    using System.Text;
    using System.Web;
    using System.Web.UI.HtmlControls;
    using DevExpress.Web.ASPxGridView;
    using DevExpress.Web.ASPxGridView.Export;
    using COSystemLib.Base;
    using DevExpress.XtraPrinting;
    using AjaxPro;
    using LmglClass.CustomerService;
    using Microsoft.JScript;
    using WebRoot.BPMSite.WorkFlow;
    
   
    public class BuryManageList : BasePage
    {
        protected HtmlForm paramForm;
        protected string UserID = string.Empty;

        protected void Page_Load(object sender, EventArgs e)
        {
            Utility.RegisterTypeForAjax(typeof(BuryManageList));


            Utility.RegisterTypeForAjax(typeof(Business2BPMList));

            // A missing session UserID makes ToString throw, so the page needs a signed-in
            // session.
            UserID = HttpContext.Current.Session["UserID"].ToString();

            // Export happens only on a first GET with toexcel=1, and ToExcel applies UrlDecode to
            // the Condition query value before searching.
            string toexcel = CNullToStr(Request.QueryString["toexcel"]);

            if (!IsPostBack)
            {
                if (toexcel == "1")
                {
                    ToExcel(CNullToStr(Request.QueryString["Condition"]));
                }
            }
        }

        #region 导出落葬次数明细表
        /// <summary>
        /// 导出落葬明细表到EXCEL
        /// </summary>
        private void ToExcel(string condition)
        {

            TombManage TombManage = new TombManage();
            // The export calls BurySearch with OperateType.Create, whereas Query passes
            // OperateType.Query.
            DataTable dt = TombManage.BurySearch(System.Web.HttpUtility.UrlDecode(condition), EnumsUtil.OperateType.Create);
            // ToShortDateString follows the server's current culture, so the file and sheet names
            // vary with it.
            string FileName = "落葬明细表" + DateTime.Now.ToShortDateString();

            ASPxGridView gv = new ASPxGridView();
            // The grid's ID is set to FileName, and the exporter below is pointed at it through
            // GridViewID. Both controls are added to paramForm, so they sit in the same form.
            gv.ID = FileName;
            gv.DataSource = dt;
            gv.DataBind();
            paramForm.Controls.Add(gv);

            DevExpress.Web.ASPxGridView.Export.ASPxGridViewExporter gird = new ASPxGridViewExporter();
            paramForm.Controls.Add(gird);
            gird.GridViewID = FileName;

            //设置导出格式.
            DevExpress.XtraPrinting.XlsExportOptions options = new XlsExportOptions();
            options.SheetName = FileName;
            // WriteXlsToResponse writes the grid's data as XLS into the HTTP response under
            // FileName, with the sheet named the same.
            gird.WriteXlsToResponse(FileName, options);
        }
        #endregion
        #region 科室

        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string InitDepartment()
        {
            string resultVal = string.Empty;
            TombManage TombManage = new TombManage();
            DataTable dt = TombManage.GetDepartmentList();
            // A null table yields an empty string rather than JSON, so the caller must handle "".
            if (dt != null)
            {
                // PublicFunction.Data2Json turns the department table into JSON for the client.
                resultVal = PublicFunction.Data2Json(dt);
            }
            return resultVal;
        }
        #endregion
        #region AjaxPro提供函数--查询落葬业务
        /// <summary>
        /// 查询落葬业务
        /// </summary>
        /// <param name="PageSize">每页显示张数</param>
        /// <param name="CurrentPage">当前页</param>
        /// <param name="Condition">条件</param>
        /// <returns></returns>
        [AjaxPro.AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string Query(int PageSize, int CurrentPage, string Condition)
        {
            StringBuilder sb = new StringBuilder();
            // Page size defaults to 20, and the 1-based page becomes 0-based and never goes below
            // 0; the 0-based value is echoed in CurrentPage.
            PageSize = PageSize > 0 ? PageSize : 20;
            CurrentPage = CurrentPage - 1;
            CurrentPage = CurrentPage < 0 ? 0 : CurrentPage;

            //落葬的的所有业务
            TombManage TombManage = new TombManage();
            DataTable dt = TombManage.BurySearch(Condition, EnumsUtil.OperateType.Query);

            // A page past the end snaps back to the last partial page. With 45 rows, PageSize 20
            // and page 5, bg=45-5=40 and endRow=45.
            int bg = (CurrentPage * PageSize > dt.Rows.Count ? dt.Rows.Count - dt.Rows.Count % PageSize : CurrentPage * PageSize);
            int endRow = bg + PageSize > dt.Rows.Count ? dt.Rows.Count : bg + PageSize;

            // 填充信息到XML
            sb.Append("<TABLE>");
            sb.Append("<Count>" + dt.Rows.Count.ToString() + "</Count>");
            sb.Append("<PageSize>" + PageSize.ToString() + "</PageSize>");
            sb.Append("<CurrentPage>" + CurrentPage.ToString() + "</CurrentPage>");

            // With no matching rows, the grid receives one placeholder item with a NoMsg cell
            // instead of data rows, while Count still reports 0.
            if (dt != null && dt.Rows.Count>0)
            {
                for (int i = bg; i < endRow; i++)
                {
                    // Urgent rows (IsHurry "1") get the colorHurry class, but it is applied only
                    // to the IsHurry cell below; the other cells keep their own classes.
                    string className = dt.Rows[i]["IsHurry"].ToString() == "1" ? "colorHurry" : "ColC";

                    sb.Append("<Item>");

                    sb.Append("<ID CLASS=\"Col0\" CID=\"" + dt.Rows[i]["ID"].ToString() + "\">");
                    sb.Append("<![CDATA[\n<input type=checkbox value='" + dt.Rows[i]["ID"].ToString() + "' ID=\"CID\" name=\"CID\" style=\"border:0:padding:0;background:null;\">\n]]>");
                    sb.Append("</ID>");

                    sb.Append("<OrderId CLASS=\"ColC\">");
                    sb.Append(CNullToStr(dt.Rows[i]["OrderID"]));
                    sb.Append("</OrderId>");

                    sb.Append("<CreateDate CLASS=\"ColC\">");
                    sb.Append((CNullToStr(dt.Rows[i]["CreateDate"]) == "" ? "" : CNullToDate(dt.Rows[i]["CreateDate"]).ToString("yyyy-MM-dd")));
                    sb.Append("</CreateDate>");

                    sb.Append("<ContractID CLASS=\"ColC\"><![CDATA[\n");
                    // The contract link passes TombBuyID, not the row ID.
                    sb.Append("<a href=\"javascript:doTombBuyView('" + dt.Rows[i]["TombBuyID"].ToString() + "');\" >" + CNullToStr(dt.Rows[i]["ContractID"]) + "</a>");
                    sb.Append("\n]]></ContractID>");

                    sb.Append("<Proposer CLASS=\"ColC\">");
                    sb.Append(CNullToStr(dt.Rows[i]["Proposer"]));
                    sb.Append("</Proposer>");                    

                    sb.Append("<ContactPhone CLASS=\"ColC\">");
                    sb.Append(CNullToStr(dt.Rows[i]["ContactPhone"]));
                    sb.Append("</ContactPhone>");


                    sb.Append("<CustomerUserName CLASS=\"ColC\">");
                    // The CustomerUserName cell is filled from the SingleUserName column.
                    sb.Append(CNullToStr(dt.Rows[i]["SingleUserName"]));
                    sb.Append("</CustomerUserName>");


                    sb.Append("<TombAddress CLASS=\"ColC\" >");
                    sb.Append(CNullToStr(dt.Rows[i]["TombAddress"]));
                    sb.Append("</TombAddress>");

                    sb.Append("<TombDesign CLASS=\"ColC\">");
                    // The design cell shows the IsArt value as stored, without mapping it to text.
                    sb.Append(CNullToStr(dt.Rows[i]["IsArt"]));
                    sb.Append("</TombDesign>");

                    sb.Append("<TombPattern CLASS=\"ColC\">");
                    sb.Append(CNullToStr(dt.Rows[i]["RoomPatternName"]));
                    sb.Append("</TombPattern>");

                    sb.Append("<BuryDate CLASS=\"ColC\">");
                    sb.Append((CNullToStr(dt.Rows[i]["BuryDate"]) == "" ? "" : CNullToDate(dt.Rows[i]["BuryDate"]).ToString("yyyy-MM-dd")));
                    sb.Append("</BuryDate>");

                    sb.Append("<Remark CLASS=\"WordWarp\"  WIDTH=\"200px\">");
                    // BuryContent is free text placed outside CDATA. SecurityElement.Escape turns
                    // &, <, >, quotes and apostrophes into XML entities, which keeps the XML well
                    // formed.
                    sb.Append(System.Security.SecurityElement.Escape(CNullToStr(dt.Rows[i]["BuryContent"])));
                    sb.Append("</Remark>");

                    sb.Append("<CompleteDate CLASS=\"ColC\">");
                    sb.Append((CNullToStr(dt.Rows[i]["ProjectCompleteDate"]) == "" ? "" : CNullToDate(dt.Rows[i]["ProjectCompleteDate"]).ToString("yyyy-MM-dd")));
                    sb.Append("</CompleteDate>");


                    // A null ProcessState becomes -1 and falls to the default empty label.
                    // Non-numeric text would make int.Parse throw a FormatException and fail the
                    // whole query.
                    int processState = int.Parse(dt.Rows[i].IsNull("ProcessState") ? "-1" : dt.Rows[i]["ProcessState"].ToString());
                    string processStateName = string.Empty;
                    switch (processState)
                    {
                        // Codes 0 to 4 map to confirmed, rejected, returned, initiated and
                        // completed; any other number shows nothing.
                        case 0:processStateName = "已确认";break;
                        case 1:processStateName = "已拒绝";break;
                        case 2:processStateName = "已退回";break;
                        case 3:processStateName = "已发起";break;
                        case 4:processStateName="已完工";break;
                        default :processStateName="";break;
                    }
                    sb.Append("<ProcessState CLASS=\"ColC\">");
                    sb.Append(processStateName);
                    sb.Append("</ProcessState>");

                    sb.Append("<IsCanceled CLASS=\"ColC\">");
                    // Here only "0" is valid, and any other value, including null, shows as
                    // invalid.
                    sb.AppendFormat("{0}", dt.Rows[i]["IsCanceled"].ToString() == "0" ? "有效" : "无效");
                    sb.Append("</IsCanceled>");

                    //是否加急
                    sb.AppendFormat("<IsHurry CLASS=\"{0}\">", className);
                    // The label follows the same IsHurry test as className: "1" is urgent, and
                    // everything else, null included, is normal.
                    sb.AppendFormat("{0}", dt.Rows[i]["IsHurry"].ToString() == "1" ? "加急" : "普通");
                    sb.Append("</IsHurry>");

                    sb.Append("<DraftPerson CLASS=\"ColC\">");
                    sb.Append(CNullToStr(dt.Rows[i]["DraftPerson"]));
                    sb.Append("</DraftPerson>");

                    sb.Append("<Action ><![CDATA[\n");
                    // The view link passes TaskID to doView rather than the row ID.
                    sb.Append("<a href=\"javascript:doView('" + dt.Rows[i]["TaskID"].ToString() + "');\" >查看</a>");
                    sb.Append("\n]]></Action>");

                    sb.Append("</Item>");
                }
            }
            else
            {
                sb.Append("<Item>");
                sb.Append("<NoMsg CLASS=\"ColC\">");
                sb.Append("没有单据信息！");
                sb.Append("</NoMsg>");
                sb.Append("</Item>");
            }
            sb.Append("</TABLE>");

            // The XML is escaped with JavaScript escape() encoding; the client unescapes it before
            // parsing.
            return GlobalObject.escape(sb.ToString());
        }
        #endregion

    }
}
