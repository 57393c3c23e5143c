/*
 * Turns a chart menu selection into a drawn chart. It matches the top-level menu text, then the
 * second-level item title, builds a settings object for that pair, and hands it to one of several
 * drawing helpers on the same form. Before any matching, chart1 is stripped of its chart areas and
 * legends and given one fresh area and one legend, so every path starts from the same blank chart.
 * Each matched branch returns right after its helper call. A menu and title pair that matches no
 * branch leaves only that blank area and legend on screen.
 */
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace InnovativeTechnologies
{
		
	public partial class frmMain : Form
	{
				
		#region Chart menu options

        /// <summary>
        /// Draws the chart for the selected chart menu item ("Cost Charts", for example)
        /// </summary>
        /// <param name="chartMenuName">The (top-level) chart menu name</param>
        /// <param name="selectedChartMenuItemTitle">The (second-level) selected chart menu item title</param>
        private void DrawChart(string chartMenuName, string selectedChartMenuItemTitle)
        {
            // Removes every chart area left over from the previous selection. The helpers called
            // below add their own named areas, so old areas must not linger and share space with
            // new ones.
            chart1.ChartAreas.Clear();
            // Legends are cleared along with the areas, so a legend from the previous chart never
            // stays next to the new one.
            chart1.Legends.Clear();

            // Right after the two Clear calls the count is zero, so this block runs on every call.
            // Each call therefore reaches the menu matching with exactly one unnamed area and one
            // legend on chart1.
            if (chart1.ChartAreas.Count == 0)
            {
                // This default area is what stays visible when the Reports branch returns early or
                // when no branch matches the selection.
                chart1.ChartAreas.Add(new ChartArea());
                // One legend is paired with the default area, so a helper that adds series finds a
                // legend already in the collection.
                chart1.Legends.Add(new Legend());
            }

            // The menus are told apart by comparing against each menu item's current Text with
            // ordinal, case-sensitive string equality. If two top-level menus ever had the same
            // text, the branch tested first would take the selection. A null chartMenuName does
            // not throw here; it simply fails each comparison whose Text is not null.
            if (chartMenuName == mnuReports.Text)
            //if this report is being drawn now, there is nothing that needs to be done
            {
                // The Reports path ends here, leaving the default area and legend built above in
                // place.
                return;
            }

            else if (chartMenuName == mnuCostCharts.Text)
            {
                // Every Cost Charts branch plots UnitCost as the cause metric and compares the
                // title against a title field on the form. These branches share the same cause
                // settings: 0.2 and 0.1 as the min and max cause scale percents, 100 and 500 as
                // the start values, format "0". Only the effect metric, its axis title, its start
                // range and its number format change from branch to branch.
                if (selectedChartMenuItemTitle == _chrtTitleUnitCostAndPrice)
                {
                    // The metric names double as area names, so the cause area is named "UnitCost"
                    // and the effect area "Price". Both axes use the same rounds title on X. The
                    // cause uses 0.2 for its min scale percent and 0.1 for its max, while both
                    // effect percents are 0.1. Price is given the same 100 to 500 start range and
                    // the whole-number "0" format that UnitCost uses.
                    CauseEffectChartSettings chrtSettings = new CauseEffectChartSettings()
                    {
                        CauseMetricName = "UnitCost",
                        EffectMetricName = "Price",
                        CauseAreaName = "UnitCost",
                        EffectAreaName = "Price",
                        AxisXTitleCauseArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleCauseArea = AppCtrl.ResString("axisTitleUnitCost"),
                        AxisXTitleEffectArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleEffectArea = AppCtrl.ResString("axisTitlePrice"),
                        MinCauseScalePercent = 0.2,
                        MaxCauseScalePercent = 0.1,
                        MinEffectScalePercent = 0.1,
                        MaxEffectScalePercent = 0.1,
                        MinStartCauseValue = 100,
                        MaxStartCauseValue = 500,
                        MinStartEffectValue = 100,
                        MaxStartEffectValue = 500,
                        NumberFormatCauseArea = "0",
                        NumberFormatEffectArea = "0"
                    };

                    // DrawChartCauseAndEffect receives the fully built settings. Everything
                    // specific to this pair of metrics is carried in that object, so the call is
                    // identical in every cause and effect branch.
                    this.DrawChartCauseAndEffect(chrtSettings);
                    // Returning here stops the if chain, so only one chart is drawn for each
                    // selection.
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitleUnitCostAndMktShare)
                {
                    // Market share runs on a 0 to 1 start range and uses the "0.00%" format. In
                    // .NET that format multiplies by 100 before showing the value, so a share of
                    // 0.1234 shows as "12.34%". The cause side keeps the UnitCost settings shared
                    // by this menu.
                    CauseEffectChartSettings chrtSettings = new CauseEffectChartSettings()
                    {
                        CauseMetricName = "UnitCost",
                        EffectMetricName = "MarketShare",
                        CauseAreaName = "UnitCost",
                        EffectAreaName = "MarketShare",
                        AxisXTitleCauseArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleCauseArea = AppCtrl.ResString("axisTitleUnitCost"),
                        AxisXTitleEffectArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleEffectArea = AppCtrl.ResString("axisTitleMarketShare"),
                        MinCauseScalePercent = 0.2,
                        MaxCauseScalePercent = 0.1,
                        MinEffectScalePercent = 0.1,
                        MaxEffectScalePercent = 0.1,
                        MinStartCauseValue = 100,
                        MaxStartCauseValue = 500,
                        MinStartEffectValue = 0,
                        MaxStartEffectValue = 1,
                        NumberFormatCauseArea = "0",
                        NumberFormatEffectArea = "0.00%"
                    };

                    // The call is the same as in the other cause and effect branches; only the
                    // settings object differs.
                    this.DrawChartCauseAndEffect(chrtSettings);
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitleUnitCostAndUnitProfit)
                {
                    // Unit profit gets a 0 to 500 start range with a floor of 0, whereas price
                    // starts at 100. The format stays "0", so a value of 349.6 shows as "350".
                    CauseEffectChartSettings chrtSettings = new CauseEffectChartSettings()
                    {
                        CauseMetricName = "UnitCost",
                        EffectMetricName = "UnitProfit",
                        CauseAreaName = "UnitCost",
                        EffectAreaName = "UnitProfit",
                        AxisXTitleCauseArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleCauseArea = AppCtrl.ResString("axisTitleUnitCost"),
                        AxisXTitleEffectArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleEffectArea = AppCtrl.ResString("axisTitleUnitProfit"),
                        MinCauseScalePercent = 0.2,
                        MaxCauseScalePercent = 0.1,
                        MinEffectScalePercent = 0.1,
                        MaxEffectScalePercent = 0.1,
                        MinStartCauseValue = 100,
                        MaxStartCauseValue = 500,
                        MinStartEffectValue = 0,
                        MaxStartEffectValue = 500,
                        NumberFormatCauseArea = "0",
                        NumberFormatEffectArea = "0"
                    };

                    // Hands the unit profit settings to the shared cause and effect drawing
                    // helper, then returns below.
                    this.DrawChartCauseAndEffect(chrtSettings);
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitleUnitCostAndSales)
                {
                    // Sales uses 0 to 1000 as its start range, twice the upper bound used for unit
                    // profit, with the whole-number "0" format.
                    CauseEffectChartSettings chrtSettings = new CauseEffectChartSettings()
                    {
                        CauseMetricName = "UnitCost",
                        EffectMetricName = "Sales",
                        CauseAreaName = "UnitCost",
                        EffectAreaName = "Sales",
                        AxisXTitleCauseArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleCauseArea = AppCtrl.ResString("axisTitleUnitCost"),
                        AxisXTitleEffectArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleEffectArea = AppCtrl.ResString("axisTitleSales"),
                        MinCauseScalePercent = 0.2,
                        MaxCauseScalePercent = 0.1,
                        MinEffectScalePercent = 0.1,
                        MaxEffectScalePercent = 0.1,
                        MinStartCauseValue = 100,
                        MaxStartCauseValue = 500,
                        MinStartEffectValue = 0,
                        MaxStartEffectValue = 1000,
                        NumberFormatCauseArea = "0",
                        NumberFormatEffectArea = "0"
                    };

                    // The settings pass to DrawChartCauseAndEffect; the return that follows ends
                    // the dispatch.
                    this.DrawChartCauseAndEffect(chrtSettings);
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitleUnitCostAndRevenue)
                {
                    // Revenue is given a far wider start range, 0 to 100000. The area name
                    // "Revenue" is taken from the metric name.
                    CauseEffectChartSettings chrtSettings = new CauseEffectChartSettings()
                    {
                        CauseMetricName = "UnitCost",
                        EffectMetricName = "Revenue",
                        CauseAreaName = "UnitCost",
                        EffectAreaName = "Revenue",
                        AxisXTitleCauseArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleCauseArea = AppCtrl.ResString("axisTitleUnitCost"),
                        AxisXTitleEffectArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleEffectArea = AppCtrl.ResString("axisTitleRevenue"),
                        MinCauseScalePercent = 0.2,
                        MaxCauseScalePercent = 0.1,
                        MinEffectScalePercent = 0.1,
                        MaxEffectScalePercent = 0.1,
                        MinStartCauseValue = 100,
                        MaxStartCauseValue = 500,
                        MinStartEffectValue = 0,
                        MaxStartEffectValue = 100000,
                        NumberFormatCauseArea = "0",
                        NumberFormatEffectArea = "0"
                    };

                    // Same drawing call as the branches above, with the revenue settings.
                    this.DrawChartCauseAndEffect(chrtSettings);
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitleUnitCostAndProfit)
                {
                    // Profit uses the same 0 to 100000 start range and "0" format as revenue. Only
                    // the metric name, the area name and the Y axis title key are different.
                    CauseEffectChartSettings chrtSettings = new CauseEffectChartSettings()
                    {
                        CauseMetricName = "UnitCost",
                        EffectMetricName = "Profit",
                        CauseAreaName = "UnitCost",
                        EffectAreaName = "Profit",
                        AxisXTitleCauseArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleCauseArea = AppCtrl.ResString("axisTitleUnitCost"),
                        AxisXTitleEffectArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleEffectArea = AppCtrl.ResString("axisTitleProfit"),
                        MinCauseScalePercent = 0.2,
                        MaxCauseScalePercent = 0.1,
                        MinEffectScalePercent = 0.1,
                        MaxEffectScalePercent = 0.1,
                        MinStartCauseValue = 100,
                        MaxStartCauseValue = 500,
                        MinStartEffectValue = 0,
                        MaxStartEffectValue = 100000,
                        NumberFormatCauseArea = "0",
                        NumberFormatEffectArea = "0"
                    };

                    // Passes the profit settings on and returns.
                    this.DrawChartCauseAndEffect(chrtSettings);
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitleUnitCostAndROI)
                {
                    // ROI uses a 0 to 1 start range and the "0.000" format, which shows three
                    // decimals, so 0.12345 appears as "0.123". Unlike market share it is not shown
                    // as a percentage.
                    CauseEffectChartSettings chrtSettings = new CauseEffectChartSettings()
                    {
                        CauseMetricName = "UnitCost",
                        EffectMetricName = "ROI",
                        CauseAreaName = "UnitCost",
                        EffectAreaName = "ROI",
                        AxisXTitleCauseArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleCauseArea = AppCtrl.ResString("axisTitleUnitCost"),
                        AxisXTitleEffectArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleEffectArea = AppCtrl.ResString("axisTitleROI"),
                        MinCauseScalePercent = 0.2,
                        MaxCauseScalePercent = 0.1,
                        MinEffectScalePercent = 0.1,
                        MaxEffectScalePercent = 0.1,
                        MinStartCauseValue = 100,
                        MaxStartCauseValue = 500,
                        MinStartEffectValue = 0,
                        MaxStartEffectValue = 1,
                        NumberFormatCauseArea = "0",
                        NumberFormatEffectArea = "0.000"
                    };

                    // Draws the UnitCost versus ROI pair through the shared helper.
                    this.DrawChartCauseAndEffect(chrtSettings);
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitleUnitCostAndTotalSales)
                {
                    // The total sales effect uses 0 to 100000, the revenue range, rather than the
                    // 0 to 1000 given to per-round sales above.
                    CauseEffectChartSettings chrtSettings = new CauseEffectChartSettings()
                    {
                        CauseMetricName = "UnitCost",
                        EffectMetricName = "TotalSales",
                        CauseAreaName = "UnitCost",
                        EffectAreaName = "TotalSales",
                        AxisXTitleCauseArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleCauseArea = AppCtrl.ResString("axisTitleUnitCost"),
                        AxisXTitleEffectArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleEffectArea = AppCtrl.ResString("axisTitleTotalSales"),
                        MinCauseScalePercent = 0.2,
                        MaxCauseScalePercent = 0.1,
                        MinEffectScalePercent = 0.1,
                        MaxEffectScalePercent = 0.1,
                        MinStartCauseValue = 100,
                        MaxStartCauseValue = 500,
                        MinStartEffectValue = 0,
                        MaxStartEffectValue = 100000,
                        NumberFormatCauseArea = "0",
                        NumberFormatEffectArea = "0"
                    };

                    // Same call, with the total sales settings.
                    this.DrawChartCauseAndEffect(chrtSettings);
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitleUnitCostAndTotalRevenue)
                {
                    // Total revenue keeps the 0 to 100000 range and "0" format shared by the
                    // revenue and profit style effects.
                    CauseEffectChartSettings chrtSettings = new CauseEffectChartSettings()
                    {
                        CauseMetricName = "UnitCost",
                        EffectMetricName = "TotalRevenue",
                        CauseAreaName = "UnitCost",
                        EffectAreaName = "TotalRevenue",
                        AxisXTitleCauseArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleCauseArea = AppCtrl.ResString("axisTitleUnitCost"),
                        AxisXTitleEffectArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleEffectArea = AppCtrl.ResString("axisTitleTotalRevenue"),
                        MinCauseScalePercent = 0.2,
                        MaxCauseScalePercent = 0.1,
                        MinEffectScalePercent = 0.1,
                        MaxEffectScalePercent = 0.1,
                        MinStartCauseValue = 100,
                        MaxStartCauseValue = 500,
                        MinStartEffectValue = 0,
                        MaxStartEffectValue = 100000,
                        NumberFormatCauseArea = "0",
                        NumberFormatEffectArea = "0"
                    };

                    // Passes the total revenue settings on and returns.
                    this.DrawChartCauseAndEffect(chrtSettings);
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitleUnitCostAndTotalProfit)
                {
                    // Last branch of the Cost Charts menu. A title that matches none of these
                    // branches falls out of the block and leaves the blank default chart.
                    CauseEffectChartSettings chrtSettings = new CauseEffectChartSettings()
                    {
                        CauseMetricName = "UnitCost",
                        EffectMetricName = "TotalProfit",
                        CauseAreaName = "UnitCost",
                        EffectAreaName = "TotalProfit",
                        AxisXTitleCauseArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleCauseArea = AppCtrl.ResString("axisTitleUnitCost"),
                        AxisXTitleEffectArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleEffectArea = AppCtrl.ResString("axisTitleTotalProfit"),
                        MinCauseScalePercent = 0.2,
                        MaxCauseScalePercent = 0.1,
                        MinEffectScalePercent = 0.1,
                        MaxEffectScalePercent = 0.1,
                        MinStartCauseValue = 100,
                        MaxStartCauseValue = 500,
                        MinStartEffectValue = 0,
                        MaxStartEffectValue = 100000,
                        NumberFormatCauseArea = "0",
                        NumberFormatEffectArea = "0"
                    };

                    // Draws UnitCost against total profit and ends the dispatch.
                    this.DrawChartCauseAndEffect(chrtSettings);
                    return;
                }
            }

            else if (chartMenuName == mnuPriceCharts.Text)
            {
                // Every Price Charts branch puts Price in the cause area. Here the min cause scale
                // percent is 0.1 rather than the 0.2 used for UnitCost. The cause start range of
                // 100 to 500 and the "0" format stay the same.
                if (selectedChartMenuItemTitle == _chrtTitlePriceAndMktShare)
                {
                    // Mirrors the UnitCost and market share settings, except for the cause metric,
                    // the cause axis title and the 0.1 min cause scale percent. Market share keeps
                    // the 0 to 1 range and the "0.00%" format, so 0.5 shows as "50.00%".
                    CauseEffectChartSettings chrtSettings = new CauseEffectChartSettings()
                    {
                        CauseMetricName = "Price",
                        EffectMetricName = "MarketShare",
                        CauseAreaName = "Price",
                        EffectAreaName = "MarketShare",
                        AxisXTitleCauseArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleCauseArea = AppCtrl.ResString("axisTitlePrice"),
                        AxisXTitleEffectArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleEffectArea = AppCtrl.ResString("axisTitleMarketShare"),
                        MinCauseScalePercent = 0.1,
                        MaxCauseScalePercent = 0.1,
                        MinEffectScalePercent = 0.1,
                        MaxEffectScalePercent = 0.1,
                        MinStartCauseValue = 100,
                        MaxStartCauseValue = 500,
                        MinStartEffectValue = 0,
                        MaxStartEffectValue = 1,
                        NumberFormatCauseArea = "0",
                        NumberFormatEffectArea = "0.00%"
                    };

                    // Price and market share go through the same cause and effect helper as the
                    // cost charts.
                    this.DrawChartCauseAndEffect(chrtSettings);
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitlePriceAndUnitProfit)
                {
                    // Unit profit again gets a 0 to 500 start range and the "0" format, this time
                    // against price.
                    CauseEffectChartSettings chrtSettings = new CauseEffectChartSettings()
                    {
                        CauseMetricName = "Price",
                        EffectMetricName = "UnitProfit",
                        CauseAreaName = "Price",
                        EffectAreaName = "UnitProfit",
                        AxisXTitleCauseArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleCauseArea = AppCtrl.ResString("axisTitlePrice"),
                        AxisXTitleEffectArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleEffectArea = AppCtrl.ResString("axisTitleUnitProfit"),
                        MinCauseScalePercent = 0.1,
                        MaxCauseScalePercent = 0.1,
                        MinEffectScalePercent = 0.1,
                        MaxEffectScalePercent = 0.1,
                        MinStartCauseValue = 100,
                        MaxStartCauseValue = 500,
                        MinStartEffectValue = 0,
                        MaxStartEffectValue = 500,
                        NumberFormatCauseArea = "0",
                        NumberFormatEffectArea = "0"
                    };

                    // Passes the price and unit profit settings on and returns.
                    this.DrawChartCauseAndEffect(chrtSettings);
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitlePriceAndSales)
                {
                    // Sales against price uses the 0 to 1000 effect start range also used on the
                    // cost menu.
                    CauseEffectChartSettings chrtSettings = new CauseEffectChartSettings()
                    {
                        CauseMetricName = "Price",
                        EffectMetricName = "Sales",
                        CauseAreaName = "Price",
                        EffectAreaName = "Sales",
                        AxisXTitleCauseArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleCauseArea = AppCtrl.ResString("axisTitlePrice"),
                        AxisXTitleEffectArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleEffectArea = AppCtrl.ResString("axisTitleSales"),
                        MinCauseScalePercent = 0.1,
                        MaxCauseScalePercent = 0.1,
                        MinEffectScalePercent = 0.1,
                        MaxEffectScalePercent = 0.1,
                        MinStartCauseValue = 100,
                        MaxStartCauseValue = 500,
                        MinStartEffectValue = 0,
                        MaxStartEffectValue = 1000,
                        NumberFormatCauseArea = "0",
                        NumberFormatEffectArea = "0"
                    };

                    // Draws the price and sales pair through the shared helper.
                    this.DrawChartCauseAndEffect(chrtSettings);
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitlePriceAndRevenue)
                {
                    // Revenue against price keeps the 0 to 100000 effect start range.
                    CauseEffectChartSettings chrtSettings = new CauseEffectChartSettings()
                    {
                        CauseMetricName = "Price",
                        EffectMetricName = "Revenue",
                        CauseAreaName = "Price",
                        EffectAreaName = "Revenue",
                        AxisXTitleCauseArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleCauseArea = AppCtrl.ResString("axisTitlePrice"),
                        AxisXTitleEffectArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleEffectArea = AppCtrl.ResString("axisTitleRevenue"),
                        MinCauseScalePercent = 0.1,
                        MaxCauseScalePercent = 0.1,
                        MinEffectScalePercent = 0.1,
                        MaxEffectScalePercent = 0.1,
                        MinStartCauseValue = 100,
                        MaxStartCauseValue = 500,
                        MinStartEffectValue = 0,
                        MaxStartEffectValue = 100000,
                        NumberFormatCauseArea = "0",
                        NumberFormatEffectArea = "0"
                    };

                    // Passes the price and revenue settings on and returns.
                    this.DrawChartCauseAndEffect(chrtSettings);
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitlePriceAndProfit)
                {
                    // Profit against price, with the same 0 to 100000 range and "0" format as
                    // revenue.
                    CauseEffectChartSettings chrtSettings = new CauseEffectChartSettings()
                    {
                        CauseMetricName = "Price",
                        EffectMetricName = "Profit",
                        CauseAreaName = "Price",
                        EffectAreaName = "Profit",
                        AxisXTitleCauseArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleCauseArea = AppCtrl.ResString("axisTitlePrice"),
                        AxisXTitleEffectArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleEffectArea = AppCtrl.ResString("axisTitleProfit"),
                        MinCauseScalePercent = 0.1,
                        MaxCauseScalePercent = 0.1,
                        MinEffectScalePercent = 0.1,
                        MaxEffectScalePercent = 0.1,
                        MinStartCauseValue = 100,
                        MaxStartCauseValue = 500,
                        MinStartEffectValue = 0,
                        MaxStartEffectValue = 100000,
                        NumberFormatCauseArea = "0",
                        NumberFormatEffectArea = "0"
                    };

                    // Draws the price and profit pair and ends the dispatch.
                    this.DrawChartCauseAndEffect(chrtSettings);
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitlePriceAndROI)
                {
                    // ROI against price keeps the 0 to 1 range and three-decimal "0.000" format
                    // used for ROI on the cost menu.
                    CauseEffectChartSettings chrtSettings = new CauseEffectChartSettings()
                    {
                        CauseMetricName = "Price",
                        EffectMetricName = "ROI",
                        CauseAreaName = "Price",
                        EffectAreaName = "ROI",
                        AxisXTitleCauseArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleCauseArea = AppCtrl.ResString("axisTitlePrice"),
                        AxisXTitleEffectArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleEffectArea = AppCtrl.ResString("axisTitleROI"),
                        MinCauseScalePercent = 0.1,
                        MaxCauseScalePercent = 0.1,
                        MinEffectScalePercent = 0.1,
                        MaxEffectScalePercent = 0.1,
                        MinStartCauseValue = 100,
                        MaxStartCauseValue = 500,
                        MinStartEffectValue = 0,
                        MaxStartEffectValue = 1,
                        NumberFormatCauseArea = "0",
                        NumberFormatEffectArea = "0.000"
                    };

                    // Passes the price and ROI settings on and returns.
                    this.DrawChartCauseAndEffect(chrtSettings);
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitlePriceAndTotalSales)
                {
                    // Total sales against price, with 0 to 100000 as the effect start range.
                    CauseEffectChartSettings chrtSettings = new CauseEffectChartSettings()
                    {
                        CauseMetricName = "Price",
                        EffectMetricName = "TotalSales",
                        CauseAreaName = "Price",
                        EffectAreaName = "TotalSales",
                        AxisXTitleCauseArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleCauseArea = AppCtrl.ResString("axisTitlePrice"),
                        AxisXTitleEffectArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleEffectArea = AppCtrl.ResString("axisTitleTotalSales"),
                        MinCauseScalePercent = 0.1,
                        MaxCauseScalePercent = 0.1,
                        MinEffectScalePercent = 0.1,
                        MaxEffectScalePercent = 0.1,
                        MinStartCauseValue = 100,
                        MaxStartCauseValue = 500,
                        MinStartEffectValue = 0,
                        MaxStartEffectValue = 100000,
                        NumberFormatCauseArea = "0",
                        NumberFormatEffectArea = "0"
                    };

                    // Draws the price and total sales pair.
                    this.DrawChartCauseAndEffect(chrtSettings);
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitlePriceAndTotalRevenue)
                {
                    // Total revenue against price; only the effect metric, area name and axis
                    // title key differ from the total sales branch.
                    CauseEffectChartSettings chrtSettings = new CauseEffectChartSettings()
                    {
                        CauseMetricName = "Price",
                        EffectMetricName = "TotalRevenue",
                        CauseAreaName = "Price",
                        EffectAreaName = "TotalRevenue",
                        AxisXTitleCauseArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleCauseArea = AppCtrl.ResString("axisTitlePrice"),
                        AxisXTitleEffectArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleEffectArea = AppCtrl.ResString("axisTitleTotalRevenue"),
                        MinCauseScalePercent = 0.1,
                        MaxCauseScalePercent = 0.1,
                        MinEffectScalePercent = 0.1,
                        MaxEffectScalePercent = 0.1,
                        MinStartCauseValue = 100,
                        MaxStartCauseValue = 500,
                        MinStartEffectValue = 0,
                        MaxStartEffectValue = 100000,
                        NumberFormatCauseArea = "0",
                        NumberFormatEffectArea = "0"
                    };

                    // Passes the price and total revenue settings on and returns.
                    this.DrawChartCauseAndEffect(chrtSettings);
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitlePriceAndTotalProfit)
                {
                    // Last cause and effect pair on the price menu, with total profit as the
                    // effect and the usual 0 to 100000 range.
                    CauseEffectChartSettings chrtSettings = new CauseEffectChartSettings()
                    {
                        CauseMetricName = "Price",
                        EffectMetricName = "TotalProfit",
                        CauseAreaName = "Price",
                        EffectAreaName = "TotalProfit",
                        AxisXTitleCauseArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleCauseArea = AppCtrl.ResString("axisTitlePrice"),
                        AxisXTitleEffectArea = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleEffectArea = AppCtrl.ResString("axisTitleTotalProfit"),
                        MinCauseScalePercent = 0.1,
                        MaxCauseScalePercent = 0.1,
                        MinEffectScalePercent = 0.1,
                        MaxEffectScalePercent = 0.1,
                        MinStartCauseValue = 100,
                        MaxStartCauseValue = 500,
                        MinStartEffectValue = 0,
                        MaxStartEffectValue = 100000,
                        NumberFormatCauseArea = "0",
                        NumberFormatEffectArea = "0"
                    };

                    // Draws the price and total profit pair and ends the dispatch.
                    this.DrawChartCauseAndEffect(chrtSettings);
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitleComparativePriceStructuresAnalysis)
                {
                    // No settings object is built for this title.
                    // DrawChartComparativePriceStructuresAnalysis is called with no arguments, so
                    // anything it needs comes from elsewhere.
                    this.DrawChartComparativePriceStructuresAnalysis();
                    return;
                }
            }

            else if (chartMenuName == mnuInnovationCharts.Text)
            {
                // The Innovation Charts menu mixes two kinds of branches. Some call helpers that
                // take no arguments, and the rest build a MetricAndLifecycleChartSettings for
                // DrawChartMetricAndLifecycle.
                if (selectedChartMenuItemTitle == _chrtTitleTotalProfitAndCost)
                {
                    // DrawChartInnovationsAndROI takes no settings and is reached through the
                    // total profit and cost title.
                    this.DrawChartInnovationsAndROI();
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitleInnovationDiffusion)
                {
                    // DrawChartInnovationDiffusion also takes no arguments; the branch only routes
                    // to it.
                    this.DrawChartInnovationDiffusion();
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitleSalesDynamics)
                {
                    // The menu title field itself is reused as ChartTitle, so the chart heading
                    // matches the text that was selected. The primary Y axis holds sales, and the
                    // secondary Y axis title is the lifecycle curve key. Both primary scale
                    // percents are 0.17 here, against 0.1 or 0.2 in the cause and effect charts.
                    var chrtSettings = new MetricAndLifecycleChartSettings()
                    {
                        MetricName = "Sales",
                        ChartTitle = _chrtTitleSalesDynamics,
                        ChartAreaName = "SalesAndLifecycle",
                        AxisXTitle = AppCtrl.ResString("axisTitleRounds"),
                        PrimaryAxisYTitle = AppCtrl.ResString("axisTitleSales"),
                        SecondaryAxisYTitle = AppCtrl.ResString("axisTitleLifecycleCurve"),
                        MinPrimaryYScalePercent = 0.17,
                        MaxPrimaryYScalePercent = 0.17,
                        MinStartPrimaryY = 0,
                        MaxStartPrimaryY = 1000,
                        NumberFormat = "0"
                    };
                    // DrawChartMetricAndLifecycle receives the sales settings; the same helper
                    // serves all five dynamics titles.
                    this.DrawChartMetricAndLifecycle(chrtSettings);
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitleRevenueDynamics)
                {
                    // Revenue dynamics differ from sales dynamics only in the metric, title, area
                    // name "RevenueAndLifecycle", primary axis title key, and a primary start
                    // maximum of 100000 instead of 1000.
                    var chrtSettings = new MetricAndLifecycleChartSettings()
                    {
                        MetricName = "Revenue",
                        ChartTitle = _chrtTitleRevenueDynamics,
                        ChartAreaName = "RevenueAndLifecycle",
                        AxisXTitle = AppCtrl.ResString("axisTitleRounds"),
                        PrimaryAxisYTitle = AppCtrl.ResString("axisTitleRevenue"),
                        SecondaryAxisYTitle = AppCtrl.ResString("axisTitleLifecycleCurve"),
                        MinPrimaryYScalePercent = 0.17,
                        MaxPrimaryYScalePercent = 0.17,
                        MinStartPrimaryY = 0,
                        MaxStartPrimaryY = 100000,
                        NumberFormat = "0"
                    };
                    // Passes the revenue dynamics settings on and returns.
                    this.DrawChartMetricAndLifecycle(chrtSettings);
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitleProfitDynamics)
                {
                    // Profit dynamics use the same 0 to 100000 primary start range and 0.17 scale
                    // percents as revenue dynamics.
                    var chrtSettings = new MetricAndLifecycleChartSettings()
                    {
                        MetricName = "Profit",
                        ChartTitle = _chrtTitleProfitDynamics,
                        ChartAreaName = "ProfitAndLifecycle",
                        AxisXTitle = AppCtrl.ResString("axisTitleRounds"),
                        PrimaryAxisYTitle = AppCtrl.ResString("axisTitleProfit"),
                        SecondaryAxisYTitle = AppCtrl.ResString("axisTitleLifecycleCurve"),
                        MinPrimaryYScalePercent = 0.17,
                        MaxPrimaryYScalePercent = 0.17,
                        MinStartPrimaryY = 0,
                        MaxStartPrimaryY = 100000,
                        NumberFormat = "0"
                    };
                    // Draws profit against the lifecycle curve and ends the dispatch.
                    this.DrawChartMetricAndLifecycle(chrtSettings);
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitleCostDynamics)
                {
                    // Cost dynamics cap the primary start range at 50000, half the revenue and
                    // profit bound, and key the Y axis to the cost title.
                    var chrtSettings = new MetricAndLifecycleChartSettings()
                    {
                        MetricName = "Cost",
                        ChartTitle = _chrtTitleCostDynamics,
                        ChartAreaName = "CostAndLifecycle",
                        AxisXTitle = AppCtrl.ResString("axisTitleRounds"),
                        PrimaryAxisYTitle = AppCtrl.ResString("axisTitleCost"),
                        SecondaryAxisYTitle = AppCtrl.ResString("axisTitleLifecycleCurve"),
                        MinPrimaryYScalePercent = 0.17,
                        MaxPrimaryYScalePercent = 0.17,
                        MinStartPrimaryY = 0,
                        MaxStartPrimaryY = 50000,
                        NumberFormat = "0"
                    };
                    // Passes the cost dynamics settings on and returns.
                    this.DrawChartMetricAndLifecycle(chrtSettings);
                    return;
                }

                else if (selectedChartMenuItemTitle == _chrtTitleROIDynamics)
                {
                    // ROI dynamics use a 0 to 1 primary start range and the "0.000" format, so a
                    // ratio such as 0.0456 shows as "0.046".
                    var chrtSettings = new MetricAndLifecycleChartSettings()
                    {
                        MetricName = "ROI",
                        ChartTitle = _chrtTitleROIDynamics,
                        ChartAreaName = "ROIAndLifecycle",
                        AxisXTitle = AppCtrl.ResString("axisTitleRounds"),
                        PrimaryAxisYTitle = AppCtrl.ResString("axisTitleROI"),
                        SecondaryAxisYTitle = AppCtrl.ResString("axisTitleLifecycleCurve"),
                        MinPrimaryYScalePercent = 0.17,
                        MaxPrimaryYScalePercent = 0.17,
                        MinStartPrimaryY = 0,
                        MaxStartPrimaryY = 1,
                        NumberFormat = "0.000"
                    };
                    // Draws ROI against the lifecycle curve; a title matching none of these five
                    // falls through to the blank chart.
                    this.DrawChartMetricAndLifecycle(chrtSettings);
                    return;
                }
            }

            else if (chartMenuName == mnuLastRoundDecisionCharts.Text)
            {
                // Each last-round decision chart except the statistics one builds a
                // DynamicsLastRoundChartSettings. That object names a dynamics area across rounds
                // and a last-round area, plus, when IsDrawLastRoundTotal is true, a third area for
                // a total metric.
                if(selectedChartMenuItemTitle == _chrtTitleLastPrices)
                {
                    // Last-round titles use AppCtrl.CurrentRoundNumber minus 1. With the current
                    // round at 5 the titles name round 4; with round 1 they name round 0. The
                    // title text is built by joining the localized label, a space, the round
                    // number and the growth label in parentheses. Prices use Bar for both the
                    // last-round and total areas, with ReferencePrice as the total metric.
                    DynamicsLastRoundChartSettings chrtLastPricesSettings = new DynamicsLastRoundChartSettings()
                    {
                        MetricName = "Price",
                        TotalMetricName = "ReferencePrice",
                        IsDrawLastRoundTotal = true,
                        MinDynamicsScalePercent = 0.1,
                        MaxDynamicsScalePercent = 0.1,
                        MinDynamicsStartValue = 100,
                        MaxDynamicsStartValue = 500,
                        NumberFormat = "0",
                        AxisXTitleDynamics = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleDynamics = AppCtrl.ResString("axisTitlePrice"),
                        ChartAreaNameDynamics = "Price",
                        ChartAreaTitleDynamics = AppCtrl.ResString("chrtTitlePriceDynamics"),
                        ChartAreaNameLastRound = "PriceLastRound",
                        ChartAreaTitleLastRound = AppCtrl.ResString("chrtTitlePricesAtRound") + " " +
                            (AppCtrl.CurrentRoundNumber - 1).ToString()+" ("+AppCtrl.ResString("chrtTitlePercentGrowthAtRound")+")",
                        ChartAreaNameLastRoundTotal = "LastRoundReferencePrices",
                        ChartAreaTitleLastRoundTotal = AppCtrl.ResString("chrtTitleReferencePricesAtRound") + " " +
                            (AppCtrl.CurrentRoundNumber - 1).ToString() + " (" + AppCtrl.ResString("chrtTitlePercentGrowthAtRound") + ")",
                        LastRoundChartType = SeriesChartType.Bar,
                        LastRoundTotalChartType = SeriesChartType.Bar
                    };
                    // DrawChartDynamicsAndLastRound takes the settings; all five last-round metric
                    // branches use this call.
                    this.DrawChartDynamicsAndLastRound(chrtLastPricesSettings);
                    return;
                } 
                else if(selectedChartMenuItemTitle == _chrtTitleLastMarketShares)
                {
                    // Market share sets IsDrawLastRoundTotal to false and leaves TotalMetricName,
                    // the total area name and title, and the total chart type unset. Its
                    // last-round title also has no percent-growth suffix. Shares use a 0 to 1
                    // start range and the "0.00%" format, and the last round is drawn as a
                    // Doughnut.
                    DynamicsLastRoundChartSettings chrtLastMarketSharesSettings = new DynamicsLastRoundChartSettings()
                    {
                        MetricName = "MarketShare",
                        IsDrawLastRoundTotal = false,
                        MinDynamicsScalePercent = 0.1,
                        MaxDynamicsScalePercent = 0.1,
                        MinDynamicsStartValue = 0,
                        MaxDynamicsStartValue = 1,
                        NumberFormat = "0.00%",
                        AxisXTitleDynamics = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleDynamics = AppCtrl.ResString("axisTitleMarketShare"),
                        ChartAreaNameDynamics = "MarketShare",
                        ChartAreaTitleDynamics = AppCtrl.ResString("chrtTitleMarketShareDynamics"),
                        ChartAreaNameLastRound = "MarketShareLastRound",
                        ChartAreaTitleLastRound = AppCtrl.ResString("chrtTitleMarketSharesAtRound") + " " + 
                            (AppCtrl.CurrentRoundNumber - 1).ToString(),
                        LastRoundChartType = SeriesChartType.Doughnut
                    };
                    // Passes the market share settings on and returns.
                    this.DrawChartDynamicsAndLastRound(chrtLastMarketSharesSettings);
                    return;
                }
                else if (selectedChartMenuItemTitle == _chrtTitleLastRoundSales)
                {
                    // Sales pairs a Doughnut for the per-round split with a Pie for the TotalSales
                    // area. Its dynamics start range is 100 to 500, where the sales dynamics chart
                    // on the innovation menu uses 0 to 1000. Both last-round titles carry the
                    // round number minus one and the growth suffix.
                    DynamicsLastRoundChartSettings chrtLastRoundSettings = new DynamicsLastRoundChartSettings()
                    {
                        MetricName = "Sales",
                        TotalMetricName = "TotalSales",
                        IsDrawLastRoundTotal = true,
                        MinDynamicsScalePercent = 0.1,
                        MaxDynamicsScalePercent = 0.1,
                        MinDynamicsStartValue = 100,
                        MaxDynamicsStartValue = 500,
                        NumberFormat = "0",
                        AxisXTitleDynamics = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleDynamics = AppCtrl.ResString("axisTitleSales"),
                        ChartAreaNameDynamics = "Sales",
                        ChartAreaTitleDynamics = AppCtrl.ResString("chrtTitleSalesDynamics"),
                        ChartAreaNameLastRound = "SalesLastRound",
                        ChartAreaTitleLastRound = AppCtrl.ResString("chrtTitleSalesAtRound") + " " +
                            (AppCtrl.CurrentRoundNumber - 1).ToString() + " (" + AppCtrl.ResString("chrtTitlePercentGrowthAtRound") + ")",
                        ChartAreaNameLastRoundTotal = "SalesLastRoundTotal",
                        ChartAreaTitleLastRoundTotal = AppCtrl.ResString("chrtTitleTotalSalesAtRound") + " " +
                            (AppCtrl.CurrentRoundNumber - 1).ToString() + " (" + AppCtrl.ResString("chrtTitlePercentGrowthAtRound") + ")",
                        LastRoundChartType = SeriesChartType.Doughnut,
                        LastRoundTotalChartType = SeriesChartType.Pie
                    };
                    // Draws sales across rounds plus the two last-round areas and ends the
                    // dispatch.
                    this.DrawChartDynamicsAndLastRound(chrtLastRoundSettings);
                    return;
                }
                else if (selectedChartMenuItemTitle == _chrtTitleLastRoundRevenue)
                {
                    // Revenue uses the Doughnut and Pie pair like sales, with TotalRevenue as the
                    // total metric and a 0 to 100000 dynamics start range.
                    DynamicsLastRoundChartSettings chrtLastRoundSettings = new DynamicsLastRoundChartSettings()
                    {
                        MetricName = "Revenue",
                        TotalMetricName = "TotalRevenue",
                        IsDrawLastRoundTotal = true,
                        MinDynamicsScalePercent = 0.1,
                        MaxDynamicsScalePercent = 0.1,
                        MinDynamicsStartValue = 0,
                        MaxDynamicsStartValue = 100000,
                        NumberFormat = "0",
                        AxisXTitleDynamics = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleDynamics = AppCtrl.ResString("axisTitleRevenue"),
                        ChartAreaNameDynamics = "Revenue",
                        ChartAreaTitleDynamics = AppCtrl.ResString("chrtTitleRevenueDynamics"),
                        ChartAreaNameLastRound = "RevenueLastRound",
                        ChartAreaTitleLastRound = AppCtrl.ResString("chrtTitleRevenueAtRound") + " " +
                            (AppCtrl.CurrentRoundNumber - 1).ToString() + " (" + AppCtrl.ResString("chrtTitlePercentGrowthAtRound") + ")",
                        ChartAreaNameLastRoundTotal = "RevenueLastRoundTotal",
                        ChartAreaTitleLastRoundTotal = AppCtrl.ResString("chrtTitleTotalRevenueAtRound") + " " +
                            (AppCtrl.CurrentRoundNumber - 1).ToString() + " (" + AppCtrl.ResString("chrtTitlePercentGrowthAtRound") + ")",
                        LastRoundChartType = SeriesChartType.Doughnut,
                        LastRoundTotalChartType = SeriesChartType.Pie
                    };
                    // Passes the revenue settings on and returns.
                    this.DrawChartDynamicsAndLastRound(chrtLastRoundSettings);
                    return;
                }
                else if (selectedChartMenuItemTitle == _chrtTitleLastRoundProfit)
                {
                    // Profit goes back to Bar for both last-round areas, as prices do, rather than
                    // the Doughnut and Pie used by sales, revenue and cost.
                    DynamicsLastRoundChartSettings chrtLastRoundSettings = new DynamicsLastRoundChartSettings()
                    {
                        MetricName = "Profit",
                        TotalMetricName = "TotalProfit",
                        IsDrawLastRoundTotal = true,
                        MinDynamicsScalePercent = 0.1,
                        MaxDynamicsScalePercent = 0.1,
                        MinDynamicsStartValue = 0,
                        MaxDynamicsStartValue = 100000,
                        NumberFormat = "0",
                        AxisXTitleDynamics = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleDynamics = AppCtrl.ResString("axisTitleProfit"),
                        ChartAreaNameDynamics = "Profit",
                        ChartAreaTitleDynamics = AppCtrl.ResString("chrtTitleProfitDynamics"),
                        ChartAreaNameLastRound = "ProfitLastRound",
                        ChartAreaTitleLastRound = AppCtrl.ResString("chrtTitleProfitAtRound") + " " +
                            (AppCtrl.CurrentRoundNumber - 1).ToString() + " (" + AppCtrl.ResString("chrtTitlePercentGrowthAtRound") + ")",
                        ChartAreaNameLastRoundTotal = "ProfitLastRoundTotal",
                        ChartAreaTitleLastRoundTotal = AppCtrl.ResString("chrtTitleTotalProfitAtRound") + " " +
                            (AppCtrl.CurrentRoundNumber - 1).ToString() + " (" + AppCtrl.ResString("chrtTitlePercentGrowthAtRound") + ")",
                        LastRoundChartType = SeriesChartType.Bar,
                        LastRoundTotalChartType = SeriesChartType.Bar
                    };
                    // Draws profit across rounds with its last-round bars and ends the dispatch.
                    this.DrawChartDynamicsAndLastRound(chrtLastRoundSettings);
                    return;
                }
                else if (selectedChartMenuItemTitle == _chrtTitleLastRoundCost)
                {
                    // Cost uses TotalCost as its total metric, a 0 to 100000 dynamics start range,
                    // and the Doughnut and Pie pair.
                    DynamicsLastRoundChartSettings chrtLastRoundSettings = new DynamicsLastRoundChartSettings()
                    {
                        MetricName = "Cost",
                        TotalMetricName = "TotalCost",
                        IsDrawLastRoundTotal = true,
                        MinDynamicsScalePercent = 0.1,
                        MaxDynamicsScalePercent = 0.1,
                        MinDynamicsStartValue = 0,
                        MaxDynamicsStartValue = 100000,
                        NumberFormat = "0",
                        AxisXTitleDynamics = AppCtrl.ResString("axisTitleRounds"),
                        AxisYTitleDynamics = AppCtrl.ResString("axisTitleCost"),
                        ChartAreaNameDynamics = "Cost",
                        ChartAreaTitleDynamics = AppCtrl.ResString("chrtTitleCostDynamics"),
                        ChartAreaNameLastRound = "CostLastRound",
                        ChartAreaTitleLastRound = AppCtrl.ResString("chrtTitleCostAtRound") + " " +
                            (AppCtrl.CurrentRoundNumber - 1).ToString() + " (" + AppCtrl.ResString("chrtTitlePercentGrowthAtRound") + ")",
                        ChartAreaNameLastRoundTotal = "CostLastRoundTotal",
                        ChartAreaTitleLastRoundTotal = AppCtrl.ResString("chrtTitleTotalCostAtRound") + " " +
                            (AppCtrl.CurrentRoundNumber - 1).ToString() + " (" + AppCtrl.ResString("chrtTitlePercentGrowthAtRound") + ")",
                        LastRoundChartType = SeriesChartType.Doughnut,
                        LastRoundTotalChartType = SeriesChartType.Pie
                    };
                    // Passes the cost settings on and returns.
                    this.DrawChartDynamicsAndLastRound(chrtLastRoundSettings);
                    return;
                }
                else if (selectedChartMenuItemTitle == _chrtTitleLastRoundStatistics)
                {
                    // No return follows this call. As the last branch of the last menu block, the
                    // method ends right after it anyway, so the effect is the same.
                    this.DrawChartLastRoundStatistics();
                }
            }
        }

        #endregion Chart menu options
	}
}
