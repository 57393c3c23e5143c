/*
 * Holds one technology's credit record for display: its name, and four integer moments running
 * from the start of the history to the end of credit repayment. It also holds the credit size and
 * term, the monthly payment and a unit economy percentage. Every field is a number or a string, so
 * Clone's field-by-field copy yields an object independent of its source. The class only stores
 * values: it computes nothing and does not check that the moments come in order.
 */
namespace GameModelLib
{
    public class TechnologyCreditHistoryItem
    {
        // поля, для отображения на странице аналитики
        private string _technologyName;
        private int _technologyStartHistoryMoment; // момент начала разработки/создания/покупки кредита
        private int _technologyStartUseMoment; // момент, когда можно начать использовать технологию
        private int _technologyEndUseMoment; // финиш рабочего периода, когда производится продукция. До этого - всегда убыток.
        private int _technologyEndCreditMoment; // момент окончания проплаты кредита
        /// <summary>
        /// Credit size, term and monthly payment are set separately. Credit can compute a matching
        /// payment from size, rate and term, but nothing in this class links these three values.
        /// </summary>
        private double _creditValue;
        private int _creditDuration;
        private double _monthPayment;
        private double _unitEconomyPercent;

        public string TechnologyName
        {
            get { return _technologyName; }
            set { _technologyName = value; }
        }

        public int TechnologyStartHistoryMoment
        {
            get { return _technologyStartHistoryMoment; }
            set { _technologyStartHistoryMoment = value; }
        }

        public int TechnologyStartUseMoment
        {
            get { return _technologyStartUseMoment; }
            set { _technologyStartUseMoment = value; }
        }

        public int TechnologyEndUseMoment
        {
            get { return _technologyEndUseMoment; }
            set { _technologyEndUseMoment = value; }
        }

        public int TechnologyEndCreditMoment
        {
            get { return _technologyEndCreditMoment; }
            set { _technologyEndCreditMoment = value; }
        }

        public double CreditValue
        {
            get { return _creditValue; }
            set { _creditValue = value; }
        }

        public int CreditDuration
        {
            get { return _creditDuration; }
            set { _creditDuration = value; }
        }

        public double MonthPayment
        {
            get { return _monthPayment; }
            set { _monthPayment = value; }
        }

        public double UnitEconomyPercent
        {
            get { return _unitEconomyPercent; }
            set { _unitEconomyPercent = value; }
        }
        
        /// <summary>
        /// All moments and amounts start at zero and the name at an empty string, so a fresh item
        /// clones without nulls.
        /// </summary>
        public TechnologyCreditHistoryItem()
        {
            _technologyName = "";
            _technologyStartHistoryMoment = 0;
            _technologyStartUseMoment = 0;
            _technologyEndUseMoment = 0;
            _technologyEndCreditMoment = 0;
            _creditValue = 0;
            _creditDuration = 0;
            _monthPayment = 0;
            _unitEconomyPercent = 0;
        }

        /// <summary>
        /// Any new field has to be copied here as well, or clones will fall back to the constructor
        /// defaults for it.
        /// </summary>
        public TechnologyCreditHistoryItem Clone()
        {
            TechnologyCreditHistoryItem _tchi = new TechnologyCreditHistoryItem();
            _tchi.TechnologyName = _technologyName;
            _tchi.TechnologyStartHistoryMoment = _technologyStartHistoryMoment;
            _tchi.TechnologyStartUseMoment = _technologyStartUseMoment;
            _tchi.TechnologyEndUseMoment = _technologyEndUseMoment;
            _tchi.TechnologyEndCreditMoment = _technologyEndCreditMoment;
            _tchi.CreditValue = _creditValue;
            _tchi.CreditDuration = _creditDuration;
            _tchi.MonthPayment = _monthPayment;
            _tchi.UnitEconomyPercent = _unitEconomyPercent;
            return _tchi;
        }
    }
}
