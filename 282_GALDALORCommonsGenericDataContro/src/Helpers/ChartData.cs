/*
 * Collects chart points for a left and a right Y axis, tracks their value ranges, and turns those
 * ranges into rounded axis bounds and tick spacings. Callers Reset, then add points through
 * AddEntry, AddEntryEx or AddEntryExRight, which widen the min/max fields as they go. They then
 * call CalcInterval once per axis, and optionally SynchronizeInterval to give both Y axes one
 * shared range. Each point is a series object whose type, left or right, decides which tooltip
 * function can read it, and that function turns the point's title and coordinates into text
 * through a format string.
 */
using System;
using System.Collections.ObjectModel;

namespace GALDALOR.Commons.GenericDataControl.Helpers
{
    using System.Windows.Controls;

    using GALDALOR.Commons.Plugin.Service.Model;

    /// <summary>
    /// Holds both series collections, the running and rounded ranges per axis, the axis titles, and
    /// the tooltip delegates a chart binds to.
    /// </summary>
    public class ChartData : CompositeConcept
    {
        /// <summary>
        /// The delegates are created once per instance, so each getter hands back the same object.
        /// </summary>
        private readonly Func<object, object, object, object, object, string>
            _tooltipFuncL1 = GetTooltipL1;

        private readonly Func<object, object, object, object, object, string>
            _tooltipFuncL2 = GetTooltipL2;

        private readonly Func<object, object, object, object, object, string>
            _tooltipFuncR1 = GetTooltipR1;

        private readonly Func<object, object, object, object, object, string>
            _tooltipFuncR2 = GetTooltipR2;

        public ChartData()
        {
            EntriesEx      = new ObservableCollection<ChartEntryEx>();
            EntriesRightEx = new ObservableCollection<ChartEntryRightEx>();
            // Reset runs here to set the min/max fields to their start values; without it they
            // would start at zero and every range would be forced to include zero.
            Reset();
        }

        public void Reset()
        {
            EntriesEx.Clear();
            EntriesRightEx.Clear();
            // Min starts at the largest double and max at the most negative one, so the first
            // added point replaces both; after one point at y 7, YMin and YMax are both 7.
            YMin = Double.MaxValue;
            YMax = Double.MinValue;
            YMinRight = Double.MaxValue;
            YMaxRight = Double.MinValue;
            XMin = Double.MaxValue;
            XMax = Double.MinValue;
            YMaxInterVal = 0;
            YMinInterVal = 0;
            XMaxInterVal = 0;
            XMinInterVal = 0;
            Height = 0;
            Width = 0;

            XTitle = "";
            YTitle = "";
            YTitle2 = "";
            YTitleRight = "";
            YTitleRight2 = "";
        }

        /// <summary>
        /// Matches a five-argument tooltip callback; only the last argument, the point object, is
        /// read.
        /// </summary>
        public Func<object, object, object, object, object, string>
            GetTooltipFuncL1
        {
            get { return _tooltipFuncL1; }
        }

        public static string GetTooltipL1(object primaryValue,
            object secondaryValue, object xValue, object yValue,
            object originalValue)
        {
            // Returns null when the point is not a ChartEntryEx; a ChartEntryRightEx still passes
            // because it derives from ChartEntryEx.
            return (originalValue as ChartEntryEx)?.Tooltip1();
        }

        public Func<object, object, object, object, object, string>
            GetTooltipFuncL2
        {
            get { return _tooltipFuncL2; }
        }

        public static string GetTooltipL2(object primaryValue,
            object secondaryValue, object xValue, object yValue,
            object originalValue)
        {
            return (originalValue as ChartEntryEx)?.Tooltip2();
        }

        public Func<object, object, object, object, object, string>
            GetTooltipFuncR1
        {
            get { return _tooltipFuncR1; }
        }

        /// <summary>
        /// R1 and R2 accept only ChartEntryRightEx, so a plain left-axis entry yields null.
        /// </summary>
        public static string GetTooltipR1(object primaryValue,
            object secondaryValue, object xValue, object yValue,
            object originalValue)
        {
            return (originalValue as ChartEntryRightEx)?.Tooltip1();
        }

        public Func<object, object, object, object, object, string>
            GetTooltipFuncR2
        {
            get { return _tooltipFuncR2; }
        }

