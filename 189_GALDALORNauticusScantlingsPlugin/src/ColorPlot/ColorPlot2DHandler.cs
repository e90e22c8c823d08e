/*
 * Turns a color plot request into colors, tooltips, labels and a legend on 2D drawing figures.
 * UpdateData picks either the geometry or the scantling figures, builds one target per unique Guid
 * reference, and for verification plots fills the request's Data and LegendEntries from model
 * properties. It then saves the figures' own colors once and calls PlotData, which maps each value
 * to a color and queues the styling on the dispatcher. The request, the resolved targets, the
 * saved colors, the visibility flags and the highlight list are kept between calls. The visibility
 * setters and PerformHighLighting all work on whatever the last UpdateData stored.
 */
using GALDALOR.Obrezo.HullGeometry.Figures;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Obrezo.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Nauticus.HullGeometry.Figures.Interfaces;
using GALDALOR.Nauticus.HullGeometry.ViewModel;
using GALDALOR.Nauticus.Hull.CommonModels.Utils;
using GALDALOR.Nauticus.Scantlings.Plugin.ColorPlot.ViewModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using DynamicGeometry;
using Curve = GALDALOR.Commons.SurfaceGeometry.Curve;
using OBBEBEX.One.Geometry;
using Math = System.Math;


namespace GALDALOR.Nauticus.Scantlings.Plugin.ColorPlot
{
    /// <summary>
    /// Instances hold the last request and its targets between calls. Visibility toggles and
    /// highlighting only make sense after an UpdateData that stored a request, and ResetAll is the
    /// only member that drops the target list.
    /// </summary>
    public class ColorPlot2DHandler
    {
        /// <summary>
        /// Pairs a figure's Guid with the same object seen as both a color display and a figure.
        /// The constructor casts the display to IFigure, so it throws InvalidCastException for a
        /// display that is not a figure. GetPlotTargets only builds targets from IFigure sequences,
        /// so that cast holds there.
        /// </summary>
        private struct ColorPlotTarget
        {
            public Guid Reference { get; }
            public IColorCodeDisplay Display { get; }
            public IFigure Figure { get; }

            public ColorPlotTarget(Guid reference, IColorCodeDisplay display)
            {
                Reference = reference;
                Display = display;
                Figure = (IFigure)display;
            }
        }

        /// <summary>
        /// Every change to figure styles is queued on this dispatcher rather than applied on the
        /// calling thread, so colors appear only after the dispatcher runs the queued work.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        private readonly ColorPlotLegendViewModel _legendViewModel;
        private readonly ISelectionAndVisibilityFilters _selectionAndVisibilityFilters;
        /// <summary>
        /// The current plot request, or null when nothing is plotted. The verification data
        /// builders overwrite its Data and LegendEntries in place, so the object passed to
        /// UpdateData is changed by this class.
        /// </summary>
        private ColorPlotDataChanged _colorPlot;
        /// <summary>
        /// The figures' own colors, keyed by reference, taken before the first recolor. It stays
        /// null until the queued capture in SaveDefaultElementColors has run, and Reset sets it
        /// back to null so the next plot captures again.
        /// </summary>
        private Dictionary<Guid, Color> _defaultColorMap;
        /// <summary>
        /// The deduplicated targets of the last UpdateData or SetVerifyModelVisibility. Reset keeps
        /// them, so RestoreDefaultColors can still reach the figures; only ResetAll clears them.
        /// </summary>
        private ColorPlotTarget[] _plotTargets;
        /// <summary>
        /// Set by PlotData to record which kind of plot was drawn last. RestoreDefaultColors does
        /// nothing while both flags are false, and each visibility setter restores only when its
        /// own flag is set.
        /// </summary>
        private bool _isResultPlotVisible;
        private bool _isVerifyModelPlotVisible;
        /// <summary>
        /// Outer shell intersection curves reused across one cross-section spacing pass.
        /// SetCrossSectionStifferSpacingColorPlotData clears the cache before and after the pass,
        /// so it never lives past that pass.
        /// </summary>
        private List<Curve> _outerShellCurvesAtXPositionOfCrossSection;
        private static ColorCodeStructuralPartMode GetStructuralPartMode(ColorPlotDataChanged colorPlot)
        {
            return colorPlot.StructuralPartMode;
        }
        /// <summary>
        /// True for every mode except the two bulkhead or in-plane-only modes. For example,
        /// GlobalModel returns true here and also in ShowTransverseBulkheadPart, so both kinds of
        /// figure are included.
        /// </summary>
        private static bool ShowCrossSectionPart(ColorCodeStructuralPartMode mode)
        {
            return mode != ColorCodeStructuralPartMode.TransverseBulkheadOnly && mode != ColorCodeStructuralPartMode.GlobalModelInPlaneOnly;
        }

        /// <summary>
        /// True for every mode except the two cross-section-only modes. The figure switches below
        /// use it to admit transverse bulkhead plates and stiffeners.
        /// </summary>
        private static bool ShowTransverseBulkheadPart(ColorCodeStructuralPartMode mode)
        {
            return mode != ColorCodeStructuralPartMode.CrossSectionPartOnly && mode != ColorCodeStructuralPartMode.GlobalModelCrossSectionPartOnly;
        }

        /// <summary>
        /// These overloads read the mode from the request, so the pattern guards in the builders
        /// can test the request directly.
        /// </summary>
        private static bool ShowCrossSectionPart(ColorPlotDataChanged colorPlot)
        {
            return ShowCrossSectionPart(GetStructuralPartMode(colorPlot));
        }

        private static bool ShowTransverseBulkheadPart(ColorPlotDataChanged colorPlot)
        {
            return ShowTransverseBulkheadPart(GetStructuralPartMode(colorPlot));
        }
        /// <summary>
        /// The colors currently highlighted from the legend. PerformHighLighting adds and removes
        /// entries one color at a time and checks Contains first, so a color appears at most once.
        /// PerformColoring replaces the list with an empty one, so every full recolor drops earlier
        /// highlights.
        /// </summary>
        private List<Color> _highlightedColors = new List<Color>();

        #region Initialization and Data Handling
        public ColorPlot2DHandler(Dispatcher dispatcher, ColorPlotLegendViewModel legendViewModel, ISelectionAndVisibilityFilters selectionAndVisibilityFilters)
        {
            _dispatcher = dispatcher;
            _legendViewModel = legendViewModel;
              _selectionAndVisibilityFilters = selectionAndVisibilityFilters;
        }

        /// <summary>
        /// Clears the request, the saved colors and both flags, and blanks the 2D legend. Figures
        /// keep whatever style they have; callers that need the original colors back call
        /// RestoreDefaultColors first, as UpdateData does.
        /// </summary>
        public void Reset()
        {
            _defaultColorMap?.Clear();
            _defaultColorMap = null;
            _colorPlot = null;
            _legendViewModel.UpdateResult2DLegend(ElementColorCase.None, string.Empty, string.Empty, string.Empty);
            _isResultPlotVisible = false;
            _isVerifyModelPlotVisible = false;
        }

        public void ResetAll()
        {
            Reset();
            _plotTargets = null;
        }
        #endregion

        #region Coloring
        /// <summary>
        /// Works out each target's color on the calling thread and then queues one dispatcher job
        /// that styles and redraws the figures. A reference missing from the map is drawn
        /// LightGray. For example, with targets A and B and a map holding only A→red, A becomes red
        /// and B LightGray.
        /// </summary>
        private void PerformColoring(ColorPlotTarget[] plotTargets, Dictionary<Guid, Color> colorMap)
        {
            // If there's no colormap, there's nothing we can do, so let's leave.
            if (colorMap == null)
            {
                return;
            }
            
            _highlightedColors = new List<Color>();

            // The pairs are built into an array with ToArray before dispatching, so the queued job
            // styles a fixed snapshot and does not read colorMap or the targets again later.
            var plots = plotTargets.Select(c =>
                                           {
                                               if (!colorMap.TryGetValue(c.Reference, out var color))
                                               {
                                                   color = Colors.LightGray;
                                               }

                                               return new
                                                      {
                                                          Target = c,
                                                          Color = color
                                                      };
                                           }).ToArray();
            _dispatcher.BeginInvoke(() =>
                                    {
                                        foreach (var plot in plots)
                                        {
                                            plot.Target.Display.AssignStyle(plot.Color);
                                            plot.Target.Figure.UpdateVisual();
                                        }
                                    });
        }

        /// <summary>
        /// Recomputes every target's plot color from the stored request and then restyles all
        /// targets according to the highlight list. It dereferences _colorPlot.Data and
        /// _plotTargets, so it needs a prior UpdateData that left a request with data and a target
        /// list.
        /// </summary>
        public void PerformHighLighting(Color highlightColor, bool isEnabled)
        {
            var colorMap = _colorPlot.Data.ToDictionary(value => value.Key, value => MapColors(_colorPlot.ElementColorCase, value));
            var plots = _plotTargets.Select(c =>
            {
                return colorMap.TryGetValue(c.Reference, out var color)
                    ? new
                    {
                        Target = c,
                        Color = color
                    }
                     : new
                     {
                         Target = c,
                         Color = Colors.LightGray
                     };
            }).ToArray();

            Color colorNotHighlighted = Colors.LightGray;
            double incrementstrokeWidthHighlighted = 3;

            // Enabling adds the color to the list and disabling removes it. The list is changed on
            // the calling thread before the styling job is queued, and the queued job reads the
            // list later when it runs.
            if (isEnabled)
            {
                if (!_highlightedColors.Contains(highlightColor))
                {
                    _highlightedColors.Add(highlightColor);
                }
            }
            else 
            {
                if (_highlightedColors.Contains(highlightColor))
                { 
                    _highlightedColors.Remove(highlightColor);
                }
            }

            // Example with the list {red}: red targets get red with the stroke widened by 3, and
            // every other color turns LightGray. When red is then disabled and the list becomes
            // empty, red targets return to red and all other targets return to their own colors at
            // normal width.
            _dispatcher.BeginInvoke(() =>
            {
                foreach (var plot in plots)
                {
                    if (plot.Color == highlightColor)
                    {
                        if (isEnabled)
                        {
                            plot.Target.Display.AssignStyle(plot.Color, incrementstrokeWidthHighlighted);
                        }
                        else
                        {
                            // A disabled color goes gray while other colors are still highlighted,
                            // and returns to its own color only once no highlight remains.
                            var restoreColor = _highlightedColors.Count > 0 ? colorNotHighlighted : plot.Color;

                            plot.Target.Display.AssignStyle(restoreColor);                            
                        }
                        plot.Target.Figure.UpdateVisual();
                    }
                    else 
                    {
                        // A target whose color is not in a non-empty list is grayed. A target
                        // whose color is in the list keeps its color and gets the wider stroke, so
                        // earlier highlights survive when another color is toggled.
                        Color grayColor = _highlightedColors.Count > 0 && !_highlightedColors.Contains(plot.Color)
                            ? colorNotHighlighted
                            : plot.Color;
                        if (_highlightedColors.Count > 0 && _highlightedColors.Contains(plot.Color))
                        {
                            plot.Target.Display.AssignStyle(grayColor, incrementstrokeWidthHighlighted);
                        }
                        else { 
                        plot.Target.Display.AssignStyle(grayColor);
                        }

                        plot.Target.Figure.UpdateVisual();
                    }
                }
            });
        }

        #endregion

        #region Tooltip and Label

