/*
 * Carries the display settings for one metric's chart: the metric and chart area names, the chart,
 * X axis and both Y axis titles, a number format string, and two pairs of bounds for the primary Y
 * axis. Every property reads or writes its field directly with no check, so a minimum larger than
 * its maximum, or a null or empty title, is stored as given. The parameterless constructor sets
 * nothing, so a caller must set each property the chart code reads before handing the object over.
 */
namespace InnovativeTechnologies
{
    public class MetricAndLifecycleChartSettings
    {
        #region Class fields
        /// <summary>
        /// Name of the metric whose values the chart shows; it is only stored here.
        /// </summary>
        private string _metricName;
        private string _chartAreaName;
        private string _chartTitle;
        private string _axisXTitle;
        private string _primaryAxisYTitle;
        private string _secondaryAxisYTitle;
        private string _numberFormat;

        /// <summary>
        /// Lower and upper scaling bounds for the primary Y axis, kept as percentages; nothing here
        /// relates them to the start bounds below.
        /// </summary>
        private double _minPrimaryYScalePercent;
        private double _maxPrimaryYScalePercent;

        /// <summary>
        /// Lower and upper bounds for where the primary Y axis starts, stored independently of the
        /// percentage pair.
        /// </summary>
        private double _minStartPrimaryY;
        private double _maxStartPrimaryY;
        #endregion //Class fields

        #region Class properties
        public string MetricName
        {
            set
            {
                _metricName = value;
            }
            get
            {
                return _metricName;
            }
        }
        public string ChartAreaName
        {
            set
            {
                _chartAreaName = value;
            }
            get
            {
                return _chartAreaName;
            }
        }
        public string ChartTitle
        {
            set
            {
                _chartTitle = value;
            }
            get
            {
                return _chartTitle;
            }
        }
        public string AxisXTitle
        {
            set
            {
                _axisXTitle = value;
            }
            get
            {
                return _axisXTitle;
            }
        }
        public string PrimaryAxisYTitle
        {
            set
            {
                _primaryAxisYTitle = value;
            }
            get
            {
                return _primaryAxisYTitle;
            }
        }
        public string SecondaryAxisYTitle
        {
            set
            {
                _secondaryAxisYTitle = value;
            }
            get
            {
                return _secondaryAxisYTitle;
            }
        }
        public string NumberFormat
        {
            set
            {
                _numberFormat = value;
            }
            get
            {
                return _numberFormat;
            }
        }

        public double MinPrimaryYScalePercent
        {
            set
            {
                _minPrimaryYScalePercent = value;
            }
            get
            {
                return _minPrimaryYScalePercent;
            }
        }
        public double MaxPrimaryYScalePercent
        {
            set
            {
                _maxPrimaryYScalePercent = value;
            }
            get
            {
                return _maxPrimaryYScalePercent;
            }
        }

        public double MinStartPrimaryY
        {
            set
            {
                _minStartPrimaryY = value;
            }
            get
            {
                return _minStartPrimaryY;
            }
        }
        public double MaxStartPrimaryY
        {
            set
            {
                _maxStartPrimaryY = value;
            }
            get
            {
                return _maxStartPrimaryY;
            }
        }
        #endregion //Class properties

        #region Constructors
        /// <summary>
        /// Leaves every string field null and every double at 0.0.
        /// </summary>
        public MetricAndLifecycleChartSettings()
        {}
        #endregion //Constructors
    }
}
