/*
 * Carries the configuration for a chart with a dynamics area, a last-round area and an optional
 * last-round-total area. It stores metric names, a flag for drawing the total, area names and
 * titles, dynamics axis titles, a number format, series chart types for the two last-round areas,
 * and scale-percent and start-value ranges for the dynamics area. Every member is a plain field
 * behind a get/set property with no validation, and the only constructor assigns nothing, so
 * callers must set each property they rely on.
 */
using System.Windows.Forms;

namespace InnovativeTechnologies
{
    public class DynamicsLastRoundChartSettings
    {
        /// <summary>
        /// The draw-total flag starts false; nothing in this class ties it to the total-related
        /// names, which are stored whether or not it is set.
        /// </summary>
        string _metricName;
        string _totalMetricName;
        bool _isDrawLastRoundTotal;

        /// <summary>
        /// Chart and area names and titles start as null, not "" as in the cause/effect settings,
        /// so code that reads them before assignment gets null.
        /// </summary>
        string _chartTitle;
        string _chartAreaNameDynamics;
        string _chartAreaNameLastRound;
        string _chartAreaNameLastRoundTotal;

        string _chartAreaTitleDynamics;
        string _chartAreaTitleLastRound;
        string _chartAreaTitleLastRoundTotal;
        string _axisXTitleDynamics;
        string _axisYTitleDynamics;

        string _numberFormat;
        /// <summary>
        /// Both chart-type fields hold the SeriesChartType member whose value is zero until they
        /// are set.
        /// </summary>
        System.Windows.Forms.DataVisualization.Charting.SeriesChartType _lastRoundChartType;
        System.Windows.Forms.DataVisualization.Charting.SeriesChartType _lastRoundTotalChartType;

        /// <summary>
        /// Min/max scale percents and start values apply to the dynamics area only; they start at 0
        /// and nothing keeps a minimum below its maximum.
        /// </summary>
        double _minDynamicsScalePercent;
        double _maxDynamicsScalePercent;
        double _minDynamicsStartValue;
        double _maxDynamicsStartValue;

        public string MetricName
        {
            get { return _metricName; }
            set { _metricName = value; }
        }

        public string TotalMetricName
        {
            get { return _totalMetricName; }
            set { _totalMetricName = value; }
        }

        public string ChartTitle
        {
            get { return _chartTitle; }
            set { _chartTitle = value; }
        }

        public bool IsDrawLastRoundTotal
        {
            get { return _isDrawLastRoundTotal; }
            set { _isDrawLastRoundTotal = value; }
        }

        public string ChartAreaNameDynamics
        {
            get { return _chartAreaNameDynamics; }
            set { _chartAreaNameDynamics = value; }
        }

        public string ChartAreaNameLastRound
        {
            get { return _chartAreaNameLastRound; }
            set { _chartAreaNameLastRound = value; }
        }

        public string ChartAreaNameLastRoundTotal
        {
            get { return _chartAreaNameLastRoundTotal; }
            set { _chartAreaNameLastRoundTotal = value; }
        }

        public string ChartAreaTitleDynamics
        {
            get { return _chartAreaTitleDynamics; }
            set { _chartAreaTitleDynamics = value; }
        }

        public string ChartAreaTitleLastRound
        {
            get { return _chartAreaTitleLastRound; }
            set { _chartAreaTitleLastRound = value; }
        }

        public string ChartAreaTitleLastRoundTotal
        {
            get { return _chartAreaTitleLastRoundTotal; }
            set { _chartAreaTitleLastRoundTotal = value; }
        }

        public string AxisXTitleDynamics
        {
            get { return _axisXTitleDynamics; }
            set { _axisXTitleDynamics = value; }
        }

        public string AxisYTitleDynamics
        {
            get { return _axisYTitleDynamics; }
            set { _axisYTitleDynamics = value; }
        }

        public string NumberFormat
        {
            get { return _numberFormat; }
            set { _numberFormat = value; }
        }

        public System.Windows.Forms.DataVisualization.Charting.SeriesChartType LastRoundChartType
        {
            get { return _lastRoundChartType; }
            set { _lastRoundChartType = value; }
        }

        public System.Windows.Forms.DataVisualization.Charting.SeriesChartType LastRoundTotalChartType
        {
            get { return _lastRoundTotalChartType; }
            set { _lastRoundTotalChartType = value; }
        }

        public double MinDynamicsScalePercent
        {
            get { return _minDynamicsScalePercent; }
            set { _minDynamicsScalePercent = value; }
        }

        public double MaxDynamicsScalePercent
        {
            get { return _maxDynamicsScalePercent; }
            set { _maxDynamicsScalePercent = value; }
        }

        public double MinDynamicsStartValue
        {
            get { return _minDynamicsStartValue; }
            set { _minDynamicsStartValue = value; }
        }

        public double MaxDynamicsStartValue
        {
            get { return _maxDynamicsStartValue; }
            set { _maxDynamicsStartValue = value; }
        }

        /// <summary>
        /// Empty body: every field keeps its language default (null, false, 0), and values are
        /// applied only through the property setters afterwards.
        /// </summary>
        public DynamicsLastRoundChartSettings()
        {
         
        }

    }

}
