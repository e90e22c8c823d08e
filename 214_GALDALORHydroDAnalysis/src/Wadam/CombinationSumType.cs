/*
 * Lists sum-frequency combinations for WadamAnalysis.CombiSumType, whose default is SingleSum.
 */
namespace GALDALOR.HydroD.Analysis.Wadam;

public enum CombinationSumType
{
    SingleSum, DoubleSum
}
