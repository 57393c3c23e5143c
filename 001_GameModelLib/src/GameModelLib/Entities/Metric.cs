/*
 * Pairs a metric name with a numeric value. PlayerAnswer and RoundStats copy these objects field
 * by field rather than sharing the same instances.
 */
namespace GameModelLib
{
    public class Metric
    {
        private string _metricName;
        private double _metricValue;

        public string MetricName
        {
            get { return _metricName; }
            set { _metricName = value; }
        }

        public double MetricValue
        {
            get { return _metricValue; }
            set { _metricValue = value; }
        }

        public Metric()
        {
            _metricName = "";
            _metricValue = 0;
        }

        public Metric(string name, double value)
        {
            _metricName = name;
            _metricValue = value;
        }
    }
}
