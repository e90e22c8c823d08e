/*
 * Colors the 3D primitives of a graphics model from color-plot data and builds the matching
 * legend. PerformColorCoding clears earlier state and asks the subclass for plot targets through
 * GetPlotTargets. It then either restores each target's view-case materials, or has the subclass
 * fill plot data and legend through SetColorPlotDataAndLegend and maps every target's reference to
 * a color through the resulting table. PerformHighLighting reuses the ColorPlot, ColorTable and
 * PlotTargets kept by the last coloring call to fade targets whose color is not among the
 * highlight colors. Protected helpers turn string properties into indexed data and build legends
 * from indices, values or a user-defined step string.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using OBBEBEX.One.Graphics;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Obrezo.Commons.PresentationCore.Utils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Media;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics.Helper
{
    /// <summary>
    /// Base for color-coding handlers: subclasses decide which primitives are targets and how
    /// values and legend are produced, while this class applies colors, transparency and
    /// highlighting.
    /// </summary>
    public abstract class ColorCodeHandlerBase : ColorCodeHandlerLegendBase
    {
        /// <summary>
        /// Reused across calls: cleared at the start of PerformColorCoding, filled by
        /// GetPlotTargets, and read again by PerformHighLighting.
        /// </summary>
        private readonly List<ColorPlotTarget> PlotTargets = new List<ColorPlotTarget>();


        /// <summary>
        /// Passed to GetPlotTargets, so it must be set before PerformColorCoding is called.
        /// </summary>
        public OBBEBEX.One.Graphics.Model GraphicsModel { get; set; }

        /// <summary>
        /// Set only when the input is a ColorPlotDataChanged; on any other input the value from the
        /// previous call is kept.
        /// </summary>
        public ColorPlotDataChanged ColorPlot { get; private set; }

        /// <summary>
        /// Stays null after a non-matching input or the no-coloring path, which makes
        /// PerformHighLighting return without doing anything.
        /// </summary>
        public ColorTable ColorTable { get; private set; }

        /// <summary>
        /// Prebuilt tables in three styles that subclasses can hand back from
        /// SetColorPlotDataAndLegend.
        /// </summary>
        protected readonly ColorTable _resultsColumnYesNoColorTable = new ColorTable(ColorTableStyle.YesNo);
        protected readonly ColorTable _resultsColumnColorTable = new ColorTable(ColorTableStyle.Discrete);
        protected readonly ColorTable _resultsColumnRootNoRootColorTable = new ColorTable(ColorTableStyle.RootNoRoot);

        // Make mesh-objects that are not part of colorcoding a bit transparent to provide visual indication that the object is not part of the colorcoding (non-import color coding)
        private static readonly OBBEBEX.One.Graphics.Color ColorMeshNotPartOfColorCoding = new OBBEBEX.One.Graphics.Color(DefaultA, OBBEBEX.One.Graphics.Colors.LightGray.R, OBBEBEX.One.Graphics.Colors.LightGray.G, OBBEBEX.One.Graphics.Colors.LightGray.B);
        // Make mesh-objects that are not part of colorcoding a bit more transparent to provide visual indication that the object is not part of the import colorcoding as well as being part of the non-import colorcoding.
        private static readonly OBBEBEX.One.Graphics.Color ColorMeshNotPartOfImportColorCoding = new OBBEBEX.One.Graphics.Color(DefaultANoImportWarning, OBBEBEX.One.Graphics.Colors.LightGray.R, OBBEBEX.One.Graphics.Colors.LightGray.G, OBBEBEX.One.Graphics.Colors.LightGray.B);

        /// <summary>
        /// Alpha 32 makes targets that do not match the highlight colors much fainter than the
        /// normal 125.
        /// </summary>
        private static readonly OBBEBEX.One.Graphics.Color ColorMeshNotHighlighted = new OBBEBEX.One.Graphics.Color(32, OBBEBEX.One.Graphics.Colors.LightGray.R, OBBEBEX.One.Graphics.Colors.LightGray.G, OBBEBEX.One.Graphics.Colors.LightGray.B);

        private static readonly OBBEBEX.One.Graphics.Color ColorLineDefault = OBBEBEX.One.Graphics.Colors.Black;
        /// <summary>
        /// Lines of faded targets take the same light gray at alpha 125 as meshes outside the
        /// coloring.
        /// </summary>
        private static readonly OBBEBEX.One.Graphics.Color ColorLineNotHighlighted = ColorMeshNotPartOfColorCoding;


        /// <summary>
        /// Alpha levels: 125 for every mapped color and for meshes outside the coloring, 60 for
        /// such meshes on the override view case, and 255 for highlighted targets.
        /// </summary>
        private const byte DefaultA = 125;
        private const byte DefaultANoImportWarning = 60;
        private const byte HighlightedA = 255;





        /// <summary>
        /// Called with an already emptied list; the subclass adds the targets found in the model.
        /// </summary>
        protected abstract void GetPlotTargets(OBBEBEX.One.Graphics.Model model, List<ColorPlotTarget> plotTargets);
        /// <summary>
        /// The subclass fills the plot's Data (reference to value) and possibly LegendEntries,
        /// appends legend entries, and returns the table whose MapColor turns each value into a
        /// color.
        /// </summary>
        protected abstract void SetColorPlotDataAndLegend(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets, out ColorTable actualColorTable, List<ColorCodeLegendEntry> colorcodeLegend);


        /// <summary>
        /// The legend output is always a new list, so it comes back empty on both early returns.
        /// </summary>
        public void PerformColorCoding(IColorPlotDataChanged colorPlotData, int selectedViewCaseIndex, out List<ColorCodeLegendEntry> colorcodeLegend)
        {
            this.ColorTable = null;
            this.PlotTargets.Clear();
            colorcodeLegend = new List<ColorCodeLegendEntry>();

            // Any other input returns at once: ColorTable is null, targets are cleared and no
            // primitive is recolored.
            if (!(colorPlotData is ColorPlotDataChanged))
                return;

            this.ColorPlot = colorPlotData as ColorPlotDataChanged;

            // Fallback color for targets that have no entry in the plot data.
            var colorMeshNotPartOfColorCoding = ColorMeshNotPartOfColorCoding;

            // Make mesh-objects that are not part of colorcoding a bit more transparent to provide visual indication that the object is not part of the colorcoding (non-import color coding)
            if (selectedViewCaseIndex == this.ColorPlot.ViewCaseIndexToOverrideVisibility)
                colorMeshNotPartOfColorCoding = ColorMeshNotPartOfImportColorCoding;

            // Targets are collected before the no-coloring check because RestoreDefaultColors
            // walks this list.
            this.GetPlotTargets(GraphicsModel, this.PlotTargets);


            // With no coloring wanted, each target gets its stored view-case materials back and
            // ColorTable stays null.
            if (this.ColorPlot.VerificationColorCase == VerificationColorCase.ColorPlotDataNoColorCoding)
            {
                this.RestoreDefaultColors(selectedViewCaseIndex);
                return;
            }
            this.SetColorPlotDataAndLegend(this.ColorPlot, this.PlotTargets, out ColorTable actualColorTable, colorcodeLegend);

            this.ColorTable = actualColorTable;

            // With null Data the legend is still filled, but no primitive is recolored.
            if (this.ColorPlot.Data != null)
            {
                // Each value goes through the table and gets alpha 125, for example a table color
                // of opaque red becomes (125, 255, 0, 0).
                var colorMap = this.ColorPlot.Data.ToDictionary(value => value.Key, value => MapColor(ColorTable, value.Value));

                // Only on the override view case are entries marked with int.MaxValue turned fully
                // transparent.
                if (selectedViewCaseIndex == this.ColorPlot.ViewCaseIndexToOverrideVisibility)
                    AddInvisibleEntryToColorMap(colorMap, this.ColorPlot);


                // Targets whose reference is missing from the map get the fallback color chosen
                // above.
                var plotTargetsWithSetupColor =
                    PlotTargets
                        .Select(a => new
                        {
                            Target = a,
                            Color = colorMap.TryGetValue(a.Reference, out OBBEBEX.One.Graphics.Color color) ?
                                                        color :
                                                        colorMeshNotPartOfColorCoding
                        })
                        .ToArray();

                // On the override view case with a non-empty ParentResultValueMap, this collects
                // the primitives whose reference is a key of that map; otherwise it is an empty
                // list.
                var resultValueMaps = (selectedViewCaseIndex == this.ColorPlot.ViewCaseIndexToOverrideVisibility &&
                                       this.ColorPlot.ParentResultValueMap != null &&
                                       this.ColorPlot.ParentResultValueMap.Count > 0)
                                            ? this.PlotTargets.Where(a => this.ColorPlot.ParentResultValueMap.ContainsKey(a.Reference)
                                                ).Select(a => a.Primitive3d).ToList()
                                            : new List<IColorCodeToApply>();

                foreach (var plotTarget in plotTargetsWithSetupColor)
                {

                    // Front and back faces get the same color, and lines are reset to black on
                    // every target.
                    plotTarget.Target.Primitive3d.AssignMeshColor(plotTarget.Color, plotTarget.Color);
                    plotTarget.Target.Primitive3d.AssignLineColor(ColorLineDefault);

                    if (selectedViewCaseIndex == this.ColorPlot.ViewCaseIndexToOverrideVisibility)
                    {
                        // Passes the plot, the target's color and the fallback color so the
                        // primitive can apply its own override settings.
                        plotTarget.Target.Primitive3d.OverrideColorPlotProperties(this.ColorPlot, plotTarget.Color, colorMeshNotPartOfColorCoding, resultValueMaps);
                    }
                }
            }
        }

        /// <summary>
        /// Restores default colors. Iterate all ColorplotTargets in the current model and apply the colors for current viewcaseindex from the viewcasearray.
        /// </summary>
        /// <param name="viewCaseIndex"></param>
        private void RestoreDefaultColors(int viewCaseIndex)
        {
            // Targets that are not a Primitive3D or have no ViewCaseValues are skipped;
            // viewCaseIndex must be a valid index into ViewCaseValues.
            if (this.PlotTargets != null)
                foreach (ColorPlotTarget colorPlotTarget in this.PlotTargets)
                {
                    Primitive3D colorPlotTargetPrimitive = colorPlotTarget.Primitive3d as Primitive3D;
                    if (colorPlotTargetPrimitive != null && colorPlotTargetPrimitive.ViewCaseValues != null)
                    {
                        ViewCaseValue viewCaseValue = colorPlotTargetPrimitive.ViewCaseValues[viewCaseIndex];
                        colorPlotTargetPrimitive.AssignMeshMaterial(viewCaseValue.Material, viewCaseValue.BackMaterial);
                        colorPlotTargetPrimitive.AssignLineColor(viewCaseValue.LineColor);
                    }
                }
        }


        /// <summary>
        /// The table's own alpha is dropped and replaced with 125 by ConvertColor.
        /// </summary>
        protected static OBBEBEX.One.Graphics.Color MapColor(ColorTable actualColorTable, double value) => ConvertColor(actualColorTable.MapColor(value));
        protected static OBBEBEX.One.Graphics.Color ConvertColor(System.Windows.Media.Color color) => new OBBEBEX.One.Graphics.Color(DefaultA, color.R, color.G, color.B);
        /// <summary>
        /// Returns Guid.Empty only for a Primitive3D whose IsVisible is false; primitives of other
        /// types count as visible. Callers treat a reference equal to Guid.Empty the same as
        /// hidden.
        /// </summary>
        protected static Guid GetReferenceIfVisible(ColorPlotTarget plotTarget) => (plotTarget.Primitive3d as Primitive3D)?.IsVisible == false ? System.Guid.Empty : plotTarget.Primitive3d.GetReference();


        /// <summary>
        /// Works in two passes: first it collects the distinct non-empty names of visible targets
        /// in sorted order, then it stores each visible target's position in that list as its data
        /// value. Example: names "B", "A", "B" give LegendEntries ["A", "B"] and values 1, 0, 1.
        /// </summary>
        protected static void SetStringColorPlotData(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets, Func<IColorCodeToApply, string> getter)
        {
            //
            // Filtered strings, takes into account if the plottarget is visible in model or not, depending on the view case index
            //
            var legendEntriesSorted = new SortedSet<string>();
            foreach (var plotTarget in plotTargets)
            {
                if (GetReferenceIfVisible(plotTarget) != System.Guid.Empty)
                {
                    var name = getter.Invoke(plotTarget.Primitive3d);
                    if (name != string.Empty)
                        legendEntriesSorted.Add(name);
                }
            }

            // The sorted names become the legend labels, and their indices are the values the
            // table maps.
            colorPlot.LegendEntries = legendEntriesSorted.ToList();

            colorPlot.Data = new Dictionary<Guid, double>();

            foreach (var plotTarget in plotTargets)
            {
                Guid reference = GetReferenceIfVisible(plotTarget);
                if (reference != Guid.Empty)
                {
                    var name = getter.Invoke(plotTarget.Primitive3d);
                    if (name != string.Empty)
                    {
                        var index = colorPlot.LegendEntries.FindIndex(s => s == name);

                        // If a reference appears twice, only the first target's index is kept.
                        if (!colorPlot.Data.ContainsKey(reference))
                            colorPlot.Data.Add(reference, index);
                    }
                }
            }
        }

        /// <summary>
        /// Registers indices 0 to Count-1 as values, so legend entry i gets the same color as
        /// targets whose data value is i; the name is used for both label strings.
        /// </summary>
        protected void CreateLegendEntriesFromColorPlotDataChanged(ColorPlotDataChanged colorPlot, ColorTable colorTable, List<ColorCodeLegendEntry> colorcodeLegend)
        {
            colorTable.ColorMapper.Clear();
            for (int i = 0; i < colorPlot.LegendEntries.Count; ++i)
            {
                colorTable.ColorMapper.AddValue(i);
                colorTable.ColorMapper.AddUsedValue(i);
            }

            for (int i = 0; i < colorPlot.LegendEntries.Count; ++i)
            {
                colorcodeLegend.Add(new ColorCodeLegendEntry(MapColor(colorTable, i), colorPlot.LegendEntries[i], colorPlot.LegendEntries[i]));
            }
        }

        /// <summary>
        /// Feeds every data value into the mapper, lets LegendHelper compress the used values to at
        /// most _maxStepsDiscrete steps, then makes one legend entry per remaining value.
        /// </summary>
        protected void CreateLegendEntriesValueInMillimeter(ColorPlotDataChanged colorPlot, ColorTable colorTable, List<ColorCodeLegendEntry> colorcodeLegend)
        {
            colorTable.ColorMapper.Clear();

            foreach (var value in colorPlot.Data)
            {
                colorTable.ColorMapper.AddValue(value.Value);
                colorTable.ColorMapper.AddUsedValue(value.Value);
            }

            bool compressed = LegendHelper.CompressUsedValues(ref colorTable.ColorMapper.UsedValues, _maxStepsDiscrete, colorTable.ColorMapper.Accuracy);
            // Highlighting is switched off whenever CompressUsedValues reports that it compressed
            // the values.
            CanHighlight = !compressed;

            // Create legend entries from colorTable.ColorMapper.UsedValues.
            var formatString = colorPlot.VerificationColorCase.DisplayFormat(colorPlot.LegendNumberOfDecimals);
            foreach (var usedValue in colorTable.ColorMapper.UsedValues)
            {
                colorcodeLegend.Add(new ColorCodeLegendEntry(MapColor(colorTable, usedValue), LegendHelper.DisplayString(formatString, usedValue), LegendHelper.DisplayString(formatString, usedValue)));
            }
        }

        /// <summary>
        /// A data value whose integer cast equals int.MaxValue marks a hidden object; its existing
        /// map entry becomes color (0, 0, 0, 0). References missing from the map are not added.
        /// </summary>
        private void AddInvisibleEntryToColorMap(Dictionary<Guid, OBBEBEX.One.Graphics.Color> colorMap, ColorPlotDataChanged colorPlot)
        {
            foreach (var value in colorPlot.Data)
            {
                if ((int)value.Value == int.MaxValue)
                {
                    if (colorMap.ContainsKey(value.Key))
                        colorMap[value.Key] = new OBBEBEX.One.Graphics.Color(0, 0, 0, 0); // Hide mesh-object
                }
            }
        }

        /// <summary>
        /// Accuracy is set from the plot's decimals before any values are added. If the plot has
        /// legend entries the indexed path is used; otherwise the legend is built from the data
        /// values as in CreateLegendEntriesValueInMillimeter.
        /// </summary>
        protected void CreateLegendEntriesResultsColumn(ColorPlotDataChanged colorPlot, ColorTable colorTable, List<ColorCodeLegendEntry> colorcodeLegend)
        {
            colorTable.ColorMapper.Clear();
            colorTable.ColorMapper.Accuracy = colorPlot.LegendNumberOfDecimals;

            if (colorPlot.LegendEntries != null && colorPlot.LegendEntries.Count > 0)
            {
                this.CreateLegendEntriesFromColorPlotDataChanged(colorPlot, colorTable, colorcodeLegend);
                // For ElementColor and IntersectionColor the indexed legend is listed in reverse
                // order.
                if (colorPlot.ElementColorCase == ElementColorCase.ElementColor || colorPlot.ElementColorCase == ElementColorCase.IntersectionColor)
                    colorcodeLegend.Reverse();
            }
            else
            {
                foreach (var value in colorPlot.Data)
                {
                    colorTable.ColorMapper.AddValue(value.Value);
                    colorTable.ColorMapper.AddUsedValue(value.Value);
                }

                // Create legend entries from colorTable.ColorMapper.UsedValues.
                var formatString = colorPlot.VerificationColorCase.DisplayFormat(colorPlot.LegendNumberOfDecimals);
                bool compressed = LegendHelper.CompressUsedValues(ref colorTable.ColorMapper.UsedValues, _maxStepsDiscrete, colorTable.ColorMapper.Accuracy);
                CanHighlight = !compressed;
                foreach (var usedValue in colorTable.ColorMapper.UsedValues)
                {
                    colorcodeLegend.Add(new ColorCodeLegendEntry(MapColor(colorTable, usedValue), LegendHelper.DisplayString(formatString, usedValue), LegendHelper.DisplayString(formatString, usedValue)));
                }
            }
        }

        /// <summary>
        /// Parses UserdefinedLegendPercentSteps as comma-separated items, each an integer and a
        /// color name joined by one space or tab. Items are read from last to first. Example: "0
        /// Red,50 Green" gives "&gt;= 50" in green first, then "&gt;= 0" in red.
        /// </summary>
        protected void CreateLegendEntriesDiscreteResults(ColorTable colorTable, List<ColorCodeLegendEntry> colorcodeLegend)
        {
            foreach (var item in UserdefinedLegendPercentSteps.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).AsEnumerable().Reverse())
            {
                // Items that do not split into exactly two tokens, such as ones with doubled
                // separators, are skipped without error.
                var tokens = item.Split(new char[] { ' ', '\t' });
                if (tokens.Length == 2)
                {
                    if (int.TryParse(tokens[0], NumberStyles.Any, CultureInfo.InvariantCulture, out int value))
                    {
                        // Uses the WPF ColorConverter, so the second token must be a color name or
                        // hex string it accepts.
                        var color = (System.Windows.Media.Color)ColorConverter.ConvertFromString(tokens[1].Trim());
                        colorcodeLegend.Add(new ColorCodeLegendEntry(ConvertColor(color), ">= " + value.ToString(), ">= " + value.ToString()));
                        // Each step is added both as a color in the table and as a value in its
                        // mapper.
                        colorTable.AddColor(value, color);
                        colorTable.ColorMapper.AddValue(value);
                        colorTable.ColorMapper.AddUsedValue(value);
                    }
                }
            }

            // A gray "no results" entry always ends the legend, with an empty second string.
            colorcodeLegend.Add(new ColorCodeLegendEntry(OBBEBEX.One.Graphics.Colors.Gray, NoResultsText, string.Empty));
        }
        /// <summary>
        /// Subclasses can override this to change the label of the final gray legend entry.
        /// </summary>
        protected virtual string NoResultsText => "No results";

        /// <summary>
        /// Returns without doing anything unless a coloring with a color table and data has already
        /// run. With an empty highlightColors list, every target gets its coded color back.
        /// </summary>
        public void PerformHighLighting(List<OBBEBEX.One.Graphics.Color> highlightColors, int selectedViewCaseIndex)
        {
            if (this.ColorTable == null || this.PlotTargets.Count <= 0 || this.ColorPlot.Data == null)
                return;

            // The colour map is rebuilt from the stored plot data and colour table, so
            // highlighting reflects the last PerformColorCoding call.
            var colorMap = this.ColorPlot.Data.ToDictionary(value => value.Key, value => MapColor(ColorTable, value.Value));

            OBBEBEX.One.Graphics.Color colorMeshNotPartOfColorCoding = ColorMeshNotPartOfColorCoding;
            if (selectedViewCaseIndex == this.ColorPlot.ViewCaseIndexToOverrideVisibility)
            {
                // Make mesh-objects that are not part of colorcoding a bit more transparent to provide visual indication that the object is not part of the colorcoding (non-import color coding)
                colorMeshNotPartOfColorCoding = ColorMeshNotPartOfImportColorCoding;
                AddInvisibleEntryToColorMap(colorMap, this.ColorPlot);
            }

            var plotTargetsWithSetupColor =
                PlotTargets
                    .Select(a => new
                    {
                        Target = a,
                        Color = colorMap.TryGetValue(a.Reference, out OBBEBEX.One.Graphics.Color color) ?
                                                    color :
                                                    colorMeshNotPartOfColorCoding
                    })
                    .ToArray();

            var resultValueMaps = ((this.ColorPlot.ViewCaseIndexToOverrideVisibility == selectedViewCaseIndex &&
                                    this.ColorPlot.ParentResultValueMap != null &&
                                    this.ColorPlot.ParentResultValueMap.Count > 0)
                                        ? this.PlotTargets.Where(a => this.ColorPlot.ParentResultValueMap.ContainsKey(a.Reference)).Select(a => a.Primitive3d).ToList()
                                        : new List<IColorCodeToApply>());

            foreach (var plotTarget in plotTargetsWithSetupColor)
            {
                OBBEBEX.One.Graphics.Color color;

                // Matching is exact color equality, alpha included, so highlight colors must be
                // the alpha-125 colors produced by MapColor or ConvertColor. Hidden targets (alpha
                // 0) are never faded, but fallback-colored targets are faded unless their color is
                // listed.
                if (highlightColors.Count > 0 && plotTarget.Color.A != 0 && !highlightColors.Contains(plotTarget.Color))
                {
                    //Not hidden and not contained at the highlightcolors --> fade out
                    plotTarget.Target.Primitive3d.AssignMeshColor(ColorMeshNotHighlighted, ColorMeshNotHighlighted);
                    plotTarget.Target.Primitive3d.AssignLineColor(ColorLineNotHighlighted);
                }
                else
                {
                    // Matching targets are made fully opaque, while hidden ones keep alpha 0.
                    if (highlightColors.Count > 0 && plotTarget.Color.A != 0)
                        color = new OBBEBEX.One.Graphics.Color(HighlightedA, plotTarget.Color.R, plotTarget.Color.G, plotTarget.Color.B);
                    else
                        color = plotTarget.Color;

                    plotTarget.Target.Primitive3d.AssignMeshColor(color, color);
                    plotTarget.Target.Primitive3d.AssignLineColor(ColorLineDefault);

                    // The override gets the original alpha-125 plot color, not the opaque
                    // highlighted one.
                    if (ColorPlot.ViewCaseIndexToOverrideVisibility == selectedViewCaseIndex)
                        plotTarget.Target.Primitive3d.OverrideColorPlotProperties(ColorPlot, plotTarget.Color, colorMeshNotPartOfColorCoding, resultValueMaps);
                }
            }
        }
    }
}
