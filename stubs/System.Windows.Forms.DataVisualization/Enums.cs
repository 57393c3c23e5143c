namespace System.Windows.Forms.DataVisualization.Charting
{
    // Only the enumerations, and the values, that the program uses, plus a neutral first
    // value (None, Auto, Primary...) where a property needs a default. The numeric values
    // are this stand-in's own; the program only uses the names.

    public enum SeriesChartType
    {
        Point,
        FastLine,
        Column,
        Bar,
        Area,
        Line,
        Spline,
        SplineArea,
        Range,
        Pie,
        Doughnut
    }

    public enum MarkerStyle
    {
        None,
        Square,
        Circle,
        Triangle
    }

    public enum ChartDashStyle
    {
        Solid,
        Dash,
        Dot
    }

    public enum AxisEnabled
    {
        Auto,
        True,
        False
    }

    public enum AxisType
    {
        Primary,
        Secondary
    }

    public enum GradientStyle
    {
        None,
        TopBottom
    }

    public enum ChartHatchStyle
    {
        None
    }

    public enum BorderSkinStyle
    {
        None,
        Emboss
    }

    public enum Docking
    {
        Right,
        Bottom
    }

    public enum LegendItemOrder
    {
        Auto,
        SameAsSeriesOrder
    }

    public enum PointSortOrder
    {
        Ascending,
        Descending
    }

    public enum LineAnchorCapStyle
    {
        None,
        Arrow
    }

    public enum CalloutStyle
    {
        SimpleLine,
        Rectangle
    }
}
