/*
 * Turns the view model's selected rule curve and selected user curve into chart line series and
 * stores them back on the view model for plotting. GenerateCurves rebuilds both entry collections
 * on each call. It makes a main series on YValue plus, when pairs are shown and a sister curve
 * exists, a second series on YValueSister over the same entries. When a curve is missing or has no
 * points, the series is a placeholder that carries only a description, and the second series is
 * cleared. Point labels come from GetCustomLabel, which reads a static unit string that
 * GenerateCurves sets.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using ActiproSoftware.Windows.Controls.Charts;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.Model;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.ViewModels;
using log4net;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.Utils
{
    public class CurvePlotHelper
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly CurveViewModel _curveViewModel;
        /// <summary>
        /// Static, so it is shared by every instance, and the unit from the most recent
        /// GenerateCurves call applies to all labels. It is null until the first call gets past the
        /// workspace check.
        /// </summary>
        private static string _kNorkNm;
       

        private readonly IWorkspaceService
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        public CurvePlotHelper(CurveViewModel curveViewModel)
        {
            _curveViewModel = curveViewModel;
        }

        public void GenerateCurves()
        {
            // Both selections are read once, before the plot range update, and the rest of the
            // method uses these captured references.
            var selectedCurve = _curveViewModel.SelectedCurve;
            var selectedUserCurve = _curveViewModel.SelectedUserCurve;
            try
            {
                _curveViewModel.UpdateMaxMinForPlot();
                // Returning here leaves the previous entries and series unchanged, although the
                // plot range has already been updated.
                if (_workspaceService.CurrentWorkspace == null)
                {
                    return;
                }

                // New collection instances replace the old ones rather than clearing them, so
                // earlier series keep their old items.
                _curveViewModel.CurveEntries = new ObservableCollection<CurveEntry>();
                _curveViewModel.RCurveEntries = new ObservableCollection<CurveEntry>();

                _kNorkNm = _curveViewModel.IsShear ? "kN" : "kNm";

                // Create rule curve entries
                if (selectedCurve != null && selectedCurve.IsUserCurve == false)
                {
                    // Rule points keep their stored order. Only the user points are sorted below.
                    foreach (var value in selectedCurve.CurveValues)
                    {
                        _curveViewModel.RCurveEntries.Add(new CurveEntry(value, false));
                    }

                    if (_curveViewModel.RCurveEntries != null && _curveViewModel.RCurveEntries.Count > 0)
                    {
                        _curveViewModel.RLineSeries = new LineSeries
                        {
                            Description = "RuleCurve",
                            LabelVisibility = LabelVisibility.Never,
                            LabelPositioningMode = LabelPositioningMode.TopRight,
                            MarkerVisibility = ChartMarkerVisibility.All,
                            XPath = "XValue",
                            YPath = "YValue",
                            LabelFunc = CustomLabelFunc,
                            ItemsSource = _curveViewModel.RCurveEntries
                        };

                        // The second series reads YValueSister from the same entries, so both
                        // lines share the same x positions.
                        if (_curveViewModel.PresentCurvesAsPair && selectedCurve.SisterCurve != null)
                        {
                            _curveViewModel.RLineSeries2 = new LineSeries
                            {
                                Description = "RuleCurve2",
                                LabelVisibility = LabelVisibility.Never,
                                LabelPositioningMode = LabelPositioningMode.TopRight,
                                MarkerVisibility = ChartMarkerVisibility.All,
                                XPath = "XValue",
                                YPath = "YValueSister",
                                LabelFunc = CustomLabelFunc,
                                ItemsSource = _curveViewModel.RCurveEntries
                            };
                        }
                        else
                        {
                            _curveViewModel.RLineSeries2 = null;
                        }
                    }
                    else
                    {
                        _curveViewModel.RLineSeries = new LineSeries
                        { Description = "RuleCurve has no curve points" };

                        _curveViewModel.RLineSeries2 = null;
                    }
                }
                else
                {
                    _curveViewModel.RLineSeries = new LineSeries
                    { Description = "No rule curve" };

                    _curveViewModel.RLineSeries2 = null;
                }

                // Create user curve entries
                if (selectedUserCurve != null)
                {
                    foreach (var value in selectedUserCurve.CurveValues)
                    {
                        _curveViewModel.CurveEntries.Add(new CurveEntry(value, true));
                    }



// Order the curve entries to avoid lines crossing
                    if (_curveViewModel.CurveEntries != null && _curveViewModel.CurveEntries.Count > 0)
                    {
                        // The sorted list is a separate snapshot. CurveEntries keeps the insertion
                        // order, and entries added to it later do not reach the plotted series.
                        // For example, points at x = 20, 5, 10 are drawn as 5, 10, 20.
                        var orderedCurveEntries = _curveViewModel.CurveEntries
                                                                 .OrderBy(o => o.XValue)
                                                                 .ToList();

                        _curveViewModel.LineSeries = new LineSeries
                        {
                            Description = "UserCurve",
                            LabelVisibility = LabelVisibility.Never,
                            LabelPositioningMode = LabelPositioningMode.TopRight,
                            MarkerVisibility = ChartMarkerVisibility.All,
                            XPath = "XValue",
                            YPath = "YValue",
                            LabelFunc = CustomLabelFunc,
                            ItemsSource = orderedCurveEntries
                        };


                        if (_curveViewModel.PresentCurvesAsPair && selectedUserCurve.SisterCurve != null)
                        {
                            _curveViewModel.LineSeries2 = new LineSeries
                            {
                                Description = "UserCurve2",
                                LabelVisibility = LabelVisibility.Never,
                                LabelPositioningMode = LabelPositioningMode.TopRight,
                                MarkerVisibility = ChartMarkerVisibility.All,
                                XPath = "XValue",
                                YPath = "YValueSister",
                                LabelFunc = CustomLabelFunc,
                                ItemsSource = orderedCurveEntries
                            };
                        }
                        else
                        {
                            _curveViewModel.LineSeries2 = null;
                        }
                    }
                    else
                    {
                        _curveViewModel.LineSeries = new LineSeries
                        { Description = "UserCurve has no curve points" };

                        _curveViewModel.LineSeries2 = null;
                    }
                }
                else
                {
                    _curveViewModel.LineSeries = new LineSeries
                    { Description = "UserCurve does not exist" };

                    _curveViewModel.LineSeries2 = null;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// The delegate is built once per instance from the static method, and every series uses it
        /// through CustomLabelFunc.
        /// </summary>
        private readonly Func<object, object, object, object, object, string> customLabelFunc = GetCustomLabel;

        public Func<object, object, object, object, object, string> CustomLabelFunc
        {
            get { return customLabelFunc; }
        }

        /// <summary>
        /// When the point is a CurveEntry and the y value is a boxed double, the label has three
        /// lines: position, frame and the value rounded to a whole number, so 12345.6 kNm shows as
        /// "12346 kNm". Any other point gets two lines with the y value unformatted. The rounding
        /// uses the current culture.
        /// </summary>
        public static string GetCustomLabel(
            object primaryValue,
            object secondaryValue,
            object xValue,
            object yValue,
            object originalValue)
        {
            if (originalValue is CurveEntry curveEntry && yValue is double)
            {
                return string.Format("xAP [m]: {0}\n{1}\nValue: {2} {3}", xValue, curveEntry.Frame, ((double)yValue).ToString("F0"), _kNorkNm);
            }

            return string.Format("xAP [m]: {0}{1}Value: {2} {3}", xValue, Environment.NewLine, yValue, _kNorkNm);
        }
    }
}