        public static string GetTooltipR2(object primaryValue,
            object secondaryValue, object xValue, object yValue,
            object originalValue)
        {
            return (originalValue as ChartEntryRightEx)?.Tooltip2();
        }

        /// <summary>
        /// Adds the same point to both series with no second y value, so the left range, the right
        /// range and the x range all take iy.
        /// </summary>
        public void AddEntry(string title, double ix, double iy, double iy1,
            string tooltipFormat1 = "", string tooltipFormat2 = "")
        {
            AddEntryEx(title, ix, iy, Double.NaN, tooltipFormat1,
                tooltipFormat2);
            AddEntryExRight(title, ix, iy, Double.NaN, tooltipFormat1,
                tooltipFormat2);
        }

        public void AddEntryEx(string title, double ix, double iy1, double iy2,
            string tooltipFormat1 = "", string tooltipFormat2 = "")
        {
            EntriesEx.Add(new ChartEntryEx(title, ix, iy1, iy2, tooltipFormat1,
                tooltipFormat2));
            // A NaN in iy2 means there is no second value and is kept out of the range; iy1 always
            // counts.
            YMin = Math.Min(YMin, iy1);
            YMax = Math.Max(YMax, iy1);
            if (!Double.IsNaN(iy2))
            {
                YMin = Math.Min(YMin, iy2);
                YMax = Math.Max(YMax, iy2);
            }

            // Left and right series share one x range.
            XMin = Math.Min(XMin, ix);
            XMax = Math.Max(XMax, ix);
        }

        public void AddEntryExRight(string title, double ix, double iy1,
            double iy2, string tooltipFormat1 = "",
            string tooltipFormat2 = "")
        {
            EntriesRightEx.Add(new ChartEntryRightEx(title, ix, iy1, iy2,
                tooltipFormat1,
                tooltipFormat2));
            YMinRight = Math.Min(YMinRight, iy1);
            YMaxRight = Math.Max(YMaxRight, iy1);
            if (!Double.IsNaN(iy2))
            {
                YMinRight = Math.Min(YMinRight, iy2);
                YMaxRight = Math.Max(YMaxRight, iy2);
            }

            XMin = Math.Min(XMin, ix);
            XMax = Math.Max(XMax, ix);
        }

        /// <summary>
        /// The collections are observable, so a bound chart sees each add and the clears done by
        /// Reset.
        /// </summary>
        public ObservableCollection<ChartEntryEx> EntriesEx { get; set; }

        public ObservableCollection<ChartEntryRightEx> EntriesRightEx
        {
            get;
            set;
        }

        public string XTitle { get; set; }

        public string YTitle { get; set; }

        public string YTitle2 { get; set; }

        public string YTitleRight { get; set; }

        public string YTitleRight2 { get; set; }

        public double XMax { get; set; }

        public double XMin { get; set; }

        public double XMinInterVal { get; set; }

        /// <summary>
        /// Each Is*Interval flag reports whether the matching spacing is above zero; Reset sets the
        /// left and x spacings back to zero.
        /// </summary>
        public bool IsXMinInterval
        {
            get { return XMinInterVal > 0; }
        }

        public double XMaxInterVal { get; set; }

        public bool IsXMaxInterval
        {
            get { return XMaxInterVal > 0; }
        }

        public double YMax { get; set; }

        public double YMin { get; set; }

        public double YMaxRight { get; set; }

        public double YMinRight { get; set; }

        public double YMinInterVal { get; set; }

        public bool IsYMinInterval
        {
            get { return YMinInterVal > 0; }
        }

        public double YMaxInterVal { get; set; }

        public bool IsYMaxInterval
        {
            get { return YMaxInterVal > 0; }
        }

        public double YMinInterValRight { get; set; }

        public bool IsYMinIntervalRight
        {
            get { return YMinInterValRight > 0; }
        }

        public double YMaxInterValRight { get; set; }

        public bool IsYMaxIntervalRight
        {
            get { return YMaxInterValRight > 0; }
        }

        public long Width { get; set; }

        public long Height { get; set; }

