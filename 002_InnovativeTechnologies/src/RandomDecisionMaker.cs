/*
 * Fills the inherited current user decision with a price, an order size and a marketing investment
 * percentage drawn from ranges given at construction, plus the newest technology the active user
 * can use. MakeRandomDecision is the entry point: it records the deciding user's name, then calls
 * each setter in turn. Each numeric draw is passed to ChangeRandomSequenceSeed before it is
 * stored.
 */
using System.Collections.Generic;
using GameModelLib;
using Settings;

namespace InnovativeTechnologies
{
    public class RandomDecisionMaker: AbstractDecisionMaker
    {
        private double _minPrice;
        private double _maxPrice;
        private double _minOrder;
        private double _maxOrder;
        private double _minMarketingInvestmentPercent;
        private double _maxMarketingInvestmentPercent;

        #region Constructors
        /// <summary>
        /// With all bounds zero, every Random.Next(0, 0) call returns 0, so each drawn value is 0.
        /// </summary>
        public RandomDecisionMaker()
        {
            _minPrice = 0;
            _maxPrice = 0;
            _minOrder = 0;
            _maxOrder = 0;
            _minMarketingInvestmentPercent = 0.0;
            _maxMarketingInvestmentPercent = 0.0;
        }

        public RandomDecisionMaker(double minPrice, double maxPrice, double minOrder, double maxOrder,
                                   double minMarketingInvestment, double maxMarketingInvestment)
        {
            _minPrice = minPrice;
            _maxPrice = maxPrice;
            _minOrder = minOrder;
            _maxOrder = maxOrder;
            _minMarketingInvestmentPercent = minMarketingInvestment;
            _maxMarketingInvestmentPercent = maxMarketingInvestment;
        }
        #endregion //Constructors

        #region Methods
        private void SetRandomPrice()
        {
            // Bounds are scaled by 1000 so the integer draw lands on thousandths: with 1.5 and 2.5
            // the call is Next(1500, 2500), a draw of 1734 gives a price of 1.734, and 2.5 itself
            // is never drawn because the upper bound is exclusive. A minimum above the maximum
            // makes Next throw ArgumentOutOfRangeException.
            double minPriceInt = _minPrice * 1000;
            double maxPriceInt = _maxPrice * 1000;
            double price = _rnd.Next((int)minPriceInt, (int)maxPriceInt) / 1000.0;
            ChangeRandomSequenceSeed(price);
            _currUserDecision.Price = price;
        }

        private void SetRandomOrder()
        {
            // Bounds are truncated to whole numbers, so 10.9 to 20.9 draws from 10 to 19.
            double orderInt = _rnd.Next((int)_minOrder, (int)_maxOrder);
            ChangeRandomSequenceSeed(orderInt);
            _currUserDecision.Order = orderInt;
        }

        private void SetRandomMarketingInvestmentPercent()
        {
            // Same thousandths scaling as the price: 0.05 to 0.1 gives Next(50, 100), so a draw of
            // 73 yields 0.073.
            double minMarketingInvPercent = _minMarketingInvestmentPercent * 1000;
            double maxMarketingInvPercent = _maxMarketingInvestmentPercent * 1000;
            double marketingInvPercent = _rnd.Next((int)minMarketingInvPercent, (int)maxMarketingInvPercent) / 1000.0;
            ChangeRandomSequenceSeed(marketingInvPercent);
            _currUserDecision.MarketingInvestmentPercent = marketingInvPercent;
        }

        public void SetRandomTechnology()
        {
            List<Technology> availableTechnologiesForUser = AppCtrl.ActiveUserAvailableTechnologies;
            // With no available technology the decision falls back to the base technology name;
            // otherwise the newest available one is picked, with no random draw.
            if (availableTechnologiesForUser.Count == 0)
            {
                _currUserDecision.TechnologyName = GameSettings.BaseTechnologyName;
                return;
            }
            Technology newestTechnologyForUser = AppCtrl.GetNewestTechnology(availableTechnologiesForUser);
            _currUserDecision.TechnologyName = newestTechnologyForUser.Name;
        }
        #endregion //Methods

        public void MakeRandomDecision()
        {
            _currUserDecision.DecisionMakingUserName = AppCtrl.CurrentLoggedInUserName;
            SetRandomPrice();
            SetRandomTechnology();
            SetRandomOrder();
            SetRandomMarketingInvestmentPercent();
        }
    }
}
