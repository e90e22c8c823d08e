/*
 * Carries a color-plot data update: a map from object Guid to a plotted value, plus options for
 * the legend, unit, description and structural part. The constructor sets defaults for most
 * options. ActualResultValueMap, ParentResultValueMap, ElementColorCase, PlottedPropertyName and
 * LegendEntries keep their type defaults, so they are null or zero until a caller sets them.
 * IsGlobalModel sorts structural-part modes into global-model and other modes.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using System;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils
{
    public class ColorPlotDataChanged : IColorPlotDataChanged
    {
        public Dictionary<Guid, double> Data { get; set; }

        public ColorPlotDataChanged(Dictionary<Guid, double> data)
        {
            Data = data;
            VerificationColorCase = VerificationColorCase.Default;
            LegendNumberOfDecimals = 1;
            Unit = string.Empty;
            Description = string.Empty;
            TableHeader = string.Empty;
            StructuralPartMode = ColorCodeStructuralPartMode.CrossSectionPartOnly;
            Is3d = false;
            IsDetailedResultPlot = false;
            // LegendUpdated starts true, while Is3d and IsDetailedResultPlot start false.
            LegendUpdated = true;
            // Starts at -1, which is below any zero-based index.
            ViewCaseIndexToOverrideVisibility = -1;
        }

        public Dictionary<Guid, double> ActualResultValueMap { get; set; }
        public Dictionary<Guid, double> ParentResultValueMap { get; set; }
        public ElementColorCase ElementColorCase { get; set; }
        public VerificationColorCase VerificationColorCase { get; set; }
        public string TableHeader { get; set; }
        public string PlottedPropertyName { get; set; }
        public List<string> LegendEntries { get; set; }
        public int LegendNumberOfDecimals { get; set; }
        public string Unit { get; set; }
        public string Description { get; set; }
        public ColorCodeStructuralPartMode StructuralPartMode { get; set; }
        public bool Is3d { get; set; }
        public bool IsDetailedResultPlot { get; set; }
        public bool LegendUpdated { get; set; }
        public int ViewCaseIndexToOverrideVisibility { get; set; }

        /// <summary>
        /// Returns true only for the three global-model modes listed. Every other mode returns
        /// false, including the constructor default CrossSectionPartOnly.
        /// </summary>
        public static bool IsGlobalModel(ColorCodeStructuralPartMode structuralPartMode)
        {
            switch (structuralPartMode)
            {
                case ColorCodeStructuralPartMode.GlobalModel:
                case ColorCodeStructuralPartMode.GlobalModelCrossSectionPartOnly:
                case ColorCodeStructuralPartMode.GlobalModelInPlaneOnly:
                    return true;
                default:    
                    return false;
            }
        }
    }
}
