using OBBEBEX.Sigma.Quantities.Json;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis.Wadam;

/// <summary>
/// Data fields of a complex matrix part (either real or imaginary)
/// </summary>
public record AddedMassPlotData : PlotDataPoint
{
    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public Mass A11 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public Mass A12 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public Mass A13 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassLength A14 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassLength A15 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassLength A16 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public Mass A21 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public Mass A22 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public Mass A23 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassLength A24 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassLength A25 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassLength A26 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public Mass A31 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public Mass A32 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public Mass A33 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassLength A34 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassLength A35 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassLength A36 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassLength A41 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassLength A42 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassLength A43 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassMomentOfInertia A44 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassMomentOfInertia A45 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassMomentOfInertia A46 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassLength A51 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassLength A52 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassLength A53 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassMomentOfInertia A54 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassMomentOfInertia A55 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassMomentOfInertia A56 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassLength A61 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassLength A62 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassLength A63 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassMomentOfInertia A64 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassMomentOfInertia A65 { get; init; }

    /// <summary>
    /// This is the underlying measured unit
    /// </summary>
    [YAxisDataField]
    public MassMomentOfInertia A66 { get; init; }
}
