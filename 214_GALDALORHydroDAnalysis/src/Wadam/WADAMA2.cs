using System.Runtime.CompilerServices;
using GALDALOR.Commons.Mathematics;
using GALDALOR.HydroD.Core.Environment;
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
        // Returns null for every analysis and unit set.
        return null;
    }
}
