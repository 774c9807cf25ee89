/*
 * Reads the WEB_ResourceKind tree and fills indented drop-down lists from it. Both KdSelect
 * overloads clear the list and load enabled kinds ordered by KindID, so each child follows its
 * parent. They then pass the rows to Fill, which indents each row by depth and selects the
 * requested value.
 */
using System.Data;
using System.Web.UI.WebControls;
using COSystemLib.Base;

namespace HumanResourceLib.Recruitting
{
    /// <summary>
    /// 信息栏目(WEB_ResourceKind)：KindID 为栏目编号(前四位为一级栏目，下级在其后加两位)，AncestorID 为上级路径(一级为 '|')，
    /// Status 1 启用，Flag 为栏目所属的发布范围(0 不限，2 内部，3 外部)
    /// </summary>
    public class Kind : BusinessBase
    {
        public Kind()
            : base("WEB_ResourceKind", "ID", "KindID")
        {
        }

        /// <summary>
        /// 查询栏目(A 为栏目，条件以 " And ..." 开头)
        /// </summary>
        public DataTable Query(string condition)
        {
            return GetTable("Select A.* From WEB_ResourceKind A Where 1=1 " + condition + " Order By A.KindID", null);
        }

        /// <summary>
        /// 启用的栏目：kindId 为空时全部，否则为其下级各栏目
        /// </summary>
        public DataTable QueryKind(string kindId)
        {
            ParameterList p = new ParameterList();
            // A null kindId becomes '', which makes the first branch of the Or return every
            // enabled kind. Otherwise the Like matches any kind whose ancestor path contains
            // |kindId|, at every depth below it and not only direct children.
            p.addParameter("@KindID", SqlDbType.VarChar, 20, kindId ?? "");
            return GetTable(@"Select KindID,KindName,AncestorID From WEB_ResourceKind
Where Status=1 And (@KindID='' Or AncestorID Like '%|'+@KindID+'|%') Order By KindID", p);
        }

        /// <summary>
        /// 下拉框：“全部”(0)与启用的各栏目，选中 kindId
        /// </summary>
        public void KdSelect(DropDownList ddl, string kindId)
        {
            ddl.Items.Clear();
            ddl.Items.Add(new ListItem("全部", "0"));
            Fill(ddl, QueryKind(""), kindId);
        }

        /// <summary>
        /// 下拉框：发布范围 range 可用的启用栏目(range 为空时全部)，选中 kindId
        /// </summary>
        public void KdSelect(DropDownList ddl, string kindId, string range)
        {
            ddl.Items.Clear();
            ParameterList p = new ParameterList();
            // A range that converts to 0 turns the filter off. Otherwise kinds with Flag 0 or
            // exactly that flag pass, so range 2 lists Flag 0 and 2 but not 3. This overload adds
            // no “全部” item.
            p.addParameter("@Flag", SqlDbType.Int, 0, PublicFuction.CNullToInt(range));
            Fill(ddl, GetTable("Select KindID,KindName,AncestorID From WEB_ResourceKind Where Status=1 And (@Flag=0 Or Flag=0 Or Flag=@Flag) Order By KindID", p), kindId);
        }

        private static void Fill(DropDownList ddl, DataTable dt, string kindId)
        {
            foreach (DataRow dr in dt.Rows)
            {
                // Depth is the count of non-empty segments in AncestorID: '|' gives no full-width
                // space, and '|0101|' gives one.
                string indent = new string('　', dr["AncestorID"].ToString().Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries).Length);
                ddl.Items.Add(new ListItem(indent + dr["KindName"], dr["KindID"].ToString()));
            }
            if (!string.IsNullOrEmpty(kindId) && ddl.Items.FindByValue(kindId) != null)
            {
                // Clearing first keeps exactly one item selected. An empty or unknown kindId
                // leaves the default selection in place.
                ddl.ClearSelection();
                ddl.Items.FindByValue(kindId).Selected = true;
            }
        }
    }
}
