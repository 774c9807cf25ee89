using System.Data;
using System.Text;
using COSystemLib.Base;

namespace ReportManagerLib
{
    /// <summary>
    /// 报表(Report_Definition)：模板为 HTML，其中的 {字段} 由数据行的同名字段替换
    /// </summary>
    public partial class Report
    {
        /// <summary>
        /// 菜单的报表模板列表(ID, ReportName)
        /// </summary>
        public DataTable findDefinitionList(string menuId)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@MenuID", SqlDbType.VarChar, 20, menuId);
            return BusinessBase.GetTable("Select ID,ReportName From Report_Definition Where MenuID=@MenuID Order By ID", p);
        }

        /// <summary>
        /// 按模板输出报表：数据的每一行输出一次模板
        /// </summary>
        public string ReportView(string id, DataTable data)
        {
            ParameterList p = new ParameterList();
            p.addParameter("@ID", SqlDbType.BigInt, 0, PublicFuction.CNullToInt64(id));
            DataTable dt = BusinessBase.GetTable("Select Template From Report_Definition Where ID=@ID", p);
            if (dt.Rows.Count == 0)
                return "系统还没有设置此报表模板，请到报表设置中去设置！";
            string template = PublicFuction.CNullToStr(dt.Rows[0][0]);
            StringBuilder sb = new StringBuilder();
            foreach (DataRow dr in data.Rows)
            {
                StringBuilder page = new StringBuilder(template);
                foreach (DataColumn c in data.Columns)
                    page.Replace("{" + c.ColumnName + "}", dr[c] is System.DateTime ? ((System.DateTime)dr[c]).ToString("yyyy-MM-dd") : dr[c].ToString());
                sb.Append(page);
            }
            return sb.ToString();
        }
    }
}
