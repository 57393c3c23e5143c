/*
 * Holds the configuration for a paired cause/effect chart. For the cause side and the effect side
 * separately, it keeps a metric name, an area name, two axis titles, a number format, a
 * scale-percent range and a start-value range. The class does no computation or validation, and
 * every member is a plain field behind a get/set property. Six constructor overloads fill
 * progressively longer groups of this data and set the rest to empty strings or zero, so callers
 * can construct with what they know and assign the remaining properties afterwards.
 */
using System.Windows.Forms;

namespace InnovativeTechnologies
{
    public class CauseEffectChartSettings
    {
        /// <summary>
        /// Names of the two metrics and of the two chart areas; any constructor that does not
        /// receive them sets them to "" rather than leaving them null.
        /// </summary>
        string _causeMetricName; 
        string _effectMetricName; 
        string _causeAreaName; 
        string _effectAreaName; 

        /// <summary>
        /// Axis titles, one X/Y pair per area; every constructor with fewer than eight arguments
        /// sets all four to "".
        /// </summary>
        string _axisXTitleCauseArea; 
        string _axisYTitleCauseArea; 
        string _axisXTitleEffectArea; 
        string _axisYTitleEffectArea; 

        /// <summary>
        /// Min/max scale percents for each area. Nothing here checks that a minimum is below its
        /// maximum or that the values lie in any range, and 0 is what every constructor that does
        /// not take them stores.
        /// </summary>
        double _minCauseScalePercent;
        double _maxCauseScalePercent;
        double _minEffectScalePercent;
        double _maxEffectScalePercent;

        /// <summary>
        /// Min/max start values per area, taken only by the sixteen-argument constructor; every
        /// other constructor sets them to 0.
        /// </summary>
        double _minStartCauseValue;
        double _maxStartCauseValue;
        double _minStartEffectValue;
        double _maxStartEffectValue;

        /// <summary>
        /// Each property below reads and writes its backing field directly, so a read returns
        /// exactly what the last constructor or setter stored, including null if a caller passed or
        /// assigned null.
        /// </summary>
        public string CauseMetricName
        {
            get { return _causeMetricName; }
            set { _causeMetricName = value; }
        }

        public string EffectMetricName
        {
            get { return _effectMetricName; }
            set { _effectMetricName = value; }
        }

        public string CauseAreaName
        {
            get { return _causeAreaName; }
            set { _causeAreaName = value; }
        }

        public string EffectAreaName
        {
            get { return _effectAreaName; }
            set { _effectAreaName = value; }
        }

        public string AxisXTitleCauseArea
        {
            get { return _axisXTitleCauseArea; }
            set { _axisXTitleCauseArea = value; }
        }

        public string AxisYTitleCauseArea
        {
            get { return _axisYTitleCauseArea; }
            set { _axisYTitleCauseArea = value; }
        }

        public string AxisXTitleEffectArea
        {
            get { return _axisXTitleEffectArea; }
            set { _axisXTitleEffectArea = value; }
        }

        public string AxisYTitleEffectArea
        {
            get { return _axisYTitleEffectArea; }
            set { _axisYTitleEffectArea = value; }
        }

        /// <summary>
        /// Unlike the other fields, neither number-format field is assigned in any constructor, so
        /// both hold null until their property is set.
        /// </summary>
        string _numberFormatCauseArea;
        public string NumberFormatCauseArea
        {
            get { return _numberFormatCauseArea; }
            set { _numberFormatCauseArea = value; }
        }

        string _numberFormatEffectArea;
        public string NumberFormatEffectArea
        {
            get { return _numberFormatEffectArea; }
            set { _numberFormatEffectArea = value; }
        }

        /// <summary>
        /// Setters accept any double, including negative values, NaN or a minimum larger than the
        /// matching maximum; values are stored as given.
        /// </summary>
        public double MinCauseScalePercent
        {
            get { return _minCauseScalePercent; }
            set { _minCauseScalePercent = value; }
        }

        public double MaxCauseScalePercent
        {
            get { return _maxCauseScalePercent; }
            set { _maxCauseScalePercent = value; }
        }

