using System.Web.UI.WebControls;

namespace COSystemLib
{
    public partial class BindData
    {
        /// <summary>
        /// 同 7 参数的形式，不选中任何项
        /// </summary>
        public BindData(string Catalog, ListControl ctl, string TableName, string TextField, string ValueField, string CatalogField)
            : this(Catalog, ctl, TableName, TextField, ValueField, CatalogField, null)
        {
        }
    }
}
