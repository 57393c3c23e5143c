/*
 * Describes one player's plan for a technology. It records whether the plan is a purchase, when
 * use starts, the credit size and term, the monthly payment, the market share and the unit economy
 * percentage. It also holds three per-period arrays of R&D, interest and loan payments. Clone
 * gives a deep copy, copying the three arrays element by element; the other fields are values or
 * strings. The array setters keep the array they are given without copying it, so the caller and
 * this plan share that array.
 */
namespace GameModelLib
{
    public class TechnologyPaymentPlan
    {
        private string _playerName;
        private bool _isPurchase;
        private string _technologyName;
        private int _roundNumberStartUse;

        private double _creditSize;
        private double _singleMonthPayment;
        private double _marketShare;
        private int _creditDuration;
        private double _unitEconomyPercent;

        /// <summary>
        /// This class does not tie array positions to RoundNumberStartUse or CreditDuration. The
        /// arrays may have any length, including zero, and need not match one another.
        /// </summary>
        private double[] _rdPaymentNatural;
        private double[] _percentPaymentNatural;
        private double[] _monthPaymentNatural;

        public string PlayerName
        {
            get { return _playerName; }
            set { _playerName = value; }
        }

        public bool IsPurchase
        {
            get { return _isPurchase; }
            set { _isPurchase = value; }
        }

        public string TechnologyName
        {
            get { return _technologyName; }
            set { _technologyName = value; }
        }

        public int RoundNumberStartUse
        {
            get { return _roundNumberStartUse; }
            set { _roundNumberStartUse = value; }
        }

        public double CreditSize
        {
            get { return _creditSize; }
            set { _creditSize = value; }
        }

        public double SingleMonthPayment
        {
            get { return _singleMonthPayment; }
            set { _singleMonthPayment = value; }
        }

        public double MarketShare
        {
            get { return _marketShare; }
            set { _marketShare = value; }
        }

        public int CreditDuration
        {
            get { return _creditDuration; }
            set { _creditDuration = value; }
        }

        public double UnitEconomyPercent
        {
            get { return _unitEconomyPercent; }
            set { _unitEconomyPercent = value; }
        }

        public double[] RDPaymentNatural
        {
            get { return _rdPaymentNatural; }
            set { _rdPaymentNatural = value; }
        }

        public double[] PercentPaymentNatural
        {
            get { return _percentPaymentNatural; }
            set { _percentPaymentNatural = value; }
        }

        public double[] MonthPaymentNatural
        {
            get { return _monthPaymentNatural; }
            set { _monthPaymentNatural = value; }
        }

        /// <summary>
        /// The arrays start empty rather than null because Clone reads each array's Length. A null
        /// assigned through a setter makes the next Clone throw.
        /// </summary>
        public TechnologyPaymentPlan()
        {
            _playerName = "";
            _isPurchase = false;
            _technologyName = "";
            _monthPaymentNatural = new double[0];
            _rdPaymentNatural = new double[0];
            _percentPaymentNatural = new double[0];
            _creditSize = 0;
            _creditDuration = 0;
            _marketShare = 0;
            _singleMonthPayment = 0;
            _unitEconomyPercent = 0;
            _roundNumberStartUse = 0;
        }

        public TechnologyPaymentPlan Clone()
        {
            TechnologyPaymentPlan _tpp = new TechnologyPaymentPlan();
            // Each array gets a fresh copy of the same length, so edits to the clone's arrays
            // never reach this plan. An empty array stays empty.
            _tpp.MonthPaymentNatural = new double[_monthPaymentNatural.Length];
            for (int i = 0; i < _monthPaymentNatural.Length; i++)
            {
                _tpp.MonthPaymentNatural[i] = _monthPaymentNatural[i];
            }
            _tpp.RDPaymentNatural = new double[_rdPaymentNatural.Length];
            for (int i = 0; i < _rdPaymentNatural.Length; i++)
            {
                _tpp.RDPaymentNatural[i] = _rdPaymentNatural[i];
            }
            _tpp.PercentPaymentNatural = new double[_percentPaymentNatural.Length];
            for (int i = 0; i < _percentPaymentNatural.Length; i++)
            {
                _tpp.PercentPaymentNatural[i] = _percentPaymentNatural[i];
            }
            // Any new field has to be copied here as well, or clones will silently fall back to
            // the constructor defaults for it.
            _tpp.IsPurchase = _isPurchase;
            _tpp.PlayerName = _playerName;
            _tpp.TechnologyName = _technologyName;
            _tpp.CreditSize = _creditSize;
            _tpp.CreditDuration = _creditDuration;
            _tpp.MarketShare = _marketShare;
            _tpp.SingleMonthPayment = _singleMonthPayment;
            _tpp.UnitEconomyPercent = _unitEconomyPercent;
            _tpp.RoundNumberStartUse = _roundNumberStartUse;

            return _tpp;
        }
    }
}
