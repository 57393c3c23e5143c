using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// A plotting area of the chart with its axes.
    /// </summary>
    public class ChartArea : ChartNamedElement
    {
        public ChartArea()
        {
            AxisX = new Axis();
            AxisY = new Axis();
            AxisY2 = new Axis();
            Position = new ElementPosition();
        }

        public ChartArea(string name) : this()
        {
            Name = name;
        }

        public Axis AxisX { get; set; }
        public Axis AxisY { get; set; }
        public Axis AxisY2 { get; set; }
        public ElementPosition Position { get; set; }
        public Color BackColor { get; set; }
    }

    /// <summary>
    /// An axis of a chart area. Minimum, Maximum and Crossing are NaN until set (automatic).
    /// </summary>
    public class Axis
    {
        public Axis()
        {
            MajorGrid = new Grid();
            MajorTickMark = new TickMark();
            LabelStyle = new LabelStyle();
        }

        public AxisEnabled Enabled { get; set; }
        public double Minimum { get; set; } = double.NaN;
        public double Maximum { get; set; } = double.NaN;
        public double Interval { get; set; }
        public double Crossing { get; set; } = double.NaN;
        public string Title { get; set; } = string.Empty;
        public Font TitleFont { get; set; }
        public Color TitleForeColor { get; set; }
        public StringAlignment TitleAlignment { get; set; }
        public bool IsLabelAutoFit { get; set; } = true;
        public Grid MajorGrid { get; set; }
        public TickMark MajorTickMark { get; set; }
        public LabelStyle LabelStyle { get; set; }
    }

    /// <summary>
    /// The grid lines of an axis.
    /// </summary>
    public class Grid
    {
        public bool Enabled { get; set; } = true;
        public double Interval { get; set; }
        public Color LineColor { get; set; }
        public ChartDashStyle LineDashStyle { get; set; }
    }

    /// <summary>
    /// The tick marks of an axis.
    /// </summary>
    public class TickMark : Grid
    {
    }

    /// <summary>
    /// How an axis' labels look.
    /// </summary>
    public class LabelStyle
    {
        public bool Enabled { get; set; } = true;
        public string Format { get; set; } = string.Empty;
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
    }

    /// <summary>
    /// Where an element sits in the chart, in percent of the chart's size.
    /// </summary>
    public class ElementPosition
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
    }
}
