/*
 * Carries one pattern's fields to RoomPattern.AddRoomPattern, which binds each property to a
 * parameter. HouseId together with PatternID identifies the pattern, and an update leaves HouseId,
 * PatternID and PrecinctID unwritten.
 */
namespace LmglClass.Tomb
{
    /// <summary>
    /// 墓型(CRM_RoomPattern 的一行)
    /// </summary>
    public class RoomPatternEntity
    {
        public int PrecinctID { get; set; }
        public string PatternID { get; set; }
        public string RoomPatternName { get; set; }
        public string BelongHouseName { get; set; }
        public string SaleArea { get; set; }
        public string GraveNum { get; set; }
        public string PriceRange { get; set; }
        public string Remark { get; set; }
        public int HouseId { get; set; }
        public string HouseColor { get; set; }
        public int FileID { get; set; }
    }
}
