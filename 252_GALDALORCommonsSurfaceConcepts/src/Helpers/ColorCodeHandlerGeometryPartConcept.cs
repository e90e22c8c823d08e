/*
 * Colours geometry-part concept models by result values and builds the matching legend on top of a
 * shared colour-code base class. It exposes that base through the IColorCodeHandler interface,
 * whose members only forward to the base, so callers holding the interface reach the same state.
 * GetPlotTargets and SetColorPlotDataAndLegend override base hooks. The first gathers the
 * colourable models from a model tree. The second picks the colour table and fills the legend for
 * the active colour case.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Graphics.Helper;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Obrezo.Commons.PresentationCore.Utils;

namespace GALDALOR.Commons.SurfaceConcepts.Helpers
{
    public class ColorCodeHandlerGeometryPartConcept : ColorCodeHandlerBase, IColorCodeHandler
    {
        /// <summary>
        /// Legend font size and padding can only be set through the interface, and the values go
        /// into the base-class properties.
        /// </summary>
        double IColorCodeHandler.LegendFontSize { set { LegendFontSize = value; } }
        double IColorCodeHandler.LegendPadding { set { LegendPadding = value; } }
        bool IColorCodeHandler.CanHighlight => CanHighlight;
        void IColorCodeHandler.PerformColorCoding(IColorPlotDataChanged colorPlotData, int selectedViewCaseIndex, out List<ColorCodeLegendEntry> colorcodeLegend)
        {
            PerformColorCoding(colorPlotData, selectedViewCaseIndex, out colorcodeLegend);
        }
        void IColorCodeHandler.PerformHighLighting(List<Color> colors, int selectedViewCaseIndex)
        {
            PerformHighLighting(colors, selectedViewCaseIndex);
        }
        bool IColorCodeHandler.UpdateNumberOfEntries(int numberOFEntries)
        {
            return UpdateNumberOfEntries(numberOFEntries);
        }
        bool IColorCodeHandler.UpdateLegendPercentSteps(string legendPercentSteps)
        {
            return UpdateLegendPercentSteps(legendPercentSteps);
        }
        void IColorCodeHandler.SetMaxHeightFromWindow(double height)
        {
            SetMaxHeightFromWindow(height);
        }
        int IColorCodeHandler.GetNumberOfPages(System.Collections.ObjectModel.Collection<LegendItem> legendItems)
        {
            return GetNumberOfPages(legendItems);
        }
        System.Collections.ObjectModel.Collection<OBBEBEX.One.Graphics.LegendItem> IColorCodeHandler.SelectPage(int no, System.Collections.ObjectModel.Collection<LegendItem> legendItems)
        {
            return SelectPage(no, legendItems);
        }

        /// <summary>
        /// Walks the model tree depth first and adds a model before its children, so a parent that
        /// is both colourable and composite comes ahead of its descendants in plotTargets; a model
        /// that is neither adds nothing.
        /// </summary>
        protected override void GetPlotTargets(Model model, List<ColorPlotTarget> plotTargets)
        {
            if (model is IColorCodeToApply ccModel)
            {
                plotTargets.Add(new ColorPlotTarget(ccModel.GetReference(),ccModel));
            }
            if (model is CompositeModel cmp)
            {
                foreach (var childModel in cmp.Children)
                {
                    GetPlotTargets(childModel, plotTargets);
                }
            }
        }

        /// <summary>
        /// Each call starts from a fresh regular table and an emptied legend, so a colour case not
        /// matched below returns an empty legend and the regular table.
        /// </summary>
        protected override void SetColorPlotDataAndLegend(ColorPlotDataChanged colorPlot, List<ColorPlotTarget> plotTargets, out ColorTable actualColorTable, List<ColorCodeLegendEntry> colorcodeLegend)
        {
            actualColorTable = new ColorTable(ColorTableStyle.Regular);
            colorcodeLegend.Clear();
            // Highlighting is switched on for every colour case, including ones not matched below.
            CanHighlight = true;
            if (colorPlot.ElementColorCase == ElementColorCase.DiscreteResults)
            {
                // Discrete results put their entries into the new regular table, whereas the three
                // column cases below first swap in a stored table and then build entries from it.
                CreateLegendEntriesDiscreteResults(actualColorTable, colorcodeLegend);
            }
            else if (colorPlot.ElementColorCase == ElementColorCase.SpecialResultColumn)
            {
                actualColorTable = _resultsColumnColorTable;
                CreateLegendEntriesResultsColumn(colorPlot, actualColorTable, colorcodeLegend);
            }
            else if (colorPlot.ElementColorCase == ElementColorCase.SpecialResultColumnYesNo)
            {
                actualColorTable = _resultsColumnYesNoColorTable;
                CreateLegendEntriesResultsColumn(colorPlot, actualColorTable, colorcodeLegend);
            }
            else if (colorPlot.ElementColorCase == ElementColorCase.SpecialResultColumnRootNoRoot)
            {
                actualColorTable = _resultsColumnRootNoRootColorTable;
                CreateLegendEntriesResultsColumn(colorPlot, actualColorTable, colorcodeLegend);
            }
        }
    }
}
