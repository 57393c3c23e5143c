using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// What a series and each of its points can carry: the look of the point(s) and
    /// named custom properties (series["PieLabelStyle"] = "Outside", point["Exploded"] = "true").
    /// </summary>
    public abstract class DataPointCustomProperties : ChartNamedElement
    {
        private readonly Dictionary<string, string> _customProperties = new Dictionary<string, string>();

        /// <summary>A custom property by name; an unset one reads as an empty string.</summary>
        public string this[string name]
        {
            get
            {
                string value;
                return _customProperties.TryGetValue(name, out value) ? value : string.Empty;
            }
            set
            {
                _customProperties[name] = value;
            }
        }

        public Color Color { get; set; }
        public Font Font { get; set; }
        public string Label { get; set; } = string.Empty;
        public string LabelFormat { get; set; } = string.Empty;
        public Color LabelForeColor { get; set; }
        public string ToolTip { get; set; } = string.Empty;
        public MarkerStyle MarkerStyle { get; set; }
        public int MarkerSize { get; set; } = 5;
        public Color MarkerColor { get; set; }
        public Color MarkerBorderColor { get; set; }
        public int MarkerBorderWidth { get; set; } = 1;
    }

    /// <summary>
    /// A data series: its points and how they are shown.
    /// </summary>
    public class Series : DataPointCustomProperties
    {
        public Series()
        {
            Points = new DataPointCollection();
            SmartLabelStyle = new SmartLabelStyle();
        }

        public Series(string name) : this()
        {
            Name = name;
        }

        public DataPointCollection Points { get; }
        public SeriesChartType ChartType { get; set; } = SeriesChartType.Column;

        /// <summary>Name of the chart area the series is drawn in.</summary>
        public string ChartArea { get; set; } = string.Empty;

        public AxisType YAxisType { get; set; }
        public bool IsVisibleInLegend { get; set; } = true;
        public string LegendText { get; set; } = string.Empty;
        public int BorderWidth { get; set; } = 1;
        public Color BorderColor { get; set; }
        public ChartDashStyle BorderDashStyle { get; set; }
        public int ShadowOffset { get; set; }
        public Color ShadowColor { get; set; }
        public SmartLabelStyle SmartLabelStyle { get; }
    }

    /// <summary>
    /// How a series' labels avoid overlapping one another.
    /// </summary>
    public class SmartLabelStyle
    {
        public bool Enabled { get; set; } = true;
    }

    /// <summary>
    /// One point of a series: an X value and one or more Y values.
    /// </summary>
    public class DataPoint : DataPointCustomProperties
    {
        public DataPoint()
        {
            YValues = new double[1];
        }

        public double XValue { get; set; }
        public double[] YValues { get; set; }

        /// <summary>An empty point keeps its place in the series but is not shown.</summary>
        public bool IsEmpty { get; set; }

        /// <summary>The text of a non-numeric X value given to AddXY (a category name).</summary>
        public string AxisLabel { get; set; } = string.Empty;
    }

    /// <summary>
    /// The points of a series, in order.
    /// </summary>
    public class DataPointCollection : Collection<DataPoint>
    {
        internal DataPointCollection()
        {
        }

        /// <summary>
        /// Adds a point with the given X value and Y value(s) and returns its index.
        /// A text X value (a category) is kept as the point's AxisLabel with XValue 0.
        /// </summary>
        public int AddXY(object xValue, params object[] yValue)
        {
            var point = new DataPoint();

            string text = xValue as string;
            if (text != null)
            {
                point.AxisLabel = text;
            }
            else if (xValue != null)
            {
                point.XValue = ToDouble(xValue);
            }

            if (yValue != null && yValue.Length > 0)
            {
                var values = new double[yValue.Length];
                for (int i = 0; i < yValue.Length; i++)
                {
                    values[i] = yValue[i] == null ? 0.0 : ToDouble(yValue[i]);
                }
                point.YValues = values;
            }

            Add(point);
            return Count - 1;
        }

        private static double ToDouble(object value)
        {
            return Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Data operations on a chart's series.
    /// </summary>
    public class DataManipulator
    {
        private readonly Chart _chart;

        internal DataManipulator(Chart chart)
        {
            _chart = chart;
        }

        /// <summary>Orders the named series' points by their first Y value.</summary>
        public void Sort(PointSortOrder pointSortOrder, string seriesName)
        {
            Sort(pointSortOrder, _chart.Series[seriesName]);
        }

        /// <summary>Orders the series' points by their first Y value.</summary>
        public void Sort(PointSortOrder pointSortOrder, Series series)
        {
            if (series == null)
            {
                throw new ArgumentNullException(nameof(series));
            }

            // OrderBy and OrderByDescending are stable: equal values keep their order.
            List<DataPoint> sorted = pointSortOrder == PointSortOrder.Descending
                ? series.Points.OrderByDescending(point => point.YValues[0]).ToList()
                : series.Points.OrderBy(point => point.YValues[0]).ToList();

            series.Points.Clear();
            foreach (DataPoint point in sorted)
            {
                series.Points.Add(point);
            }
        }
    }
}
