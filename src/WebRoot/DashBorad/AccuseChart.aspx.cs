/*
 * Serves complaint report data to a dashboard page through AjaxPro methods. Each method takes a
 * condition string, runs a BPMProc report and returns a string passed through the JScript escape
 * function. Draw1 and Draw1_1 build chart set elements with drill-down links, and Draw1 adds a
 * summary table. Draw2, Draw5 and Draw4 return the first result row as JSON, or ({ID:-1}) when
 * there is none. Draw3 builds a whole chart element for three upgrade counts plus a matching
 * table. JsText encodes every value placed inside the generated JavaScript links.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Text;
using AjaxPro;
using COSystemLib.Base;

namespace WebRoot.DashBorad
{
	public class AccuseChart : COSystemLib.Base.BasePage
	{
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlInputText BeginDate;
        protected System.Web.UI.HtmlControls.HtmlInputText EndDate;
        protected System.Web.UI.HtmlControls.HtmlInputText BeginDate5;
        protected System.Web.UI.HtmlControls.HtmlInputText EndDate5;
        protected System.Web.UI.HtmlControls.HtmlInputText BeginDate2;
        protected System.Web.UI.HtmlControls.HtmlInputText EndDate2;
        protected System.Web.UI.HtmlControls.HtmlInputText BeginDate3;
        protected System.Web.UI.HtmlControls.HtmlInputText EndDate3;

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // The type is registered on every load so that AjaxPro emits the client proxy script
            // through which the page calls these methods.
            AjaxPro.Utility.RegisterTypeForAjax(typeof(AccuseChart));
        }
        #region Ajax的方法

        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Draw1(string Condition)
        {
            // Condition passes through BPMProc.StrToDate and then becomes a parameter table; its
            // @BeginDate and @EndDate entries feed both the report and the leaf links.
            var cObj = PublicFunction.Str2HashTable(BPMProc.StrToDate(Condition));
            var table = new BPMProc().BPM_ComplaintReport_ServicesType(cObj);            
            
            StringBuilder strb = new StringBuilder();
            StringBuilder strb2 = new StringBuilder();
            Int64 total = 0;
            for (int i = 0; i < table.Rows.Count; i++)
            {
                var Link = "";
                var r = table.Rows[i];
                // IsLeaf 0 means the type has subtypes, so its slice drills down through Draw1_1;
                // a leaf links to the complaint list for its date range and type.
                if (PublicFuction.CNullToInt(r["IsLeaf"]) == 0)
                {
                    Link = " link=\"javascript:Draw1_1('" + JsText(r["ServicesTypeID"]) + "','" + JsText(Condition) + "');\" ";
                }
                else
                {
                    Link = " link=\"javascript:ShowComplaintListByServicesTypeID('" + JsText(cObj["@BeginDate"]) + "','" + JsText(cObj["@EndDate"]) + "','" + JsText(r["ServicesTypeID"]) + "','" + JsText(r["ServiceTypeName"]) + "');\" ";                    
                }
                
                // Types with zero complaints get no chart slice at all but still get a table row
                // below.
                if(PublicFuction.CNullToInt64(r["ComplainCount"]) > 0)
                strb.Append("<set name=\"" + r["ServiceTypeName"].ToString() +
                            "\" isSliced=\"0\"  value=\"" + r["ComplainCount"].ToString() + "\" " +
                            (PublicFuction.CNullToInt64(r["ComplainCount"]) > 0 ? Link : string.Empty) + "/>");                            
                
                // The count in the table always links to Draw1_1 whatever IsLeaf says, and an
                // empty count is shown as 0.
                strb2.Append("<tr><td class=\"TdLeft\">" + r["ServiceTypeName"].ToString() + "</td><td><a href=\"javascript:Draw1_1('" + JsText(r["ServicesTypeID"]) + "','" + JsText(Condition) + "');\" class=\"Blue\">" + (r["ComplainCount"].ToString().Equals(string.Empty) ? "0" : r["ComplainCount"].ToString()) + "</a></td></tr>");
                // CNullToInt64 lets null counts add nothing, so total is the sum shown in the
                // final table row.
                total += PublicFuction.CNullToInt64(r["ComplainCount"]);
            }

            strb2.Append("<tr><td class=\"TdLeft\">总计</td><td>" + total + "</td></tr>");
            // The separator marks where the set elements end and the table rows begin in the one
            // returned string.
            strb.Append("※");
            strb.Append(strb2);

            return Microsoft.JScript.GlobalObject.escape(strb.ToString());
        }

        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Draw1_1(long ServicesTypeID,string Condition)
        {
            var cObj = PublicFunction.Str2HashTable(BPMProc.StrToDate(Condition));
            // The same report call is narrowed by adding the clicked service type as
            // @ServicesTypeID.
            cObj.Add("@ServicesTypeID", ServicesTypeID.ToString());
            var table = new BPMProc().BPM_ComplaintReport_ServicesType(cObj);

            
            StringBuilder strb = new StringBuilder();
            
            for (int i = 0; i < table.Rows.Count; i++)
            {
                var Link = "";
                var r = table.Rows[i];
                // The leaf rule is the same as in Draw1, but a non-leaf drills further through
                // Draw1_2; unlike Draw1, zero-count rows still get a set element, and no table is
                // added.
                if (PublicFuction.CNullToInt(r["IsLeaf"]) == 0)
                {
                    Link = " link=\"javascript:Draw1_2('" + JsText(r["ServicesTypeID"]) + "','" + JsText(Condition) + "');\" ";
                }
                else
                {
                    Link = " link=\"javascript:ShowComplaintListByServicesTypeID('" + JsText(cObj["@BeginDate"]) + "','" + JsText(cObj["@EndDate"]) + "','" + JsText(r["ServicesTypeID"]) + "','" + JsText(r["ServiceTypeName"]) + "');\" ";
                }
                strb.Append("<set label=\"" + r["ServiceTypeName"].ToString() + "\"  value=\"" + r["ComplainCount"].ToString() + "\" " + (PublicFuction.CNullToInt64(r["ComplainCount"]) > 0 ? Link : string.Empty) + "/>");
            }
            
            return Microsoft.JScript.GlobalObject.escape(strb.ToString());
        }

        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Draw2(string Condition)
        {
            var cObj = PublicFunction.Str2HashTable(BPMProc.StrToDate(Condition));
            var table = new BPMProc().BPM_ComplaintReport_Fee(cObj);
            StringBuilder strb = new StringBuilder();
            if (table.Rows.Count > 0)
            {
                // Only the first row is serialized, as a single JSON object.
                strb.Append(PublicFunction.Data2Json(table.Rows[0]));
            }
            else
            {
                // ({ID:-1}) is the reply when the report returns no rows.
                strb.Append("({ID:-1})");
            }

            return Microsoft.JScript.GlobalObject.escape(strb.ToString());
        }


        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Draw5(string Condition)
        {
            var cObj = PublicFunction.Str2HashTable(BPMProc.StrToDate(Condition));
            // Follows the same pattern as Draw2, with the average processing time report in place
            // of the fee report.
            var table = new BPMProc().BPM_Complaint_ProcessingTime_AvgByDay(cObj);
            StringBuilder strb = new StringBuilder();
            if (table.Rows.Count > 0)
            {
                strb.Append(PublicFunction.Data2Json(table.Rows[0]));
            }
            else
            {
                strb.Append("({ID:-1})");
            }

            return Microsoft.JScript.GlobalObject.escape(strb.ToString());
        }

        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Draw3(string Condition)
        {
            // GetDateStr must yield exactly "begin~end"; any other shape returns an empty,
            // unescaped string.
            var tmp = BPMProc.GetDateStr( Condition);
            var BT = tmp.Split('~');
            string BeginDate = string.Empty, EndDate = string.Empty;
            if (BT.Length == 2)
            {
                BeginDate = BT[0];
                EndDate = BT[1];
            }
            else
            {
                return "";
            }
            // Condition is rebuilt as key∝value pairs, each ended by §, for Str2HashTable; begin A
            // and end B give "@BeginDate∝A§@EndDate∝B§".
            Condition = "@BeginDate∝" + BeginDate + "§@EndDate∝" + EndDate + "§";

            var cObj = COSystemLib.Base.PublicFunction.Str2HashTable(Condition);
            var table = new BPMProc().BPM_ComplaintReport_Upgrade(cObj);
            StringBuilder strb = new StringBuilder();

            strb.Append("<chart palette=\"2\" animation=\"1\"  YAxisName='个数' decimals=\"0\"  baseFontSize ='12' xAxisName='投诉升级类型' formatNumberScale=\"0\" numbersuffix=\"\" showValues=\"0\" numDivLines=\"4\" legendPosition=\"BOTTOM\">");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                var r = table.Rows[i];
                // Link and Link2 wrap a level number passed to ShowComplaintList with the date
                // range: 2 goes with YellowCount, 3 with OrangeCount and 4 with RedCount.
                var Link = " link=\"JavaScript:ShowComplaintList('" + JsText(BeginDate) + "','" + JsText(EndDate) + "','";
                var Link2 = "');\"";
                strb.Append("<set label='黄色'  value='" + (r["YellowCount"].ToString().Equals(string.Empty) ? "0" : r["YellowCount"].ToString()) + "' color='f4fe00' " + (Link) + "2" + (Link2) + "/>");
                strb.Append("<set label='橙色'  value='" + (r["OrangeCount"].ToString().Equals(string.Empty) ? "0" : r["OrangeCount"].ToString()) + "' color='f68c09'  " + (Link) + "3" + (Link2) + "/>");
                strb.Append("<set label='红色'  value='" + (r["RedCount"].ToString().Equals(string.Empty) ? "0" : r["RedCount"].ToString()) + "' color='f00108'   " + (Link) + "4" + (Link2) + "/>");
            }
            strb.Append("</chart>");
            // Here § divides the chart XML from the table rows, where Draw1 uses ※.
            strb.Append("§");
            for (int i = 0; i < table.Rows.Count; i++)
            {
                var r = table.Rows[i];
                strb.Append("<tr><td class=\"TdLeft\">黄色</td><td>" + (r["YellowCount"].ToString().Equals(string.Empty) ? "0" : r["YellowCount"].ToString()) + "</td></tr>");
                strb.Append("<tr><td class=\"TdLeft\">橙色</td><td>" + (r["OrangeCount"].ToString().Equals(string.Empty) ? "0" : r["OrangeCount"].ToString()) + "</td></tr>");
                strb.Append("<tr><td class=\"TdLeft\">红色</td><td>" + (r["RedCount"].ToString().Equals(string.Empty) ? "0" : r["RedCount"].ToString()) + "</td></tr>");
            }

           return Microsoft.JScript.GlobalObject.escape(strb.ToString());


       }

        [AjaxPro.AjaxMethod(HttpSessionStateRequirement.ReadWrite)]
        public string Draw4(string Condition)
        {
            // Unlike the other methods, Condition skips StrToDate, so the caller must already send
            // the key∝value format.
            var cObj = COSystemLib.Base.PublicFunction.Str2HashTable(Condition);
            var table = new BPMProc().BPM_ComplaintReport_Complete(cObj);
            StringBuilder strb = new StringBuilder();

            if (table.Rows.Count > 0)
            {
                strb.Append(PublicFunction.Data2Json(table.Rows[0]));
            }
            else
            {
                strb.Append("({ID:-1})");
            }

            return Microsoft.JScript.GlobalObject.escape(strb.ToString());
        }

        #endregion

        private static string JsText(object value)
        {
            return HttpUtility.JavaScriptStringEncode(Convert.ToString(value)).Replace("%", "\\u0025");
        }
    }
}