        /// <summary>
        /// Clears the tooltip of every target first, so a target with no matching value ends up
        /// with no tooltip. Tooltips are set only when the color case passes the filter, the map is
        /// present and it holds the target's reference. RestoreDefaultColors uses this with a null
        /// map just to clear the tooltips.
        /// </summary>
        private static void SetToolTip(ColorPlotTarget[] plotTargets, Dictionary<Guid, double> map, ElementColorCase elementColorCase, VerificationColorCase verificationColorCase,
                                      string propertyName, int numberOfDecimals, string unit)
        {
            // The display format depends on the verification case and the decimal count from the
            // legend, so tooltip numbers match the legend text.
            var format = VerificationColorCaseExtension.DisplayFormat(verificationColorCase, numberOfDecimals);
            foreach (var plotTarget in plotTargets)
            {
                plotTarget.Display.ToolTipInfo = null;
                if (elementColorCase != ElementColorCase.None && elementColorCase != ElementColorCase.DiscreteResults
                    && elementColorCase != ElementColorCase.SpecialResultColumnYesNo && elementColorCase != ElementColorCase.ElementColor
                    && map != null && map.TryGetValue(plotTarget.Reference, out var value))
                {
                    if (elementColorCase == ElementColorCase.DiscreteResults)
                    {
                        plotTarget.Display.ToolTipInfo = propertyName + " = " + LegendHelper.DisplayString(format, value) + GetUnitText(unit);
                    }
                    else if (elementColorCase == ElementColorCase.SpecialResultColumnYesNo)
                    {
                        plotTarget.Display.ToolTipInfo = Math.Abs(value) < 0.001 ? propertyName + " = No!" : propertyName + " = Yes!";
                    }
                    else if (elementColorCase == ElementColorCase.PercentModel)
                    {
                        plotTarget.Display.ToolTipInfo = propertyName + " = " + LegendHelper.DisplayString(format, value) + GetUnitText(unit);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the actual result values when the request carries them. Otherwise, for discrete
        /// results, the Data value is an index into LegendEntries. Example: entries ["A","B","C"]
        /// and a value of 2.0 give "Name = C" plus the unit. With no legend entries, the value is
        /// shown truncated to an int.
        /// </summary>
        private static void SetToolTipFromColorPlotData(ColorPlotTarget[] plotTargets, ColorPlotDataChanged colorPlot)
        {
            if (colorPlot.ActualResultValueMap != null)
            {
                SetToolTip(plotTargets, colorPlot.ActualResultValueMap, colorPlot.ElementColorCase, colorPlot.VerificationColorCase,
                           colorPlot.PlottedPropertyName, colorPlot.LegendNumberOfDecimals, colorPlot.Unit);
            }
            else
            {
                foreach (var plotTarget in plotTargets)
                {
                    plotTarget.Display.ToolTipInfo = null;
                    if (colorPlot.ElementColorCase == ElementColorCase.DiscreteResults && colorPlot.Data != null
                        && colorPlot.Data.TryGetValue(plotTarget.Reference, out var value))
                    {
                        if (colorPlot.LegendEntries == null || colorPlot.LegendEntries.IsEmpty())
                        {
                            plotTarget.Display.ToolTipInfo = colorPlot.PlottedPropertyName + " = " + ((int) value) + GetUnitText(colorPlot.Unit);
                        }
                        else if (value >= 0 && value < colorPlot.LegendEntries.Count)
                        {
                            plotTarget.Display.ToolTipInfo = colorPlot.PlottedPropertyName + " = " + colorPlot.LegendEntries[(int) value] +
                                GetUnitText(colorPlot.Unit);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only targets whose display also supports labels are touched. With restoreDefault set,
        /// the request is not read at all, which is why RestoreDefaultColors can pass null for it.
        /// </summary>
        private static void SetLabelContent(ColorPlotTarget[] plotTargets, ColorPlotDataChanged colorPlot, bool restoreDefault)
        {
            foreach (var plotTarget in plotTargets)
            {
                if (plotTarget.Display is ILabelDisplay labelableDisplay)
                {
                    if (!restoreDefault)
                    {
                        string label = string.Empty;
                        // The format is computed once per label display, from the same case and
                        // decimal count the legend uses.
                        var format = VerificationColorCaseExtension.DisplayFormat(colorPlot.VerificationColorCase, colorPlot.LegendNumberOfDecimals);

                        // Yes/No result columns always get an empty label, because their meaning
                        // is carried by color alone.
                        if (colorPlot.ElementColorCase == ElementColorCase.SpecialResultColumnYesNo)
                        {
                            label = string.Empty;
                        }
                        else if (colorPlot.ElementColorCase != ElementColorCase.PercentModel && colorPlot.ActualResultValueMap != null &&
                            colorPlot.ActualResultValueMap.TryGetValue(plotTarget.Reference, out var value))
                        {
                            if (colorPlot.ElementColorCase == ElementColorCase.DiscreteResults)
                            {
                        label = LegendHelper.DisplayString(format, value);
                            }
                        }
                        else if (colorPlot.Data != null && colorPlot.Data.TryGetValue(plotTarget.Reference, out value))
                        {
                            if (colorPlot.ElementColorCase == ElementColorCase.PercentModel)
                            {
                                // Percent values pass ColorTable.IsValid before display. "N0"
                                // rounds to a whole number with current-culture grouping, so 42.6
                                // becomes "43 %".
                                if (ColorTable.IsValid(value))
                                {
                                    label = value.ToString("N0") + " %";
                                }
                            }
                            else if (colorPlot.LegendEntries == null || colorPlot.LegendEntries.IsEmpty())
                            {
                                // Measurement cases are formatted as numbers first. An empty
                                // result means the case is not a measurement, and the value is
                                // then read as an id or plain integer, such as a material name.
                                label = GetLabelFromDouble(colorPlot.VerificationColorCase, value, format);
                                if (label == string.Empty)
                                {
                        label = GetLabelFromInt(colorPlot.VerificationColorCase, (int) value);
                                }
                            }
                            else if (value >= 0 && value < colorPlot.LegendEntries.Count)
                            {
                        label = colorPlot.LegendEntries[(int) value];
                            }
                        }

                        // The lookups above can yield null, for example a steel type id that has
                        // no entry in the selection list, and SetLabelContent is always given a
                        // string.
                        if (label == null)
                        {
                            label = string.Empty;
                        }

                        labelableDisplay.SetLabelContent(label);
                    }
                    else
                    {
                        labelableDisplay.RestoreDefaultLabelContent();
                    }
                }
            }
        }

        /// <summary>
        /// Turns an integer code into display text. Material ids go to material names and steel
        /// type ids to their selection-list text. Geometry side gets no label, and any other case
        /// shows the number itself, so 7 becomes "7".
        /// </summary>
        private static string GetLabelFromInt(VerificationColorCase verificationColorCase, int ivalue)
        {
            switch (verificationColorCase)
            {
                case VerificationColorCase.Material:
                    return Materials.GetNameFromId(ivalue);
                case VerificationColorCase.SteelType:
                    return Materials.MaterialTypeSelectionList.Find(e => e.Key == ivalue).Value;
                case VerificationColorCase.GeometrySide:
                    return string.Empty;
                default:
                    return ivalue.ToString();
            }
        }

        /// <summary>
        /// Formats the value only for length and angle cases. For every other case it returns an
        /// empty string, which SetLabelContent takes as a signal to try the integer route instead.
        /// </summary>
        private static string GetLabelFromDouble(VerificationColorCase verificationColorCase, double value, string format)
        {
            switch (verificationColorCase)
            {
                case VerificationColorCase.Thickness:
                case VerificationColorCase.WebAngle:
                case VerificationColorCase.Spacing:
                case VerificationColorCase.Span:
                case VerificationColorCase.BendingSpan:
                case VerificationColorCase.ShearSpan:
                case VerificationColorCase.WeldTgap:
                    return LegendHelper.DisplayString(format, value);
                default:
                    return string.Empty;
            }
        }

        #endregion

        #region Color Plot Data Handling
        /// <summary>
        /// True for verification plots whose values come from surface geometry: position code,
        /// panel name, watertightness, continuity and panel effectiveness. These plots target the
        /// geometry figures, and all other plots target the scantling figures.
        /// </summary>
        private bool IsGeometryPlot()
        {
            return _colorPlot.ElementColorCase == ElementColorCase.VerificationPlot &&
                   (_colorPlot.VerificationColorCase == VerificationColorCase.PositionCode ||
                    _colorPlot.VerificationColorCase == VerificationColorCase.BendingEffectiveness ||
                    _colorPlot.VerificationColorCase == VerificationColorCase.ShearEffectiveness ||
                    _colorPlot.VerificationColorCase == VerificationColorCase.PanelName ||
                    _colorPlot.VerificationColorCase == VerificationColorCase.Watertight ||
                    _colorPlot.VerificationColorCase == VerificationColorCase.Continuity);
        }

        /// <summary>
        /// Entry point for a new request. It resolves the targets, builds verification data if
        /// needed, saves the original colors, plots, and finally sets the verify-model filter to
        /// match the plot kind. The order matters: the data has to exist before PlotData reads it,
        /// and the color capture is queued before the recolor.
        /// </summary>
        public void UpdateData(IEnumerable<IFigure> scantlingFigures, IEnumerable<IFigure> geometryFigures, ColorPlotDataChanged colorPlot)
        {
            // A request with no data is dropped unless it is a verification plot that will build
            // its own data. For example, a result plot with null Data restores the figures and
            // clears the state, and so does a verification plot with the Default case.
            if (colorPlot.Data == null
                && (colorPlot.ElementColorCase != ElementColorCase.VerificationPlot
                    || colorPlot.VerificationColorCase == VerificationColorCase.ColorPlotDataNoColorCoding
                    || colorPlot.VerificationColorCase == VerificationColorCase.Default))
            {
                // Restoring has to come before Reset, because Reset clears the flags and the saved
                // colors that RestoreDefaultColors relies on.
                RestoreDefaultColors();
                Reset();
                return;
            }
            
            _colorPlot = colorPlot;
            // Targets are resolved again from the figures passed in on each update, so figures
            // added or removed since the last plot are picked up.
            _plotTargets = IsGeometryPlot() ? GetPlotTargets(geometryFigures) : GetPlotTargets(scantlingFigures);
            UpdateVerifyModelColorPlotData(_colorPlot, _plotTargets);
            // Has an effect only when no colors are saved yet. Its dispatcher job is queued ahead
            // of the coloring job from PlotData, so the capture reads the figures' colors before
            // they are recolored.
            SaveDefaultElementColors();
            PlotData();

            if (_colorPlot.ElementColorCase == ElementColorCase.VerificationPlot)
            {
                _selectionAndVisibilityFilters.VerifyModelVisible = true;
            }
            else
            {
                _selectionAndVisibilityFilters.VerifyModelVisible = false;
            }
        }

        /// <summary>
        /// Redraws the stored request on the stored targets. It can be called again by the
        /// visibility setters without rebuilding data. It returns early with no request, and after
        /// updating the color mapping when the request has no data.
        /// </summary>
        public void PlotData()
        {
            if (_colorPlot is null)
            {
                return;
            }
            // The legend's color mapping is refreshed before the data check, so the legend follows
            // the request even when there is nothing to color.
            _legendViewModel.UpdateColorMapping(_colorPlot);

            if (_colorPlot.Data == null)
            {
                return;
            }

            // Each Data value becomes a color through the legend view model that matches the
            // element color case, and the dictionary keeps Data's Guid keys.
            var colorMap = _colorPlot.Data.ToDictionary(value => value.Key, value => MapColors(_colorPlot.ElementColorCase, value));
            PerformColoring(_plotTargets, colorMap);
            SetToolTipFromColorPlotData(_plotTargets, _colorPlot);
            SetLabelContent(_plotTargets, _colorPlot, false);
            // The property title gets the unit in brackets unless the plot is in percent. For
            // example, a property "Stress" with unit "MPa" is titled "Stress [MPa]".
            _legendViewModel.UpdateResult2DLegend(_colorPlot.ElementColorCase, _colorPlot.TableHeader,
                                                  _colorPlot.PlottedPropertyName + GetUnitTextInBrackets(_colorPlot.Unit, _colorPlot.ElementColorCase),
                                                  _colorPlot.Description);
            // Exactly one visibility flag is set after a plot, so the matching visibility setter
            // knows that hiding it must restore the original colors.
            if (_colorPlot.ElementColorCase == ElementColorCase.VerificationPlot)
            {
                _isResultPlotVisible = false;
                _isVerifyModelPlotVisible = true;
            }
            else
            {
                _isResultPlotVisible = true;
                _isVerifyModelPlotVisible = false;
            }

            // Called last, after the coloring has been queued and PerformColoring has emptied
            // _highlightedColors, so the verify-model legend can apply its highlight state again.
            _legendViewModel.LegendVerifyModelVM.RestoreHighlighting(true);
        }

        /// <summary>
        /// Prefixes a non-empty unit with a space, so "mm" becomes " mm", and an empty unit adds
        /// nothing.
        /// </summary>
        private static string GetUnitText(string unit)
        {
            return unit != string.Empty ? " " + unit : string.Empty;
        }

        /// <summary>
        /// Percent plots never show a unit in the title, and other plots show a non-empty unit in
        /// brackets, so "mm" becomes " [mm]".
        /// </summary>
        private static string GetUnitTextInBrackets(string unit, ElementColorCase colorCase)
        {
            return colorCase != ElementColorCase.PercentModel && unit != string.Empty ? " [" + unit + "]" : string.Empty;
        }

        #endregion

        #region Restoration
        /// <summary>
        /// Captures the figures' own colors once, on the dispatcher. Later updates leave the first
        /// capture in place until Reset clears it. If reading any color throws, the exception is
        /// dropped and the map stays null, so the next update tries the capture again.
        /// </summary>
        private void SaveDefaultElementColors()
        {
            if (_defaultColorMap != null)
            {
                return;
            }

            if (_plotTargets == null)
            {
                return;
            }
           
            _dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        try
                                        {
                                            _defaultColorMap = _plotTargets.ToDictionary(c => c.Reference, c => c.Display.GetElementColor());
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    }));
        }
        #endregion

        /// <summary>
        /// Verification, yes/no and discrete results share the verify-model legend's color scale,
        /// and percent plots use the percent legend's scale. Any other case colors every element
        /// Gray.
        /// </summary>
        private Color MapColors(ElementColorCase elementColorCase, KeyValuePair<Guid, double> value)
        {
            switch (elementColorCase)
            {
                case ElementColorCase.VerificationPlot:
                case ElementColorCase.SpecialResultColumnYesNo:
                case ElementColorCase.DiscreteResults:
                    return _legendViewModel.LegendVerifyModelVM.MapColour(value.Value);
                case ElementColorCase.PercentModel:
                    return _legendViewModel.LegendPercentVM.MapColour(value.Value);
            }
            return Colors.Gray;
        }

        /// <summary>
        /// Puts back the saved colors and clears tooltips, labels, the legend and both flags. It
        /// does nothing unless a plot is recorded as visible, so calling it twice, or before any
        /// plot, leaves the figures alone.
        /// </summary>
        private void RestoreDefaultColors()
        {
            if (!_isResultPlotVisible && !_isVerifyModelPlotVisible)
            {
                return;
            }

            if (_plotTargets != null)
            {
                PerformColoring(_plotTargets, _defaultColorMap);
                // ElementColor is one of the cases SetToolTip filters out, so this call only
                // clears every target's tooltip.
                SetToolTip(_plotTargets, null, ElementColorCase.ElementColor, VerificationColorCase.ColorPlotDataNoColorCoding, null, 0, string.Empty);
                SetLabelContent(_plotTargets, null, true);
            }

            _legendViewModel.UpdateResult2DLegend(ElementColorCase.None, string.Empty, string.Empty, string.Empty);
            _isResultPlotVisible = false;
            _isVerifyModelPlotVisible = false;
        }

        /// <summary>
        /// Builds one target per referenced figure that can show a color. Figures that are not
        /// referencable get Guid.Empty and are dropped. When several figures share a reference, the
        /// last one wins, and a warning is logged for each extra figure; three figures with one
        /// Guid give two warnings.
        /// </summary>
        private static ColorPlotTarget[] GetPlotTargets(IEnumerable<IFigure> figures)
        {
            // 1. Get all figures that can have its color changed
            var plotTargetsWithDuplicates = figures.OfType<IColorCodeDisplay>()
                                        .Select(c => new ColorPlotTarget(((c as IReferencable<Guid>)?.GetReference()) ?? Guid.Empty, c))
                                        .Where(c => c.Reference != Guid.Empty).ToArray();

            // 2. Filter out unique by reference.
            var dictForRemovingDuplicates = new Dictionary<Guid, ColorPlotTarget>();

            foreach (ColorPlotTarget plotTarget in plotTargetsWithDuplicates)
            {
                if (!dictForRemovingDuplicates.ContainsKey(plotTarget.Reference))
                {
                    dictForRemovingDuplicates.Add(plotTarget.Reference, plotTarget);
                }
                else
                {
                    dictForRemovingDuplicates[plotTarget.Reference] = plotTarget;

                    LogService.Warning(Constants.LogServiceModellingCategory, "Two or more graphic objects with the same reference/GUID detected. ", null);
                }
            }

            // 3. Return result.
            return dictForRemovingDuplicates.Values.ToArray();
        }
        #region Color Plot
        /// <summary>
        /// Showing replots the stored request without rebuilding data. Hiding restores the original
        /// colors only if the result plot is the one drawn, so hiding results leaves a visible
        /// verify-model plot in place.
        /// </summary>
        public void SetResultVisibility(bool isVisible)
        {
            if (_colorPlot is null)
            {
                return;
            }

            if (isVisible)
            {
                PlotData();
            }
            else
            {
                if (_isResultPlotVisible)
                {
                    RestoreDefaultColors();
                }
            }
        }

        /// <summary>
        /// Showing resolves the targets again and rebuilds the verification data before plotting,
        /// so the colors follow the current figures and model values. Hiding restores colors only
        /// when the verify-model plot is the one drawn.
        /// </summary>
        public void SetVerifyModelVisibility(bool isVisible, IEnumerable<IFigure> scantlingFigures, IEnumerable<IFigure> geometryFigures)
        {
            if (_colorPlot is null)
            {
                return;
            }

            if (isVisible)
            {
                _plotTargets = IsGeometryPlot() ? GetPlotTargets(geometryFigures) : GetPlotTargets(scantlingFigures);
                UpdateVerifyModelColorPlotData(_colorPlot, _plotTargets);
                PlotData();
            }
            else
            {
                if (_isVerifyModelPlotVisible)
                {
                    RestoreDefaultColors();
                }
            }
        }

        /// <summary>
        /// Data is built only for verification plots, because result plots arrive with their Data
        /// already filled. The busy cursor is set before the build, which can walk every figure and
        /// run span calculations.
        /// </summary>
        private void UpdateVerifyModelColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            if (colorPlot.ElementColorCase == ElementColorCase.VerificationPlot)
            {
                MouseCursor.SetBusyState();
                SetVerifyModelColorPlotData(colorPlot, plotTargets);
            }
        }

        /// <summary>
        /// Clears the old legend and data first, so no values from an earlier case survive into
        /// this one. Each case then fills Data, and most fill LegendEntries too. Any case not
        /// listed here throws ArgumentOutOfRangeException.
        /// </summary>
        private void SetVerifyModelColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            colorPlot.LegendEntries = null;
            colorPlot.Data = null;

            switch (colorPlot.VerificationColorCase)
            {
                case VerificationColorCase.PositionCode:
                    SetPositionCodeColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.BendingEffectiveness:
                case VerificationColorCase.ShearEffectiveness:
                case VerificationColorCase.PlateBendingEffectiveness:
                case VerificationColorCase.PlateShearEffectiveness:
                    SetEffectivenessColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.PanelName:
                    SetPanelNameColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.Watertight:
                case VerificationColorCase.PlateWatertight:
                    SetWatertightColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.Continuity:
                    SetContinuityColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.Material:
                    SetMaterialColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.Lock:
                    SetLockColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.PlateName:
                    SetPlateNameColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.Thickness:
                    SetThicknessColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.ThicknessAndMaterial:
                case VerificationColorCase.ProfileAndMaterial:
                    SetCombinedColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.SteelType:
                    SetSteelTypeColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.GeometrySide:
                    SetGeometrySideColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.Profile:
                    SetProfileColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.WebAngle:
                    SetWebAngleColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.EndConnections:
                    SetEndConnectionsColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.ShearConnections:
                    SetShearConnectionsColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.PSMWebAngle:
                    SetPSMWebAngleColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.StiffenerConnectionBackingBracket:
                case VerificationColorCase.StiffenerConnectionDetail:
                case VerificationColorCase.StiffenerPenetrationSlotAndLug:
                    SetStiffenerConnectionColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.SpacingForCrossSection:
                    SetCrossSectionStifferSpacingColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.Spacing:
                case VerificationColorCase.Span:
                case VerificationColorCase.BendingSpan:
                case VerificationColorCase.ShearSpan:
                    SetSpanOrSpacingColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.EndFixity:
                    SetEndFixityColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.ConstructionType:
                    SetConstructionTypeColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.WeldTgap:
                    SetWeldingTGapColorPlotData(colorPlot, plotTargets);
                    break;
                case VerificationColorCase.WeldLengthEndConnections:
                case VerificationColorCase.WeldLengthShearConnections:
                case VerificationColorCase.WeldLengthEndConnections2:
                case VerificationColorCase.WeldLengthShearConnections2:
                    SetWeldLengthColorPlotData(colorPlot, plotTargets);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Stores the sorted distinct strings as the legend and converts each figure's string into
        /// its legend index.
        /// </summary>
        private static void CreateStringLegendAndColorPlotData(ColorPlotDataChanged colorPlot, SortedSet<string> stringSet, List<System.Tuple<string, Guid>> colordata)
        {
            colorPlot.LegendEntries = stringSet.ToList();
            CreateStringColorPlotData(colorPlot, colordata);
        }

        /// <summary>
        /// Data values are positions in LegendEntries. Example: entries ["A","B"] and the pairs
        /// ("B",g1), ("A",g2) give g1→1 and g2→0. A string absent from the entries would map to -1.
        /// Add throws on a repeated Guid, but the targets are already unique by reference.
        /// </summary>
        private static void CreateStringColorPlotData(ColorPlotDataChanged colorPlot, List<System.Tuple<string, Guid>> colordata)
        {
            colorPlot.Data = new Dictionary<Guid, double>();
            foreach (System.Tuple<string, Guid> figurecolordata in colordata)
            {
                int index = colorPlot.LegendEntries.FindIndex(s => s == figurecolordata.Item1);
                colorPlot.Data.Add(figurecolordata.Item2, index);
            }
        }

        /// <summary>
        /// Collects a string per visible, referencable figure through the getter and skips empty
        /// strings or empty Guids. The legend order comes from SortedSet's default string comparer,
        /// and figures sharing a string share one legend entry and therefore one color.
        /// </summary>
        private static void SetColorPlotDataBySortedStrings(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets,
                                                            Func<ColorPlotDataChanged, IFigure, System.Tuple<string, Guid>> getter)
        {
            SortedSet<string> sortedStrings = new SortedSet<string>();
            List<System.Tuple<string, Guid>> colordata = new List<System.Tuple<string, Guid>>();
            foreach (var plotTarget in plotTargets)
            {
                if (plotTarget.Figure.Visible && plotTarget.Figure is IReferencable<Guid>)
                {
                    System.Tuple<string, Guid> data = getter(colorPlot, plotTarget.Figure);
                    if (data.Item1 != string.Empty && data.Item2 != Guid.Empty)
                    {
                        colordata.Add(data);
                        sortedStrings.Add(data.Item1);
                    }
                }
            }

            CreateStringLegendAndColorPlotData(colorPlot, sortedStrings, colordata);
        }

        /// <summary>
        /// Position code, panel name, watertight and continuity plots share this walk over visible
        /// segment and bulkhead figures. The mode defaults to GlobalModel, which admits both parts;
        /// only the panel name plot passes the request's own mode.
        /// </summary>
        private static void SetGeometryStringColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets, Func<object, string> getter,
                                                           ColorCodeStructuralPartMode mode = ColorCodeStructuralPartMode.GlobalModel)
        {
            // The plate-watertight case reads only transverse bulkhead plates, and every other
            // case here skips them and reads segments and bulkhead surfaces instead.
            var isTransverseBulkheadWatertightColorPlot = colorPlot.VerificationColorCase == VerificationColorCase.PlateWatertight;

            SortedSet<string> sortedStrings = new SortedSet<string>();
            List<System.Tuple<string, Guid>> colordata = new List<System.Tuple<string, Guid>>();
            foreach (var plotTarget in plotTargets)
            {
                if (plotTarget.Figure.Visible && plotTarget.Figure is IReferencable<Guid> referencableGuid)
                {
                    string data = string.Empty;
                    switch (plotTarget.Figure)
                    {
                        case GrUVSegmentPolyline gru when ShowCrossSectionPart(mode) && !isTransverseBulkheadWatertightColorPlot:
                        {
                            // The getters are given the segment when it is set, and the figure's
                            // Tag otherwise.
                            object value = gru.Segment ?? gru.Tag;
                            data = getter(value);
                            break;
                        }
                        case GrUVSegmentBezier gru when ShowCrossSectionPart(mode) && !isTransverseBulkheadWatertightColorPlot:
                        {
                            object value = gru.Segment ?? gru.Tag;
                            data = getter(value);
                            break;
                        }
                        case GrTrvSurface trvSurface when ShowTransverseBulkheadPart(mode) && !isTransverseBulkheadWatertightColorPlot:
                            data = getter(trvSurface);
                            break;
                        case GrTrvPlate trvPlate when ShowTransverseBulkheadPart(mode) && isTransverseBulkheadWatertightColorPlot:
                            data = getter(trvPlate);
                            break;
                    }

                    if (data != string.Empty)
                    {
                        colordata.Add(new System.Tuple<string, Guid>(data, referencableGuid.GetReference()));
                        sortedStrings.Add(data);
                    }
                }
            }

            CreateStringLegendAndColorPlotData(colorPlot, sortedStrings, colordata);
        }

        /// <summary>
        /// Builds "function type" or "function type/level-2 type" for a segment or a bulkhead
        /// surface. Any other object, or a bulkhead surface without a parent surface, gives an
        /// empty string, and SetGeometryStringColorPlotData then drops that figure.
        /// </summary>
        private static string GetPositionCodeString(object tagOrFigure)
        {
            string retstr = string.Empty;
            if (tagOrFigure is UVSegment uVsegment)
            {
                // The segment is resolved through the selection helper before its function type is
                // read, rather than taken as passed in.
                UVSegment seg = SelectionHelper.GetObjectOfTypeInSelection<UVSegment>(uVsegment);
                retstr = seg.FunctionTypeGUIExpression.ToName();
                if (seg.FunctionTypeLevel2Expression != EnumSurfaceFunctionTypeLevel2.UNDEFINED)
                {
                    retstr += "/" + seg.FunctionTypeLevel2GUIExpression.ToName();
                }
            }
            if (tagOrFigure is GrTrvSurface trvSurface && trvSurface.ParentSurface != null)
            {
                var surface = SurfaceConceptBase.GetSubSurfaceOfFace4SurfaceConceptBase(trvSurface.ParentSurface, trvSurface.TrvSurface.Face);
                retstr = surface.FunctionType.ToName();
                if (surface.FunctionTypeLevel2 != EnumSurfaceFunctionTypeLevel2.UNDEFINED)
                {
                    retstr += "/" + surface.FunctionTypeLevel2.ToName();
                }
            }
            return retstr;
        }

        /// <summary>
        /// A segment shows the name of its 3D parent panel when it has one and its own name
        /// otherwise. A bulkhead surface shows its own name.
        /// </summary>
        private static string GetPanelName(object tagOrFigure)
        {
            if (tagOrFigure is UVSegment uVsegment)
            {
                UVSegment seg = SelectionHelper.GetObjectOfTypeInSelection<UVSegment>(uVsegment);
                return seg.ParentPanel3D != null ? seg.ParentPanel3D.Name : seg.Name;
            }

            if (tagOrFigure is GrTrvSurface trvSurface)
            {
                return trvSurface.GetName();
            }
            return string.Empty;
        }

        /// <summary>
        /// Watertightness is converted to legend text from whichever source fits the object: the
        /// selected segment, the bulkhead surface's sub-surface, or the bulkhead plate. Any other
        /// object gives an empty string.
        /// </summary>
        private static string GetWatertightString(object tagOrFigure)
        {
            if (tagOrFigure is UVSegment uVsegment)
            {
                var retstr = ColorCodeHelper.ConvertWatertightBoolToString(SelectionHelper.GetObjectOfTypeInSelection<UVSegment>(uVsegment).IsWaterTight.Value);
                return retstr;
            }
            if (tagOrFigure is GrTrvSurface trvSurface && trvSurface.ParentSurface is not null)
            {
                var retstr = ColorCodeHelper.ConvertWatertightBoolToString(SurfaceConceptBase.GetSubSurfaceOfFace4SurfaceConceptBase(trvSurface.ParentSurface, trvSurface.TrvSurface.Face).IsWaterTight.Value);
                return retstr;
            }

            if (tagOrFigure is GrTrvPlate trvPlate)
            {
                var retstr = ColorCodeHelper.ConvertWatertightBoolToString(Utilities.GetWatertight(trvPlate.TrvPlate?.Plate));
                return retstr;
            }
            return string.Empty;
        }

        /// <summary>
        /// Only segments whose panel belongs to a transverse bulkhead part get a continuity string.
        /// Every other figure yields empty and is left out of the plot.
        /// </summary>
        private static string GetContinuityString(object tagOrFigure)
        {
            if (tagOrFigure is UVSegment uVsegment)
            {
                UVSegment uVsegmentSegment = SelectionHelper.GetObjectOfTypeInSelection<UVSegment>(uVsegment);
                if (uVsegmentSegment.ParentPanel.ParentPart is ITransverseBulkheadPart transverseBulkheadPart)
                {
                    return transverseBulkheadPart.GetContinuity(uVsegmentSegment.ParentPanel3D);
                }
            }
            return string.Empty;
        }

        private static void SetPositionCodeColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            SetGeometryStringColorPlotData(colorPlot, plotTargets, GetPositionCodeString);
        }

        private static void SetPanelNameColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            SetGeometryStringColorPlotData(colorPlot, plotTargets, GetPanelName, GetStructuralPartMode(colorPlot));
        }

        private static void SetWatertightColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            SetGeometryStringColorPlotData(colorPlot, plotTargets, GetWatertightString);
        }

        private static void SetContinuityColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            SetGeometryStringColorPlotData(colorPlot, plotTargets, GetContinuityString);
        }

        /// <summary>
        /// Returns null when the segment has no parent panel or node surface, and the effectiveness
        /// lookup then turns that into -1.
        /// </summary>
        private static Panel GetScantlingsPanel(object tag)
        {
            UVSegment seg = SelectionHelper.GetObjectOfTypeInSelection<UVSegment>(tag);
            if (seg.ParentPanel is not null && seg.ParentPanel.NodeSurface is not null)
            {
                return seg.ParentPanel.NodeSurface.GetScantlingsPanel();
            }
            return null;
        }

        /// <summary>
        /// -1 marks "no value". A null panel, or a plate-level case applied to a panel, gives -1,
        /// and the effectiveness builder skips it.
        /// </summary>
        private static double GetPanelEffectivenessColorCode(IPanel panel, VerificationColorCase verificationColorCase)
        {
            if (panel == null)
            {
                return -1;
            }
            switch (verificationColorCase)
            {
                case VerificationColorCase.BendingEffectiveness:
                    return panel.BendingEfficiency;
                case VerificationColorCase.ShearEffectiveness:
                    return panel.ShearEfficiency;
            }
            return -1;
        }

        private static double GetPlateEffectivenessColorCode(Plate plate, VerificationColorCase verificationColorCase)
        {
            switch (verificationColorCase)
            {
                case VerificationColorCase.PlateBendingEffectiveness:
                    return plate.BendingEffectiveness;
                case VerificationColorCase.PlateShearEffectiveness:
                    return plate.ShearEffectiveness;
            }
            return -1;
        }

        /// <summary>
        /// Panel-level cases apply to segments and bulkhead surfaces, and plate-level cases apply
        /// to plates. A mismatch, such as BendingEffectiveness on a plate profile, yields -1 and
        /// the figure is left out of the plot.
        /// </summary>
        private static double GetEffectiveness(IFigure figure, VerificationColorCase verificationColorCase)
        {
            switch (figure)
            {
                case GrUVSegmentPolyline gru:
                    return GetPanelEffectivenessColorCode(GetScantlingsPanel(gru.Segment ?? gru.Tag), verificationColorCase);
                case GrUVSegmentBezier gru:
                    return GetPanelEffectivenessColorCode(GetScantlingsPanel(gru.Segment ?? gru.Tag), verificationColorCase);
                case GrPlateProfile gpl:
                    return GetPlateEffectivenessColorCode(gpl.Plate.Plate, verificationColorCase);
                case GrTrvSurface trvSurface:
                    return GetPanelEffectivenessColorCode(trvSurface.ParentSurface.ScantlingsPanel, verificationColorCase);
                case GrTrvPlate trvPlate:
                    return GetPlateEffectivenessColorCode(trvPlate.TrvPlate.Plate, verificationColorCase);
            }
            return -1;
        }

        /// <summary>
        /// Legend entries and per-figure strings are both produced with invariant culture from the
        /// same doubles, so FindIndex matches them. Because the legend is sorted numerically, 0.5
        /// and 1 give ["0.5","1"] rather than text order. Negative values mean "no value" and are
        /// dropped.
        /// </summary>
        private static void SetEffectivenessColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            SortedSet<double> sortedEffectivness = new SortedSet<double>();
            List<System.Tuple<string, Guid>> colordata = new List<System.Tuple<string, Guid>>();
            foreach (var plotTarget in plotTargets)
            {
                if (plotTarget.Figure.Visible && plotTarget.Figure is IReferencable<Guid> referencableGuid)
                {
                    double value = GetEffectiveness(plotTarget.Figure, colorPlot.VerificationColorCase);
                    if (value >= 0)
                    {
                        colordata.Add(new System.Tuple<string, Guid>(value.ToString(CultureInfo.InvariantCulture), referencableGuid.GetReference()));
                        sortedEffectivness.Add(value);
                    }
                }
            }

            colorPlot.LegendEntries = sortedEffectivness.ToList().Select(val => val.ToString(CultureInfo.InvariantCulture)).ToList();
            CreateStringColorPlotData(colorPlot, colordata);
        }

        /// <summary>
        /// Plate and stiffener lock flags become legend text. Cross-section figures count only when
        /// that part is shown, and bulkhead plates and plate stiffeners only when the bulkhead part
        /// is shown. Any other figure gives empty.
        /// </summary>
        private static string GetLockString(IFigure figure, ColorPlotDataChanged colorPlot)
        {
            switch (figure)
            {
                case GrPlateProfile plateProfile when ShowCrossSectionPart(colorPlot):
                    return ColorCodeHelper.ConvertLockBoolToString(plateProfile.Plate.Plate.IsLockedForRecalculationsValue);
                case GrStiffener2D stiffenerProfile when ShowCrossSectionPart(colorPlot):
                    return ColorCodeHelper.ConvertLockBoolToString(stiffenerProfile.Stiffener.Stiffener.IsLockedForRecalculationsValue);
                case GrTrvStiffener trvStiffener when ShowCrossSectionPart(colorPlot):
                    return ColorCodeHelper.ConvertLockBoolToString(trvStiffener.Stiffener.Stiffener.IsLockedForRecalculationsValue);
                case GrTrvPlate trvPlate when ShowTransverseBulkheadPart(colorPlot):
                    return ColorCodeHelper.ConvertLockBoolToString(trvPlate.TrvPlate.Plate.IsLockedForRecalculationsValue);
                case GrTrvPlateStiffener trvPlateStiffener when ShowTransverseBulkheadPart(colorPlot):
                    return ColorCodeHelper.ConvertLockBoolToString(trvPlateStiffener.TrvPlateStiffener.Stiffener.IsLockedForRecalculationsValue);
            }
            return string.Empty;
        }

        /// <summary>
        /// The cast to IReferencable holds because SetColorPlotDataBySortedStrings calls the getter
        /// only after checking that interface.
        /// </summary>
        private static System.Tuple<string, Guid> GetLockData(ColorPlotDataChanged colorPlot, IFigure figure)
        {
            return new System.Tuple<string, Guid>(GetLockString(figure, colorPlot), ((IReferencable<Guid>)figure).GetReference());
        }

        private static void SetLockColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            SetColorPlotDataBySortedStrings(colorPlot, plotTargets, GetLockData);
        }

