using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GALDALOR.HydroD.HydroModeling;
using Formatters = GALDALOR.Sesam.Commons.IO.Formatters;

namespace GALDALOR.HydroD.Analysis.Wadam;

/// <summary>
/// Builds the tank density input block; the card name is the key under which the block is written.
/// </summary>
public class HYDTDENS
{
    public static readonly string CardName = "HYDTDENS";

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetCardBlock(WadamAnalysis wadamAnalysis, DatabaseUnits databaseUnits)
    {
        // Returns null rather than an empty string, so callers must handle null before
        // concatenating.
        return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ComputeZeroPressurePoint(List<double> values, CompartmentResult cr, Compartment cp,
        LoadingCondition lc, bool computeFluidDynamic, DatabaseUnits databaseUnits)
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ComputeGradientPressurePoint(List<double> values, CompartmentResult cr, Compartment cp, bool computeFluidDynamic,
        DatabaseUnits databaseUnits)
    {
    }


    /// <summary>
    /// Fill state of a compartment, derived from its filling fraction.
    /// </summary>
    private enum Fill
    {
        Empty,
        Full,
        Partial
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static Fill GetFillLevel(QuantityTypes.Fraction ff)
    {
        // Always returns the default value, Empty, whatever the fraction.
        return default;
    }
}
