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
        // One card per filled compartment of the loading condition: its number, fill state, fluid density, the point
        // where its pressure is zero and the pressure gradient (database units). Empty compartments carry no card.
        var lc = wadamAnalysis.LoadingCondition.Value;
        if (lc?.CompartmentResults == null)
            return string.Empty;
        var sb = new System.Text.StringBuilder();
        for (int i = 0; i < lc.CompartmentResults.Count; i++)
        {
            var cr = lc.CompartmentResults[i];
            var fill = GetFillLevel(cr.ActualFillingFraction);
            if (fill == Fill.Empty)
                continue;
            var computeFluidDynamic = wadamAnalysis.IncludeDynamicsOfInternalFluid && fill == Fill.Partial && cr.HasFreeSurface;
            var values = new List<double> { i + 1, (int)fill, cr.FluidDensity.ConvertTo(databaseUnits.DensityUnit) };
            ComputeZeroPressurePoint(values, cr, cr.Compartment, lc, computeFluidDynamic, databaseUnits);
            ComputeGradientPressurePoint(values, cr, cr.Compartment, computeFluidDynamic, databaseUnits, wadamAnalysis.GetGravity().GetValueOrDefault());
            sb.Append(Formatters.Card(CardName, values.ToArray()));
        }
        return sb.ToString();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ComputeZeroPressurePoint(List<double> values, CompartmentResult cr, Compartment cp,
        LoadingCondition lc, bool computeFluidDynamic, DatabaseUnits databaseUnits)
    {
        // A full tank's top point, else the free surface above the fluid's centre; a tank whose fluid moves (dynamics
        // computed by Wadam) marks it 1.
        values.Add(computeFluidDynamic ? 1 : 0);
        if (GetFillLevel(cr.ActualFillingFraction) == Fill.Full && cp != null)
        {
            var top = cp.GetGlobalTopPoint(lc);
            values.Add(top.X.ConvertTo(databaseUnits.LengthUnit));
            values.Add(top.Y.ConvertTo(databaseUnits.LengthUnit));
            values.Add(top.Z.ConvertTo(databaseUnits.LengthUnit));
            return;
        }
        values.Add(cr.CenterOfVolumeX.ConvertTo(databaseUnits.LengthUnit));
        values.Add(cr.CenterOfVolumeY.ConvertTo(databaseUnits.LengthUnit));
        values.Add(cr.FreeSurfaceGlobalZ.ConvertTo(databaseUnits.LengthUnit));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static void ComputeGradientPressurePoint(List<double> values, CompartmentResult cr, Compartment cp, bool computeFluidDynamic,
        DatabaseUnits databaseUnits, QuantityTypes.Acceleration gravity)
    {
        // Static pressure grows downwards by density times the location's gravity (as the WADAMA2 card writes it); a
        // tank whose fluid moves gets none here.
        var gradient = computeFluidDynamic ? 0 : cr.FluidDensity.ConvertTo(databaseUnits.DensityUnit) * gravity.ConvertTo(databaseUnits.AccelerationUnit);
        values.Add(0);
        values.Add(0);
        values.Add(-gradient);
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
        if (ff.Value <= 0)
            return Fill.Empty;
        return ff.Value >= 1 ? Fill.Full : Fill.Partial;
    }
}
