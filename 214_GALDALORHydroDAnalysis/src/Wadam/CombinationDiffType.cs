/*
 * Lists difference-frequency combinations for WadamAnalysis.CombiDiffType, defaulting to
 * SingleDiff.
 */
namespace GALDALOR.HydroD.Analysis.Wadam;

public enum CombinationDiffType
{
    SingleDiff,

    SingleDoubleDiff
}
