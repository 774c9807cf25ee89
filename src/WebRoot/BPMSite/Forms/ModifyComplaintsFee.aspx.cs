/*
 * Loads the fee-confirmation amounts of one complaint-handling record from BPMDB..BPM_投诉处理单 into
 * the page's text boxes, and writes edited amounts back through an AjaxPro call. On the first
 * request Page_Load takes TaskID from the query string and keeps it in ViewState, and setData
 * reads it from there to select the row; postbacks do not reload it. The save method is called
 * separately from client script. It receives every amount and the payment date as strings, plus
 * its own TaskID, and updates the same row with one UPDATE statement. IsWXShow stays "1" unless
 * the loaded row's 维修级别 column is empty.
 */
using System;
using System.Data;
using System.Data.SqlClient;

using COSystemLib;

using AjaxPro;//用于AJAX

using BPM;
using BPM.Client;
using Newsee.Interface;

using Microsoft.JScript;

namespace WebRoot.BPMSite.Forms
{
	/// <summary>
	/// ModifyComplaintsFee 的摘要说明。
	/// </summary>
	public class ModifyComplaintsFee : COSystemLib.Base.BasePage
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm paramForm;
        protected global::System.Web.UI.WebControls.TextBox xtbxFee_WXFee_GSCD;
        protected global::System.Web.UI.WebControls.TextBox xtbxFee_WXFee_SGDWCD;
        protected global::System.Web.UI.WebControls.TextBox xtbxFee_WXFee_KHZXCD;
        protected global::System.Web.UI.WebControls.TextBox xtbxFee_WXFee_XJ;
        protected global::System.Web.UI.WebControls.TextBox xtbxFee_PCFee_GSCD_PC;
        protected global::System.Web.UI.WebControls.TextBox xtbxFee_PCFee_GSCD_ZS;
        protected global::System.Web.UI.WebControls.TextBox xtbxFee_PCFee_GSCD_QT;
        protected global::System.Web.UI.WebControls.TextBox xtbxFee_PCFee_GSCD_XJ;
        protected global::System.Web.UI.WebControls.TextBox xtbxFee_PCFee_SGDWCD_PC;
        protected global::System.Web.UI.WebControls.TextBox xtbxFee_PCFee_SGDWCD_ZS;
        protected global::System.Web.UI.WebControls.TextBox xtbxFee_PCFee_SGDWCD_QT;
        protected global::System.Web.UI.WebControls.TextBox xtbxFee_PCFee_SGDWCD_XJ;
        protected global::System.Web.UI.WebControls.TextBox xtbxFee_HJ;
        protected global::System.Web.UI.WebControls.TextBox xtbxFee_ZFDate;

        /// <summary>
        /// Holds the query-string task id only during the first request; setData reads the copy
        /// kept in ViewState, and save uses its own parameter instead.
        /// </summary>
        protected string TaskID = string.Empty;
        /// <summary>
        /// Set to "0" only when setData finds an empty 维修级别 value; because it is not kept in
        /// ViewState, every postback starts again at "1".
        /// </summary>
        protected string IsWXShow = "1";
		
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
		/// 页面加载
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Page_Load(object sender, System.EventArgs e)
		{
            // 在此处放置用户代码以初始化页面
            AjaxPro.Utility.RegisterTypeForAjax(typeof(ModifyComplaintsFee));

            // Registration runs on every request so the client proxy for save is always available,
            // but the record is read only on the first request; a postback keeps the values posted
            // in the text boxes.
            if (!this.IsPostBack)
            {
                // A missing TaskID becomes "0"; a non-numeric one is kept as text here and only
                // becomes 0 when setData parses it, so ?TaskID=abc selects the row with TaskID =
                // 0.
                TaskID = Request.QueryString["TaskID"] != null ? Request.QueryString["TaskID"].ToString() : "0";
                this.ViewState["TaskID"] = TaskID;
                this.setData();
            }
		}


