using System.Data;
using COSystemLib.Base;

namespace WyglClass.StoreHouse
{
    /// <summary>
    /// 仓库(Wygl_StoreHouse_StoreHouse，所属部门 DepartmentID)
    /// </summary>
    public class StoreHouse
    {
        /// <summary>
        /// 仓库列表；条件中 A 为仓库，B 为其所属部门(System_Department)
        /// </summary>
        public DataTable QueryStoreHouse(string where)
        {
            return BusinessBase.GetTable(@"Select A.ID,A.StoreHouseName,A.DepartmentID,B.DepartmentName
From Wygl_StoreHouse_StoreHouse A Left Join System_Department B On B.DepartmentID=A.DepartmentID
Where 1=1 " + where + " Order By A.ID", null);
        }
    }
}
