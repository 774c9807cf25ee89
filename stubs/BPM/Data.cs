// Stand-in for the workflow (BPM) engine's form data classes and data-source access that the XForm
// data service (DataProvider.aspx) calls; the default data source is the application's database.
using System;
using System.Collections.Generic;
using System.Data;
using COSystemLib;
using COSystemLib.Base;

namespace BPM.Data
{
    public class FlowDataColumn
    {
        public string ColumnName;
        public Type DataType = typeof(string);
        public int MaxLength = -1;
        public bool AllowRead = true, AllowWrite = true, AutoIncrement, PrimaryKey;
        public object DefaultValue;

        public FlowDataColumn(string name)
        {
            ColumnName = name;
        }
    }

    public class FlowDataColumnCollection : List<FlowDataColumn> { }

    public class FlowDataRow : Dictionary<string, object> { }

    public class FlowDataRowCollection : List<FlowDataRow> { }

    public class FlowDataTable
    {
        public string TableName, DataSourceName = "Default";
        public bool IsRepeatableTable, AllowAddRecord = true;
        public FlowDataColumnCollection Columns = new FlowDataColumnCollection();
        public FlowDataRowCollection Rows = new FlowDataRowCollection();

        public FlowDataTable(string name)
        {
            TableName = name;
        }

        internal static FlowDataTable From(string name, DataTable dt)
        {
            FlowDataTable table = new FlowDataTable(name);
            table.IsRepeatableTable = true;
            foreach (DataColumn c in dt.Columns)
                table.Columns.Add(new FlowDataColumn(c.ColumnName) { DataType = c.DataType });
            foreach (DataRow dr in dt.Rows)
            {
                FlowDataRow row = new FlowDataRow();
                foreach (DataColumn c in dt.Columns)
                    row[c.ColumnName] = dr[c] is DBNull ? null : dr[c];
                table.Rows.Add(row);
            }
            return table;
        }
    }

    public class FlowDataTableCollection : List<FlowDataTable> { }

    public class FlowDataSet
    {
        public FlowDataTableCollection Tables = new FlowDataTableCollection();
    }

    namespace Common
    {
        public enum ParameterCompareType { Equal }
    }
}

namespace BPM.Client.Data.Common
{
    using BPM.Data;

    public class BPMDBParameter
    {
        public string Name, Value;
        public TypeCode TypeCode;
        public BPM.Data.Common.ParameterCompareType ParameterCompareType;

        public BPMDBParameter(string name, TypeCode typeCode, string value)
        {
            Name = name;
            TypeCode = typeCode;
            Value = value;
        }
    }

    public class BPMDBParameterCollection : List<BPMDBParameter> { }

    public class TableIdentityHelper
    {
        public static bool IsDefaultDataSource(string name)
        {
            return string.IsNullOrEmpty(name) || NameCompare.EquName(name, "Default");
        }
    }

    /// <summary>Reads a table or runs a procedure of the default data source (the application's database).</summary>
    public class DataSourceManager
    {
        private static string Name(string name)
        {
            foreach (char c in name)
                if (!char.IsLetterOrDigit(c) && c != '_')
                    throw new BPMException(BPMExceptionType.FormDataInvalid, "名称" + name + "不合法");
            return name;
        }

        private static void Check(string dataSource)
        {
            // Only the default data source (a null or empty name, or "Default") is accepted here.
            // Any other name throws FormDataInvalid, where the engine's own manager would look up
            // a configured data source by that name.
            if (!TableIdentityHelper.IsDefaultDataSource(dataSource))
                throw new BPMException(BPMExceptionType.FormDataInvalid, "数据源" + dataSource + "不存在");
        }

        public static FlowDataTable LoadTableData(BPMConnection cn, string dataSource, string tableName, BPMDBParameterCollection parameters, string orderBy)
        {
            Check(dataSource);
            ParameterList p = new ParameterList();
            string sql = "select * from " + Name(tableName) + " where 1=1";
            foreach (BPMDBParameter item in parameters)
            {
                sql += " and " + Name(item.Name) + "=@" + item.Name;
                p.addParameter("@" + item.Name, SqlDbType.NVarChar, 0, item.Value);
            }
            if (!string.IsNullOrEmpty(orderBy))
                sql += " order by " + Name(orderBy);
            DataTable dt = new DataTable();
            ReturnCode rc = DataSource.Query(sql, p, dt);
            if (rc.Code < 0)
                throw new BPMException(BPMExceptionType.FormDataInvalid, rc.Summary);
            return FlowDataTable.From(tableName, dt);
        }

        public static FlowDataTable ExecProcedure(BPMConnection cn, string dataSource, string procedureName, BPMDBParameterCollection parameters)
        {
            Check(dataSource);
            ParameterList p = new ParameterList();
            foreach (BPMDBParameter item in parameters)
                p.addParameter("@" + item.Name, SqlDbType.NVarChar, 0, item.Value);
            DataTable dt = new DataTable();
            ReturnCode rc = DataSource.RunProc(Name(procedureName), p, dt);
            if (rc.Code < 0)
                throw new BPMException(BPMExceptionType.FormDataInvalid, rc.Summary);
            return FlowDataTable.From(procedureName, dt);
        }
    }
}

namespace BPM.Client.TaskTrace
{
    using System.Drawing;

    /// <summary>A node of the flow chart: a box of 80x40 around its centre.</summary>
    public class NodeItem
    {
        public string Name, TypeName = "HumanNode", DisplayName;
        public int X, Y, CX = 80, CY = 40;
        public Font Font = new Font(FontFamily.GenericSansSerif, 9);
        public Color ForeColor = Color.Black;

        public NodeItem(string name, int x, int y)
        {
            Name = DisplayName = name;
            X = x;
            Y = y;
        }

        public Point CenterPoint
        {
            get { return new Point(X + CX / 2, Y + CY / 2); }
        }
    }

    public class LinkItem
    {
        public Point FromPoint;
        public List<Point> OffsetSet = new List<Point>();
        public Color LineColor = Color.Black;
        public int LineWidth = 1, DockPointIndex;
        public string DisplayString = "";
        public Font Font = new Font(FontFamily.GenericSansSerif, 9);

        public LinkItem(Point from, Point to)
        {
            FromPoint = from;
            OffsetSet.Add(new Point(to.X - from.X, to.Y - from.Y));
        }
    }

    public class NodeItemCollection : List<NodeItem> { }

    public class LinkItemCollection : List<LinkItem> { }
}
