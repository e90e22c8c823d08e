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
        // The run's control switches, the roll damping and the quadratic damping (zeros when none).
        var roll = GetRollDampingComponents(wadamAnalysis);
        var quadratic = GetQuadraticDumpingComponents(wadamAnalysis, databaseUnits) ?? new QuadraticDampingComponents(0, 0, 0, 0, 0, 0);
        return GALDALOR.Sesam.Commons.IO.Formatters.Card(CardName,
            wadamAnalysis.DataCheckOnly ? 1 : 0,
            GetSaveRestartParameter(wadamAnalysis),
            GetSectionalLoadsComponents(wadamAnalysis),
            GetWaveDriftDampingComponent(wadamAnalysis),
            GetFluctuatingHydrostaticComponent(wadamAnalysis),
            GetDampingMatricesComponent(wadamAnalysis),
            GetGlobalResponseResultFileComponent(wadamAnalysis),
            GetLoadTransfersComponent(wadamAnalysis),
            GetPanelModelSymmetryComponent(wadamAnalysis),
            GetDriftTypeComponent(wadamAnalysis),
            roll.InputMode, roll.ExtinctionCoefficientA1, roll.ExtinctionCoefficientA2, roll.ExtinctionCoefficientA3,
            quadratic.Surge, quadratic.Sway, quadratic.Heave, quadratic.Roll, quadratic.Pitch, quadratic.Yaw);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static int GetSectionalLoadsComponents(WadamAnalysis wadamAnalysis)
    {
        // All six sectional load components where load cross sections are given.
        return wadamAnalysis.GetLoadCrossSectionList()?.Count > 0 ? 6 : 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static int GetSaveRestartParameter(WadamAnalysis wadamAnalysis)
    {
        // 0 without a restart, else the restart type counted from 1.
        return wadamAnalysis.UseSaveRestart ? (int)wadamAnalysis.SaveRestartType + 1 : 0;
    }

    /// <summary>
    /// One quadratic damping coefficient for each of the six rigid-body degrees of freedom.
    /// </summary>
    private record QuadraticDampingComponents(double Surge, double Sway, double Heave, double Roll, double Pitch, double Yaw);

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static QuadraticDampingComponents GetQuadraticDumpingComponents(WadamAnalysis wadamAnalysis,
        DatabaseUnits databaseUnits)
    {
        // The loading condition's quadratic damping in database units, when the analysis uses it; else null.
        var damping = wadamAnalysis.UseGlobalQuadraticCoefficients ? wadamAnalysis.LoadingCondition.Value?.FindFirst<QuadraticDamping>() : null;
        if (damping == null)
            return null;
        return new QuadraticDampingComponents(
            damping.Surge.ConvertTo(databaseUnits.ForceTimeSquaredDividedByLengthSquaredUnit),
            damping.Sway.ConvertTo(databaseUnits.ForceTimeSquaredDividedByLengthSquaredUnit),
            damping.Heave.ConvertTo(databaseUnits.ForceTimeSquaredDividedByLengthSquaredUnit),
            damping.Roll.ConvertTo(databaseUnits.ForceTimeSquaredLengthUnit),
            damping.Pitch.ConvertTo(databaseUnits.ForceTimeSquaredLengthUnit),
            damping.Yaw.ConvertTo(databaseUnits.ForceTimeSquaredLengthUnit));
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static int GetWaveDriftDampingComponent(WadamAnalysis wadamAnalysis)
    {
        return wadamAnalysis.WaveDriftDamping ? 1 : 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static int GetFluctuatingHydrostaticComponent(WadamAnalysis wadamAnalysis)
    {
        // The fluctuating gravity and pressure loads of a load transfer: 1 and 2, added.
        if (!wadamAnalysis.LoadTransfer)
            return 0;
        return (wadamAnalysis.LoadTransferIncludeFluctuatingGravity ? 1 : 0) + (wadamAnalysis.LoadTransferIncludeFluctuatingPressure ? 2 : 0);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static (int InputMode, double ExtinctionCoefficientA1, double ExtinctionCoefficientA2, int ExtinctionCoefficientA3)
        GetRollDampingComponents(WadamAnalysis wadamAnalysis)
    {
        // 1 for roll damping by the linearised model, 2 by stochastic linearisation; no extinction coefficients are
        // given by the analysis, so they stay zero.
        if (!wadamAnalysis.UseRollDamping)
            return default;
        return (wadamAnalysis.UseStochasticLinearization ? 2 : 1, 0, 0, 0);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static int GetDampingMatricesComponent(WadamAnalysis wadamAnalysis)
    {
        return wadamAnalysis.GetAdditionalMatrices() != null ? 1 : 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static int GetGlobalResponseResultFileComponent(WadamAnalysis wadamAnalysis)
    {
        // 0 without global response files, else their file type counted from 1.
        return wadamAnalysis.GlobalResponseFiles ? (int)wadamAnalysis.GlobalResponseFileType + 1 : 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static int GetLoadTransfersComponent(WadamAnalysis wadamAnalysis)
    {
        return wadamAnalysis.LoadTransfer ? (int)wadamAnalysis.LoadTransferFileType + 1 : 0;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static int GetPanelModelSymmetryComponent(WadamAnalysis wadamAnalysis)
    {
        // The panel model's symmetry planes: XZ 1, YZ 2, both 3.
        var panelModel = wadamAnalysis.GetHydroModel()?.GetPanelModel();
        if (panelModel == null)
            return 0;
        return (panelModel.SymmetryXZ ? 1 : 0) + (panelModel.SymmetryYZ ? 2 : 0);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static int GetDriftTypeComponent(WadamAnalysis wadamAnalysis)
    {
        // 0 without drift forces, 1 by pressure or control-surface integration, 2 by far-field integration.
        if (!wadamAnalysis.CalculateDriftForces)
            return 0;
        return wadamAnalysis.FarFieldIntegration ? 2 : 1;
    }
}