        public double MinEffectScalePercent
        {
            get { return _minEffectScalePercent; }
            set { _minEffectScalePercent = value; }
        }

        public double MaxEffectScalePercent
        {
            get { return _maxEffectScalePercent; }
            set { _maxEffectScalePercent = value; }
        }

        public double MinStartCauseValue
        {
            get { return _minStartCauseValue; }
            set { _minStartCauseValue = value; }
        }

        public double MaxStartCauseValue
        {
            get { return _maxStartCauseValue; }
            set { _maxStartCauseValue = value; }
        }

        public double MinStartEffectValue
        {
            get { return _minStartEffectValue; }
            set { _minStartEffectValue = value; }
        }

        public double MaxStartEffectValue
        {
            get { return _maxStartEffectValue; }
            set { _maxStartEffectValue = value; }
        }

        /// <summary>
        /// Parameterless form: all names and titles become "" and all numeric ranges 0, so no
        /// string member is null right after construction except the two number formats.
        /// </summary>
        public CauseEffectChartSettings()
        {
            _causeMetricName = "";
            _effectMetricName = "";
            _causeAreaName = "";
            _effectAreaName = "";
            _axisXTitleCauseArea = "";
            _axisYTitleCauseArea = "";
            _axisXTitleEffectArea = "";
            _axisYTitleEffectArea = "";
            _minCauseScalePercent = 0;
            _maxCauseScalePercent = 0;
            _minEffectScalePercent = 0;
            _maxEffectScalePercent = 0;
            _minStartCauseValue = 0;
            _maxStartCauseValue = 0;
            _minStartEffectValue = 0;
            _maxStartEffectValue = 0;

        }

        /// <summary>
        /// Only the metric names come from the caller; everything else gets the same defaults as
        /// the parameterless constructor, and a null argument is stored as null.
        /// </summary>
        public CauseEffectChartSettings(string causeMetricName, string effectMetricName)
        {
            _causeMetricName = causeMetricName;
            _effectMetricName = effectMetricName;
            _causeAreaName = "";
            _effectAreaName = "";
            _axisXTitleCauseArea = "";
            _axisYTitleCauseArea = "";
            _axisXTitleEffectArea = "";
            _axisYTitleEffectArea = "";
            _minCauseScalePercent = 0;
            _maxCauseScalePercent = 0;
            _minEffectScalePercent = 0;
            _maxEffectScalePercent = 0;
            _minStartCauseValue = 0;
            _maxStartCauseValue = 0;
            _minStartEffectValue = 0;
            _maxStartEffectValue = 0;
        }

        /// <summary>
        /// Adds the two area names to the two-argument form; axis titles stay "" and numeric fields
        /// 0.
        /// </summary>
        public CauseEffectChartSettings(string causeMetricName, string effectMetricName,
                                    string causeAreaName, string effectAreaName)
        {
            _causeMetricName = causeMetricName;
            _effectMetricName = effectMetricName;
            _causeAreaName = causeAreaName;
            _effectAreaName = effectAreaName;
            _axisXTitleCauseArea = "";
            _axisYTitleCauseArea = "";
            _axisXTitleEffectArea = "";
            _axisYTitleEffectArea = "";
            _minCauseScalePercent = 0;
            _maxCauseScalePercent = 0;
            _minEffectScalePercent = 0;
            _maxEffectScalePercent = 0;
            _minStartCauseValue = 0;
            _maxStartCauseValue = 0;
            _minStartEffectValue = 0;
            _maxStartEffectValue = 0;
        }

