/*
 * Holds what the technologies usage chart needs: the current player's payment plan item, arrays of
 * credit history items for technologies used before, unused and forecasted, a disruption
 * threshold, and titles, marker styles and colors. Both constructors clone the payment plan item
 * and every array element, so the settings keep a snapshot that later changes to the caller's
 * items do not alter. The property setters, by contrast, store the given reference without
 * cloning. The three-argument constructor leaves the forecasted array and every title null and
 * uses a threshold of 0.7. The four-argument one copies forecasted items, sets four titles to
 * empty strings and takes the threshold from GameSettings.
 */
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;
using GameModelLib;
using Settings;

namespace InnovativeTechnologies
{
    public class TechnologiesUsageChartSettings
    {
        #region Class fields
        private string _chartTitle;
        private string _chartAreaTitleTechnologiesUsage;
        private string _chartAreaTitleTechnologiesMarket;
        private string _chartAreaTitleAlternativeTechnologies;
        private string _axisXTitleTechnologiesUsage;
        private string _axisPrimaryYTitleTechnologiesUsage;
        private string _axisSecondaryYTitleTechnologiesUsage;
        private string _axisXTitleTechnologiesMarket;
        private string _axisYTitleTechnologiesMarket;
        private string _axisXTitleAlternativeTechnologies;
        private string _axisYTitleAlternativeTechnologies;

        /// <summary>
        /// Neither constructor assigns the marker styles or colors, so they keep their defaults,
        /// MarkerStyle.None and an empty Color.
        /// </summary>
        private MarkerStyle _pointTypeUsedTechnologies;
        private MarkerStyle _pointTypeUnusedTechnologies;
        private MarkerStyle _pointTypeForecastedTechnologies;

        private Color _colorUsedTechnologies;
        private Color _colorUnusedTechnologies;
        private Color _colorForecastedTechnologies;

        /// <summary>
        /// With no access modifier this field is private.
        /// </summary>
        double _disruptionThreshold;
        private TechnologyCreditHistoryItem _techPaymentPlanCurrPlayerA;
        private TechnologyCreditHistoryItem[] _techCreditItemsUsedBefore;
        private TechnologyCreditHistoryItem[] _techCreditItemsUnused;
        private TechnologyCreditHistoryItem[] _techCreditItemsForecasted;
        #endregion //Class fields

        #region Class properties
        public double DisruptionThreshold
        {
            get
            {
                return _disruptionThreshold;
            }
            set
            {
                _disruptionThreshold = value;
            }
        }
        public TechnologyCreditHistoryItem TechPaymentPlanCurrPlayerA
        {
            set
            {
                _techPaymentPlanCurrPlayerA = value;
            }
            get
            {
                return _techPaymentPlanCurrPlayerA;
            }
        }
        public TechnologyCreditHistoryItem[] TechCreditItemsUsedBefore
        {
            set
            {
                _techCreditItemsUsedBefore = value;
            }
            get
            {
                return _techCreditItemsUsedBefore;
            }
        }
        public TechnologyCreditHistoryItem[] TechCreditItemsUnused
        {
            set
            {
                _techCreditItemsUnused = value;
            }
            get
            {
                return _techCreditItemsUnused;
            }
        }
        public TechnologyCreditHistoryItem[] TechCreditItemsForecasted
        {
            set
            {
                _techCreditItemsForecasted = value;
            }
            get
            {
                return _techCreditItemsForecasted;
            }
        }
        #endregion //Class properties

        #region Constructors
        public TechnologiesUsageChartSettings(TechnologyCreditHistoryItem techPaymentPlanCurrPlayerA,
                                              TechnologyCreditHistoryItem[] techCreditItemsUsedBefore,
                                              TechnologyCreditHistoryItem[] techCreditItemsUnused)
        {
            // Each argument must be non-null and hold no null elements, or Length or Clone throws
            // NullReferenceException; empty arrays yield empty copies.
            _techPaymentPlanCurrPlayerA = techPaymentPlanCurrPlayerA.Clone();
            _techCreditItemsUsedBefore = new TechnologyCreditHistoryItem[techCreditItemsUsedBefore.Length];
            // Builds a new array holding a clone of each item rather than the caller's item
            // objects.
            for (int i = 0; i < techCreditItemsUsedBefore.Length; i++)
            {
                _techCreditItemsUsedBefore[i] = techCreditItemsUsedBefore[i].Clone();
            }

            _techCreditItemsUnused = new TechnologyCreditHistoryItem[techCreditItemsUnused.Length];
            for (int i = 0; i < techCreditItemsUnused.Length; i++)
            {
                _techCreditItemsUnused[i] = techCreditItemsUnused[i].Clone();
            }

            // Fixed threshold here, unlike the four-argument constructor, which reads
            // GameSettings.DisruptionThreshold.
            _disruptionThreshold = 0.7;
        }

        public TechnologiesUsageChartSettings(TechnologyCreditHistoryItem techPaymentPlanCurrPlayerA,
                                              TechnologyCreditHistoryItem[] techCreditItemsUsedBefore,
                                              TechnologyCreditHistoryItem[] techCreditItemsUnused,
                                              TechnologyCreditHistoryItem[] techCreditItemsForecasted)
        {
            // Only these four titles get empty strings; the axis titles stay null.
            _chartTitle = "";
            _chartAreaTitleTechnologiesUsage = "";
            _chartAreaTitleTechnologiesMarket = "";
            _chartAreaTitleAlternativeTechnologies = "";

            _techPaymentPlanCurrPlayerA = techPaymentPlanCurrPlayerA.Clone();
            _techCreditItemsUsedBefore = new TechnologyCreditHistoryItem[techCreditItemsUsedBefore.Length];
            for (int i = 0; i < techCreditItemsUsedBefore.Length; i++)
            {
                _techCreditItemsUsedBefore[i] = techCreditItemsUsedBefore[i].Clone();
            }

            _techCreditItemsUnused = new TechnologyCreditHistoryItem[techCreditItemsUnused.Length];
            for (int i = 0; i < techCreditItemsUnused.Length; i++)
            {
                _techCreditItemsUnused[i] = techCreditItemsUnused[i].Clone();
            }

            // Forecasted items are copied the same way; a null array throws here.
            _techCreditItemsForecasted = new TechnologyCreditHistoryItem[techCreditItemsForecasted.Length];
            for (int i = 0; i < techCreditItemsForecasted.Length; i++)
            {
                _techCreditItemsForecasted[i] = techCreditItemsForecasted[i].Clone();
            }

            _disruptionThreshold = GameSettings.DisruptionThreshold;
        }
        #endregion //Constructors
    }
}
