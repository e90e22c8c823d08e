using System.Runtime.CompilerServices;
using GALDALOR.HydroD.HydroModeling;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis.Wadam;

public class WADAMA1
{
    /// <summary>
    /// Unlike the other card names this one is a const, so it is copied into callers when they are
    /// compiled.
    /// </summary>
    public const string CardName = "WADAMA1";

    [MethodImpl(MethodImplOptions.NoInlining)]
    public static string GetCardBlock(WadamAnalysis wadamAnalysis, DatabaseUnits databaseUnits)
    {
        // Returns null, so no analysis control text is produced.
        return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static int GetSectionalLoadsComponents(WadamAnalysis wadamAnalysis)
    {
        return 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static int GetSaveRestartParameter(WadamAnalysis wadamAnalysis)
    {
        return 0;
    }

    /// <summary>
    /// One quadratic damping coefficient for each of the six rigid-body degrees of freedom.
    /// </summary>
    private record QuadraticDampingComponents(double Surge, double Sway, double Heave, double Roll, double Pitch, double Yaw);

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static QuadraticDampingComponents GetQuadraticDumpingComponents(WadamAnalysis wadamAnalysis,
        DatabaseUnits databaseUnits)
    {
        // Returns null, so callers must check before reading any component.
        return null;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static int GetWaveDriftDampingComponent(WadamAnalysis wadamAnalysis)
    {
        return 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static int GetFluctuatingHydrostaticComponent(WadamAnalysis wadamAnalysis)
    {
        return 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static (int InputMode, double ExtinctionCoefficientA1, double ExtinctionCoefficientA2, int ExtinctionCoefficientA3)
        GetRollDampingComponents(WadamAnalysis wadamAnalysis)
    {
        // Returns default: every field of the tuple is zero.
        return default;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static int GetDampingMatricesComponent(WadamAnalysis wadamAnalysis)
    {
        // Like the other component helpers here, always returns zero.
        return 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static int GetGlobalResponseResultFileComponent(WadamAnalysis wadamAnalysis)
    {
        return 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static int GetLoadTransfersComponent(WadamAnalysis wadamAnalysis)
    {
        return 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static int GetPanelModelSymmetryComponent(WadamAnalysis wadamAnalysis)
    {
        return 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static int GetDriftTypeComponent(WadamAnalysis wadamAnalysis)
    {
        // Always returns zero whatever the analysis settings.
        return 0;
    }
}