        /// <summary>
        /// Rounds a min/max pair outward to a step that fits its magnitude, overwriting both ref
        /// arguments. The step is the larger of the powers of ten at or below abs(uMin) and
        /// abs(uMax), and the spread divided by that step picks how finely to round.
        /// </summary>
        public void CalcIntervallOneAxis(ref double uMin, ref double uMax)
        {
            // A near-zero spread is widened by a tenth of each value, so 50..50 becomes 45..55;
            // 0..0 stays 0..0 because a tenth of zero is zero.
            if (Math.Abs(uMin - uMax) < 0.00001)
            {
                uMin = uMin - Math.Abs(uMin) / 10;
                uMax = uMax + Math.Abs(uMax) / 10;
            }

            // For 3..47, abs(47) gives a step of 10 and abs(3) gives 1, so the step is 10.
            double temp = Math.Abs(uMax);
            double step = Math.Pow(10,
                Math.Floor(Math.Log10(temp)));
            temp = Math.Abs(uMin);
            double step2 = Math.Pow(10,
                Math.Floor(Math.Log10(temp)));
            step = Math.Max(step, step2);

            temp = uMax - uMin;
            double middleStep = step / 2;
            double smallStep = step / 10;

            // A spread of up to two steps rounds to a tenth of the step, so 12.3..17.8 with step
            // 10 becomes 12..18.
            if (temp / step <= 2)
            {
                step = step / 10;
                middleStep = middleStep / 10;
                smallStep = smallStep / 10;
                uMin = Math.Floor(uMin / step) * step;
                uMax = Math.Ceiling(uMax / step) * step;
            }
            else if (temp / step <= 4)
            {
                // A spread of up to four steps rounds to half a step, so 11..44 with step 10
                // becomes 10..45.
                step = middleStep;
                middleStep = 0;
                uMin = Math.Floor(uMin / step) * step;
                uMax = Math.Ceiling(uMax / step) * step;
            }
            else
            {
                // Wider spreads round the minimum down to its own magnitude step2 and the maximum
                // up to step, so 3..47 becomes 3..50. The guards skip rounding when a step is
                // zero, as when a bound is 0; at 0..0 the spread over step is NaN, both tests
                // above fail, and the bounds come through unchanged.
                if (Math.Abs(step2) > 0.00001)
                {
                    uMin = Math.Floor(uMin / step2) * step2;
                }

                if (Math.Abs(step) > 0.00001)
                {
                    uMax = Math.Ceiling(uMax / step) * step;
                }
            }
        }

        /// <summary>
        /// Rounds the x range and one chosen Y axis, then sets the minor and major spacing to a
        /// twentieth and a tenth of each rounded span. Call it once with false and once with true
        /// to cover both Y axes.
        /// </summary>
        public void CalcInterval(bool iRightYAxis = false,
            bool iAreThere2YAxis = false)
        {
            double tempMin = XMin;
            double tempMax = XMax;
            CalcIntervallOneAxis(ref tempMin, ref tempMax);
            XMin = tempMin;
            XMax = tempMax;
            // An x range of 0..200 gives spacings of 10 and 20.
            XMinInterVal = (XMax - XMin) / 20;
            XMaxInterVal = (XMax - XMin) / 10;

            if (iRightYAxis)
            {
                tempMin = YMinRight;
                tempMax = YMaxRight;
                CalcIntervallOneAxis(ref tempMin, ref tempMax);
                YMinRight = tempMin;
                YMaxRight = tempMax;
                // With two Y axes and a range that crosses zero, the range becomes symmetric about
                // zero using the larger magnitude, so zero sits mid-axis; -20..50 becomes -50..50
                // and -80..30 becomes -80..80.
                if (iAreThere2YAxis && tempMin < 0 && tempMax > 0)
                {
                    if (Math.Abs(tempMin) > Math.Abs(tempMax))
                    {
                        YMinRight = tempMin;
                        YMaxRight = Math.Abs(tempMin);
                    }
                    else
                    {
                        YMinRight = -tempMax;
                        YMaxRight = tempMax;
                    }
                }

                YMinInterValRight = (YMaxRight - YMinRight) / 20;
                YMaxInterValRight = (YMaxRight - YMinRight) / 10;
            }
            else
            {
                tempMin = YMin;
                tempMax = YMax;
                CalcIntervallOneAxis(ref tempMin, ref tempMax);
                YMin = tempMin;
                YMax = tempMax;
                // Same symmetric widening as the right-axis branch.
                if (iAreThere2YAxis && tempMin < 0 && tempMax > 0)
                {
                    if (Math.Abs(tempMin) > Math.Abs(tempMax))
                    {
                        YMin = tempMin;
                        YMax = Math.Abs(tempMin);
                    }
                    else
                    {
                        YMin = -tempMax;
                        YMax = tempMax;
                    }
                }

                YMinInterVal = (YMax - YMin) / 20;
                YMaxInterVal = (YMax - YMin) / 10;
            }
        }

