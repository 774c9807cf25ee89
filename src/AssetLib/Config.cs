using System.Data;
using COSystemLib.Base;

namespace AssetLib
{
    /// <summary>
    /// 资产的设置(页面以 Config.Class 引用其中的类)
    /// </summary>
    public class Config
    {
        /// <summary>
        /// 资产分类(Asset_Class)：FatherID 为 0 的是顶级分类
        /// </summary>
        public class Class : BusinessBase
        {
            public Class()
                : base("Asset_Class", "ID", "ID")
            {
            }

            /// <summary>
            /// 全部分类(ID、FatherID、Name)，按 OrderID
            /// </summary>
            public DataTable queryAll()
            {
                return GetTable("Select ID,FatherID,Name From Asset_Class Order By OrderID,ID", null);
            }
        }
    }
}
