namespace GameModelLib
{
    /// <summary>
    /// Класс для хранения отдельной технологии, которая берется в кредит текущим игроком
    /// </summary>
    public class TechnologyPaymentHistoryItem
    {
        /// <summary>
        /// TechnologyPaymentPlan holds the same fields plus PlayerName and IsPurchase. Clone in
        /// each class copies them field by field, so a new field must be added to Clone as well.
        /// </summary>
        private string _technologyName;

        // Когда началась разработка
        private int _roundNumberStartUse;

        // Обязательные выплаты по выбираемой технологии (по кругам):
        private double[] _rdPaymentNatural;
        private double[] _percentPaymentNatural;
        private double[] _monthPaymentNatural;

        // данные для отображения по технологиям
        private double _creditSize;

        // месячный платеж, Выбранное пользователем финансирования. 
        private double _singleMonthPayment;

        private double _marketShare;

        private int _creditDuration;
        private double _unitEconomyPercent;

        /// <summary>
        /// Название взятой технологии
        /// </summary>
        public string TechnologyName
        {
            get { return _technologyName; }
            set { _technologyName = value; }
        }

        /// <summary>
        /// Комментарий в интерфейсе: если игрок берет новую технологию, 
        /// то отсчет платежей по выплатам идет с того момента, когда ему дали новую технологию
        /// </summary>
        public int RoundNumberStartUse
        {
            get { return _roundNumberStartUse; }
            set { _roundNumberStartUse = value; }
        }

        /// <summary>
        /// Обязательные выплаты в натуральном выражении.
        /// Выплаты НИОКР чаще делить на равные части
        /// </summary>
        public double[] RDPaymentNatural
        {
            get { return _rdPaymentNatural; }
            // The array setters store the reference as given, so the caller and this item share
            // one array until Clone is used.
            set { _rdPaymentNatural = value; }
        }

        /// <summary>
        /// Обязательные выплаты в натуральном выражении.
        /// Выплаты % чаще делить на равные части
        /// </summary>
        public double[] PercentPaymentNatural
        {
            get { return _percentPaymentNatural; }
            set { _percentPaymentNatural = value; }
        }

        /// <summary>
        /// Обязательные выплаты в натуральном выражении.
        /// Выплаты займов чаще делить на равные части
        /// </summary>
        public double[] MonthPaymentNatural
        {
            get { return _monthPaymentNatural; }
            set { _monthPaymentNatural = value; }
        }

        /// <summary>
        /// Размер кредита по указанной технологии
        /// </summary>
        public double CreditSize
        {
            get { return _creditSize; }
            set { _creditSize = value; }
        }

        /// <summary>
        /// Месячный платеж, Выбранное пользователем финансирования. 
        /// </summary>
        public double SingleMonthPayment
        {
            get { return _singleMonthPayment; }
            set { _singleMonthPayment = value; }
        }

        /// <summary>
        /// Высчитанная доли рынка, которая взята по технологии
        /// </summary>
        public double MarketShare
        {
            get { return _marketShare; }
            set { _marketShare = value; }
        }

        /// <summary>
        /// Продолжительность взятого кредита под технологию
        /// </summary>
        public int CreditDuration
        {
            get { return _creditDuration; }
            set { _creditDuration = value; }
        }

        /// <summary>
        /// Найденный юнитэкономика на основе взятого кредита и введеной доли рынка
        /// </summary>
        public double UnitEconomyPercent
        {
            get { return _unitEconomyPercent; }
            set { _unitEconomyPercent = value; }
        }

        /// <summary>
        /// Starts every payment array empty rather than null, so Clone works on a freshly built
        /// item.
        /// </summary>
        public TechnologyPaymentHistoryItem()
        {
            _technologyName = "";
            _monthPaymentNatural = new double[0];
            _percentPaymentNatural = new double[0];
            _rdPaymentNatural = new double[0];
            _creditSize = 0;
            _creditDuration = 0;
            _marketShare = 0;
            _singleMonthPayment = 0;
            _unitEconomyPercent = 0;
            _roundNumberStartUse = 0;
        }

        /// <summary>
        /// Copies the three payment arrays element by element, so the clone's schedules can be
        /// edited without touching this item. Each array keeps its own length; nothing ties those
        /// lengths to each other or to CreditDuration.
        /// </summary>
        public TechnologyPaymentHistoryItem Clone()
        {
            TechnologyPaymentHistoryItem _phi = new TechnologyPaymentHistoryItem();
            _phi.TechnologyName = _technologyName;
            // Each array must be non-null here; assigning null through a setter makes Clone throw
            // NullReferenceException.
            _phi.RDPaymentNatural = new double[_rdPaymentNatural.Length];
            for (int i = 0; i < _rdPaymentNatural.Length; i++)
            {
                _phi.RDPaymentNatural[i] = _rdPaymentNatural[i];
            }
            _phi.PercentPaymentNatural = new double[_percentPaymentNatural.Length];
            for (int i = 0; i < _percentPaymentNatural.Length; i++)
            {
                _phi.PercentPaymentNatural[i] = _percentPaymentNatural[i];
            }
            _phi.MonthPaymentNatural = new double[_monthPaymentNatural.Length];
            for (int i = 0; i < _monthPaymentNatural.Length; i++)
            {
                _phi.MonthPaymentNatural[i] = _monthPaymentNatural[i];
            }
            _phi.CreditSize = _creditSize;
            _phi.CreditDuration = _creditDuration;
            _phi.MarketShare = _marketShare;
            _phi.SingleMonthPayment = _singleMonthPayment;
            _phi.UnitEconomyPercent = _unitEconomyPercent;
            // RoundNumberStartUse is copied too, so the clone's payments count from the same
            // round.
            _phi.RoundNumberStartUse = _roundNumberStartUse;
            return _phi;
        }
    }
}
