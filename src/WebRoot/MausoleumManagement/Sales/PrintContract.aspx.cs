/*
 * Prepares the field data for printing a purchase contract from a Word template. Page_Load reads
 * the record ID from the posted TID field and closes the window when it is missing or invalid. It
 * then joins the contract fields from GetContractInfo with the user fields from
 * GetCustomerUserInfo and stores the result in hdnAll. Each field is written as name∝value, with §
 * between fields. The number of user rows picks the template: one row selects the single variant,
 * two the double, and any other count keeps the default.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using AjaxPro;

namespace WebRoot.MausoleumManagement.Sales
{
    public class PrintContract : BasePage
    {
        protected HtmlForm form1;
        protected HtmlInputHidden hdnAll;

        /// <summary>
        /// Stays 0 when TID is missing or not an integer. 0 is treated as an invalid entry.
        /// </summary>
        public int ID = 0;
        /// <summary>
        /// File name of the template to load; its final value is settled by the user count in
        /// Page_Load.
        /// </summary>
        public string Template = "";    //需要读取到客户端的模板内容

        protected void Page_Load(object sender, EventArgs e)
        {
            Template = "示例陵园合同.doc";

            try
            {
                // Int32.Parse throws on null or non-numeric input, and the catch maps any such
                // failure to 0.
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
                // Response.End stops the page here, so neither query runs with ID 0.
                Response.End();
            }

            //使用使用人数量判断模板选择
            int iTemplatesType = 0;

            // GetCustomerUserInfo sets iTemplatesType through its out parameter. The contract
            // fields come first, and the user block, whose last field has no trailing §, comes
            // last.
            string userInfo = GetContractInfo(ID.ToString()) + GetCustomerUserInfo(ID.ToString(), out iTemplatesType);

            if (iTemplatesType == 1)
            {
                Template = "示例陵园合同-单穴.doc";
            }
            else if (iTemplatesType == 2)
            {
                Template = "示例陵园合同-双穴.doc";
            }

            // The combined name∝value string is handed to the client through this hidden field.
            hdnAll.Value = userInfo;
        }

        //获取合同基本信息
        private string GetContractInfo(string ID)
        {
            // Stays empty if the query or any conversion fails. The catch then writes a
            // close-window script, but the page still goes on.
            string result = "";

            // The purchase, choose, customer and negotiation tables are inner-joined, so a
            // purchase missing any of them returns no row. Rows[0] then throws and the catch runs.
            // The pattern, house, room and parameter lookups are left joins and may be null.
            string strSQL = @"select a.Emptor,a.EmptorPhone,a.EmptorAddress,a.ActualChargeSum,a.ContractID,a.ContractDate,a.EarnestSum,i.BusinessID,c.CustomerName,c.MobilePhone + ' ' + c.Phone as CustomerPhone,c.MailAddress, 
d.BelongHouseName + '(' + e.ParamValueName + ')' + d.RoomPatternName + '：'+d.Remark+'' as RoomPatternName, 
f.HouseName,h.ParamValueName as GraveNumName, 
(select ResName from Crm_HouseInfo where PrecinctID = f.PrecinctID and ResKind = 1) as ResName 
from Lmgl_Charge_TombBuy a  
inner join Lmgl_Charge_Choose b on b.NegotiationID = a.NegotiationID and b.HouseID = a.HouseID  
inner join Lmgl_Tenement_CustomerInfo c on c.ID = a.CustomerID 
left join CRM_RoomPattern d on d.ID = b.RoomPatternID  
left join System_ParamValue e on e.ParamValue = d.GraveNum and e.ParamTypeID = '20051005' 
left join Crm_HouseInfo f on f.ID = a.HouseID  
left join CRM_RoomInfo g on g.HouseID = a.HouseID 
left join System_ParamValue h on h.ParamValue = g.GraveNum and h.ParamTypeID = '20051005' 
inner join Lmgl_Charge_Negotiation i on i.ID = a.NegotiationID
 WHERE a.ID= " + ID;

            DataTable tb = new DataTable();
            try
            {
                COSystemLib.DataSource.Query(strSQL, null, tb);
                // Only the first row is read, even if the room join returns more than one.
                int rowindex = 0;
                string ActualChargeSum = tb.Rows[rowindex]["ActualChargeSum"].ToString();
                string EarnestSum = tb.Rows[rowindex]["EarnestSum"].ToString();
                string ContractID = tb.Rows[rowindex]["ContractID"].ToString();
                string BusinessID = tb.Rows[rowindex]["BusinessID"].ToString();
                string Emptor = tb.Rows[rowindex]["Emptor"].ToString();
                string EmptorPhone = COSystemLib.Base.PublicFuction.CNullToStr(tb.Rows[rowindex]["EmptorPhone"]);
                string EmptorAddress = COSystemLib.Base.PublicFuction.CNullToStr(tb.Rows[rowindex]["EmptorAddress"]);
                string RoomPatternName = COSystemLib.Base.PublicFuction.CNullToStr(tb.Rows[rowindex]["RoomPatternName"]);
                string ResName = COSystemLib.Base.PublicFuction.CNullToStr(tb.Rows[rowindex]["ResName"]);
                // Removes every occurrence of "ResName-" from the house path. For example, ResName
                // "A" and HouseName "A-3-12" give "3-12".
                string HouseName = COSystemLib.Base.PublicFuction.CNullToStr(tb.Rows[rowindex]["HouseName"]).Replace(ResName + "-", "");
                string GraveNumName = COSystemLib.Base.PublicFuction.CNullToStr(tb.Rows[rowindex]["GraveNumName"]);
                // A null date becomes "", which Convert.ToDateTime rejects, so the catch runs. The
                // long date text follows the current culture.
                string ContractDate = Convert.ToDateTime(COSystemLib.Base.PublicFuction.CNullToStr(tb.Rows[rowindex]["ContractDate"])).ToLongDateString().ToString();

                //付款方式
                string PaymentCondition = "";
                // A positive earnest gives deposit-plus-balance wording; otherwise the text asks
                // for full payment. Example: total 50000 and earnest 10000 give a balance of
                // 40000, written both through ToMoneyCN and as ￥40000. Amounts are rounded to
                // whole units with "0" before Convert.ToInt32. A null sum becomes "" and
                // Convert.ToDecimal throws.
                if (Convert.ToDecimal(EarnestSum) > 0)
                {
                    decimal sSurplusSum = Convert.ToDecimal(ActualChargeSum) - Convert.ToDecimal(EarnestSum);
                    PaymentCondition = "在合同签定当日支付 " + Convert.ToDecimal(EarnestSum).ToString("0") + " 元定金，并在合同签订之日起7个工作日内付清余款，计人民币： " + new COSystemLib.Base.PublicFuction().ToMoneyCN(Convert.ToInt32(Convert.ToDecimal(sSurplusSum).ToString("0"))) + " （￥" + sSurplusSum.ToString("0") + "）。";
                }
                else
                {
                    PaymentCondition = "在合同签订当日付清全款 " + new COSystemLib.Base.PublicFuction().ToMoneyCN(Convert.ToInt32(Convert.ToDecimal(ActualChargeSum).ToString("0"))) + " （￥" + Convert.ToDecimal(ActualChargeSum).ToString("0") + "）。";
                }

                // The contract date is written under two field names, one for each date slot in
                // the template.
                result = "合同编号∝" + ContractID + "§签约日期1∝" + ContractDate + "§签约日期2∝" + ContractDate + "§买受人姓名∝" + Emptor + "§买受人联系电话∝" + EmptorPhone + "§买受人联系地址∝" + EmptorAddress + "§" +
                    "墓位路径∝" + HouseName + "§墓型∝" + RoomPatternName + "§墓位穴数∝" + GraveNumName + "§洽谈总价小写∝" + Convert.ToDecimal(ActualChargeSum).ToString("0") + "§洽谈总价大写∝" + new COSystemLib.Base.PublicFuction().ToMoneyCN(Convert.ToInt32(Convert.ToDecimal(ActualChargeSum).ToString("0"))) + "§付款方式∝" + PaymentCondition + "§";
            }
            catch (Exception ex)
            {
                COSystemLib.Base.PublicFuction.PopMsg("对不起，您要查找的数据不存在！");
                Response.Write("<script language='javascript'>window.close();</script>");
            }

            return result;
        }

        //获取使用人信息
        private string GetCustomerUserInfo(string ID,out int userCount)
        {
            string reslut = "";
            // Users are ordered by the link row ID, so numbering them 1 to 3 stays stable between
            // prints. Gender '1' and '0' map to labels, and anything else maps to empty text.
            string strSQL = @"select d.CustomerName,d.MailAddress, 
case d.Gender when '1' then '男' when '0' then '女' else '' end as GenderName 
from Lmgl_Charge_TombBuy a 
inner join Lmgl_Charge_Negotiation b on b.ID = a.NegotiationID  
left join Lmgl_Charge_NegotiationCustomerUser c on c.NegotiationID = b.ID  
left join Lmgl_Tenement_CustomerInfo d on d.ID = c.CustomerUserID 
 WHERE a.ID= " + ID + @" 
order by c.ID asc";

            DataTable tb = new DataTable();
            // Set before the try so the out parameter is assigned even when the query throws; the
            // count is then 0.
            userCount = 0;
            try
            {
                COSystemLib.DataSource.Query(strSQL, null, tb);
                string result1 = "";
                // The left joins give one row of nulls when a purchase has no users. That row
                // still counts as 1 and selects the single template.
                userCount = tb.Rows.Count;
                for (int i = 0; i < tb.Rows.Count; i++)
                {
                    string UserName = COSystemLib.Base.PublicFuction.CNullToStr(tb.Rows[i]["CustomerName"]);
                    string CustomerMailAddress = COSystemLib.Base.PublicFuction.CNullToStr(tb.Rows[i]["MailAddress"]);
                    string Gender = COSystemLib.Base.PublicFuction.CNullToStr(tb.Rows[i]["GenderName"]);

                    // The first three users fill numbered fields, and any further users go into
                    // result1.
                    if (i == 0)
                    {
                        reslut += "使用人姓名1∝" + UserName + "§使用人性别1∝" + Gender + "§使用人联系地址1∝" + CustomerMailAddress + "§";
                    }
                    else if (i == 1)
                    {
                        reslut += "使用人姓名2∝" + UserName + "§使用人性别2∝" + Gender + "§使用人联系地址2∝" + CustomerMailAddress + "§";
                    }
                    else if (i == 2)
                    {
                        reslut += "使用人姓名3∝" + UserName + "§使用人性别3∝" + Gender + "§使用人联系地址3∝" + CustomerMailAddress + "§";
                    }
                    else
                    {
                        // Each extra user is added as name,gender,address followed by "|".
                        result1 = result1 + UserName + "," + Gender + "," + CustomerMailAddress + "|";
                    }

                }
                
                // Always appended last and without a trailing §. It is empty when there are three
                // users or fewer; with five users it holds two "|"-ended entries.
                reslut += "其他使用人∝" + result1 + "";
                

            }
            catch (Exception ex)
            {
                COSystemLib.Base.PublicFuction.PopMsg("对不起，您要查找的数据不存在！");
                Response.Write("<script language='javascript'>window.close();</script>");
            }

            return reslut;
        }
    }
}
