// Stand-in for the ASP.NET chart control (System.Web.UI.DataVisualization.Charting), which Mono does not ship:
// a data-bound control that takes each series' points from its data source (X from XValueMember, Y from
// YValueMembers) and renders the title and the points as an HTML table, one column per series, each value with
// a bar of its share of the largest. Style settings are kept and not drawn.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace System.Web.UI.DataVisualization.Charting
{
    public enum SeriesChartType
    {
        Point, FastPoint, Bubble, Line, Spline, StepLine, FastLine, Bar, StackedBar, StackedBar100, Column, StackedColumn, StackedColumn100,
        Area, SplineArea, StackedArea, StackedArea100, Pie, Doughnut, Stock, Candlestick, Range, SplineRange, RangeBar, RangeColumn,
        Radar, Polar, ErrorBar, BoxPlot, Renko, ThreeLineBreak, Kagi, PointAndFigure, Funnel, Pyramid
    }

    public enum ChartColorPalette { None, Bright, Grayscale, Excel, Light, Pastel, EarthTones, SemiTransparent, Berry, Chocolate, Fire, SeaGreen, BrightPastel }

    public enum GradientStyle { None, LeftRight, TopBottom, Center, DiagonalLeft, DiagonalRight, HorizontalCenter, VerticalCenter }

    public enum BorderSkinStyle { None, Emboss, Raised, Sunken }

    public enum Docking { Top, Right, Bottom, Left }

    public class BorderSkin
    {
        public BorderSkinStyle SkinStyle { get; set; }
    }

    public class Title
    {
        /// <summary>
        /// Docking, font and color are dropped in this stub, unlike the real Title, whose
        /// constructor sets its Docking, Font and ForeColor from them.
        /// </summary>
        public Title(string text, Docking docking, Font font, Color color)
        {
            Text = text;
        }

        public string Text { get; set; }
        public ContentAlignment Alignment { get; set; }
        public Color ShadowColor { get; set; }
        public int ShadowOffset { get; set; }
    }

    public class Legend
    {
        public Legend(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public Docking Docking { get; set; }
        public Color BackColor { get; set; }
        public StringAlignment Alignment { get; set; }
        public Color BorderColor { get; set; }
    }

    public class DataPoint
    {
        public string AxisLabel = "";
        public double[] YValues = new double[1];
        public string Label { get; set; }
    }

    public class DataPointCollection : List<DataPoint> { }

    public class Series
    {
        public Series(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public SeriesChartType ChartType { get; set; }
        public Color ShadowColor { get; set; }
        public Color BorderColor { get; set; }
        public Color Color { get; set; }
        public string XValueMember { get; set; }
        public string YValueMembers { get; set; }
        public DataPointCollection Points = new DataPointCollection();
    }

    public class Grid
    {
        public Color LineColor { get; set; }
    }

    public class LabelStyle
    {
        public Font Font { get; set; }
    }

    public class Axis
    {
        public Color LineColor { get; set; }
        public bool IsLabelAutoFit { get; set; }
        public double Interval { get; set; }
        public LabelStyle LabelStyle = new LabelStyle();
        public Grid MajorGrid = new Grid();
    }

    public class ChartArea3DStyle
    {
        public int Perspective { get; set; }
        public bool Enable3D { get; set; }
        public int Rotation { get; set; }
        public int Inclination { get; set; }
        public bool IsRightAngleAxes { get; set; }
        public int WallWidth { get; set; }
        public bool IsClustered { get; set; }
    }

    public class ChartArea
    {
        public string Name;
        public Color BorderColor { get; set; }
        public Color BackSecondaryColor { get; set; }
        public Color BackColor { get; set; }
        public Color ShadowColor { get; set; }
        public ChartArea3DStyle Area3DStyle = new ChartArea3DStyle();
        public Axis AxisX = new Axis(), AxisY = new Axis();
    }

    public class ChartAreaCollection : List<ChartArea>
    {
        public ChartArea Add(string name)
        {
            ChartArea area = new ChartArea { Name = name };
            Add(area);
            return area;
        }
    }

    public class Chart : DataBoundControl
    {
        public List<Title> Titles = new List<Title>();
        public List<Legend> Legends = new List<Legend>();
        public List<Series> Series = new List<Series>();
        public ChartAreaCollection ChartAreas = new ChartAreaCollection();
        public BorderSkin BorderSkin = new BorderSkin();
        public ChartColorPalette Palette { get; set; }
        public GradientStyle BackGradientStyle { get; set; }

        /// <summary>Each row of the data gives each series a point: its X label and its Y value.</summary>
        protected override void PerformDataBinding(IEnumerable data)
        {
            foreach (Series s in Series)
                s.Points.Clear();
            if (data == null)
                return;
            foreach (object row in data)
                foreach (Series s in Series)
                {
                    DataPoint p = new DataPoint();
                    p.AxisLabel = Convert.ToString(DataBinder.Eval(row, s.XValueMember));
                    // YValueMembers is read as a single field, so each point gets exactly one Y
                    // value, whereas the real chart accepts a comma-separated list of members and
                    // fills several Y values per point.
                    object y = DataBinder.Eval(row, s.YValueMembers);
                    p.YValues[0] = y == null || y is DBNull ? 0 : Convert.ToDouble(y, CultureInfo.InvariantCulture);
                    s.Points.Add(p);
                }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            double max = 0;
            foreach (Series s in Series)
                foreach (DataPoint p in s.Points)
                    max = Math.Max(max, p.YValues[0]);
            // Only the chart type of the first series is written, and only as an attribute,
            // whereas the real chart draws each series in its own type.
            writer.Write("<table class=\"Chart\" id=\"" + ClientID + "\" data-chart-type=\"" + (Series.Count > 0 ? Series[0].ChartType.ToString() : "") + "\">");
            // Only the first title is shown and no legend is written, whereas the real chart draws
            // every title and legend.
            if (Titles.Count > 0)
                writer.Write("<caption>" + HttpUtility.HtmlEncode(Titles[0].Text) + "</caption>");
            writer.Write("<tr><th></th>");
            foreach (Series s in Series)
                writer.Write("<th>" + HttpUtility.HtmlEncode(s.Name) + "</th>");
            writer.Write("</tr>");
            int count = Series.Count > 0 ? Series[0].Points.Count : 0;
            for (int i = 0; i < count; i++)
            {
                writer.Write("<tr><td>" + HttpUtility.HtmlEncode(Series[0].Points[i].AxisLabel) + "</td>");
                foreach (Series s in Series)
                {
                    DataPoint p = s.Points[i];
                    int width = max > 0 ? (int)(200 * p.YValues[0] / max) : 0;
                    writer.Write("<td><div style=\"display:inline-block;height:12px;width:" + width + "px;background:" + ColorTranslator.ToHtml(Color.FromArgb(s.Color.R, s.Color.G, s.Color.B))
                        + "\"></div> " + HttpUtility.HtmlEncode(p.Label ?? p.YValues[0].ToString(CultureInfo.InvariantCulture)) + "</td>");
                }
                writer.Write("</tr>");
            }
            writer.Write("</table>");
        }
    }
}
