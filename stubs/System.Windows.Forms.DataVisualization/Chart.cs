// A plain stand-in for the chart control of System.Windows.Forms.DataVisualization.
// Mono's System.Windows.Forms.DataVisualization.dll is a non-working shell (most of its
// members throw NotImplementedException) and no package registry serves the real control,
// so this assembly of the same name takes its place. It keeps everything the program puts
// into a chart (areas, series and their points, legends, titles, annotations, styling
// values) so that the program's chart code runs and can be read back, but it renders
// nothing: the control draws only its background, through Control's own painting.
// It holds only the types and members that the program's code uses.

using System.ComponentModel;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>
    /// The chart control: a Control holding the chart's elements. It does not render them.
    /// </summary>
    public class Chart : Control, ISupportInitialize
    {
        public Chart()
        {
            ChartAreas = new ChartAreaCollection();
            Series = new SeriesCollection();
            Legends = new LegendCollection();
            Titles = new TitleCollection();
            Annotations = new AnnotationCollection();
            DataManipulator = new DataManipulator(this);
            BorderSkin = new BorderSkin();
        }

        public ChartAreaCollection ChartAreas { get; }
        public SeriesCollection Series { get; }
        public LegendCollection Legends { get; }
        public TitleCollection Titles { get; }
        public AnnotationCollection Annotations { get; }
        public DataManipulator DataManipulator { get; }
        public BorderSkin BorderSkin { get; }

        public GradientStyle BackGradientStyle { get; set; }
        public Color BackSecondaryColor { get; set; }

        // Designer code brackets its settings with these; nothing to defer here.
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>
    /// The frame drawn around a chart (kept, not drawn).
    /// </summary>
    public class BorderSkin
    {
        public BorderSkinStyle SkinStyle { get; set; }
        public Color BackColor { get; set; }
        public Color BackSecondaryColor { get; set; }
        public ChartHatchStyle BackHatchStyle { get; set; }
        public GradientStyle BackGradientStyle { get; set; }
        public Color BorderColor { get; set; }
        public ChartDashStyle BorderDashStyle { get; set; }
        public int BorderWidth { get; set; }
    }
}
