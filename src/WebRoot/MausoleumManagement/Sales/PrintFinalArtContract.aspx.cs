/*
 * Builds the data for printing a finished art-tomb contract from the purchase record whose ID
 * arrives in the posted TID field. Page_Load checks the ID and joins the output of GetContractInfo
 * and GetCustomerUserInfo into one string of label∝value pairs, each pair ended by §. It stores
 * that string in the hdnAll hidden input. GetContractInfo also reports through its out flag
 * whether a positive deposit exists, and Page_Load uses the flag to pick between the 全款 and 余额
 * template names. Both helpers catch their own exceptions and then return what they built, which
 * is an empty string when the read fails.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace webroot.MausoleumManagement.Sales
{
    public partial class PrintFinalArtContract : WebRoot.BasePage
    {
        /// <summary>
        /// Purchase record ID from the form. It stays 0 when the field is missing or is not an
        /// integer.
        /// </summary>
        public int ID = 0;
        /// <summary>
        /// Template file name. The first value is always replaced after loading by one of two names
        /// chosen from the deposit flag.
        /// </summary>
        public string Template = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            this.Template = "成品艺术墓合同.doc";

            // int.Parse throws for a missing TID (null) and for text such as "abc", and the catch
            // turns both into ID 0.
            try
            {
                this.ID = int.Parse(Request.Form["TID"]);
            }
            catch
            {
                this.ID = 0;
            }
            if (this.ID == 0)
            {
                COSystemLib.Base.PublicFuction.PopMsg("对不起，您没有通过正规途径来打印页面！");
                Response.Write("<script language='javascript'>window.close();</script>");
                // Response.End stops the request here, so the queries below never run with ID 0.
                Response.End();
            }
            int flag = 0;
            // Contract fields come first and user fields second. The out flag only holds a value
            // once GetContractInfo has returned.
            string all = GetContractInfo(this.ID.ToString(), out flag) + GetCustomerUserInfo(this.ID.ToString());

            // flag is 0 when there is no positive deposit and also when GetContractInfo failed,
            // because the catch leaves bFlag at 0. In both cases the 全款 template is chosen.
            if (flag == 0)
            {
                this.Template = "成品艺术墓合同-全款.doc";
            }
            else
            {
                this.Template = "成品艺术墓合同-余额.doc";
            }

            this.hdnAll.Value = all;
        }

        /// <summary>
        /// Reads the first row of the purchase query and writes contract fields as label∝value§
        /// pairs. The out flag is set to 1 only when EarnestSum is non-empty and greater than zero,
        /// and that choice decides which amount fields are written. Any exception makes the method
        /// return "" with flag 0, for example no matching row (Rows[0] out of range), a HouseName
        /// without a dash, or an unparsable ContractDate or ActualChargeSum.
        /// </summary>
        private string GetContractInfo(string ID, out int flag)
        {
            int bFlag = 0;
            string strWriteOverrideInfo = "";
            // Rows for room pattern, house, room, block sale and block are left-joined, so when
            // they are missing the columns come back null and the purchase row is kept. The
            // charge-choose, customer and negotiation joins are inner joins and drop the purchase
            // when they have no match.
            string strSql = @"select a.Emptor,a.EmptorPhone,a.EmptorAddress,a.ActualChargeSum,a.ContractID,a.ContractDate,a.EarnestSum,i.BusinessID,c.CustomerName,c.MobilePhone + ' ' + c.Phone as CustomerPhone,c.MailAddress, 
d.BelongHouseName + '(' + e.ParamValueName + ')' + d.RoomPatternName + '：'+d.Remark+'' as RoomPatternName, 
f.HouseName,isnull(h.ParamValueName,'') as GraveNumName,f.ResName, 
j.SaleArea,j.ResName,k.BasePrice,c.CustomerName,c.Gender,c.IDNumber,c.MailAddress,c.MobilePhone,c.PostCode 
from Lmgl_Charge_TombBuy a  
inner join Lmgl_Charge_Choose b on b.NegotiationID = a.NegotiationID and b.HouseID = a.HouseID  
inner join Lmgl_Tenement_CustomerInfo c on c.ID = a.CustomerID 
left join CRM_RoomPattern d on d.ID = b.RoomPatternID  
left join System_ParamValue e on e.ParamValue = d.GraveNum and e.ParamTypeID = '20051005' 
left join Crm_HouseInfo f on f.ID = a.HouseID  
left join CRM_RoomInfo g on g.HouseID = a.HouseID 
left join System_ParamValue h on h.ParamValue = g.GraveNum and h.ParamTypeID = '20051005' 
inner join Lmgl_Charge_Negotiation i on i.ID = a.NegotiationID
left join CRM_BlockSaleInfo j on j.HouseID = a.HouseID
left join CRM_BlockInfo k on k.ID = j.BlockID
 WHERE a.ID= " + ID;
            DataTable dtTemp = new DataTable();
            try
            {
                COSystemLib.DataSource.Query(strSql, null, dtTemp);

                // Only the first row is read, even if the left joins return several.
                int nRowIndex = 0;
                //获取数据
                string strActualChargeSum = dtTemp.Rows[nRowIndex]["ActualChargeSum"].ToString();       //实际收费金额
                string strEarnestSum = dtTemp.Rows[nRowIndex]["EarnestSum"].ToString();               //订金
                string strContractID = dtTemp.Rows[nRowIndex]["ContractID"].ToString();               //合同编号
                string strBusinessID = dtTemp.Rows[nRowIndex]["BusinessID"].ToString();               //业务编号
                string strCustomerName = dtTemp.Rows[nRowIndex]["CustomerName"].ToString();             //购墓人姓名
                string strMobilePhone = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[nRowIndex]["MobilePhone"]);           //购墓人电话
                string strMailAddress = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[nRowIndex]["MailAddress"]);           //购墓人地址
                string strGender = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[nRowIndex]["Gender"])=="1"?"男":"女";             //购墓人性别
                string strIDNumber = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[nRowIndex]["IDNumber"]);             //购墓人身份证号
                string strPostCode = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[nRowIndex]["PostCode"]);             //购墓人邮编

                string strRoomPattern = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[nRowIndex]["RoomPatternName"]);      //墓位户型
                string strHouseName = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[nRowIndex]["HouseName"]);            //墓位名称

                // HouseName is split on '-'. For "A-B-C" the yard is "B" and the district is "C".
                // With two parts the district is empty, and with no dash index [1] throws and the
                // catch takes over.
                string strYardName = strHouseName.Split('-')[1];
                string strDistrictNumber = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[nRowIndex]["HouseName"])
                    .Split('-').Length > 2
                    ? COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[nRowIndex]["HouseName"]).Split('-')[2]
                    : "";
                string strArtName = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[nRowIndex]["ResName"]);

                string strHouseResName = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[nRowIndex]["HouseName"]).Replace(strArtName + "-", "");

                string strGraveNumName = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[nRowIndex]["GraveNumName"]);     //穴位数量
                // Convert.ToDateTime throws on an empty string, so a null ContractDate sends the
                // whole method into the catch.
                string strContractDate = Convert.ToDateTime(COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[nRowIndex]["ContractDate"])).ToLongDateString().ToString();       //签订时间
                string strSaleArea = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[nRowIndex]["SaleArea"]);
                decimal dBasePrice = COSystemLib.Base.PublicFuction.CNullToDec(dtTemp.Rows[nRowIndex]["BasePrice"]);
                // Example: EarnestSum "5000.00" parses to 5000, which is above 0, so bFlag becomes
                // 1. A value of "0.00" or an empty value leaves it at 0.
                if (!string.IsNullOrEmpty(strEarnestSum))
                {
                    if (decimal.Parse(strEarnestSum) > 0)
                    {
                        bFlag = 1;
                    }
                }
                decimal dActualChargeSum = decimal.Parse(dtTemp.Rows[nRowIndex]["ActualChargeSum"].ToString());
                decimal dEarnestSum =COSystemLib.Base.PublicFuction.CStrToDec(strEarnestSum);
                // Example: a charge of 20000 and a deposit of 5000 give a balance of 15000.
                decimal balanceSum = dActualChargeSum - dEarnestSum;
                strWriteOverrideInfo = "合同编号∝" + strContractID +
                        "§买受人姓名∝" + strCustomerName +
                        "§姓名∝" + strCustomerName +
                        "§性别∝" + strGender +
                        "§身份证号码∝" + strIDNumber +
                        "§联系电话∝" + strMobilePhone +
                        "§地址∝" + strMailAddress +
                        "§邮政编码∝" + strPostCode +
                        "§苑名∝" + strYardName +
                        "§区号∝" + strDistrictNumber +
                        "§墓位名∝" + strArtName + "§";
                // With no deposit the whole charge is written. Otherwise the balance and the
                // deposit are written as separate pairs, each in uppercase Chinese money via
                // ToMoneyCN and as a whole-number string.
                if (bFlag == 0)                      //需交款项
                {
                    strWriteOverrideInfo += "全款大写∝" + new COSystemLib.Base.PublicFuction().ToMoneyCN(decimal.Parse(strActualChargeSum)) + "§全款小写∝" +
                        Convert.ToDecimal(strActualChargeSum).ToString("0") + "§";
                }
                else
                {
                    strWriteOverrideInfo += "余款大写∝" + new COSystemLib.Base.PublicFuction().ToMoneyCN(balanceSum) + "§余款小写∝" + balanceSum.ToString("0") + "§";
                    strWriteOverrideInfo += "定金大写∝" + new COSystemLib.Base.PublicFuction().ToMoneyCN(dEarnestSum) + "§定金小写∝" + dEarnestSum.ToString("0") + "§";
                }
                // The contract amount pair and the grave count pair are added in both branches.
                strWriteOverrideInfo += "合同金额大写∝" + new COSystemLib.Base.PublicFuction().ToMoneyCN(decimal.Parse(strActualChargeSum)) +
                    "§合同金额小写∝" + Convert.ToDecimal(strActualChargeSum).ToString("0") + "§" +
          "穴数∝" + strGraveNumName + "§";
            }
            catch (Exception ex)
            {
                // Execution continues past the catch, so flag and an empty string still go back to
                // Page_Load.
                COSystemLib.Base.PublicFuction.PopMsg("对不起，您要查找的数据不存在！");
                Response.Write("<script language='javascript'>window.close();</script>");
            }
            flag = bFlag;
            return strWriteOverrideInfo;
        }

        /// <summary>
        /// Lists the people linked to the purchase's negotiation, ordered by link-row ID. A
        /// purchase ID with no match gives zero rows and an empty string. Because the user joins
        /// are left joins, a negotiation with no users still yields one row of null columns, and
        /// those values pass through CNullToStr.
        /// </summary>
        private string GetCustomerUserInfo(string ID)
        {
            string strWriteOverrideInfo = "";
            string strSql = @"select d.CustomerName,d.MailAddress, 
case d.Gender when '1' then '男' when '0' then '女' else '' end as GenderName,d.PostCode,d.IDNumber,d.MobilePhone 
from Lmgl_Charge_TombBuy a 
inner join Lmgl_Charge_Negotiation b on b.ID = a.NegotiationID  
left join Lmgl_Charge_NegotiationCustomerUser c on c.NegotiationID = b.ID  
left join Lmgl_Tenement_CustomerInfo d on d.ID = c.CustomerUserID 
 WHERE a.ID= " + ID + @" 
order by c.ID asc";
            DataTable dtTemp = new DataTable();
            try
            {
                COSystemLib.DataSource.Query(strSql, null, dtTemp);
                string str_other_info = "";
                for (int i = 0; i < dtTemp.Rows.Count; i++)
                {
                    string strAppCustomerName = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[i]["CustomerName"]);             //购墓人姓名
                    string strAppCustomerAddress = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[i]["MailAddress"]);           //购墓人地址
                    string strGender = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[i]["GenderName"]);             //性别
                    string strAppCustomerHandPhone = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[i]["MobilePhone"]);           //购墓人电话
                    string strAppCustomerPostCode = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[i]["PostCode"]);             //购墓人邮编
                    string strAppCustomerIDNumber = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[i]["IDNumber"]);
                    // The first row fills the fields ending in 1 and the second row fills the
                    // fields ending in 2.
                    if (i == 0)
                    {
                        strWriteOverrideInfo += "使用人姓名1∝" + strAppCustomerName + "§地址1∝" + strAppCustomerAddress + "§联系电话1∝" + strAppCustomerHandPhone +
                        "§邮政编码1∝" + strAppCustomerPostCode + "§身份证号码1∝" + strAppCustomerIDNumber + "§";
                    }
                    else if (i == 1)
                    {
                        strWriteOverrideInfo += "使用人姓名2∝" + strAppCustomerName + "§地址2∝" + strAppCustomerAddress + "§联系电话2∝" + strAppCustomerHandPhone +
                        "§邮政编码2∝" + strAppCustomerPostCode + "§身份证号码2∝" + strAppCustomerIDNumber + "§";
                    }
                    else
                    {
                        // From the third row on, each person is added to str_other_info as
                        // name,address,postcode,ID number,phone followed by '|'.
                        str_other_info += strAppCustomerName + "," + strAppCustomerAddress + "," + strAppCustomerPostCode + "," + strAppCustomerIDNumber + "," + strAppCustomerHandPhone + "|";
                    }
                }
            }
            catch (Exception ex)
            {
                // On an error, the user fields built before the failure are returned. This is ""
                // when the query itself fails.
                COSystemLib.Base.PublicFuction.PopMsg("对不起，您要查找的数据不存在！");
                Response.Write("<script language='javascript'>window.close();</script>");
            }
            return strWriteOverrideInfo;
        }

 
    }
}
