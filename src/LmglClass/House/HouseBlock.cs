/*
 * Reads and writes art-block data, one SQL batch per method. It lists a block's area-sold art
 * tombs with their house name and room status, inserts a reserved piece and returns its new ID,
 * and sets a block's picture file group. Each method builds its own ParameterList, so no state is
 * shared between calls.
 */
using System.Collections;
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace LmglClass.House
{
    /// <summary>
    /// 艺术区块(CRM_BlockInfo)：区块中按面积售出的艺术墓(CRM_BlockSaleInfo)与区块图片
    /// </summary>
    public class HouseBlock
    {
        /// <summary>
        /// 区块中的艺术墓
        /// </summary>
        public DataTable GetArtTomb(int houseId)
        {
            // The houseId argument is bound to @BlockID and matched against S.BlockID. The left
            // joins keep sale rows whose house or room record is absent, leaving the name and
            // status null.
            ParameterList p = new ParameterList();
            p.addParameter("@BlockID", SqlDbType.BigInt, 0, houseId);
            return BusinessBase.GetTable(@"Select S.ID,S.HouseID,S.BlockID,S.SaleArea,S.ResName,H.HouseName,R.RoomStatus From CRM_BlockSaleInfo S
Left Join Crm_HouseInfo H On H.ID=S.HouseID Left Join CRM_RoomInfo R On R.HouseID=S.HouseID Where S.BlockID=@BlockID Order By S.ID", p);
        }

        /// <summary>
        /// 在区块中预留一块(BlockID、ResName、SaleArea、HouseID)：返回新记录的 ID
        /// </summary>
        public int AddReserve(string data)
        {
            Hashtable ht = PublicFunction.Str2HashTable(data);
            ParameterList p = new ParameterList();
            // Missing keys become empty strings, which the converters turn into numbers before
            // binding.
            p.addParameter("@BlockID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(PublicFuction.CNullToStr(ht["BlockID"])));
            p.addParameter("@HouseID", SqlDbType.BigInt, 0, PublicFuction.CStrToInt64(PublicFuction.CNullToStr(ht["HouseID"])));
            p.addParameter("@ResName", SqlDbType.VarChar, 100, PublicFuction.CNullToStr(ht["ResName"]));
            p.addParameter("@SaleArea", SqlDbType.Decimal, 0, PublicFuction.CStrToDec(PublicFuction.CNullToStr(ht["SaleArea"])));
            // SCOPE_IDENTITY in the same batch returns the ID of the row just inserted, read from
            // the first cell.
            return PublicFuction.CNullToInt(BusinessBase.GetTable(@"Insert Into CRM_BlockSaleInfo(BlockID,HouseID,ResName,SaleArea) Values(@BlockID,@HouseID,@ResName,@SaleArea)
Select SCOPE_IDENTITY() As ID", p).Rows[0][0]);
        }

        /// <summary>
        /// 区块图片(附件组 fileId)：返回更新的行数
        /// </summary>
        public int UploadArtPic(int houseId, long fileId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, houseId);
            p.addParameter("@FileID", SqlDbType.BigInt, 0, fileId);
            // @@ROWCOUNT reports how many block rows took the new FileID, so 0 means no block has
            // that ID.
            DataTable dt = BusinessBase.GetTable("Update CRM_BlockInfo Set FileID=@FileID Where ID=@ID\nSelect @@ROWCOUNT", p);
            return PublicFuction.CNullToInt(dt.Rows[0][0]);
        }
    }
}
