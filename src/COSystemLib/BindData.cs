/*
 * Fills list controls either from System_ParamValue for one parameter type or from a named table's
 * text and value columns. The ListControl constructors share Fill: it clears the control, adds one
 * item per row, and selects SelectedValue only when an item with that value exists. The HtmlSelect
 * paths repeat the same steps on HtmlSelect.
 */
using System.Data;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using COSystemLib.Base;

namespace COSystemLib
{
    /// <summary>
    /// 把系统参数或任意表的数据填入下拉框、列表框和单选列表
    /// </summary>
    public partial class BindData
    {
        public BindData()
        {
        }

        public BindData(string ParamTypeID, ListControl ctl) : this(ParamTypeID, ctl, 1, null)
        {
        }

        public BindData(string ParamTypeID, ListControl ctl, int Mode) : this(ParamTypeID, ctl, Mode, null)
        {
        }

        /// <summary>
        /// 系统参数 ParamTypeID 的各值(文字 ParamValueName，值 ParamValue，按 OrderID)；Mode 1 下拉/单选(下拉框首项为值 0 的“请选择”)，7 列表框
        /// </summary>
        public BindData(string ParamTypeID, ListControl ctl, int Mode, string SelectedValue)
        {
            ParameterList param = new ParameterList();
            param.addParameter("@ParamTypeID", SqlDbType.VarChar, 0, ParamTypeID);
            Fill(ctl, "ParamValueName", "ParamValue", "select ParamValueName,ParamValue from System_ParamValue where ParamTypeID=@ParamTypeID order by OrderID,ParamValueID", param, SelectedValue);
            // The placeholder is added only for a DropDownList in Mode 1. It is skipped when the
            // data already has a "0" item, so no value appears twice.
            if (Mode == 1 && ctl is DropDownList && ctl.Items.FindByValue("0") == null)
            {
                ctl.Items.Insert(0, new ListItem("--请选择--", "0"));
                // When SelectedValue matched a loaded item, Fill has already selected it and the
                // selection is left alone. Otherwise the placeholder is chosen.
                if (string.IsNullOrEmpty(SelectedValue) || ctl.Items.FindByValue(SelectedValue) == null)
                    ctl.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// 系统参数 ParamTypeID 的各值填入 HTML 下拉框
        /// </summary>
        public BindData(string ParamTypeID, HtmlSelect ctl, int Mode, string SelectedValue)
        {
            ParameterList param = new ParameterList();
            param.addParameter("@ParamTypeID", SqlDbType.VarChar, 0, ParamTypeID);
            DataTable dt = new DataTable();
            DataSource.Query("select ParamValueName,ParamValue from System_ParamValue where ParamTypeID=@ParamTypeID order by OrderID,ParamValueID", param, dt);
            ctl.Items.Clear();
            foreach (DataRow dr in dt.Rows)
                ctl.Items.Add(new ListItem(PublicFuction.CNullToStr(dr["ParamValueName"]), PublicFuction.CNullToStr(dr["ParamValue"])));
            // Value is set only when that value is present in the list, so an unknown value leaves
            // the selection unchanged.
            if (!string.IsNullOrEmpty(SelectedValue) && ctl.Items.FindByValue(SelectedValue) != null)
                ctl.Value = SelectedValue;
        }

        /// <summary>
        /// 表 TableName 的 TextField/ValueField；CatalogField 非空时只取该字段等于 Catalog 的行
        /// </summary>
        public BindData(string Catalog, ListControl ctl, string TableName, string TextField, string ValueField, string CatalogField, string SelectedValue)
        {
            ParameterList param = new ParameterList();
            // The parameter is always added, even when no where clause uses it. A null Catalog is
            // sent as an empty string.
            param.addParameter("@Catalog", SqlDbType.VarChar, 0, Catalog ?? "");
            // Table and field names go straight into the text. For example, TextField Name,
            // ValueField ID, TableName T and CatalogField Kind give "select Name,ID from T where
            // Kind=@Catalog".
            Fill(ctl, TextField, ValueField, "select " + TextField + "," + ValueField + " from " + TableName
                + (string.IsNullOrEmpty(CatalogField) ? "" : " where " + CatalogField + "=@Catalog"), param, SelectedValue);
        }

        /// <summary>
        /// 把 sql 的结果填入 HTML 下拉框
        /// </summary>
        public void BindDataForHtml(HtmlSelect ctl, string TextField, string ValueField, string sql)
        {
            DataTable dt = new DataTable();
            // There are no parameters and no selection step. Whatever the sql returns replaces the
            // existing items.
            DataSource.Query(sql, null, dt);
            ctl.Items.Clear();
            foreach (DataRow dr in dt.Rows)
                ctl.Items.Add(new ListItem(PublicFuction.CNullToStr(dr[TextField]), PublicFuction.CNullToStr(dr[ValueField])));
        }

        private void Fill(ListControl ctl, string TextField, string ValueField, string sql, ParameterList param, string SelectedValue)
        {
            DataTable dt = new DataTable();
            DataSource.Query(sql, param, dt);
            ctl.Items.Clear();
            foreach (DataRow dr in dt.Rows)
                ctl.Items.Add(new ListItem(PublicFuction.CNullToStr(dr[TextField]), PublicFuction.CNullToStr(dr[ValueField])));
            if (!string.IsNullOrEmpty(SelectedValue) && ctl.Items.FindByValue(SelectedValue) != null)
                ctl.SelectedValue = SelectedValue;
        }
    }
}
