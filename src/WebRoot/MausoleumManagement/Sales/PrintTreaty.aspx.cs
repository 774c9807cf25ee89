/*
 * Builds the merge data for printing a tomb purchase agreement. Page_Load takes the purchase
 * record ID from the TID query string and stops unless it is a nonzero integer. It then joins the
 * contract fields from GetContractInfo with up to two user blocks from GetCustomerUserInfo and
 * puts the result into the hidden field hdnAll. Both methods emit pairs of the form label∝value,
 * each closed by §, so the client receives one flat string. Each lookup catches its own failure,
 * shows a message, writes a window-closing script and returns what it has, so the page can still
 * post a partial string.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web.UI.HtmlControls;


namespace webroot.MausoleumManagement.Sales
{
    public class PrintTreaty : WebRoot.BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.HtmlControls.HtmlInputHidden hdnAll;

        public string Template = "";
        public int ID = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            Template = "个性艺术墓协议.doc";
        
            // A missing TID makes int.Parse throw ArgumentNullException, and non-numeric text
            // throws FormatException. Both fall to zero here, so the check below treats every bad
            // input the same way.
            try
            {
                ID = int.Parse(Request.QueryString["TID"]);
            }
            catch 
            {
                ID =0;
            }
            
            // Zero doubles as the invalid marker, so TID=0 is rejected too. Response.End stops the
            // request here, so the lookups below never run with a bad ID.
            if ((Request.QueryString["TID"] == null) || ID==0)
            {
                COSystemLib.Base.PublicFuction.PopMsg("对不起，您没有通过正规途径来打印页面！");
                Response.Write("<script language='javascript'>window.close();</script>");
                Response.End();
            }

            // Contract pairs come first and user pairs follow. The integer ID goes back into text
            // and is appended to each query's WHERE clause.
            string strAll = GetContractInfo(ID.ToString()) + GetCustomerUserInfo(ID.ToString()) ;
            hdnAll.Value = strAll;
           
        }

        #region 获取合同协议信息
        /// <summary>
        /// 获取合同信息
        /// </summary>
        private string GetContractInfo(string ID)
        {
            // Reads the row of the purchase record (a) whose ID matches. The inner joins to the
            // choice, customer and negotiation tables mean a purchase missing any of them returns
            // no row; dt.Rows[0] then throws and the catch leaves the result empty.
            string strBuff = "";
            string strSQL = "select a.Emptor,a.EmptorPhone,a.EmptorAddress,a.ActualChargeSum,a.ContractID,a.ContractDate,a.EarnestSum,i.BusinessID,c.CustomerName,c.MobilePhone + ' ' + c.Phone as CustomerPhone,c.MailAddress, \r\n" +
                        "d.BelongHouseName + '(' + e.ParamValueName + ')' + d.RoomPatternName + '：'+d.Remark+'' as RoomPatternName, \r\n" +
                        "f.HouseName,isnull(h.ParamValueName,'') as GraveNumName, \r\n" +
                        "j.SaleArea,j.ResName,k.BasePrice,c.CustomerName,c.Gender,c.IDNumber,c.Address,c.MobilePhone,c.PostCode,g.GraveNum \r\n" +
                        "from Lmgl_Charge_TombBuy a  \r\n" +
                        "inner join Lmgl_Charge_Choose b on b.NegotiationID = a.NegotiationID and b.HouseID = a.HouseID  \r\n" +
                        "inner join Lmgl_Tenement_CustomerInfo c on c.ID = a.CustomerID \r\n" +
                        "left join CRM_RoomPattern d on d.ID = b.RoomPatternID  \r\n" +
                        "left join System_ParamValue e on e.ParamValue = d.GraveNum and e.ParamTypeID = '20051005' \r\n" +
                        "left join Crm_HouseInfo f on f.ID = a.HouseID  \r\n" + 
                        "left join CRM_RoomInfo g on g.HouseID = a.HouseID \r\n" +
                        "left join System_ParamValue h on h.ParamValue = g.GraveNum and h.ParamTypeID = '20051005' \r\n" +
                        "inner join Lmgl_Charge_Negotiation i on i.ID = a.NegotiationID\r\n" +
                        "left join CRM_BlockSaleInfo j on j.HouseID = a.HouseID\r\n" +
                        "left join CRM_BlockInfo k on k.ID = j.BlockID\r\n" +
                        " WHERE a.ID= " + ID;

            System.Data.DataTable dt = new System.Data.DataTable();
            try
            {
                COSystemLib.DataSource.Query(strSQL,null,dt);

                int index = 0;
                // Only row 0 is used. The left joins to room info and block sale info can give
                // several rows for one purchase, and any extra rows are ignored.
                string sActualChargeSum = dt.Rows[index]["ActualChargeSum"].ToString();//总共价款
                string sEarnestSum = dt.Rows[index]["EarnestSum"].ToString();//定金款
                string sContractID = dt.Rows[index]["ContractID"].ToString();//合同编号
                string sBusinessID = dt.Rows[index]["BusinessID"].ToString();//业务编号

                ///------------------下面是客户部分的信息-----------------------------
                string sCustomerName = dt.Rows[index]["CustomerName"].ToString();//客户姓名
                // The phone printed is the MobilePhone column alone, not the combined
                // CustomerPhone column the query also builds.
                string sCustomerPhone = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[index]["MobilePhone"]);//客户联系电话
                string sCustomerMailAddress = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[index]["MailAddress"]);//客户地址
                // Any Gender value other than "1", including an empty one, prints as 女.
                string sCustomerGener = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[index]["Gender"]) == "1" ? "男" : "女";//客户性别
                string sCustomerIDNumber = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[index]["IDNumber"]);//客户身份证号码
                string sCustomerPostCode = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[index]["PostCode"]);//客户邮政编码

                ///------------------下面是购买产品信息-------------------------------
                string sRoomPatternName = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[index]["RoomPatternName"]);//户型
                string sHouseName = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[index]["HouseName"]);//AAAA-E27

                string sHouseBlock;//苑
                string sHouseArt;//艺名
                string sGraveNum;//产品穴位
                string sGraveNum2;//墓位名 有时可能选择的是1穴位
                string sGraveNumName;//产品公墓穴位对应的名称（单穴，双穴）

                string sBuyEarnestsum;//预付定金
                string sBuyChargeSum;//余款

                // HouseName must contain at least one '-'. The second dash-separated part is the
                // block, so "A-B-C" gives "B". A name without a dash throws here, and the catch
                // empties the whole contract part.
                sHouseBlock = sHouseName.Split('-')[1];

                // GetArtName returns what follows the block segment, "C" in that example.
                sHouseArt = GetArtName(COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[index]["HouseName"]));//公墓

                sGraveNum = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[index]["GraveNum"]);
                sGraveNum2 = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[index]["HouseName"]).Replace(sHouseArt + "-","");

                sGraveNumName = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[index]["GraveNumName"]);

                // If the ContractDate text cannot be converted to a date, the exception goes to
                // the catch and the whole contract section comes back empty.
                string BuyDate = Convert.ToDateTime( COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[index]["ContractDate"])).ToLongDateString().ToString();
                ///------------------购买产品结束-------------------------------

                string ProArea = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[index]["SaleArea"]);//面积
                // Deposit and balance are fixed 20% and 80% shares of the block base price, not of
                // the contract amount. Each product is turned into a string and parsed back below.
                // For example, base price 12347 gives 2469.4 and 9877.6, printed as 2469 and 9878
                // by the "0" format.
                decimal BasePrice = COSystemLib.Base.PublicFuction.CNullToDec(dt.Rows[index]["BasePrice"]);//价格
                sBuyEarnestsum = BasePrice * 0.2m + "";//定金2成
                sBuyChargeSum = BasePrice * 0.8m + "";//余款8成

                //构建字符串
                strBuff = "合同编号∝"+sContractID +//1
                        "§买受人姓名∝" + sCustomerName +//1
                        "§姓名∝" + sCustomerName +//1
                        "§性别∝" + sCustomerGener +//1
                        "§身份证号码∝" + sCustomerIDNumber +//1
                        "§联系电话∝" + sCustomerPhone +//1
                        "§地址∝" + sCustomerMailAddress +//1
                        "§邮政编码∝" + sCustomerPostCode +//1
                        "§苑名∝" + sHouseBlock +
                        "§墓位名∝" + sHouseArt +//2
                        "§面积∝" + ProArea +//3
                        "§基价∝" + (new COSystemLib.Base.PublicFuction()).ToMoneyCN(BasePrice) +//3
                        "§基价1∝" + BasePrice.ToString("0") +//3
                        "§合同金额∝" + (new COSystemLib.Base.PublicFuction()).ToMoneyCN(decimal.Parse(sActualChargeSum)) +//4
                        "§合同金额1∝" + Convert.ToDecimal(sActualChargeSum).ToString("0") +//4
                        "§定金∝" + (new COSystemLib.Base.PublicFuction()).ToMoneyCN(decimal.Parse(sBuyEarnestsum)) +//5
                        "§定金1∝" + decimal.Parse(sBuyEarnestsum).ToString("0") +//5
                        "§余款∝" + (new COSystemLib.Base.PublicFuction()).ToMoneyCN(decimal.Parse(sBuyChargeSum)) +//6
                        "§余款1∝" + decimal.Parse(sBuyChargeSum).ToString("0") +//6
                        "§穴数∝" + sGraveNum +//7
                        "§数量∝" + 1.ToString()+//8
                        "§";
            }
            catch (Exception)
            {
                // Any failure in the try, including an empty result, ends here. Unlike Page_Load
                // there is no Response.End, so processing continues. strBuff is assigned only as
                // the try's last step, so it stays empty.
                COSystemLib.Base.PublicFuction.PopMsg("对不起，您要查找的数据不存在！");
                Response.Write("<script language='javascript'>window.close();</script>");
            }
             return strBuff;
        }
        /// <summary>
        /// 获取艺术墓区名称
        /// </summary>
        private string GetArtName(string houseName)
        {
            // Returns the text after the second dash-separated segment and its separator. For
            // "A-B-C" the block "B" is at index 2, so the cut starts at 2 + 1 + 1 = 4 and yields
            // "C". Null or empty input returns an empty string.
            string res = string.Empty;
            if (!string.IsNullOrEmpty(houseName))
            {
                string sHouseBlock = houseName.Split('-')[1];//苑名
                // IndexOf finds the first occurrence of the block text anywhere in the name, so
                // "B-B-C" starts the cut at 2 and yields "B-C". Math.Min keeps Substring in range
                // when nothing follows the block: "A-B" gives start 4, clamped to length 3, and an
                // empty result.
                int iArtIndexs = houseName.IndexOf(sHouseBlock) + sHouseBlock.Length + 1;
                res = houseName.Substring(Math.Min(iArtIndexs, houseName.Length));
            }
            return res;
        }

        #endregion

        #region 获取客户使用人
        /// <summary>
        /// 获取客户使用人
        /// </summary>
        private string GetCustomerUserInfo(string ID)
        {
            // Lists the users linked to the purchase's negotiation, ordered by link-row ID. Only
            // the first two rows become pairs, suffixed 1 and 2, and further rows are ignored.
            string strBuff = "";
            string strSQL = "select d.CustomerName,d.MailAddress, \r\n" +
            "case d.Gender when '1' then '男' when '0' then '女' else '' end as GenderName,d.PostCode,d.IDNumber,d.MobilePhone \r\n" +
            "from Lmgl_Charge_TombBuy a \r\n" +
            "inner join Lmgl_Charge_Negotiation b on b.ID = a.NegotiationID  \r\n" +
            "left join Lmgl_Charge_NegotiationCustomerUser c on c.NegotiationID = b.ID  \r\n" +
            "left join Lmgl_Tenement_CustomerInfo d on d.ID = c.CustomerUserID \r\n" +
            " WHERE a.ID= " + ID + " \r\n" +
            "order by c.ID asc";

            System.Data.DataTable dt = new System.Data.DataTable();
            try
            {
                COSystemLib.DataSource.Query(strSQL, null, dt);
                // Because of the left joins, a purchase with no users still returns one row, so
                // block 1 is written from its null columns. An unknown purchase ID returns no rows
                // and an empty string.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string sUserCustomerName = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[i]["CustomerName"]);//客户名称
                    string sUserMailAddress = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[i]["MailAddress"]);//地址
                    string sUserGenderName = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[i]["GenderName"]);//性别
                    string sUserMobilePhone = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[i]["MobilePhone"]);//手机
                    string sUserPostCode = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[i]["PostCode"]);//邮编
                    string sUserIDNumber = COSystemLib.Base.PublicFuction.CNullToStr(dt.Rows[i]["IDNumber"]);//身份证
                    if (i == 0)
                    {
                        strBuff += "使用人姓名1∝" + sUserCustomerName +
                                    "§地址1∝" + sUserMailAddress +
                                    "§联系电话1∝" + sUserMobilePhone +
                                    "§邮政编码1∝" + sUserPostCode +
                                    "§身份证号码1∝" + sUserIDNumber +
                                    "§";
                    }
                    else if (i == 1)
                    {
                        strBuff += "使用人姓名2∝" + sUserCustomerName +
                                    "§地址2∝" + sUserMailAddress +
                                    "§联系电话2∝" + sUserMobilePhone +
                                    "§邮政编码2∝" + sUserPostCode +
                                    "§身份证号码2∝" + sUserIDNumber +
                                    "§";
                    }
                }
            }
            catch (Exception)
            {
                // Same handling as GetContractInfo: a message and a close script. Any block
                // already added to strBuff before the failure is still returned.
                COSystemLib.Base.PublicFuction.PopMsg("对不起，您要查找的数据不存在！");
                Response.Write("<script language='javascript'>window.close();</script>");
            }
            return strBuff;
        }
        #endregion
    }
}
