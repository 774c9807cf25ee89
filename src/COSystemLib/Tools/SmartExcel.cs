/*
 * Produces SpreadsheetML text two ways: an instance collects cells via WriteValue and writes them
 * to the CreateFile path on CloseFile, while Workbook renders a DataTable directly. Both feed a
 * row-to-column-to-value map into Sheet, so output follows index order, not call order. The
 * margin, font and width methods and PrintGridLines have no effect on the output, and the enum
 * arguments of WriteValue are not used.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security;
using System.Text;

namespace COSystemLib.Tools.SmartExcel
{
    public enum MarginTypes { Left, Right, Top, Bottom }
    public enum FontFormatting { None }
    public enum ValueTypes { Text }
    public enum CellFont { User }
    public enum CellAlignment { General, Right }
    public enum CellHiddenLocked { None, Locked }

    /// <summary>
    /// 按单元格写电子表格文件(Excel 2003 XML，扩展名 .xls)：行列从 1 起，CloseFile 时写出
    /// </summary>
    public class SmartExcel
    {
        private string path;
        /// <summary>
        /// Sorted at both levels so rows and cells come out in ascending index order regardless of
        /// write order.
        /// </summary>
        private SortedDictionary<int, SortedDictionary<int, object>> cells = new SortedDictionary<int, SortedDictionary<int, object>>();

        public bool PrintGridLines { get; set; }

        public void CreateFile(string fileName)
        {
            // Backslashes become the platform separator; the file itself is only created in
            // CloseFile.
            path = fileName.Replace('\\', Path.DirectorySeparatorChar);
        }

        public void SetMargin(MarginTypes type, double inches)
        {
        }

        public void SetFont(string name, short size, FontFormatting format)
        {
        }

        public void SetColumnWidth(byte first, byte last, short width)
        {
        }

        public void WriteValue(ValueTypes type, CellFont font, CellAlignment align, CellHiddenLocked hidden, int row, int col, object value)
        {
            if (!cells.ContainsKey(row))
                cells[row] = new SortedDictionary<int, object>();
            // A second write to the same cell replaces the earlier value.
            cells[row][col] = value;
        }

        public void CloseFile()
        {
            // Missing folders are created first; CreateFile must have been called so path is set.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, Sheet(cells), Encoding.UTF8);
        }

        /// <summary>
        /// 表的标题行与各行
        /// </summary>
        public static string Workbook(DataTable dt)
        {
            SortedDictionary<int, SortedDictionary<int, object>> rows = new SortedDictionary<int, SortedDictionary<int, object>>();
            // Row 1 holds the column names, so data row r goes to sheet row r + 2 and column c to
            // c + 1.
            rows[1] = new SortedDictionary<int, object>();
            for (int c = 0; c < dt.Columns.Count; c++)
                rows[1][c + 1] = dt.Columns[c].ColumnName;
            for (int r = 0; r < dt.Rows.Count; r++)
            {
                rows[r + 2] = new SortedDictionary<int, object>();
                for (int c = 0; c < dt.Columns.Count; c++)
                    rows[r + 2][c + 1] = dt.Rows[r][c] is DateTime ? ((DateTime)dt.Rows[r][c]).ToString("yyyy-MM-dd") : dt.Rows[r][c];
            }
            return Sheet(rows);
        }

        private static string Sheet(SortedDictionary<int, SortedDictionary<int, object>> rows)
        {
            StringBuilder sb = new StringBuilder("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<?mso-application progid=\"Excel.Sheet\"?>\n"
                + "<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">\n<Worksheet ss:Name=\"Sheet1\"><Table>\n");
            foreach (KeyValuePair<int, SortedDictionary<int, object>> row in rows)
            {
                // Explicit ss:Index values keep gaps in rows or columns empty instead of shifting
                // later cells left.
                sb.Append("<Row ss:Index=\"" + row.Key + "\">");
                foreach (KeyValuePair<int, object> cell in row.Value)
                    sb.Append("<Cell ss:Index=\"" + cell.Key + "\"><Data ss:Type=\"String\">" + SecurityElement.Escape(Convert.ToString(cell.Value)) + "</Data></Cell>");
                sb.Append("</Row>\n");
            }
            return sb.Append("</Table></Worksheet></Workbook>\n").ToString();
        }
    }
}
