using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// Base of the chart's annotations: text placed at (X, Y) in the units of its axes.
    /// </summary>
    public abstract class Annotation : ChartNamedElement
    {
        public Axis AxisX { get; set; }
        public Axis AxisY { get; set; }
        public double X { get; set; } = double.NaN;
        public double Y { get; set; } = double.NaN;
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Color LineColor { get; set; }

        /// <summary>Name of the chart area outside which the annotation is clipped.</summary>
        public string ClipToChartArea { get; set; } = "NotSet";
    }

    /// <summary>
    /// A piece of text in the chart.
    /// </summary>
    public class TextAnnotation : Annotation
    {
        public string Text { get; set; } = string.Empty;
    }

    /// <summary>
    /// Text in a callout pointing at an anchor point (AnchorX, AnchorY).
    /// </summary>
    public class CalloutAnnotation : TextAnnotation
    {
        public double AnchorX { get; set; } = double.NaN;
        public double AnchorY { get; set; } = double.NaN;
        public LineAnchorCapStyle CalloutAnchorCap { get; set; }
        public CalloutStyle CalloutStyle { get; set; }
    }
}
