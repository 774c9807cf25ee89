/*
 * Turns page size, a one-based page number and the total row count into a half-open row range and
 * a header string.
 */
namespace COSystemLib
{
    /// <summary>
    /// 分页表格的头与本页的行范围：CurrentPage 从 1 起(超出时取最后一页)，GridHead 为
    /// "&lt;TABLE&gt;&lt;Count/&gt;&lt;PageSize/&gt;&lt;CurrentPage/&gt;"(页从 0 起)，行为 BeginRow 至 EndRow(不含)
    /// </summary>
    public class Grid
    {
        public readonly string GridHead;
        public readonly int BeginRow;
        public readonly int EndRow;

        public Grid(int pageSize, int currentPage, int totalCount)
        {
            pageSize = pageSize > 0 ? pageSize : 20;
            currentPage = currentPage - 1 < 0 ? 0 : currentPage - 1;
            // A page past the end is pulled back to the start of the last partial page: size 20,
            // page 9, 45 rows gives 160 > 45, so BeginRow = 45 - 5 = 40 and EndRow = 45; with
            // exactly 40 rows the range is 40 to 40, empty.
            BeginRow = currentPage * pageSize > totalCount ? totalCount - totalCount % pageSize : currentPage * pageSize;
            EndRow = BeginRow + pageSize > totalCount ? totalCount : BeginRow + pageSize;
            GridHead = "<TABLE><Count>" + totalCount + "</Count><PageSize>" + pageSize + "</PageSize><CurrentPage>" + currentPage + "</CurrentPage>";
        }
    }
}
