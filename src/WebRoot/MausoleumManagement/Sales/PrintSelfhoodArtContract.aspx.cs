/*
 * Builds the data for printing a personalised art-tomb contract from the purchase record whose ID
 * is posted as TID. Page_Load checks the ID and joins the GetContractInfo and GetCustomerUserInfo
 * output into one label∝value§ string in the hdnAll hidden input. The template name never changes.
 * GetContractInfo uses GetArtName to cut the grave name out of the house name, and it splits the
 * base price and the actual charge into 20% and 80% parts for the deposit and payment fields. Both
 * helpers catch their own exceptions and then return what they built, which is an empty string
 * when the read fails.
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
    public partial class PrintSelfhoodArtContract : WebRoot.BasePage
    {
        /// <summary>
        /// Purchase record ID. It is 0 when TID is missing or is not an integer.
        /// </summary>
        public int ID = 0;
        /// <summary>
        /// No deposit flag is read on this page, so this name stays as set at the top of Page_Load.
        /// </summary>
        public string Template = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            this.Template = "个性艺术墓合同.doc";

            // int.Parse throws for a null or non-numeric TID, and the catch maps both cases to 0.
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
                // Ends the response so that no query runs for ID 0.
                Response.End();
            }

            // Contract fields come first and user fields second. Either part is empty if its query
            // or its row read failed.
            string all = GetContractInfo(this.ID.ToString()) + GetCustomerUserInfo(this.ID.ToString());


            this.hdnAll.Value = all;
        }
        /// <summary>
        /// 获取基本信息
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        private string GetContractInfo(string ID)
        {

            string strWriteOverrideInfo = "";
            // Reads the purchase with left joins to room pattern, house, room, block sale and
            // block, so missing rows give null columns. GraveNum from the room row is also
            // selected, and it feeds the grave count field.
            string strSql = @"select a.Emptor,a.EmptorPhone,a.EmptorAddress,a.ActualChargeSum,a.ContractID,a.ContractDate,a.EarnestSum,i.BusinessID,c.CustomerName,c.MobilePhone + ' ' + c.Phone as CustomerPhone,c.MailAddress, 
d.BelongHouseName + '(' + e.ParamValueName + ')' + d.RoomPatternName + '：'+d.Remark+'' as RoomPatternName, 
f.HouseName,isnull(h.ParamValueName,'') as GraveNumName, 
j.SaleArea,j.ResName,k.BasePrice,c.CustomerName,c.Gender,c.IDNumber,c.MailAddress,c.MobilePhone,c.PostCode,g.GraveNum 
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

                // Only the first row is used.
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

                // For "A-B-C" the yard is "B". A HouseName without a dash throws here, and the
                // catch returns "".
                string strYardName = strHouseName.Split('-')[1];
                string strArtName = GetArtName(COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[nRowIndex]["HouseName"]));
                // The raw GraveNum value is written below as the grave count, in place of the
                // GraveNumName label.
                string strNumber = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[nRowIndex]["GraveNum"]);
                string strHouseResName = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[nRowIndex]["HouseName"]).Replace(strArtName + "-", "");

                string strGraveNumName = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[nRowIndex]["GraveNumName"]);     //穴位数量
                // An empty or unparsable ContractDate throws in Convert.ToDateTime and sends the
                // whole method into the catch.
                string strContractDate = Convert.ToDateTime(COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[nRowIndex]["ContractDate"])).ToLongDateString().ToString();       //签订时间
                string strSaleArea = COSystemLib.Base.PublicFuction.CNullToStr(dtTemp.Rows[nRowIndex]["SaleArea"]);
                decimal dBasePrice=COSystemLib.Base.PublicFuction.CNullToDec(dtTemp.Rows[nRowIndex]["BasePrice"]);
                // Example: a BasePrice of 10000 gives 2000 (20%) and 8000 (80%). These are written
                // to the 定金 and 定金余款 fields.
                decimal dMaterialPrice = (decimal)0.2 * dBasePrice;
                decimal dWritingPrice = (decimal)0.8 * dBasePrice;
                // decimal.Parse throws for a null ActualChargeSum, because DBNull.ToString() is
                // empty.
                decimal dActualChargeSum = decimal.Parse(dtTemp.Rows[nRowIndex]["ActualChargeSum"].ToString());
                // Example: an ActualChargeSum of 30000 gives 24000 (80%) for 全款8 and 6000 (20%)
                // for 全款余额.
                decimal dActualWritingPrice= (decimal)0.8 * dActualChargeSum;
                decimal dActualMaterialPrice = (decimal)0.2 * dActualChargeSum;
                // The material and inscription fee labels are written with empty values. Amounts
                // use ToMoneyCN for uppercase and format "0" for whole numbers, and 数量 is always
                // 1.
                strWriteOverrideInfo = "合同编号∝" + strContractID +
                        "§买受人姓名∝" + strCustomerName +
                        "§姓名∝" + strCustomerName +
                        "§性别∝" + strGender +
                        "§身份证号码∝" + strIDNumber +
                        "§联系电话∝" + strMobilePhone +
                        "§地址∝" + strMailAddress +
                        "§邮政编码∝" + strPostCode +
                        "§苑名∝" + strYardName +
                        "§墓位名∝" + strArtName +
                        "§面积∝" + strSaleArea +
                        "§基价大写∝" + new COSystemLib.Base.PublicFuction().ToMoneyCN(dBasePrice) +
                        "§基价小写∝" + dBasePrice.ToString("0") +
                        "§材料费大写∝§材料费小写∝§碑文费大写∝§碑文费小写∝§合同金额大写∝" + new COSystemLib.Base.PublicFuction().ToMoneyCN(decimal.Parse(strActualChargeSum)) +
                        "§合同金额小写∝" + Convert.ToDecimal(strActualChargeSum).ToString("0") +
                        "§定金大写∝" + new COSystemLib.Base.PublicFuction().ToMoneyCN(dMaterialPrice) +
                        "§定金小写∝" + dMaterialPrice.ToString("0") +
                        "§定金余款大写∝" + new COSystemLib.Base.PublicFuction().ToMoneyCN(dWritingPrice) +
                        "§定金余款小写∝" + dWritingPrice.ToString("0") +
                        "§全款8大写∝" + new COSystemLib.Base.PublicFuction().ToMoneyCN(dActualWritingPrice) +
                        "§全款8小写∝" + dActualWritingPrice.ToString("0") +
                        "§全款余额大写∝" + new COSystemLib.Base.PublicFuction().ToMoneyCN(dActualMaterialPrice) +
                        "§全款余额小写∝" + dActualMaterialPrice.ToString("0") +
                        "§穴数∝" + strNumber +
                        "§数量∝" + 1 + "§";
            }
            catch (Exception ex)
            {
                // Execution continues past the catch, so the method returns the empty string.
                COSystemLib.Base.PublicFuction.PopMsg("对不起，您要查找的数据不存在！");
                Response.Write("<script language='javascript'>window.close();</script>");
            }
            return strWriteOverrideInfo;
        }

        /// <summary>
        /// 获取艺术墓位号
        /// </summary>
        /// <param name="houseName"></param>
        /// <returns></returns>
        private string GetArtName(string houseName)
        {
            // Splits on '-', takes the second segment, finds its first occurrence in the whole
            // name and returns everything after it and the dash that follows. Example: for
            // "X-East-12-3", IndexOf("East") is 2, plus 4 plus 1 gives 7, so the result is "12-3".
            // A null or empty name returns "".
            string artName = string.Empty;
            if (!string.IsNullOrEmpty(houseName))
            {
                // With no dash, arrStr[1] throws. For "X-East" the index is 7, past the length of
                // 6, so Substring throws. Both exceptions reach the caller's catch. Because
                // IndexOf finds the first match, yard text that also appears in the first segment
                // starts the cut there.
                string[] arrStr=houseName.Split('-');
                string yardName = arrStr[1];
                int index=houseName.IndexOf(yardName)+yardName.Length+1;
                artName = houseName.Substring(index);
            }
            return artName;
        }

        /// <summary>
        /// 获取购墓人信息
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        private string GetCustomerUserInfo(string ID)
        {
            // Lists the people linked to the purchase's negotiation, ordered by link-row ID. No
            // matching purchase gives zero rows and "". Because of the left joins, a negotiation
            // with no users still gives one row of null columns, and those values pass through
            // CNullToStr.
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
                // On an error, the fields built before the failure are returned. This is "" when
                // the query itself fails.
                COSystemLib.Base.PublicFuction.PopMsg("对不起，您要查找的数据不存在！");
                Response.Write("<script language='javascript'>window.close();</script>");
            }
            return strWriteOverrideInfo;
        }
    }
}
