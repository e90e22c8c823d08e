using System.Runtime.CompilerServices;
using GALDALOR.Commons.Mathematics;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.HydroD.GraphicsModel;
using QuantityTypes;
using OBBEBEX.One.Geometry;

namespace GALDALOR.HydroD.Analysis.Wadam;

public class WADAMA2
{
    /// <summary>
    /// Card name for the second analysis control block.
    /// </summary>
    public static readonly string CardName = "WADAMA2";

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetCardBlock(WadamAnalysis wadamAnalysis, DatabaseUnits databaseUnits)
    {
        // The environment in database units: water depth (0 for none given: deep water), water density, gravity,
        // then the number of bodies.
        var depth = wadamAnalysis.GetWaterDepth();
        var density = wadamAnalysis.WaterDensity;
        var gravity = wadamAnalysis.GetGravity();
        return GALDALOR.Sesam.Commons.IO.Formatters.Card(CardName,
            depth?.ConvertTo(databaseUnits.LengthUnit) ?? 0,
            density?.ConvertTo(databaseUnits.DensityUnit) ?? 0,
            gravity?.ConvertTo(databaseUnits.AccelerationUnit) ?? 0,
            wadamAnalysis.BodyCount);
    }
}
