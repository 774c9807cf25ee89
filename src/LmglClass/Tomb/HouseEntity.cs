/*
 * Holds one row of Crm_HouseInfo as plain properties with no behaviour of its own. Each node
 * carries its own ID and ParentID, its place in the tree (AncestorID, Level, OrderStr), display
 * fields, and the precinct and department it belongs to.
 */
namespace LmglClass.Tomb
{
    /// <summary>
    /// 墓区结构的一个结点(Crm_HouseInfo 的一行)
    /// </summary>
    public class HouseEntity
    {
        public int ID { get; set; }
        public string ResKind { get; set; }
        public string ResID { get; set; }
        public string ResName { get; set; }
        public int OrderID { get; set; }
        public string ResComment { get; set; }
        public string ResIcon { get; set; }
        public int ParentID { get; set; }
        public string AncestorID { get; set; }
        public string OrderStr { get; set; }
        public string HouseName { get; set; }
        public int PrecinctID { get; set; }
        public string DepartmentID { get; set; }
        public int Level { get; set; }
        public string PinYin { get; set; }
        public string PY { get; set; }
    }
}
