/*
 * Renders the configuration attachment of a purchase contract by filling a stored HTML report
 * template and writing it as the whole response. Page_Load checks the posted TID and closes the
 * window when it is missing or invalid. SetContractSettingsInfo loads the template, passes it
 * through SetContractInfo for the contract placeholders, and then swaps {配置附件} for the table rows
 * built by SetChargeStandardInfo. Placeholders with no data become empty text, and the pattern
 * image block is always removed from the output.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using ReportManagerLib;

namespace WebRoot.MausoleumManagement.Sales
{
    public class PrintContractSettings : BasePage
    {
        protected HtmlForm form1;

        public int ID = 0;
        /// <summary>
        /// Used only to format the error page when no template is defined.
        /// </summary>
        ReportManagerLib.Report rt = new ReportManagerLib.Report();

        protected void Page_Load(object sender, EventArgs e)
        {
            try
            {
                // Int32.Parse throws on null or non-numeric input, and the catch turns that into
                // 0.
                ID = Int32.Parse(Request.Form["TID"]);
            }
            catch
            {
                ID = 0;
            }
            //如果通过非法程序,则返回此页面
            if (ID == 0)
            {
                COSystemLib.Base.PublicFuction.PopMsg("对不起，您没有通过正规途径来打印页面！");
                Response.Write("<script language='javascript'>window.close();</script>");
                // Ends the response so no query runs with ID 0.
                Response.End();
            }
            SetContractSettingsInfo(ID);
        }

        private void SetContractSettingsInfo(int tid)
        {
            DataTable tb = new DataTable();
            string strSql;
            try
            {
                // With no ORDER BY, "top 1" takes whichever matching definition the database
                // returns first.
                strSql = "select top 1 * from System_ReportDefinition \n" +
                  " where MenuID='201520' and reportname='合同配置附件' \n";
                COSystemLib.DataSource.Query(strSql, null, tb);
            }
            catch (Exception e)
            {
                // Rethrows with only the message, so the original exception type and stack are not
                // kept.
                throw new Exception(e.Message);
            }

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // Without a template an error page is written and the response ends, so nothing below
            // runs.
            if (tb == null || tb.Rows.Count < 1)
            {
                sb.Append(rt.ReportError("系统还没有设置此报表模板，请到报表设置中去设置！"));
                Response.Clear();
                Response.Write(sb.ToString());
                Response.End();
                return;
            }

            string tmpl = tb.Rows[0]["ReportContent"].ToString();

            string Content = tmpl;
            // Contract placeholders are filled first. SetContractInfo leaves {配置附件} alone, so the
            // second step still finds it.
            Content = SetContractInfo(Content, tid);
            Content = Content.Replace("{配置附件}", SetChargeStandardInfo(tid));
            sb.Append(Content);
            Response.Clear();
            Response.Write(sb.ToString());
            Response.End();
        }

        //获取墓穴信息
        private string SetContractInfo(string TmpContent,int tid)
        {
            // Starts from the template so that the cleanup below runs even when the query fails or
            // finds no row.
            string tmpstring = TmpContent;

            string strSQL = @"select a.ContractID,i.BusinessID,f.ResName,f.HouseName, 
h.ParamValueName as GraveNumName,j.UserName,d.PatternID,d.Remark,isnull(d.FileID,0) as FileID 
from Lmgl_Charge_TombBuy a 
inner join Lmgl_Charge_Choose b on b.NegotiationID = a.NegotiationID and b.HouseID = a.HouseID  
left join CRM_RoomPattern d on d.ID = b.RoomPatternID 
left join Crm_HouseInfo f on f.ID = a.HouseID  
left join CRM_RoomInfo g on g.HouseID = a.HouseID 
left join System_ParamValue h on h.ParamValue = g.GraveNum and h.ParamTypeID = '20051005' 
inner join Lmgl_Charge_Negotiation i on i.ID = a.NegotiationID 
left join System_Users j on j.UserID = i.OpUserID 
 WHERE a.ID= " + tid.ToString();

            DataTable tb = new DataTable();
            try
            {
                COSystemLib.DataSource.Query(strSQL, null, tb);
                // Only the first row is used. Values are HTML-encoded because they are put
                // straight into the HTML template.
                if (tb != null && tb.Rows.Count>0)
                {
                    tmpstring = tmpstring.Replace("{合同编号}", HttpUtility.HtmlEncode(tb.Rows[0]["ContractID"].ToString()));
                    tmpstring = tmpstring.Replace("{经办人}", HttpUtility.HtmlEncode(tb.Rows[0]["UserName"].ToString()));
                    tmpstring = tmpstring.Replace("{墓位号}", HttpUtility.HtmlEncode(tb.Rows[0]["ResName"].ToString()));
                    tmpstring = tmpstring.Replace("{穴型}", HttpUtility.HtmlEncode(tb.Rows[0]["GraveNumName"].ToString()));
                    tmpstring = tmpstring.Replace("{墓位路径}", HttpUtility.HtmlEncode(tb.Rows[0]["HouseName"].ToString()));
                    tmpstring = tmpstring.Replace("{墓型编号}", HttpUtility.HtmlEncode(tb.Rows[0]["PatternID"].ToString()));
                    tmpstring = tmpstring.Replace("{墓型材料}", HttpUtility.HtmlEncode(tb.Rows[0]["Remark"].ToString()));
                }
            }
            catch (Exception ex)
            {
            }
            // Clears any placeholder left unfilled because no row was found or the query failed.
            // The image heading and the four image items are always removed, but only where the
            // markup matches these strings exactly.
            tmpstring = tmpstring.Replace("{合同编号}", "");
            tmpstring = tmpstring.Replace("{经办人}", "");
            tmpstring = tmpstring.Replace("{墓位号}", "");
            tmpstring = tmpstring.Replace("{穴型}", "");
            tmpstring = tmpstring.Replace("{墓位路径}", "");
            tmpstring = tmpstring.Replace("{墓型编号}", "");
            tmpstring = tmpstring.Replace("{墓型材料}", "");
            tmpstring = tmpstring.Replace("<div>墓型图片：</div>", "");
            tmpstring = tmpstring.Replace("<li>{墓型图片1}</li>", "");
            tmpstring = tmpstring.Replace("<li>{墓型图片2}</li>", "");
            tmpstring = tmpstring.Replace("<li>{墓型图片3}</li>", "");
            tmpstring = tmpstring.Replace("<li>{墓型图片4}</li>", "");
            return tmpstring;
        }

        //获取墓型图片
        private string SetRoomPatternPic(string TmpContent, string FileID)
        {
            string tmpstring = TmpContent;

            long fileNo;
            // A FileID that is not numeric returns the template unchanged, so only a parsed number
            // is ever put into the query text.
            if (!long.TryParse(FileID, out fileNo))
            {
                return tmpstring;
            }

            DataTable tb = new DataTable();
            string strSQL = @"select URL from System_File 
where FileID = " + fileNo.ToString() + " order by DateTime asc\r\n";
            try
            {
                COSystemLib.DataSource.Query(strSQL, null, tb);
                string url = string.Empty;
                string img = string.Empty;
                // Files are taken oldest first, and rows one to four fill slots 1 to 4; any
                // further rows are skipped. Each URL is prefixed with "../../" to resolve from
                // this page. A failure leaves the slots filled so far in place.
                for (int i = 0; i < tb.Rows.Count; i++)
                {
                    url = tb.Rows[i]["URL"].ToString();
                    url = "../../" + url;
                    img="<img src=\"" + url + "\" />";
                    if(i==0)
                    {
                        tmpstring = tmpstring.Replace("{墓型图片1}", img);
                    }
                    else if (i == 1)
                    {
                        tmpstring = tmpstring.Replace("{墓型图片2}", img);
                    }
                    else if (i == 2)
                    {
                        tmpstring = tmpstring.Replace("{墓型图片3}", img);
                    }
                    else if (i == 3)
                    {
                        tmpstring = tmpstring.Replace("{墓型图片4}", img);
                    }
                }
            }
            catch (Exception ex)
            {
            }
            return tmpstring;
        }

        //获取付费项目信息
        private string SetChargeStandardInfo(int TID)
        {
            StringBuilder reslut = new StringBuilder();
            DataTable tb = new DataTable();
            // Left joins from the purchase mean that a purchase with no matching detail rows still
            // yields one row of nulls. Through isnull that row shows Price 0.00 and Amount 0 in
            // otherwise empty cells. Price is cast to two decimals and Amount to an integer.
            string strSQL = @"select c.ChargeID,c.ChargeName,c.Specification,d.ParamValueName as PriceUnitName, 
convert(decimal(18,2),isnull(b.Price,0)) as Price,convert(int,isnull(b.Amount,0)) as Amount,
b.ActualChargeSum,b.Remark,b.PaidChargeSum 
from Lmgl_Charge_TombBuy a 
left join Lmgl_Charge_CustomerChargeDetail b on b.NegotiationID = a.NegotiationID and b.ChargeItemID = 2 
left join Lmgl_Charge_ChargeStandard c on c. ID = b.ChargeID 
left join System_ParamValue d on d.ParamValue = c.PriceUnit and d.ParamTypeID = '20150510'
where a.ID = " + TID.ToString() + " order by b.ID asc \r\n";
            try
            {
                COSystemLib.DataSource.Query(strSQL, null, tb);
                string ChargeID = string.Empty;
                string ChargeName = string.Empty;
                string Specification = string.Empty;
                string PriceUnitName = string.Empty;
                string Price = string.Empty;
                string Amount = string.Empty;
                string ActualChargeSum = string.Empty;
                string Remark = string.Empty;
                string PaidChargeSum = string.Empty;
                for (int i = 0; i < tb.Rows.Count; i++)
                {
                    ChargeID = tb.Rows[i]["ChargeID"].ToString();
                    ChargeName = tb.Rows[i]["ChargeName"].ToString();
                    Specification = tb.Rows[i]["Specification"].ToString();
                    PriceUnitName = tb.Rows[i]["PriceUnitName"].ToString();
                    Price = tb.Rows[i]["Price"].ToString();
                    Amount = tb.Rows[i]["Amount"].ToString();
                    ActualChargeSum = tb.Rows[i]["ActualChargeSum"].ToString();
                    Remark = tb.Rows[i]["Remark"].ToString();
                    PaidChargeSum = tb.Rows[i]["PaidChargeSum"].ToString();
                    // Each detail row becomes one <tr> with nine cells. Text cells are
                    // HTML-encoded, numbers are written as they are, and &nbsp; keeps empty cells
                    // from collapsing.
                    reslut.Append("<tr>");
                    reslut.Append("<td class=\"rightborder bottomborder\" align=\"center\">" + HttpUtility.HtmlEncode(ChargeID) + "&nbsp;</td>");
                    reslut.Append("<td class=\"rightborder bottomborder\">" + HttpUtility.HtmlEncode(ChargeName) + "&nbsp;</td>");
                    reslut.Append("<td class=\"rightborder bottomborder\">" + HttpUtility.HtmlEncode(Specification) + "&nbsp;</td>");
                    reslut.Append("<td class=\"rightborder bottomborder\" align=\"center\">" + HttpUtility.HtmlEncode(PriceUnitName) + "&nbsp;</td>");
                    reslut.Append("<td class=\"rightborder bottomborder\" align=\"right\">" + Amount + "&nbsp;</td>");
                    reslut.Append("<td class=\"rightborder bottomborder\" align=\"right\">" + Price + "&nbsp;</td>");
                    reslut.Append("<td class=\"rightborder bottomborder\" align=\"right\">" + ActualChargeSum + "&nbsp;</td>");
                    reslut.Append("<td class=\"rightborder bottomborder\" align=\"right\">" + PaidChargeSum + "&nbsp;</td>");
                    reslut.Append("<td class=\"bottomborder\">" + HttpUtility.HtmlEncode(Remark) + "&nbsp;</td>");
                    reslut.Append("</tr>");
                }
            }
            catch (Exception ex)
            {
                // Rows added before a failure are kept, and the method returns whatever was built.
                reslut.Append("");
            }
            return reslut.ToString();
        }
    }
}