        /// <summary>
        /// Stores raw material ids as values and sets no legend entries, so labels are found
        /// through GetLabelFromInt. Hidden figures are included, unlike the string-based builders.
        /// Add would throw on a repeated reference, but the targets are already unique by
        /// reference.
        /// </summary>
        private static void SetMaterialColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            colorPlot.Data = new Dictionary<Guid, double>();
            foreach (var plotTarget in plotTargets)
            {
                switch (plotTarget.Figure)
                {
                    case GrPlateProfile plateProfile when ShowCrossSectionPart(colorPlot):
                        colorPlot.Data.Add(plateProfile.GetReference(), plateProfile.Plate.Plate.MaterialId);
                        break;
                    case GrStiffener2D stiffenerProfile when ShowCrossSectionPart(colorPlot):
                        colorPlot.Data.Add(stiffenerProfile.GetReference(), stiffenerProfile.Stiffener.Stiffener.MaterialId);
                        break;
                    case GrTrvStiffener trvStiffener when ShowCrossSectionPart(colorPlot):
                        colorPlot.Data.Add(trvStiffener.GetReference(), trvStiffener.Stiffener.Stiffener.MaterialId);
                        break;
                    case GrTrvPlate trvPlate when ShowTransverseBulkheadPart(colorPlot):
                        colorPlot.Data.Add(trvPlate.GetReference(), trvPlate.TrvPlate.Plate.MaterialId);
                        break;
                    case GrTrvPlateStiffener trvPlateStiffener when ShowTransverseBulkheadPart(colorPlot):
                        colorPlot.Data.Add(trvPlateStiffener.GetReference(), trvPlateStiffener.TrvPlateStiffener.Stiffener.MaterialId);
                        break;
                }
            }
        }

