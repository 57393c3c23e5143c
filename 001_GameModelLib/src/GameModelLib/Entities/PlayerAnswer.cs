/*
 * Stores one player's submission: the product, the technology, a list of named metrics, and the
 * chosen question type and answer. Each constructor that takes a metric list builds its own list
 * of new Metric objects, so later edits to the caller's list or metrics do not reach this answer.
 * The Metrics setter, by contrast, keeps whatever list it is given. The string indexer gives read
 * access to one metric by name and returns a copy.
 */
using System.Collections.Generic;

namespace GameModelLib
{
    /// <summary>
    /// Параметры, которые сабмитит каждый пользователь
    /// Содержит в себе:
    /// - что производит продукцию
    /// - по какой технологии
    /// - метрики
    /// - вопрос, на который он отвечает
    /// - ответ на вопрос
    /// </summary>
    public class PlayerAnswer
    {
        private string _playerName;
        private string _productName;
        private Technology _technology;
        private List<Metric> _lstMetrics;
        private string _type;
        private string _predicate;

        /// <summary>
        /// Название игрока, который сабмитит
        /// Группирование данных по имени
        /// </summary>
        public string PlayerName
        {
            get { return _playerName; }
            set { _playerName = value; }
        }

        /// <summary>
        /// Название продукта
        /// </summary>
        public string ProductName
        {
            get { return _productName; }
            set { _productName = value; }
        }

        public Technology PlayerTechnology
        {
            get { return _technology; }
            set { _technology = value; }
        }

        /// <summary>
        /// Метрики, которые выбрал игрок
        /// </summary>
        public List<Metric> Metrics
        {
            get { return _lstMetrics; }
            set { _lstMetrics = value; }
        }

        /// <summary>
        /// Наименование вопроса
        /// </summary>
        public string Type
        {
            get { return _type; }
            set { _type = value; }
        }

        /// <summary>
        /// Выбранный вариант ответа
        /// </summary>
        public string Predicate
        {
            get { return _predicate; }
            set { _predicate = value; }
        }

        /// <summary>
        /// Scans the whole list without stopping, so with duplicate names the last match wins. An
        /// unknown name yields a new Metric with an empty name and value 0 rather than null, and
        /// editing the result never changes the stored metric.
        /// </summary>
        public Metric this[string metricName]
        {
            get
            {
                Metric _retrieveMetric = new Metric();
                for (int i = 0; i < _lstMetrics.Count; i++)
                {
                    if (_lstMetrics[i].MetricName == metricName)
                    {
                        _retrieveMetric = new Metric(_lstMetrics[i].MetricName, _lstMetrics[i].MetricValue);
                    }
                }
                return _retrieveMetric;
            }
        }

        /// <summary>
        /// Leaves the product name and technology null, unlike the other constructors, which set
        /// the product name to an empty string.
        /// </summary>
        public PlayerAnswer()
        {
            _playerName = "";
            _lstMetrics = new List<Metric>();
            _type = "";
            _predicate = "";
        }

        public PlayerAnswer(string playerName, List<Metric> lstPlayerMetrics)
        {
            _playerName = playerName;
            _lstMetrics = new List<Metric>();
            // Throws if lstPlayerMetrics is null; an empty list gives an answer with no metrics.
            foreach (Metric playerMetric in lstPlayerMetrics)
            {
                _lstMetrics.Add(new Metric(playerMetric.MetricName, playerMetric.MetricValue));
            }
            _type = "";
            _predicate = "";
            _productName = "";
        }

        public PlayerAnswer(string playerName, List<Metric> lstPlayerMetrics, string type, string predicate)
        {
            _playerName = playerName;
            _lstMetrics = new List<Metric>();
            foreach (Metric playerMetric in lstPlayerMetrics)
            {
                _lstMetrics.Add(new Metric(playerMetric.MetricName, playerMetric.MetricValue));
            }
            _type = type;
            _predicate = predicate;
            _productName = "";
        }

        /// <summary>
        /// None of the constructors sets PlayerTechnology, so callers assign it afterwards, as
        /// RoundStats does.
        /// </summary>
        public PlayerAnswer(string playerName, string productName ,List<Metric> lstPlayerMetrics, string type, string predicate)
        {
            _playerName = playerName;
            _lstMetrics = new List<Metric>();
            foreach (Metric playerMetric in lstPlayerMetrics)
            {
                _lstMetrics.Add(new Metric(playerMetric.MetricName, playerMetric.MetricValue));
            }
            _type = type;
            _predicate = predicate;
            _productName = productName;
        }
    }
}
