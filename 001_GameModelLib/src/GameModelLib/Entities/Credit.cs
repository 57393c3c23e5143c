/*
 * Computes the first-month figures of an annuity loan from its principal, annual rate and term in
 * months. Set the inputs, then call GetCreditOutputParameters, which chains the private helpers.
 * The four read-only outputs stay zero until that call and are not refreshed when an input changes
 * later.
 */
using System;

namespace GameModelLib
{
    public class Credit
    {
        private double _value;
        private double _annualPercent;
        private int _duration;

        // calculated out parameters
        private double _monthPayment;
        private double _monthPercentPaymentNatural;
        private double _monthCreditPaymentNatural;
        private double _remainder;

        public double Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public double AnnualPercent
        {
            get { return _annualPercent; }
            set { _annualPercent = value; }
        }

        public int Duration
        {
            get { return _duration; }
            set { _duration = value; }
        }

        public double MonthPayment
        {
            get { return _monthPayment; }
        }

        public double MonthPercentPaymentNatural
        {
            get { return _monthPercentPaymentNatural; }
        }

        public double MonthCreditPaymentNatural
        {
            get { return _monthCreditPaymentNatural; }
        }

        public double Remainder
        {
            get { return _remainder; }
        }

        public Credit()
        {
        }

        public Credit(double value, double annualPercent, int term)
        {
            _value = value;
            _annualPercent = annualPercent;
            _duration = term;
        }

        /// <summary>
        /// Annuity factor, the payment per unit of principal. d is the monthly rate, so
        /// AnnualPercent works as a fraction. Example: 0.12 over 12 months gives d = 0.01 and
        /// (1.01)^12 − 1 ≈ 0.126825, so the factor is ≈ 0.01 + 0.078849 = 0.088849.
        /// </summary>
        private double GetCreditMultiplier()
        {
            // кредитный множитель
            double Multiplier = 0;
            double d = (_annualPercent / 12);
            // A zero rate would make the formula's denominator zero, so the principal is split
            // evenly instead: over 12 months the factor is 1/12.
            Multiplier = (d == 0) ? 1.0 / _duration : d + d / (Math.Pow(1 + d, _duration) - 1);
            return Multiplier;
        }

        private double GetMonthPayment(double creditValue, double creditMultiplier)
        {
            // месячный платеж
            double monthPayment = 0;
            monthPayment = creditValue * creditMultiplier;
            return monthPayment;
        }

        private double GetMonthPercentNaturalValue(double creditValue, double monthPercent)
        {
            // месячная переплата в натуральном выражении
            double percentPayment = creditValue * monthPercent;
            return percentPayment;
        }

        private double GetCreditReturnPayment(double monthPayment, double percentPaymentNatural)
        {
            // сумма кредита, выплачиваемая в текущем месяце
            double creditReturnPayment = monthPayment - percentPaymentNatural;
            return creditReturnPayment;
        }

        private double GetCreditRemainder(double creditValue, double creditReturnPayment)
        {
            // остаток кредита к выплате
            double remain = creditValue - creditReturnPayment;
            return remain;
        }

        // расчет параметров кредита
        public void GetCreditOutputParameters()
        {
            // Example with Value 1200 and the factor above: the payment is ≈ 106.62, the interest
            // on the full value is 12, the principal part is ≈ 94.62 and the remainder is ≈
            // 1105.38. Each line uses the result of the one before, so their order matters, and
            // only the first month is described.
            double monthPercent = (_annualPercent / 12); 
            double multiplier = GetCreditMultiplier();
            _monthPayment = GetMonthPayment(Value, multiplier);
            _monthPercentPaymentNatural = GetMonthPercentNaturalValue(Value, monthPercent);
            _monthCreditPaymentNatural = GetCreditReturnPayment(_monthPayment, _monthPercentPaymentNatural);
            _remainder = (_value - MonthCreditPaymentNatural);
        }
    }
}
