/*
 * Reads and writes one grave: its house node, its CRM_RoomInfo row and its per-pattern prices in
 * CRM_RoomPatternPrice. Adding and modifying both end in SavePrices, which first sets or clears
 * the grave's customer and then inserts or updates each price given in the XML. Modifying also
 * renames the house node through HouseInfoName and writes an operation log. The write methods
 * return "success" or an error text rather than throwing.
 */
using System.Data;
using System.Xml;
using COSystemLib;
using COSystemLib.Base;

namespace LmglClass.Tomb
{
    /// <summary>
    /// 单个墓位(结点、CRM_RoomInfo 与各墓型价格 CRM_RoomPatternPrice)
    /// </summary>
    public partial class RoomInfo
    {
        /// <summary>
        /// 墓位及其墓型价格，每个价格一行
        /// </summary>
        public DataTable GetRoomInfo(int houseId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@HouseID", SqlDbType.BigInt, 0, houseId);
            // The left joins keep a grave that has no pattern prices as a single row with null
            // price columns. In that row TombPrice falls back to the grave's own price, and the
            // name falls back to the grave's own pattern (P0). A grave with three prices gives
            // three rows that repeat the grave fields, ordered by price ID.
            return BusinessBase.GetTable(@"Select R.ID,R.HouseID,R.HelpInput,R.RoomStatus,R.GraveNum,R.SaleArea,R.TombPrice As RoomPrice,R.CustomerID,R.BelongFloor,
H.HouseName,Q.HouseName As ParentName,H.ResName,X.HouseID As RPHouseID,X.ID As RoomPatternPriceID,IsNull(X.TombPrice,R.TombPrice) As TombPrice,
X.RoomPatternID As RoomPatternId,IsNull(P.RoomPatternName,P0.RoomPatternName) As RoomPatternName
From CRM_RoomInfo R Join Crm_HouseInfo H On H.ID=R.HouseID Left Join Crm_HouseInfo Q On Q.ID=H.ParentID
Left Join CRM_RoomPattern P0 On P0.ID=R.RoomPatternID
Left Join CRM_RoomPatternPrice X On X.HouseID=R.HouseID Left Join CRM_RoomPattern P On P.ID=X.RoomPatternID
Where R.HouseID=@HouseID Order By X.ID", p);
        }

        /// <summary>
        /// 在上级结点下添加墓位与墓型价格，返回 "success" 或原因
        /// </summary>
        public string AddRoomInfo(string parentId, string resName, int graveNum, int customerId, string roomStatus, string saleArea, string tombPrice, string xml, int userId)
        {
            try
            {
                // Creates the house node and the grave through the tomb library and takes the new
                // ID; the prices are saved against that ID, so they are written only after the add
                // has returned.
                long id = new TombManagementLib.Tomb().Add(resName, "", long.Parse(parentId), userId, 0, "", graveNum.ToString(), PublicFuction.CNullToDec(saleArea),
                    roomStatus, PublicFuction.CNullToDec(tombPrice), "", 0, 0, 0, 0);
                SavePrices(id, customerId, xml);
                return "success";
            }
            catch (System.Exception ex)
            {
                // Any exception, such as a non-numeric parentId in long.Parse or malformed price
                // XML, is returned as its message in place of "success".
                return ex.Message;
            }
        }

        /// <summary>
        /// 修改墓位与其墓型价格，返回 "success" 或原因
        /// </summary>
        public string ModifyRoomInfo(int houseId, int graveNum, string resName, string roomStatus, string saleArea, string tombPrice, int customerId, int userId, string xml)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@HouseID", SqlDbType.BigInt, 0, houseId);
            p.addParameter("@GraveNum", SqlDbType.VarChar, 10, graveNum.ToString());
            p.addParameter("@RoomStatus", SqlDbType.VarChar, 10, roomStatus);
            p.addParameter("@SaleArea", SqlDbType.Decimal, 0, PublicFuction.CNullToDec(saleArea));
            p.addParameter("@TombPrice", SqlDbType.Decimal, 0, PublicFuction.CNullToDec(tombPrice));
            ReturnCode rc = DataSource.Execute("Update CRM_RoomInfo Set GraveNum=@GraveNum,RoomStatus=@RoomStatus,SaleArea=@SaleArea,TombPrice=@TombPrice Where HouseID=@HouseID", p);
            // When the update reports a code of zero or less, its summary is returned before the
            // name, the prices and the log are touched.
            if (rc.Code <= 0) return rc.Summary;
            HouseInfoName(houseId, resName);
            SavePrices(houseId, customerId, xml);
            new COSystemLib.Ado.SystemOperationLog().add(userId.ToString(), "修改墓位：" + resName, "");
            return "success";
        }

        /// <summary>
        /// Writes the node only when it exists and its ResName differs, so an unchanged name causes
        /// no second update.
        /// </summary>
        private static void HouseInfoName(int houseId, string resName)
        {
            LmglClass.House.HouseInfo hi = new LmglClass.House.HouseInfo();
            HouseEntity h = hi.GetHouseInfo(houseId);
            if (h != null && h.ResName != resName)
            {
                h.ResName = resName;
                hi.ModifyHouseInfo(h);
            }
        }

        // 客户与墓型价格：<root><info id houseId roomPatternId tombPrice/></root>，id 为 0 时新增
        private static void SavePrices(long houseId, int customerId, string xml)
        {
            ParameterList c = new ParameterList();
            c.addParameter("@HouseID", SqlDbType.BigInt, 0, houseId);
            c.addParameter("@CustomerID", SqlDbType.BigInt, 0, customerId);
            // A customerId of 0 stores NULL, which clears the grave's customer; this runs even
            // when xml is empty.
            DataSource.Execute("Update CRM_RoomInfo Set CustomerID=Case When @CustomerID=0 Then Null Else @CustomerID End Where HouseID=@HouseID", c);
            if (string.IsNullOrEmpty(xml)) return;
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            // Each info element is one price row. An id that converts to 0 inserts a new price for
            // this grave, and any other id updates that price row by ID. For example, id="0"
            // roomPatternId="3" tombPrice="8000" inserts, and id="17" rewrites row 17.
            foreach (XmlElement e in doc.GetElementsByTagName("info"))
            {
                ParameterList p = new ParameterList();
                p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt(e.GetAttribute("id")));
                p.addParameter("@HouseID", SqlDbType.BigInt, 0, houseId);
                p.addParameter("@RoomPatternID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt(e.GetAttribute("roomPatternId")));
                p.addParameter("@TombPrice", SqlDbType.Decimal, 0, PublicFuction.CNullToDec(e.GetAttribute("tombPrice")));
                DataSource.Execute(@"If @ID=0 Insert Into CRM_RoomPatternPrice(HouseID,RoomPatternID,TombPrice) Values(@HouseID,@RoomPatternID,@TombPrice)
Else Update CRM_RoomPatternPrice Set RoomPatternID=@RoomPatternID,TombPrice=@TombPrice Where ID=@ID", p);
            }
        }

        /// <summary>
        /// 删除一个墓型价格
        /// </summary>
        public bool DeleteRoomPatternPrice(int id)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, id);
            // True only when the delete reports a positive code.
            return DataSource.Execute("Delete From CRM_RoomPatternPrice Where ID=@ID", p).Code > 0;
        }
    }
}
