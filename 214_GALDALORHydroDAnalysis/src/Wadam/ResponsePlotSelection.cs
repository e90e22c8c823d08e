using System.Diagnostics;

namespace GALDALOR.HydroD.Analysis.Wadam;

internal sealed record ResponsePlotSelection(
    WadamAnalysis.WadamPlotType PlotType,
    ResponseComponent[] Components,
    string GroupLabel) : QuickPlotSelection(PlotType)
{
    public ResponseComponent[] Components { get; init; } = Components;
    public string GroupLabel { get; init; } = GroupLabel;

    /// <summary>
    /// Series names follow the order of Components; a value outside the six rigid-body motions
    /// throws.
    /// </summary>
    public override List<string> DataSeriesNames =>
        Components.Select(c => c switch
        {
            ResponseComponent.SurgeX => "Surge",
            ResponseComponent.SwayY => "Sway",
            ResponseComponent.HeaveZ => "Heave",
            ResponseComponent.RollRx => "Roll",
            ResponseComponent.PitchRy => "Pitch",
            ResponseComponent.YawRz => "Yaw",
            _ => throw new UnreachableException()
        }).ToList();

    public override string SubtitleLabel => GroupLabel;
}
