/*
 * Keeps legend and title settings for the chart; nothing here draws them.
 */
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// A chart legend.
    /// </summary>
    public class Legend : ChartNamedElement
    {
        public Legend()
        {
        }

        public Legend(string name)
        {
            Name = name;
        }

        public bool Enabled { get; set; } = true;
        public string Title { get; set; } = string.Empty;
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Docking Docking { get; set; }
        public StringAlignment Alignment { get; set; }
        public LegendItemOrder LegendItemOrder { get; set; }
    }

    /// <summary>
    /// A chart title.
    /// </summary>
    public class Title : ChartNamedElement
    {
        public Title()
        {
            Position = new ElementPosition();
        }

        public string Text { get; set; } = string.Empty;
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        /// <summary>
        /// This stub starts empty, while the library's default is "NotSet".
        /// </summary>
        public string DockedToChartArea { get; set; } = string.Empty;
        public bool IsDockedInsideChartArea { get; set; } = true;
        public ElementPosition Position { get; set; }
    }
}