        /// <summary>
        /// Adds the four axis titles in X-cause, Y-cause, X-effect, Y-effect order; all scale and
        /// start values stay 0.
        /// </summary>
        public CauseEffectChartSettings(string causeMetricName, string effectMetricName,
                                    string causeAreaName, string effectAreaName,
                                    string axisXTitleCauseArea, string axisYTitleCauseArea,
                                    string axisXTitleEffectArea, string axisYTitleEffectArea)
        {
            _causeMetricName = causeMetricName;
            _effectMetricName = effectMetricName;
            _causeAreaName = causeAreaName;
            _effectAreaName = effectAreaName;
            _axisXTitleCauseArea = axisXTitleCauseArea;
            _axisYTitleCauseArea = axisYTitleCauseArea;
            _axisXTitleEffectArea = axisXTitleEffectArea;
            _axisYTitleEffectArea = axisYTitleEffectArea;
            _minCauseScalePercent = 0;
            _maxCauseScalePercent = 0;
            _minEffectScalePercent = 0;
            _maxEffectScalePercent = 0;
            _minStartCauseValue = 0;
            _maxStartCauseValue = 0;
            _minStartEffectValue = 0;
            _maxStartEffectValue = 0;
        }

        /// <summary>
        /// Adds the four scale percents after the axis titles, in min-cause, max-cause, min-effect,
        /// max-effect order; start values stay 0.
        /// </summary>
        public CauseEffectChartSettings(string causeMetricName, string effectMetricName,
                                        string causeAreaName, string effectAreaName,
                                        string axisXTitleCauseArea, string axisYTitleCauseArea,
                                        string axisXTitleEffectArea, string axisYTitleEffectArea,
                                        double minCauseScalePercent, double maxCauseScalePercent,
                                        double minEffectScalePercent, double maxEffectScalePercent)
        {
            _causeMetricName = causeMetricName;
            _effectMetricName = effectMetricName;
            _causeAreaName = causeAreaName;
            _effectAreaName = effectAreaName;
            _axisXTitleCauseArea = axisXTitleCauseArea;
            _axisYTitleCauseArea = axisYTitleCauseArea;
            _axisXTitleEffectArea = axisXTitleEffectArea;
            _axisYTitleEffectArea = axisYTitleEffectArea;
            _minCauseScalePercent = minCauseScalePercent;
            _maxCauseScalePercent = maxCauseScalePercent;
            _minEffectScalePercent = minEffectScalePercent;
            _maxEffectScalePercent = maxEffectScalePercent;
            _minStartCauseValue = 0;
            _maxStartCauseValue = 0;
            _minStartEffectValue = 0;
            _maxStartEffectValue = 0;
        }

        /// <summary>
        /// The only overload that sets every field except the number formats. Its parameter order
        /// differs from the twelve-argument form: after the four names come the four scale
        /// percents, then the four axis titles, then the four start values. Appending four doubles
        /// to a twelve-argument call therefore does not compile against this overload, because
        /// strings would land where doubles are expected.
        /// </summary>
        public CauseEffectChartSettings(string causeMetricName, string effectMetricName,
                                    string causeAreaName, string effectAreaName,
                                    double minCauseScalePercent, double maxCauseScalePercent,
                                    double minEffectScalePercent, double maxEffectScalePercent,
                                    string axisXTitleCauseArea, string axisYTitleCauseArea,
                                    string axisXTitleEffectArea, string axisYTitleEffectArea,
                                    double minStartCauseValue, double maxStartCauseValue, 
                                    double minStartEffectValue, double maxStartEffectValue)
        {
            _causeMetricName = causeMetricName;
            _effectMetricName = effectMetricName;
            _causeAreaName = causeAreaName;
            _effectAreaName = effectAreaName;
            _axisXTitleCauseArea = axisXTitleCauseArea;
            _axisYTitleCauseArea = axisYTitleCauseArea;
            _axisXTitleEffectArea = axisXTitleEffectArea;
            _axisYTitleEffectArea = axisYTitleEffectArea;
            _minCauseScalePercent = minCauseScalePercent;
            _maxCauseScalePercent = maxCauseScalePercent;
            _minEffectScalePercent = minEffectScalePercent;
            _maxEffectScalePercent = maxEffectScalePercent;
            _minStartCauseValue = minStartCauseValue;
            _maxStartCauseValue = maxStartCauseValue;
            _minStartEffectValue = minStartEffectValue;
            _maxStartEffectValue = maxStartEffectValue;
        }

    }

}
