using COSystemLib.Base;

namespace TombManagementLib
{
    /// <summary>
    /// 按表读取结点(findById 后 Datatable)：表 Crm_HouseInfo，主键 ID
    /// </summary>
    public partial class TombArea : BusinessBase
    {
        public TombArea() : base("Crm_HouseInfo", "ID", "ID")
        {
        }
    }
}