        /// <summary>
        /// Merges both Y ranges into their union and gives both axes the same bounds and spacings;
        /// left 0..50 and right -10..40 both become -10..50, with spacings 3 and 6. It does no
        /// rounding itself, so rounded bounds need CalcInterval to run on both axes first.
        /// </summary>
        public void SynchronizeInterval()
        {
            YMin = Math.Min(YMin, YMinRight);
            YMinRight = YMin;
            YMax = Math.Max(YMax, YMaxRight);
            YMaxRight = YMax;
            YMinInterVal = (YMax - YMin) / 20;
            YMaxInterVal = (YMax - YMin) / 10;
            YMinInterValRight = (YMaxRight - YMinRight) / 20;
            YMaxInterValRight = (YMaxRight - YMinRight) / 10;
        }
    }

    /// <summary>
    /// One chart point with a title, a first (X1, Y1) and a second (X2, Y2) coordinate, and two
    /// tooltip formats, built on the chart library's XY series base type.
    /// </summary>
    public class ChartEntryEx :
        ActiproSoftware.Windows.Controls.Charts.Primitives.XYSeriesBase
    {
        private string _tooltipFormat1;
        private string _tooltipFormat2;

        public ChartEntryEx(string title, double ix, double iy1,
            double iy2 = Double.NaN,
            string tooltipFormat1 = "", string tooltipFormat2 = "")
        {
            Title = title;
            // Both coordinates share the x value; Y2 may be NaN when there is no second value.
            X1 = X2 = ix;
            Y1 = iy1;
            Y2 = iy2;
            _tooltipFormat1 = tooltipFormat1;
            _tooltipFormat2 = tooltipFormat2;
        }

        public string Title
        {
            get;
            set;
        }

        public double X1
        {
            get;
            set;
        }

        public double Y1
        {
            get;
            set;
        }

        public double X2
        {
            get;
            set;
        }

        public double Y2
        {
            get;
            set;
        }

        public string TooltipFormat1
        {
            get
            {
                // A null or empty per-instance format falls back to the shared default.
                return string.IsNullOrEmpty(_tooltipFormat1)
                    ? sTooltipFormat1
                    : _tooltipFormat1;
            }
            set { _tooltipFormat1 = value; }
        }

        /// <summary>
        /// The default puts the title, X with no decimals ({1:F0}) and Y with no decimals ({2:F0})
        /// on three lines.
        /// </summary>
        private static string sTooltipFormat1
        {
            get;
            set;
        } = "{0}\nX: {1:F0}\nY: {2:F0}";

        public string TooltipFormat2
        {
            get
            {
                return string.IsNullOrEmpty(_tooltipFormat2)
                    ? sTooltipFormat2
                    : _tooltipFormat2;
            }
            set { _tooltipFormat2 = value; }
        }

        private static string sTooltipFormat2
        {
            get;
            set;
        } = "{0}\nX: {1:F0}\nY: {2:F0}";

        public string Tooltip1()
        {
            // Title "A" with X1 3.6 and Y1 12.2 gives "A", "X: 4" and "Y: 12" on three lines.
            return string.Format(TooltipFormat1, Title, X1, Y1);
        }

        public string Tooltip2()
        {
            return string.Format(TooltipFormat2, Title, X2, Y2);
        }
    }

    /// <summary>
    /// Adds no members; its type alone marks a point as belonging to the right Y axis, which the R
    /// tooltip functions and EntriesRightEx rely on.
    /// </summary>
    public class ChartEntryRightEx : ChartEntryEx
    {
        public ChartEntryRightEx(string title, double ix, double iy1,
            double iy2 = Double.NaN,
            string tooltipFormat1 = "", string tooltipFormat2 = "")
            : base(title, ix, iy1, iy2, tooltipFormat1, tooltipFormat2)
        {
        }
    }
}
