using System;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls.Primitives;
using ActiproSoftware.Windows.Controls.Charts;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.GenericDataControl.Helpers
{
    public class XYChartData : CompositeConcept
    {

        /// <summary>
        /// Bound once to the static GetTooltip, so every caller of GetTooltipFunc receives the same
        /// delegate instance.
        /// </summary>
        readonly Func<object, object, object, object, object, string> _tooltipFunc = GetTooltip;

        public XYChartData(ActiproSoftware.Windows.Controls.Charts.Palettes.Palette palette = null)
        {
            // Reset must run first so the min/max fields start at their sentinels before any entry
            // is added.
            Reset();
            SeriesStyleSelector = CreateColorPalette(palette);
        }

        public ISeriesStyleSelector SeriesStyleSelector { get; set; }

        #region private stuff

        private ISeriesStyleSelector CreateColorPalette(ActiproSoftware.Windows.Controls.Charts.Palettes.Palette palette)
        {
            var fallBackPalette = palette;
            if (fallBackPalette == null)
            {
                fallBackPalette = new ActiproSoftware.Windows.Controls.Charts.Palettes.Palette();
                fallBackPalette.BaseColors.Add(Color.FromRgb(143, 188, 143));
                fallBackPalette.BaseColors.Add(Color.FromRgb(65, 105, 225));
                fallBackPalette.BaseColors.Add(Color.FromRgb(255, 188, 143));
                fallBackPalette.BaseColors.Add(Color.FromRgb(65, 255, 225));
                fallBackPalette.ColorSelectionHint = ActiproSoftware.Windows.Controls.Charts.Palettes.ColorSelectionHint.Soft;

            }
            var seriesStyleSelector = new ActiproSoftware.Windows.Controls.Charts.Palettes.SeriesPaletteStyleSelector();
            seriesStyleSelector.Palette = fallBackPalette;
            seriesStyleSelector.LineBrushKind = ActiproSoftware.Windows.Controls.Charts.Palettes.SeriesBrushKind.BaseColor;
            seriesStyleSelector.MarkerBrushKind = ActiproSoftware.Windows.Controls.Charts.Palettes.SeriesBrushKind.BaseColor;
            return seriesStyleSelector;
        }

        public void Reset()
        {
            // Min starts at Double.MaxValue and max at Double.MinValue so the first added point
            // replaces both; with no points added the pair stays inverted.
            YMin = Double.MaxValue;
            YMax = Double.MinValue;
            YMinRight = Double.MaxValue;
            YMaxRight = Double.MinValue;
            XMin = Double.MaxValue;
            XMax = Double.MinValue;
            YMaxInterVal = 0.0;
            YMinInterVal = 0.0;
            XMaxInterVal = 0.0;
            XMinInterVal = 0.0;
            Height = 0;
            Width = 0;
            XTitle = "";
            YTitle = "";
            YTitleRight = "";
            Y0Min = 0.0;
            Y0Max = 0.0;


        }

        public Func<object, object, object, object, object, string> GetTooltipFunc
        {
            get { return _tooltipFunc; }
        }

        /// <summary>
        /// Only the last argument is used; it yields null for anything that is not an XYChartEntry,
        /// which leaves that point without a tooltip.
        /// </summary>
        public static string GetTooltip(object primaryValue, object secondaryValue, object xValue, object yValue, object originalValue)
        {

            var chartEntry = originalValue as XYChartEntry;
            if (chartEntry != null)
            {
                return chartEntry.Tooltip();
            }
            return null;

        }


        /// <summary>
        /// The entry is always added to the given collection, but only the chosen Y axis range
        /// widens; the X range widens for both axes.
        /// </summary>
        public void AddXYChartEntry(XYChartCollection xYChartAzCollection, string title, double x, double y, string tooltipFormat, bool right = false)
        {

            xYChartAzCollection.Add(new XYChartEntry(title, x, y, tooltipFormat));
            if (right == false)
            {
                YMin = Math.Min(YMin, y);
                YMax = Math.Max(YMax, y);            
            }
            else
            {
                YMinRight = Math.Min(YMinRight, y);
                YMaxRight = Math.Max(YMaxRight, y);            
            }
            XMin = Math.Min(XMin, x);
            XMax = Math.Max(XMax, x);



        }

        #endregion








        #region Public Properties

        /// <summary>
        /// Title of the X-Axis
        /// </summary>
        public string XTitle { get; set; }

        /// <summary>
        /// Title of the left Y-Axis
        /// </summary>
        public string YTitle { get; set; }

        /// <summary>
        /// Title of the right Y-Axis
        /// </summary>
        public string YTitleRight { get; set; }

        /// <summary>
        /// Maximum X-Axis value to be displayed
        /// </summary>
        public double XMax { get; set; }

        /// <summary>
        /// Minimum X-Axis value to be displayed
        /// </summary>
        public double XMin { get; set; }

        /// <summary>
        /// Minimum Y-Axis value to be displayed
        /// </summary>
        public double Y0Min { get; set; }

        /// <summary>
        /// Maximum Y-Axis value to be displayed
        /// </summary>
        public double Y0Max { get; set; }

        /// <summary>
        /// Minimum interval for the X-Axis - only ConstantDifference value is taken into account
        /// </summary>
        public double XMinInterVal { get; set; }

        /// <summary>
        /// Query, whether an interval has been given for the X-Axis
        /// </summary>
        public bool IsXMinInterval
        {
            get
            {
                return XMinInterVal > 0;
            }
        }

        /// <summary>
        /// Maximum interval for the x-Axis - only ConstantDifference value is taken into account
        /// </summary>
        public double XMaxInterVal { get; set; }

        /// <summary>
        /// Query, whether an interval has been given for the X-Axis
        /// </summary>
        public bool IsXMaxInterval
        {
            get
            {
                return XMaxInterVal > 0;
            }
        }

        /// <summary>
        /// Maximum Y-Axis value to be displayed
        /// </summary>
        public double YMax { get; set; }

        /// <summary>
        /// Minimum Y-Axis value to be displayed
        /// </summary>
        public double YMin { get; set; }

        /// <summary>
        /// Maximum Y-Axis value for the right Y-Axis to be displayed
        /// </summary>
        public double YMaxRight { get; set; }

        /// <summary>
        /// Minimum Y-Axis value for the right Y-Axis to be displayed
        /// </summary>
        public double YMinRight { get; set; }

        /// <summary>
        /// Minimum interval for the Y-Axis - only ConstantDifference value is taken into account
        /// </summary>
        public double YMinInterVal { get; set; }

        /// <summary>
        /// Query, whether an interval has been given for the Y-Axis
        /// </summary>
        public bool IsYMinInterval
        {
            get
            {
                return YMinInterVal > 0;
            }
        }

        /// <summary>
        /// Maximum interval for the Y-Axis - only ConstantDifference value is taken into account
        /// </summary>
        public double YMaxInterVal { get; set; }

        /// <summary>
        /// Query, whether an interval has been given for the Y-Axis
        /// </summary>
        public bool IsYMaxInterval
        {
            get
            {
                return YMaxInterVal > 0;
            }
        }

        /// <summary>
        /// Minimum interval for the right Y-Axis - only ConstantDifference value is taken into account
        /// </summary>
        public double YMinInterValRight { get; set; }

        /// <summary>
        /// Query, whether an interval has been given for the right Y-Axis
        /// </summary>
        public bool IsYMinIntervalRight
        {
            get
            {
                return YMinInterValRight > 0;
            }
        }

        /// <summary>
        /// Maximum interval for the right Y-Axis - only ConstantDifference value is taken into account
        /// </summary>
        public double YMaxInterValRight { get; set; }

        /// <summary>
        /// Query, whether an interval has been given for the right Y-Axis
        /// </summary>
        public bool IsYMaxIntervalRight
        {
            get
            {
                return YMaxInterValRight > 0;
            }
        }

        /// <summary>
        /// Width of drawing area 
        /// </summary>
        public Int64 Width { get; set; }

        /// <summary>
        /// Height of drawing area
        /// </summary>
        public Int64 Height { get; set; }

        /// <summary>
        /// If no parameters were set, than AutoScale of the chart is used (- with some corrections) to minimise/maximise the y-axis range.
        /// </summary>
        public void CalcIntervallOneAxis(ref double uMin, ref double uMax)
        {
            // For a degenerate range (min equals max) both ends are pushed apart by 10% of their
            // own value, e.g. 50..50 becomes 45..55. At zero both stay 0, and Log10(0) below then
            // gives negative infinity.
            if (Math.Abs(uMin - uMax) < 1e-5)
            {
                uMin = uMin - Math.Abs(uMin) / 10.0;  //allowed y axis value 10% below the minimal y axis value 
                uMax = uMax + Math.Abs(uMax) / 10.0;  //allowed y axis value 10% above the maximal y axis value 

            }

            double range = Math.Abs(uMax);
            // Delta is the decade of the larger magnitude end, e.g. uMin 3 and uMax 470 give
            // decades 1 and 100, so delta is 100.
            double delta = Math.Pow(10.0, Math.Floor(Math.Log10(range))); //nearest decade to the maximal safed y axis value, for minimal and maximal y axis value the maximum of both is calculated
            range = Math.Abs(uMin);
            double deltaMin = Math.Pow(10.0, Math.Floor(Math.Log10(range)));
            delta = Math.Max(delta, deltaMin);
            range = uMax - uMin;
            double halfDelta = delta / 2.0;
            double small = delta / 10.0;

            // Example: 0.3..1.7 has delta 1 and range 1.4, which is at most 2, so delta becomes
            // 0.1 and the ends stay 0.3..1.7 on that grid.
            if (range / delta <= 2.0)        //if the proposed y axis range is less than double the value of the nearest smaller decade, then pass in the nearest smaller decade as y axis interval
            {
                delta /= 10.0;
                halfDelta /= 10.0;
                small /= 10.0;
                uMin = Math.Floor(uMin / delta) * delta;
                uMax = Math.Ceiling(uMax / delta) * delta;
            }
            else if (range / delta <= 4.0)   //if the proposed y axis range is less than four times the value of the nearest smaller decade,than pass in the half of the nearest smaller decade
            {
                delta = halfDelta;
                halfDelta = 0.0;
                uMin = Math.Floor(uMin / delta) * delta;
                uMax = Math.Ceiling(uMax / delta) * delta;
            }
            else
            {

                // Otherwise each end is rounded to its own decade, e.g. 3..470 becomes 3..500;
                // steps under 1e-5 are skipped to avoid dividing by near zero.
                if (Math.Abs(deltaMin) > 1e-5)
                {
                    uMin = Math.Floor(uMin / deltaMin) * deltaMin;
                }
                if (Math.Abs(delta) > 1e-5)
                {
                    uMax = Math.Ceiling(uMax / delta) * delta;
                }
            }
        }


        public void CalcInterval(bool iRightYAxis = false, bool iAreThere2YAxis = false)
        {
            var minVal = XMin;
            var maxVal = XMax;
            CalcIntervallOneAxis(ref minVal, ref maxVal);
            XMin = minVal;
            XMax = maxVal;

            // The minor step is 1/20 and the major step 1/10 of the span, e.g. 0..100 gives 5 and
            // 10.
            XMinInterVal = (XMax - XMin) / 20.0;
            XMaxInterVal = (XMax - XMin) / 10.0;

            // Y0Min/Y0Max form a band of plus/minus 1/1000 of the X span around zero, e.g. 0..100
            // gives -0.1..0.1.
            var delta = (XMax - XMin) / 1000.0;
            Y0Min = -delta;
            Y0Max = delta;
            #region interval auf der rechten Achse
            // Only one Y axis is scaled per call; the axis not chosen keeps its values and
            // intervals.
            if (iRightYAxis == true)
            {
                minVal = YMinRight;
                maxVal = YMaxRight;
                CalcIntervallOneAxis(ref minVal, ref maxVal);
                YMinRight = minVal;
                YMaxRight = maxVal;

                if (iAreThere2YAxis == true)
                {

                    //bei zwei Achsen muss der 0.Punkt (Wert = 0) auf der rechten Achse auf der selben Höhe wie der 0.Punkt auf der unteren Achse sein
                    //d.h. die relation zw dem Minimum und dem Max muss konstant sein
                    //das kann am einfachsten sichergestellt werden indem die Achsen Werte symetrisch zum 0. Punkt gesetzt werden)
                    if (minVal < 0 && maxVal > 0)
                    {
                        if (Math.Abs(minVal) > Math.Abs(maxVal))
                        {
                            YMinRight = minVal;
                            YMaxRight = Math.Abs(minVal);
                        }
                        else
                        {
                            YMinRight = -maxVal;
                            YMaxRight = maxVal;
                        }
                    }

                }
                YMinInterValRight = (YMaxRight - YMinRight) / 20.0;
                YMaxInterValRight = (YMaxRight - YMinRight) / 10.0;
            }
            #endregion
            #region interval auf der linken Achse
            else
            {//auf der linken Achse
              //YAchsen intervall berechnen (minimum ünd Maximum)

                minVal = YMin;
                maxVal = YMax;

                CalcIntervallOneAxis(ref minVal, ref maxVal);
                YMin = minVal;
                YMax = maxVal;

                if (iAreThere2YAxis == true)
                {
                    //bei zwei Achsen muss der 0.Punkt (Wert = 0) auf der rechten Achse auf der selben Höhe wie der 0.Punkt auf der unteren Achse sein
                    //d.h. die relation zw dem Minimum und dem Max muss konstant sein
                    //das kann am einfachsten sichergestellt werden indem die Achsen Werte symetrisch zum 0. Punkt gesetzt werden)
                    if (minVal < 0 && maxVal > 0)
                    {
                        if (Math.Abs(minVal) > Math.Abs(maxVal))
                        {
                            YMin = minVal;
                            YMax = Math.Abs(minVal);
                        }
                        else
                        {
                            YMin = -maxVal;
                            YMax = maxVal;
                        }
                    }
                }


                YMinInterVal = (YMax - YMin) / 20.0;
                YMaxInterVal = (YMax - YMin) / 10.0;
            }
            #endregion


        }


        /// <summary>
        /// Both axes take the union of their ranges, e.g. left 0..10 and right -5..8 both become
        /// -5..10. An axis that never received points keeps its sentinels and so adds nothing to
        /// the union.
        /// </summary>
        public void SynchronizeLeftRightY()
        {
            YMin = Math.Min(YMin, YMinRight);
            YMinRight = YMin;
            YMax = Math.Max(YMax, YMaxRight);
            YMaxRight = YMax;

            RefreshInterval();
        }
        /// <summary>
        /// Recalculates the intervals of both Y axes from the current ranges; the X intervals are
        /// not touched.
        /// </summary>
        private void RefreshInterval()
        {
            //the y-axis scale increment is 1/20 of the data range (1/20 of yMax-yMin) or rounded to a multiple of an increment
            YMinInterVal = (YMax - YMin) / 20.0;
            YMaxInterVal = (YMax - YMin) / 10.0;

            //nur falls es eine rechten Y-Achse gibt...
            YMinInterValRight = (YMaxRight - YMinRight) / 20.0;
            YMaxInterValRight = (YMaxRight - YMinRight) / 10.0;
        }

        /// <summary>
        /// Setting the X range does not change XMinInterVal or XMaxInterVal.
        /// </summary>
        public void SetRangeX(double minX, double maxX)
        {
            XMin = minX;
            XMax = maxX;
            RefreshInterval();

            // Raises the change for the object as a whole, so bindings on any of its members read
            // their values again.
            RaisePropertyChanged(() => this);
        }

        public void SetRangeY(double minY, double maxY)
        {
            YMin = minY;
            YMax = maxY;
            RefreshInterval();

            RaisePropertyChanged(() => this);
        }

        public void SetRangeYRight(double minY, double maxY)
        {
            YMinRight = minY;
            YMaxRight = maxY;
            RefreshInterval();

            RaisePropertyChanged(() => this);
        }

        #endregion



    }
}