        private static System.Tuple<string, Guid> GetPlateNameData(ColorPlotDataChanged colorPlot, IFigure figure)
        {
            switch (figure)
            {
                case GrPlateProfile plateProfile when ShowCrossSectionPart(colorPlot):
                    return new System.Tuple<string, Guid>(plateProfile.Plate.Plate.GetPanelAndPlateName("/"), plateProfile.GetReference());
                case GrTrvPlate trvPlate when ShowTransverseBulkheadPart(colorPlot):
                    return new System.Tuple<string, Guid>(trvPlate.TrvPlate.Plate.GetPanelAndPlateName("/"), trvPlate.GetReference());
            }
            return new System.Tuple<string, Guid>(string.Empty, Guid.Empty);
        }

        private static void SetPlateNameColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            SetColorPlotDataBySortedStrings(colorPlot, plotTargets, GetPlateNameData);
        }

        /// <summary>
        /// Plate thickness in millimetres becomes the value, so labels go through the thickness
        /// format in GetLabelFromDouble.
        /// </summary>
        private static void SetThicknessColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            colorPlot.Data = new Dictionary<Guid, double>();
            foreach (var plotTarget in plotTargets)
            {
                switch (plotTarget.Figure)
                {
                    case GrPlateProfile plateProfile when ShowCrossSectionPart(colorPlot):
                        colorPlot.Data.Add(plateProfile.GetReference(), plateProfile.Plate.Plate.T.ValueInMillimeter);
                        break;
                    case GrTrvPlate trvPlate when ShowTransverseBulkheadPart(colorPlot):
                        colorPlot.Data.Add(trvPlate.GetReference(), trvPlate.TrvPlate.Plate.T.ValueInMillimeter);
                        break;
                }
            }
        }

        /// <summary>
        /// Steel type ids become the values, and labels look them up in the material type selection
        /// list.
        /// </summary>
        private static void SetSteelTypeColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            colorPlot.Data = new Dictionary<Guid, double>();
            foreach (var plotTarget in plotTargets)
            {
                switch (plotTarget.Figure)
                {
                    case GrPlateProfile plateProfile when ShowCrossSectionPart(colorPlot):
                        colorPlot.Data.Add(plateProfile.GetReference(), plateProfile.Plate.Plate.SteelTypeId);
                        break;
                    case GrTrvPlate trvPlate when ShowTransverseBulkheadPart(colorPlot):
                        colorPlot.Data.Add(trvPlate.GetReference(), trvPlate.TrvPlate.Plate.SteelTypeId);
                        break;
                }
            }
        }

        /// <summary>
        /// Each plate gets a side code: 2 by default, the structural plate's side in the global
        /// model, or the profile's own side in cross-section mode. Bulkhead plates use the
        /// structural side only in the global model. GetLabelFromInt gives no label for this case.
        /// </summary>
        private static void SetGeometrySideColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            colorPlot.Data = new Dictionary<Guid, double>();
            foreach (var plotTarget in plotTargets)
            {
                switch (plotTarget.Figure)
                {
                    case GrPlateProfile plateProfile:
                        {
                            var value = 2;
                            if (ColorPlotDataChanged.IsGlobalModel(GetStructuralPartMode(colorPlot)))
                            {
                                value = (int) plateProfile.Plate.Plate.MaterialSide;
                            }
                            else if (ShowCrossSectionPart(colorPlot))
                            {
                                value = (int) plateProfile.Plate.MaterialSide;
                            }
                            colorPlot.Data.Add(plateProfile.GetReference(), value);
                        }
                        break;
                    case GrTrvPlate trvPlate:
                        {
                            var value = 2;
                            if (ColorPlotDataChanged.IsGlobalModel(GetStructuralPartMode(colorPlot)))
                            {
                                value = (int) trvPlate.TrvPlate.Plate.MaterialSide;
                            }
                            colorPlot.Data.Add(trvPlate.GetReference(), value);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Reads the name from the first profile property entry, so a stiffener with no entries
        /// throws here.
        /// </summary>
        private static string GetProfileString(Stiffener stiffener)
        {
            return stiffener.ProfilePropertyEntries[0].Properties.ProfileName;
        }

        /// <summary>
        /// Transverse stiffeners with the user-defined PSM purpose are skipped, and their figures
        /// then stay out of the profile plot.
        /// </summary>
        private static System.Tuple<string, Guid> GetProfileData(ColorPlotDataChanged colorPlot, IFigure figure)
        {
            switch (figure)
            {
                case GrStiffener2D stiffener2D when ShowCrossSectionPart(colorPlot):
                    return new System.Tuple<string, Guid>(GetProfileString(stiffener2D.Stiffener.Stiffener), stiffener2D.GetReference());
                case GrTrvStiffener trvStiffener when ShowCrossSectionPart(colorPlot) && trvStiffener.Stiffener.Stiffener.Purpose != StiffenerPurpose.UserDefinedPSM:
                    return new System.Tuple<string, Guid>(GetProfileString(trvStiffener.Stiffener.Stiffener), trvStiffener.GetReference());
                case GrTrvPlateStiffener trvPlateStiffener when ShowTransverseBulkheadPart(colorPlot):
                    return new System.Tuple<string, Guid>(GetProfileString(trvPlateStiffener.TrvPlateStiffener.Stiffener), trvPlateStiffener.GetReference());
            }
            return new System.Tuple<string, Guid>(string.Empty, Guid.Empty);
        }

        private static void SetProfileColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            SetColorPlotDataBySortedStrings(colorPlot, plotTargets, GetProfileData);
        }

        /// <summary>
        /// Produces the thickness in the legend's format, a comma, and the material name. Plates
        /// with equal thickness and material share one legend entry.
        /// </summary>
        private static string GetThicknessAndMaterialString(Plate plate, int numberOfDecimals)
        {
            return LegendHelper.DisplayString(VerificationColorCaseExtension.DisplayFormat(VerificationColorCase.Thickness, numberOfDecimals),
                                              plate.T.ValueInMillimeter) + ", " + Materials.GetNameFromId(plate.MaterialId);
        }

        private static string GetProfileAndMaterialString(Stiffener stiffener)
        {
            return GetProfileString(stiffener) + ", " + Materials.GetNameFromId(stiffener.MaterialId);
        }

        /// <summary>
        /// ThicknessAndMaterial reads only plates and ProfileAndMaterial reads only stiffeners.
        /// Each is also limited by the part mode, and PSM transverse stiffeners are left out.
        /// </summary>
        private static System.Tuple<string, Guid> GetCombinedData(ColorPlotDataChanged colorPlot, IFigure figure)
        {
            VerificationColorCase verificationColorCase = colorPlot.VerificationColorCase;
            switch (figure)
            {
                case GrPlateProfile plateProfile when ShowCrossSectionPart(colorPlot) && verificationColorCase == VerificationColorCase.ThicknessAndMaterial:
                    return new System.Tuple<string, Guid>(GetThicknessAndMaterialString(plateProfile.Plate.Plate, colorPlot.LegendNumberOfDecimals), plateProfile.GetReference());
                case GrStiffener2D stiffenerProfile when ShowCrossSectionPart(colorPlot) && verificationColorCase == VerificationColorCase.ProfileAndMaterial:
                    return new System.Tuple<string, Guid>(GetProfileAndMaterialString(stiffenerProfile.Stiffener.Stiffener), stiffenerProfile.GetReference());
                case GrTrvStiffener trvStiffener when ShowCrossSectionPart(colorPlot) && verificationColorCase == VerificationColorCase.ProfileAndMaterial && trvStiffener.Stiffener.Stiffener.Purpose != StiffenerPurpose.UserDefinedPSM:
                    return new System.Tuple<string, Guid>(GetProfileAndMaterialString(trvStiffener.Stiffener.Stiffener), trvStiffener.GetReference());
                case GrTrvPlate trvPlate when ShowTransverseBulkheadPart(colorPlot) && verificationColorCase == VerificationColorCase.ThicknessAndMaterial:
                    return new System.Tuple<string, Guid>(GetThicknessAndMaterialString(trvPlate.TrvPlate.Plate, colorPlot.LegendNumberOfDecimals), trvPlate.GetReference());
                case GrTrvPlateStiffener trvPlateStiffener when ShowTransverseBulkheadPart(colorPlot) && verificationColorCase == VerificationColorCase.ProfileAndMaterial:
                    return new System.Tuple<string, Guid>(GetProfileAndMaterialString(trvPlateStiffener.TrvPlateStiffener.Stiffener), trvPlateStiffener.GetReference());
            }
            return new System.Tuple<string, Guid>(string.Empty, Guid.Empty);
        }

        private static void SetCombinedColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            SetColorPlotDataBySortedStrings(colorPlot, plotTargets, GetCombinedData);
        }

        /// <summary>
        /// A vertical web always shows 90. Otherwise the angle is taken at the X position of the
        /// current cross-section calculation, and when the current item is not a cross-section
        /// calculation the string is empty, so the figure is left out.
        /// </summary>
        private static string GetWebAngleGlobalModel(Stiffener2DIntersect stiffenerIntersection, string format)
        {
            if (stiffenerIntersection.Stiffener.WebOrientation.Value == WebOrientations.Vertical)
            {
                return LegendHelper.DisplayString(format, 90);
            }

            if (PluginWorkspace.CurrentInstance().CurrentItemIsCrossSectionCalculation(out var csca))
            {
                var crossSectionX = csca.XPositionInMeter;
                var webAngle = StiffenerUtilities.GetWebAngleAtX(stiffenerIntersection.Stiffener, crossSectionX);
                return LegendHelper.DisplayString(format, webAngle);
            }

            return string.Empty;
        }

        /// <summary>
        /// A transverse stiffener lists the distinct angles of its spans, and one without spans
        /// gives nothing. Other stiffeners use their plate web angle when they have one. Failing
        /// that, the rule span calculator runs for this stiffener alone and its rule web angle is
        /// shown.
        /// </summary>
        private static string GetWebAngle(Stiffener stiffener, string format, string separator, int numberOfDecimals)
        {
            bool isTransverse = stiffener.IsTransverse();
            if (isTransverse && !stiffener.Spans.Any())
            {
                return string.Empty;
            }

            if (isTransverse && stiffener.Spans.Any())
            {
                SortedSet<double> sortedWebAngleSet = new SortedSet<double>();
                foreach (StiffenerSpan stiffenerSpan in stiffener.Spans)
                {
                    sortedWebAngleSet.Add(GetWebAngle(stiffenerSpan, numberOfDecimals));
                }
                return ColorCodeHelper.SortedSetDoubleToString(sortedWebAngleSet, format, separator);
            }

            if (stiffener.HasWebAnglePlate)
            {
                return LegendHelper.DisplayString(format, stiffener.WebAnglePlateInDegrees);
            }

            var spanEntries = new Scantlings.Plugin.Model.Span.SpanEntries(new List<Stiffener>(new Stiffener[] {stiffener}));
            spanEntries.RuleSpanCalculator.Calculate.Execute(null);
            return LegendHelper.DisplayString(format, spanEntries.WebAnglePlate.RuleValue);
        }

        /// <summary>
        /// Runs the spacing calculation on the span before reading its web angle, which is rounded
        /// to whole degrees.
        /// </summary>
        private static double GetWebAngle(StiffenerSpan span, int numberOfDecimals)
        {
            new TransStiffenerSpacingCalculator().CalculateSpacings(span);
            return span.GetWebAngleRounded(0);
        }

        private static System.Tuple<string, Guid> GetWebAngleData(ColorPlotDataChanged colorPlot, IFigure figure)
        {
            string format = VerificationColorCaseExtension.DisplayFormat(colorPlot.VerificationColorCase, colorPlot.LegendNumberOfDecimals);
            switch (figure)
            {
                // This case must stay before the general GrStiffener2D case, because the switch
                // takes the first pattern that matches and the global cross-section mode needs the
                // angle at the section position.
                case GrStiffener2D stiffener2D when ShowCrossSectionPart(colorPlot) && GetStructuralPartMode(colorPlot) == ColorCodeStructuralPartMode.GlobalModelCrossSectionPartOnly:
                    return new System.Tuple<string, Guid>(GetWebAngleGlobalModel(stiffener2D.Stiffener, format), stiffener2D.GetReference());
                case GrStiffener2D stiffener2D when ShowCrossSectionPart(colorPlot):
                    return new System.Tuple<string, Guid>(GetWebAngle(stiffener2D.Stiffener.Stiffener, format, "; ", colorPlot.LegendNumberOfDecimals), stiffener2D.GetReference());
                case GrTrvStiffener trvStiffener when ShowCrossSectionPart(colorPlot):
                    // Transverse stiffeners that are not main-frame stiffeners show whole degrees,
                    // whatever decimal count the legend uses.
                    if(!trvStiffener.Stiffener.Stiffener.IsMainFrameStiffener)
                    {
                        format = VerificationColorCaseExtension.DisplayFormat(VerificationColorCase.WebAngle, 0);
                    }
                    return new System.Tuple<string, Guid>(GetWebAngle(trvStiffener.Stiffener.Stiffener, format, "; ", colorPlot.LegendNumberOfDecimals), trvStiffener.GetReference());
                case GrTrvStiffenerSpan trvStiffenerSpan when ShowCrossSectionPart(colorPlot):
                    format = VerificationColorCaseExtension.DisplayFormat(VerificationColorCase.WebAngle, 0);
                    return new System.Tuple<string, Guid>(LegendHelper.DisplayString(format, GetWebAngle(trvStiffenerSpan.StiffenerSpan.SpanReference, colorPlot.LegendNumberOfDecimals)), trvStiffenerSpan.GetReference());
                case GrTrvPlateStiffener trvPlateStiffener when ShowTransverseBulkheadPart(colorPlot):
                    return new System.Tuple<string, Guid>(GetWebAngle(trvPlateStiffener.TrvPlateStiffener.Stiffener, format, "; ", colorPlot.LegendNumberOfDecimals), trvPlateStiffener.GetReference());
            }
            return new System.Tuple<string, Guid>(string.Empty, Guid.Empty);
        }

        private static void SetWebAngleColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            SetColorPlotDataBySortedStrings(colorPlot, plotTargets, GetWebAngleData);
        }

        private static System.Tuple<string, Guid> GetEndConnectionsData(ColorPlotDataChanged colorPlot, IFigure figure)
        {
            switch (figure)
            {
                case GrStiffener2D stiffener2D:
                    return new System.Tuple<string, Guid>(stiffener2D.Stiffener.Stiffener.GetEndConnectionString("/"), stiffener2D.GetReference());
                case GrTrvStiffener trvStiffener when trvStiffener.Stiffener.Stiffener.Purpose != StiffenerPurpose.UserDefinedPSM:
                    return new System.Tuple<string, Guid>(trvStiffener.Stiffener.Stiffener.GetEndConnectionString("/"), trvStiffener.GetReference());
            }
            return new System.Tuple<string, Guid>(string.Empty, Guid.Empty);
        }

        private static void SetEndConnectionsColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            SetColorPlotDataBySortedStrings(colorPlot, plotTargets, GetEndConnectionsData);
        }

        private static System.Tuple<string, Guid> GetShearConnectionsData(ColorPlotDataChanged colorPlot, IFigure figure)
        {
            switch (figure)
            {
                case GrStiffener2D stiffener2D:
                    return new System.Tuple<string, Guid>(stiffener2D.Stiffener.Stiffener.GetShearConnectionString("/"), stiffener2D.GetReference());
                case GrTrvStiffener trvStiffener when trvStiffener.Stiffener.Stiffener.Purpose != StiffenerPurpose.UserDefinedPSM:
                    return new System.Tuple<string, Guid>(trvStiffener.Stiffener.Stiffener.GetShearConnectionString("/"), trvStiffener.GetReference());
            }
            return new System.Tuple<string, Guid>(string.Empty, Guid.Empty);
        }

        private static void SetShearConnectionsColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            SetColorPlotDataBySortedStrings(colorPlot, plotTargets, GetShearConnectionsData);
        }

        private static System.Tuple<string, Guid> GetPSMWebAngleData(ColorPlotDataChanged colorPlot, IFigure figure)
        {
            string format = VerificationColorCaseExtension.DisplayFormat(colorPlot.VerificationColorCase, colorPlot.LegendNumberOfDecimals);
            switch (figure)
            {
                case GrStiffener2D stiffener2D:
                    return new System.Tuple<string, Guid>(stiffener2D.Stiffener.Stiffener.GetPSMWebAngleString(format, " / "), stiffener2D.GetReference());
            }
            return new System.Tuple<string, Guid>(string.Empty, Guid.Empty);
        }

        private static void SetPSMWebAngleColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            SetColorPlotDataBySortedStrings(colorPlot, plotTargets, GetPSMWebAngleData);
        }

        private static System.Tuple<string, Guid> GetStiffenerConnectionData(ColorPlotDataChanged colorPlot, IFigure figure)
        {
            switch (figure)
            {
                case GrStiffener2D stiffener2D:
                    return new System.Tuple<string, Guid>(StiffenerUtilities.GetStiffenerConnectionStringForStiffener(stiffener2D.Stiffener.Stiffener, colorPlot.VerificationColorCase, " / "), stiffener2D.GetReference());
                case GrConnection connection:
                    return new System.Tuple<string, Guid>(StiffenerUtilities.GetStiffenerConnectionString(connection.StiffenerConnectionConcept, colorPlot.VerificationColorCase), connection.GetReference());
            }
            return new System.Tuple<string, Guid>(string.Empty, Guid.Empty);
        }

        private static void SetStiffenerConnectionColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            SetColorPlotDataBySortedStrings(colorPlot, plotTargets, GetStiffenerConnectionData);
        }

        /// <summary>
        /// Finds the nearest neighbour before and after this stiffener along the panel, in
        /// millimetres from the panel start. Candidates are other longitudinal stiffeners, the
        /// panel's end or master and slave nodes, and nodes of other panels snapped to this panel.
        /// Example: at 1500 with neighbours at 800 and 2300, the result is "700 / 800"; with 800
        /// and 2200, both gaps are 700 and the result is "700".
        /// </summary>
        private string GetLongitudinalStifferSpacingString(Stiffener stiffener, string format)
        {
            if (!(stiffener?.Panel is not null && stiffener.Path is PathPositions pathPositions))
                return string.Empty;
            // The section X is the path midpoint, unless the stiffener belongs to a cross-section
            // part, whose position is used instead.
            var x = (pathPositions.StartPoint.X + pathPositions.EndPoint.X) / 2.0;
            if (stiffener.ParentPart is CrossSectionPart csp)
            {
                x = csp.Position.ValueInMeter;
            }
            var pos = new Point3D(x, (pathPositions.StartPoint.Y + pathPositions.EndPoint.Y) / 2.0, (pathPositions.StartPoint.Z + pathPositions.EndPoint.Z) / 2.0);
            var stiffenerPosition = pathPositions.StartPosition.DistanceFromPanelStartInMillimeter;
            Point3D posBefore = new Point3D();
            Point3D posAfter = new Point3D();

            // The sentinels mean "none found": -1 for before and 1000000 for after.
            // Tolerance.Snap1D keeps a candidate at the stiffener's own position from counting as
            // a neighbour.
            double distBefore = -1;
            double distAfter = 1000000;

            foreach (Stiffener otherStiffener in stiffener.Panel.LongitudinalStiffeners)
            {
                if (otherStiffener.Path is PathPositions pathPositionsOther)
                {
                    var trialPosition = pathPositionsOther.StartPosition.DistanceFromPanelStartInMillimeter;
                    if (trialPosition > distBefore &&
                        trialPosition < stiffenerPosition - Tolerance.Snap1D)
                    {
                        distBefore = trialPosition;
                        posBefore = new Point3D(x, pathPositionsOther.StartPoint.Y, pathPositionsOther.StartPoint.Z);
                    }

                    if (trialPosition > stiffenerPosition + Tolerance.Snap1D &&
                        trialPosition < distAfter)
                    {
                        distAfter = trialPosition;
                        posAfter = new Point3D(x, pathPositionsOther.StartPoint.Y, pathPositionsOther.StartPoint.Z);
                    }
                }
            }
            
            // Add frames and primary stifferners to generate spacing.
            var panel = stiffener.Panel.GetSurfaceConceptsOnPanel().OfType<GeneralPanel3DBase>().FirstOrDefault()?.GeneralPanels.FirstOrDefault();
            if (panel is not null)
            {
                for (var i = 0; i < panel.UVNodes.Count; i++)
                {
                    var node = panel.UVNodes[i];
                    
                    // Only the first and last nodes and nodes in a master/slave relation count as
                    // spacing boundaries.
                    if (node.MasterNode.HasValue || node.GetSlaves().Any() || i == 0 || i == panel.UVNodes.Count - 1)
                    {
                        var distanceInMm = StiffenerSpacingEditorViewModel.GetDistanceOfUVNodeFromPanelStart(node, stiffener.Panel, StiffenerType.Longitudinal) * 1000;
                        if (distanceInMm > distBefore && distanceInMm < stiffenerPosition- Tolerance.Snap1D)
                        {
                            distBefore = distanceInMm;
                            posBefore = new Point3D(x, node.X, node.Y);
                        }

                        if (distanceInMm > stiffenerPosition + Tolerance.Snap1D && distanceInMm < distAfter)
                        {
                            distAfter = distanceInMm;
                            posAfter = new Point3D(x, node.X, node.Y);
                        }
                    }

                }
            }

            var part = stiffener.Panel.GetSurfaceConceptsOnPanel().OfType<GeneralPanel3DBase>().FirstOrDefault();
            foreach (var panelOther in stiffener.Panel.StructuralPart.GetPanels().ToArray())
            {
                if (panelOther != stiffener.Panel)
                {
                    var partOther = panelOther.GetSurfaceConceptsOnPanel().OfType<GeneralPanel3DBase>().FirstOrDefault();
                    var panelOtherWrapper = partOther?.GeneralPanels.FirstOrDefault();
                    if (panelOtherWrapper is not null)
                    {
                        foreach (var node in panelOtherWrapper.UVNodes)
                        {
                            // Nodes of other panels count only when they snap to this panel's
                            // surface concept by its scriptable name.
                            if (part is not null && (node.SnapPanelU == part.ScriptableName || node.SnapPanelV == part.ScriptableName))
                            {
                                var distanceInMm = StiffenerSpacingEditorViewModel.GetDistanceOfUVNodeFromPanelStart(node, stiffener.Panel, StiffenerType.Longitudinal) * 1000;
                                if (distanceInMm > distBefore && distanceInMm < stiffenerPosition - Tolerance.Snap1D)
                                {
                                    distBefore = distanceInMm;
                                    posBefore = new Point3D(x, node.X, node.Y);
                                }

                                if (distanceInMm > stiffenerPosition + Tolerance.Snap1D && distanceInMm < distAfter)
                                {
                                    distAfter = distanceInMm;
                                    posAfter = new Point3D(x, node.X, node.Y);
                                }
                            }
                        }
                    }
                }
            }

            // The straight differences along the panel are the default values, and the outer shell
            // step below may replace them.
            string valueBefore = (stiffenerPosition - distBefore).ToString(format);
            string valueAfter = (distAfter - stiffenerPosition).ToString(format);

            if (stiffener.Panel.IsOuterShell)
            {
                var service = GlobalGeometryAndRoomsService.GlobalGeometryAndRoomsService.Service.BowImpactGeometry;
                if (service.IsOuterShellIncluded(stiffener.ParentPart))
                {
                    // The curves are computed on first use within a pass, at the X of the first
                    // outer-shell stiffener that reaches this point, and then reused for the rest
                    // of that pass.
                    if (_outerShellCurvesAtXPositionOfCrossSection == null)
                    {
                        //Create curves at cross-section position. All outer shell faces at that x-position.
                        _outerShellCurvesAtXPositionOfCrossSection = service.GetIntersectionCurvesOfOuterShellAtX(x);
                    }
                    //Continue only if, point is within the outer shell tolerance of the hull form.
                    if (service.IsPointOnOuterShellCurves(_outerShellCurvesAtXPositionOfCrossSection, pos))
                    {
                        // distBefore >= 0 means a neighbour before was found. A shell distance
                        // replaces the straight value only when it is positive and shorter than
                        // the straight value.
                        if (distBefore >= 0 && !Point3D.IsUndefined(posBefore))
                        {
                            //Calculate spacing distance to point before stiffener.
                            double shellSpacingBefore = service.GetSpacingOnOuterShell(pos, posBefore) * 1000;
                            if (shellSpacingBefore > 0 && shellSpacingBefore < stiffenerPosition - distBefore) //Check to avoid small rounding issues.
                            {
                                valueBefore = shellSpacingBefore.ToString(format);
                            }
                        }

                        // A value at or below 100000 means a neighbour after was found, because
                        // the not-found sentinel is 1000000.
                        if (distAfter <= 100000 && !Point3D.IsUndefined(posAfter))
                        {
                            //Calculate spacing distance to point after stiffener.
                            double shellSpacingAfter = service.GetSpacingOnOuterShell(pos, posAfter) * 1000;
                            if (shellSpacingAfter > 0 && shellSpacingAfter < distAfter - stiffenerPosition) //Check to avoid small rounding issues.
                            {
                                valueAfter = shellSpacingAfter.ToString(format);
                            }
                        }
                    }
                    else
                    {
                        //Something wrong in modelling based on large distance to outer shell.
                        LogService.Warning(Constants.LogServiceCalculateCategory,
                                           "Stiffener with large distance to the hull form detected (" + pos.Y + ", " + pos.Z +
                                           "). Please confirm that no inner structure segments have assigned an outer shell position code with undefined girder code."
                            , null);
                    }
                }
            }

            // No neighbour on either side gives no label, and one missing side returns the other
            // side's gap. Two equal formatted gaps collapse into one value.
            if (distBefore < 0 && distAfter > 100000) //Only stiffener on panel.
            {
                return string.Empty;
            }

            if (distBefore < 0) //First stiffener on panel.
            {
                return valueAfter;
            }

            if (distAfter > 100000) //Last stiffener on panel.
            {
                return valueBefore;
            }

            if (valueBefore == valueAfter) //Equally spaced.
            {
                return valueBefore;
            }

            return valueBefore + " / " + valueAfter; //Differentcy spaced.
        }

        /// <summary>
        /// This getter is an instance method because the spacing of a longitudinal stiffener uses
        /// the shared outer shell curve cache.
        /// </summary>
        private System.Tuple<string, Guid> GetCrossSectionStiffenerSpacingData(ColorPlotDataChanged colorPlot, IFigure figure)
        {
            string format = VerificationColorCaseExtension.DisplayFormat(colorPlot.VerificationColorCase, colorPlot.LegendNumberOfDecimals);
            switch (figure)
            {
                case GrStiffener2D stiffener2D:
                    return new System.Tuple<string, Guid>(GetLongitudinalStifferSpacingString(stiffener2D.Stiffener.Stiffener, format), stiffener2D.GetReference());
                case GrTrvStiffener trvStiffener:
                    return new System.Tuple<string, Guid>(GetSpanOrSpacingOfStiffener(trvStiffener.Stiffener.Stiffener, VerificationColorCase.Spacing, colorPlot.LegendNumberOfDecimals, format, "; "), trvStiffener.GetReference());
                case GrTrvStiffenerSpan trvStiffenerSpan:
                    return new System.Tuple<string, Guid>(GetSpanOrSpacingOfStiffenerSpanAsString(trvStiffenerSpan.StiffenerSpan.SpanReference, VerificationColorCase.Spacing, colorPlot.LegendNumberOfDecimals, format), trvStiffenerSpan.GetReference());
            }
            return new System.Tuple<string, Guid>(string.Empty, Guid.Empty);
        }

        /// <summary>
        /// Clearing the cache before and after means every pass computes fresh curves and none are
        /// kept after it.
        /// </summary>
        private void SetCrossSectionStifferSpacingColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            _outerShellCurvesAtXPositionOfCrossSection = null;
            SetColorPlotDataBySortedStrings(colorPlot, plotTargets, GetCrossSectionStiffenerSpacingData);
            _outerShellCurvesAtXPositionOfCrossSection = null;
        }

        /// <summary>
        /// When plates sit between stiffeners, the bending and shear spacings are shown, as one
        /// value if they round to the same number. Example with 0 decimals: 600.04 and 599.96 both
        /// round to 600, giving "600". Otherwise the span value is shown rounded.
        /// </summary>
        private static string GetSpacingOfStiffenerSpanAsString(StiffenerSpan stiffenerSpan, VerificationColorCase verificationColorCase, int numberOfDecimals, string format)
        {
            StiffenerRuleSpanCalculator.GetValues(stiffenerSpan, out var span, out var bendingSpacing, out var shearSpacing, out _, out var bendingSpan, out var bendingWidth, out var shearWidth, out _, out _, out var platesInStiffeners);
            if (platesInStiffeners)
            {
                bendingSpacing = Math.Round(bendingSpacing, numberOfDecimals, MidpointRounding.AwayFromZero);
                shearSpacing = Math.Round(shearSpacing, numberOfDecimals, MidpointRounding.AwayFromZero);
                if (bendingSpacing == shearSpacing)
                {
                    return LegendHelper.DisplayString(format, bendingSpacing);
                }
                else
                {
                    return LegendHelper.DisplayString(format, bendingSpacing) + " / " + LegendHelper.DisplayString(format, shearSpacing);
                }
            }
            else
            {
                return LegendHelper.DisplayString(format, Math.Round(span, numberOfDecimals, MidpointRounding.AwayFromZero));
            }
        }

        /// <summary>
        /// When plates sit between stiffeners, the Spacing value is the mean of the bending and
        /// shear spacings. The other cases return the rounded bending span, bending width or shear
        /// width as the switch maps them, and any other case returns 0.
        /// </summary>
        private static double GetSpanOrSpacingOfStiffenerSpanAsDouble(StiffenerSpan stiffenerSpan, VerificationColorCase verificationColorCase, int numberOfDecimals)
        {
            StiffenerRuleSpanCalculator.GetValues(stiffenerSpan, out var span, out var bendingSpacing, out var shearSpacing, out _, out var bendingSpan, out var bendingWidth, out var shearWidth, out _, out _, out var platesInStiffeners);

            if (platesInStiffeners)
            {
                span = (bendingSpacing + shearSpacing) / 2.0;
            }

            switch (verificationColorCase)
            {
                case VerificationColorCase.Spacing:
                    return Math.Round(span, numberOfDecimals, MidpointRounding.AwayFromZero);
                case VerificationColorCase.Span:
                    return Math.Round(bendingSpan, numberOfDecimals, MidpointRounding.AwayFromZero);
                case VerificationColorCase.BendingSpan:
                    return Math.Round(bendingWidth, numberOfDecimals, MidpointRounding.AwayFromZero);
                case VerificationColorCase.ShearSpan:
                    return Math.Round(shearWidth, numberOfDecimals, MidpointRounding.AwayFromZero);
                default:
                    return 0.0;
            }
        }

        /// <summary>
        /// Spacing goes through the string path, which can show two values. The span cases format a
        /// single rounded double, and any other case gives empty.
        /// </summary>
        private static string GetSpanOrSpacingOfStiffenerSpanAsString(StiffenerSpan stiffenerSpan, VerificationColorCase verificationColorCase, int numberOfDecimals, string format)
        {
            if (verificationColorCase == VerificationColorCase.Spacing)
            {
                return GetSpacingOfStiffenerSpanAsString(stiffenerSpan, verificationColorCase, numberOfDecimals, format);
            }

            var value = GetSpanOrSpacingOfStiffenerSpanAsDouble(stiffenerSpan, verificationColorCase, numberOfDecimals);
            switch (verificationColorCase)
            {
                case VerificationColorCase.Span:
                case VerificationColorCase.BendingSpan:
                case VerificationColorCase.ShearSpan:
                    return LegendHelper.DisplayString(format, Math.Round(value, numberOfDecimals, MidpointRounding.AwayFromZero));
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Rule spans come from the transverse or the longitudinal calculator, depending on the
        /// stiffener's direction. A user override wins for each span kind, and spacing always comes
        /// from the stiffener itself.
        /// </summary>
        private static string GetSpanOrSpacingOfLongOrTransStiffener(Stiffener stiffener, VerificationColorCase verificationColorCase, int numberOfDecimals, string format)
        {
            var defaultSpans = stiffener.IsTransverse() ? TransverseStiffenerSpanCalculator.GetRuleSpans(stiffener) : new LongitudinalStiffenerSpanCalculator().GetRuleSpans(stiffener);
            switch (verificationColorCase)
            {
                case VerificationColorCase.Spacing:
                    return LegendHelper.DisplayString(format, stiffener.Spacing.ValueInMillimeter);
                case VerificationColorCase.Span:
                    var span = stiffener.UserSpanOverrides.HasSpan ? stiffener.UserSpanOverrides.Span : defaultSpans.Span;
                    return LegendHelper.DisplayString(format, span);
                case VerificationColorCase.BendingSpan:
                    var bendingSpan = stiffener.UserSpanOverrides.HasBendingSpan ? stiffener.UserSpanOverrides.BendingSpan : defaultSpans.BendingSpan;
                    return LegendHelper.DisplayString(format, bendingSpan);
                case VerificationColorCase.ShearSpan:
                    var shearSpan = stiffener.UserSpanOverrides.HasShearSpan ? stiffener.UserSpanOverrides.ShearSpan : defaultSpans.ShearSpan;
                    return LegendHelper.DisplayString(format, shearSpan);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// A span found for generation-2 connections takes precedence. Next, a transverse stiffener
        /// with spans lists the distinct non-zero values of those spans. A stiffener without spans
        /// uses its own spacing or rule spans. A longitudinal stiffener that has spans gets no
        /// label.
        /// </summary>
        private static string GetSpanOrSpacingOfStiffener(Stiffener stiffener, VerificationColorCase verificationColorCase, int numberOfDecimals, string format, string listSeparator)
        {
            var stiffenerSpan = StiffenerUtilities.GetStiffenerSpanForGeneration2Connections(stiffener);
            if (stiffenerSpan is not null)
            {
                if (verificationColorCase == VerificationColorCase.Spacing)
                {
                    // A user spacing is used as it is; otherwise the calculated spacing, in
                    // metres, is scaled by 1000 before rounding.
                    double spacing = stiffenerSpan.UserSpacing ??
                        StiffenerSpansCreator.CalculateSpacingInMeter(stiffenerSpan, out double distanceOfUVNodeFromStartOfPanelOnEdge, out double minPanelSpacing, out double maxPanelSpacing) * 1000;
                    return LegendHelper.DisplayString(format, Math.Round(spacing, numberOfDecimals, MidpointRounding.AwayFromZero));
                }
                return GetSpanOrSpacingOfStiffenerSpanAsString(stiffenerSpan, verificationColorCase, numberOfDecimals, format);
            }

            if (stiffener.Spans.Any())
            {
                if (stiffener.IsTransverse())
                {
                    SortedSet<double> sortedSpanSet = new SortedSet<double>();
                    foreach (var span in stiffener.Spans)
                    {
                        var value = GetSpanOrSpacingOfStiffenerSpanAsDouble(span, verificationColorCase, numberOfDecimals);
                        // Zero values are left out, because
                        // GetSpanOrSpacingOfStiffenerSpanAsDouble returns 0 for unsupported cases.
                        if (value != 0)
                        {
                            sortedSpanSet.Add(value);
                        }
                    }
                    return ColorCodeHelper.SortedSetDoubleToString(sortedSpanSet, format, listSeparator);
                }
            }
            else
            {
                return GetSpanOrSpacingOfLongOrTransStiffener(stiffener, verificationColorCase, numberOfDecimals, format);
            }
            return string.Empty;
        }

        private static System.Tuple<string, Guid> GetSpanOrSpacingData(ColorPlotDataChanged colorPlot, IFigure figure)
        {
            string format = VerificationColorCaseExtension.DisplayFormat(colorPlot.VerificationColorCase, colorPlot.LegendNumberOfDecimals);
            switch (figure)
            {
                case GrStiffener2D stiffener2D when ShowCrossSectionPart(colorPlot):
                    return new System.Tuple<string, Guid>(GetSpanOrSpacingOfStiffener(stiffener2D.Stiffener.Stiffener, colorPlot.VerificationColorCase, colorPlot.LegendNumberOfDecimals, format, "; "), stiffener2D.GetReference());
                case GrTrvStiffener trvStiffener when ShowCrossSectionPart(colorPlot):
                    return new System.Tuple<string, Guid>(GetSpanOrSpacingOfStiffener(trvStiffener.Stiffener.Stiffener, colorPlot.VerificationColorCase, colorPlot.LegendNumberOfDecimals, format, "; "), trvStiffener.GetReference());
                case GrTrvStiffenerSpan trvStiffenerSpan when ShowCrossSectionPart(colorPlot):
                    return new System.Tuple<string, Guid>(GetSpanOrSpacingOfStiffenerSpanAsString(trvStiffenerSpan.StiffenerSpan.SpanReference, colorPlot.VerificationColorCase, colorPlot.LegendNumberOfDecimals, format), trvStiffenerSpan.GetReference());
                case GrTrvPlateStiffenerSpan trvPlateStiffenerSpan when ShowTransverseBulkheadPart(colorPlot):
                    return new System.Tuple<string, Guid>(GetSpanOrSpacingOfStiffenerSpanAsString(trvPlateStiffenerSpan.StiffenerSpan, colorPlot.VerificationColorCase, colorPlot.LegendNumberOfDecimals, format), trvPlateStiffenerSpan.GetReference());
            }
            return new System.Tuple<string, Guid>(string.Empty, Guid.Empty);
        }

        private static void SetSpanOrSpacingColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            SetColorPlotDataBySortedStrings(colorPlot, plotTargets, GetSpanOrSpacingData);
        }

        /// <summary>
        /// Only spans of transverse bulkhead plate stiffeners have an end fixity entry here, and
        /// every other figure is left out.
        /// </summary>
        private static System.Tuple<string, Guid> GetEndFixityData(ColorPlotDataChanged colorPlot, IFigure figure)
        {
            switch (figure)
            {
                case GrTrvPlateStiffenerSpan trvPlateStiffenerSpan:
                    return new System.Tuple<string, Guid>(trvPlateStiffenerSpan.StiffenerSpan.EndFixity.ToName(), trvPlateStiffenerSpan.GetReference());
            }
            return new System.Tuple<string, Guid>(string.Empty, Guid.Empty);
        }

        private static void SetEndFixityColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            SetColorPlotDataBySortedStrings(colorPlot, plotTargets, GetEndFixityData);
        }

        private static System.Tuple<string, Guid> GetConstructionTypeData(ColorPlotDataChanged colorPlot, IFigure figure)
        {
            switch (figure)
            {
                case GrStiffener2D stiffener2D:
                    return new System.Tuple<string, Guid>(StiffenerUtilities.GetContructionTypeString(stiffener2D.Stiffener.Stiffener, " / "), stiffener2D.GetReference());
                case GrTrvStiffener trvStiffener:
                    return new System.Tuple<string, Guid>(StiffenerUtilities.GetContructionTypeString(trvStiffener.Stiffener.Stiffener, " / "), trvStiffener.GetReference());
            }
            return new System.Tuple<string, Guid>(string.Empty, Guid.Empty);
        }

        private static void SetConstructionTypeColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            SetColorPlotDataBySortedStrings(colorPlot, plotTargets, GetConstructionTypeData);
        }

        
        /// <summary>
        /// Only stiffeners with a positive user-overridden gap get a value. The test !(tGap &gt; 0)
        /// also skips NaN, and continue moves straight on to the next target. No legend entries are
        /// set, so labels are formatted through GetLabelFromDouble.
        /// </summary>
        private static void SetWeldingTGapColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            colorPlot.Data = new Dictionary<Guid, double>();
            foreach (var plotTarget in plotTargets)
            {
                switch (plotTarget.Figure)
                {
                    case GrStiffener2D stiffener2D:
                        double tGap = stiffener2D.Stiffener.Stiffener.Connections.Value.GetWeldingUserOverriddenTgap();
                        if (!(tGap > 0))
                        {
                            continue;
                        }

                        colorPlot.Data.Add(stiffener2D.GetReference(), tGap);
                        break;
                    case GrTrvStiffener trvStiffener:
                        tGap = trvStiffener.Stiffener.Stiffener.Connections.Value.GetWeldingUserOverriddenTgap();
                        if (tGap > 0)
                        {
                            colorPlot.Data.Add(trvStiffener.GetReference(), tGap);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the aft and forward leg lengths as a pair. It returns null when the stiffener
        /// has no distribution string for the requested connection type, when the generation-2
        /// cases find no span, or for any other case, and the caller then skips the figure.
        /// </summary>
        private static System.Tuple<double, double> GetWeldLengthTuple(Stiffener stiffener, VerificationColorCase verificationColorCase)
        {
            var stiffenerSpan = StiffenerUtilities.GetStiffenerSpanForGeneration2Connections(stiffener);
            switch (verificationColorCase)
            {
                case VerificationColorCase.WeldLengthEndConnections:
                    if (stiffener.Connections.Value.WeldingLegLengthDirectConnDistributionString == null)
                    {
                        return null;
                    }
                    return StiffenerUtilities.GetWeldLengthFromDouble(StiffenerUtilities.GetAftLegLengthDirect(stiffener), StiffenerUtilities.GetFwdLegLengthDirect(stiffener));
                case VerificationColorCase.WeldLengthShearConnections:
                    if (stiffener.Connections.Value.WeldingLegLengthShearConnDistributionString == null)
                    {
                        return null;
                    }
                    return StiffenerUtilities.GetWeldLengthFromDouble(StiffenerUtilities.GetAftLegLengthShear(stiffener), StiffenerUtilities.GetFwdLegLengthShear(stiffener));
                case VerificationColorCase.WeldLengthEndConnections2:
                    if (stiffenerSpan == null)
                    {
                        return null;
                    }
                    return StiffenerUtilities.GetWeldLengthFromDouble(StiffenerUtilities.GetAftLegLengthDirect(stiffenerSpan), StiffenerUtilities.GetFwdLegLengthDirect(stiffenerSpan));
                case VerificationColorCase.WeldLengthShearConnections2:
                    if (stiffenerSpan == null)
                    {
                        return null;
                    }
                    return StiffenerUtilities.GetWeldLengthFromDouble(StiffenerUtilities.GetAftLegLengthShear(stiffenerSpan), StiffenerUtilities.GetFwdLegLengthShear(stiffenerSpan));
                default:
                    return null;
            }
        }

        /// <summary>
        /// Tuple pairs sort by the first value and then the second, and that order sets the legend.
        /// If two different pairs format to the same text, FindIndex gives both the index of the
        /// first matching entry.
        /// </summary>
        private static void SetWeldLengthColorPlotData(ColorPlotDataChanged colorPlot, ColorPlotTarget[] plotTargets)
        {
            SortedSet<System.Tuple<double, double>> sortedWeldLengths = new SortedSet<System.Tuple<double, double>>();
            List<System.Tuple<string, Guid>> colordata = new List<System.Tuple<string, Guid>>();
            foreach (var plotTarget in plotTargets)
            {
                if (plotTarget.Figure.Visible && plotTarget.Figure is IReferencable<Guid> referencableGuid)
                {
                    System.Tuple<double, double> entry = null;
                    switch (plotTarget.Figure)
                    {
                        case GrStiffener2D stiffener2D:
                            entry = GetWeldLengthTuple(stiffener2D.Stiffener.Stiffener, colorPlot.VerificationColorCase);
                            break;
                        case GrTrvStiffener trvStiffener when trvStiffener.Stiffener.Stiffener.Purpose != StiffenerPurpose.UserDefinedPSM:
                            entry = GetWeldLengthTuple(trvStiffener.Stiffener.Stiffener, colorPlot.VerificationColorCase);
                            break;
                    }

                    if (entry != null)
                    {
                        colordata.Add(new System.Tuple<string, Guid>(ColorCodeHelper.GetWeldLengthString(entry), referencableGuid.GetReference()));
                        sortedWeldLengths.Add(entry);
                    }
                }
            }

            colorPlot.LegendEntries = sortedWeldLengths.ToList().Select(entry => ColorCodeHelper.GetWeldLengthString(entry)).ToList();
            CreateStringColorPlotData(colorPlot, colordata);
        }
        #endregion
    }
}
