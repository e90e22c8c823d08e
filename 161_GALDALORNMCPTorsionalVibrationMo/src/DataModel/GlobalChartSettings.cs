using System;
using System.ComponentModel;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    /// <summary>
    /// Chart settings of the model for all result charts: the display setting (legend box,
    /// nominal speed limit, barred speed range, tuning mode information), the axes of the time
    /// and frequency domain charts and the plot colours of the frequency domain charts.
    /// </summary>
    [Serializable]
    public class GlobalChartSettings
    {
        public DisplaySetting DisplaySetting { get; set; } = new DisplaySetting();

        public AxisSetting TimeDomainAxisX { get; set; } = new AxisSetting();

        public AxisSetting FreqDomainAxisX { get; set; } = new AxisSetting();

        public AxisSetting FreqDomainAxisY { get; set; } = new AxisSetting();

        public PlotColorSettings FreqDomainPlotColors { get; set; } = new PlotColorSettings();
    }

    /// <summary>
    /// Display setting of the result charts; the texts are enum descriptions.
    /// </summary>
    [Serializable]
    public class DisplaySetting
    {
        public bool ShowLegendBox { get; set; } = true;

        public string DockArea { get; set; } = "Bottom";

        public string LegendBoxFormat { get; set; } = "Cut off";

        public int CutOffLength { get; set; } = 20;

        public int WordWrapLength { get; set; } = 20;

        public bool ShowNominalSpeedLimit { get; set; } = true;

        public bool ShowBSR { get; set; } = true;

        public string ResultsRelatedBSR { get; set; } = "Calculation results";

        public bool ShowTuningModeInfo { get; set; } = true;
    }

    /// <summary>
    /// Colour names of the first six plot lines and of the criteria lines; an empty name keeps the
    /// chart's own colour.
    /// </summary>
    [Serializable]
    public class PlotColorSettings
    {
        public string Line1Color { get; set; }

        public string Line2Color { get; set; }

        public string Line3Color { get; set; }

        public string Line4Color { get; set; }

        public string Line5Color { get; set; }

        public string Line6Color { get; set; }

        public string CriteriaLineColor { get; set; } = "Red";
    }

    public enum DockAreaEnum
    {
        [Description("Top")]
        Top,
        [Description("Bottom")]
        Bottom,
        [Description("Left")]
        Left,
        [Description("Right")]
        Right
    }

    public enum LegendBoxFormatEnum
    {
        [Description("Cut off")]
        CutOff,
        [Description("Word wrap")]
        WordWrap
    }

    /// <summary>
    /// Charts that show the barred speed range: all calculation results, or only those over the
    /// allowable limit.
    /// </summary>
    public enum BSRRelevantResultsEnum
    {
        [Description("Calculation results")]
        calculationResults,
        [Description("Compliance results")]
        complianceResults
    }
}