        //显示页面数据
        protected override void setData()
        {
            DataTable dt = new DataTable();
            long taskId;
            // TryParse leaves taskId at 0 on failure, and only the parsed long is concatenated
            // into the SQL, so the WHERE clause always holds a number.
            long.TryParse(ViewState["TaskID"].ToString(), out taskId);
            string strSql = "select * from BPMDB..BPM_投诉处理单 " +
                            "where TaskID = " + taskId.ToString() + " " +
                            "";

            //执行并返回查询数据集
            try
            {
                // Any exception from the query or from the column reads below lands in the catch,
                // which shows a query-failed alert and closes the window.
                COSystemLib.DataSource.Query(strSql, null, dt);
                // If several rows share the TaskID, only the first one is shown.
                if (dt != null && dt.Rows.Count > 0)
                {
                    // Each amount is shown with two decimals through the "0.00" format, e.g. a
                    // stored 1500 displays as 1500.00.
                    xtbxFee_WXFee_GSCD.Text = COSystemLib.Base.PublicFuction.CNullToDec(dt.Rows[0]["费用确认_维修费用_公司承担"]).ToString("0.00");
                    xtbxFee_WXFee_SGDWCD.Text = COSystemLib.Base.PublicFuction.CNullToDec(dt.Rows[0]["费用确认_维修费用_施工单位承担"]).ToString("0.00");
                    xtbxFee_WXFee_KHZXCD.Text = COSystemLib.Base.PublicFuction.CNullToDec(dt.Rows[0]["费用确认_维修费用_客户自行承担"]).ToString("0.00");

                    xtbxFee_PCFee_GSCD_PC.Text = COSystemLib.Base.PublicFuction.CNullToDec(dt.Rows[0]["费用确认_赔偿费用_公司承担_赔偿"]).ToString("0.00");
                    xtbxFee_PCFee_GSCD_ZS.Text = COSystemLib.Base.PublicFuction.CNullToDec(dt.Rows[0]["费用确认_赔偿费用_公司承担_住宿"]).ToString("0.00");
                    xtbxFee_PCFee_GSCD_QT.Text = COSystemLib.Base.PublicFuction.CNullToDec(dt.Rows[0]["费用确认_赔偿费用_公司承担_其他"]).ToString("0.00");
                    xtbxFee_PCFee_SGDWCD_PC.Text = COSystemLib.Base.PublicFuction.CNullToDec(dt.Rows[0]["费用确认_赔偿费用_施工单位承担_赔偿"]).ToString("0.00");
                    xtbxFee_PCFee_SGDWCD_ZS.Text = COSystemLib.Base.PublicFuction.CNullToDec(dt.Rows[0]["费用确认_赔偿费用_施工单位承担_住宿"]).ToString("0.00");
                    xtbxFee_PCFee_SGDWCD_QT.Text = COSystemLib.Base.PublicFuction.CNullToDec(dt.Rows[0]["费用确认_赔偿费用_施工单位承担_其他"]).ToString("0.00");

                    // The subtotals and the grand total are read from their own columns and shown
                    // as stored; nothing here adds them up from the item amounts above.
                    xtbxFee_WXFee_XJ.Text = COSystemLib.Base.PublicFuction.CNullToDec(dt.Rows[0]["费用确认_维修费用_小计"]).ToString("0.00");
                    xtbxFee_PCFee_GSCD_XJ.Text = COSystemLib.Base.PublicFuction.CNullToDec(dt.Rows[0]["费用确认_赔偿费用_公司承担_小计"]).ToString("0.00");
                    xtbxFee_PCFee_SGDWCD_XJ.Text = COSystemLib.Base.PublicFuction.CNullToDec(dt.Rows[0]["费用确认_赔偿费用_施工单位承担_小计"]).ToString("0.00");
                    xtbxFee_HJ.Text = COSystemLib.Base.PublicFuction.CNullToDec(dt.Rows[0]["费用确认_合计"]).ToString("0.00");
                    // The payment date goes through CNullToDateString, so its text follows that
                    // helper's format rather than the two-decimal pattern.
                    xtbxFee_ZFDate.Text = COSystemLib.Base.PublicFuction.CNullToDateString(dt.Rows[0]["费用确认_支付日期"]).ToString();

                    if (COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[0]["维修级别"]) == "")
                    {
                        IsWXShow = "0";
                    }
                }
                else
                {
                    // With no matching row, the page writes an alert script that closes the window
                    // and then ends the response, so no form is rendered.
                    Response.Write("<script>alert(\"数据库中不存在此记录！\");window.close();</script>");
                    Response.End();
                }
            }
            catch (Exception)
            {
                Response.Write("<script>alert(\"查询失败！\");window.close();</script>");
                Response.End();
            }           
           
        }

        //保存信息
        [AjaxMethod(AjaxPro.HttpSessionStateRequirement.ReadWrite)]
        public string save(string TaskID, string Fee_WXFee_GSCD, string Fee_WXFee_SGDWCD, string Fee_WXFee_KHZXCD, string Fee_PCFee_GSCD_PC, string Fee_PCFee_GSCD_ZS, string Fee_PCFee_GSCD_QT
            , string Fee_PCFee_SGDWCD_PC, string Fee_PCFee_SGDWCD_ZS, string Fee_PCFee_SGDWCD_QT, string Fee_WXFee_XJ, string Fee_PCFee_GSCD_XJ, string Fee_PCFee_SGDWCD_XJ
            , string Fee_HJ, string Fee_ZFDate)
        {
            // save uses none of the page's controls or ViewState, because it runs as an AjaxPro
            // call with read-write session access; every value must arrive as a parameter.
            string strCode = "0";
            string strSql;
            COSystemLib.Base.ReturnCode rc;

            // Every amount is rewritten as a two-decimal string before it goes into the SQL, e.g.
            // 12.3 becomes 12.30; these strings are inserted unquoted, as numeric literals.
            Fee_WXFee_GSCD = COSystemLib.Base.PublicFuction.CNullToDec(Fee_WXFee_GSCD).ToString("0.00");
            Fee_WXFee_SGDWCD = COSystemLib.Base.PublicFuction.CNullToDec(Fee_WXFee_SGDWCD).ToString("0.00");
            Fee_WXFee_KHZXCD = COSystemLib.Base.PublicFuction.CNullToDec(Fee_WXFee_KHZXCD).ToString("0.00");

            Fee_PCFee_GSCD_PC = COSystemLib.Base.PublicFuction.CNullToDec(Fee_PCFee_GSCD_PC).ToString("0.00");
            Fee_PCFee_GSCD_ZS = COSystemLib.Base.PublicFuction.CNullToDec(Fee_PCFee_GSCD_ZS).ToString("0.00");
            Fee_PCFee_GSCD_QT = COSystemLib.Base.PublicFuction.CNullToDec(Fee_PCFee_GSCD_QT).ToString("0.00");
            Fee_PCFee_SGDWCD_PC = COSystemLib.Base.PublicFuction.CNullToDec(Fee_PCFee_SGDWCD_PC).ToString("0.00");
            Fee_PCFee_SGDWCD_ZS = COSystemLib.Base.PublicFuction.CNullToDec(Fee_PCFee_SGDWCD_ZS).ToString("0.00");
            Fee_PCFee_SGDWCD_QT = COSystemLib.Base.PublicFuction.CNullToDec(Fee_PCFee_SGDWCD_QT).ToString("0.00");

            // The subtotals and the total are stored as the caller sends them; they are not
            // recomputed here from the item amounts.
            Fee_WXFee_XJ = COSystemLib.Base.PublicFuction.CNullToDec(Fee_WXFee_XJ).ToString("0.00");
            Fee_PCFee_GSCD_XJ = COSystemLib.Base.PublicFuction.CNullToDec(Fee_PCFee_GSCD_XJ).ToString("0.00");
            Fee_PCFee_SGDWCD_XJ = COSystemLib.Base.PublicFuction.CNullToDec(Fee_PCFee_SGDWCD_XJ).ToString("0.00");
            Fee_HJ = COSystemLib.Base.PublicFuction.CNullToDec(Fee_HJ).ToString("0.00");

            // An empty or null payment date defaults to today in yyyy-MM-dd form, so the date
            // column never receives an empty string from this method.
            if (string.IsNullOrEmpty(Fee_ZFDate))
            {
                Fee_ZFDate = DateTime.Now.ToString("yyyy-MM-dd");
            }

            long taskId;
            // The TaskID parameter hides the page field; if it does not parse, taskId stays 0 and
            // the update targets TaskID = 0.
            long.TryParse(TaskID, out taskId);
            
            // The date is the only quoted value, so its single quotes are doubled to keep the
            // literal closed.
            strSql = "update BPMDB..BPM_投诉处理单 Set " +
                        "[费用确认_维修费用_公司承担] = " + Fee_WXFee_GSCD + ", " +
                        "[费用确认_维修费用_施工单位承担] = " + Fee_WXFee_SGDWCD + ", " +
                        "[费用确认_维修费用_客户自行承担] = " + Fee_WXFee_KHZXCD + ", " +
                        "[费用确认_赔偿费用_公司承担_赔偿] = " + Fee_PCFee_GSCD_PC + ", " +
                        "[费用确认_赔偿费用_公司承担_住宿] = " + Fee_PCFee_GSCD_ZS + ", " +
                        "[费用确认_赔偿费用_公司承担_其他] = " + Fee_PCFee_GSCD_QT + ", " +
                        "[费用确认_赔偿费用_施工单位承担_赔偿] = " + Fee_PCFee_SGDWCD_PC + ", " +
                        "[费用确认_赔偿费用_施工单位承担_住宿] = " + Fee_PCFee_SGDWCD_ZS + ", " +
                        "[费用确认_赔偿费用_施工单位承担_其他] = " + Fee_PCFee_SGDWCD_QT + ", " +
                        "[费用确认_维修费用_小计] = " + Fee_WXFee_XJ + ", " +
                        "[费用确认_赔偿费用_公司承担_小计] = " + Fee_PCFee_GSCD_XJ + ", " +
                        "[费用确认_赔偿费用_施工单位承担_小计] = " + Fee_PCFee_SGDWCD_XJ + ", " +
                        "[费用确认_合计] = " + Fee_HJ + ", " +
                        "[费用确认_支付日期] = '" + Fee_ZFDate.Replace("'", "''") + "' " +
                        "where TaskID = " + taskId.ToString() + "";


            // Only the ReturnCode's Code is reported back; it is turned into a string and passed
            // through the JScript escape function before it reaches the client.
            rc = COSystemLib.DataSource.Execute(strSql, null);
            strCode = rc.Code.ToString();
            return GlobalObject.escape(strCode);

        }

	}
}
