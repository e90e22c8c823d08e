namespace GALDALOR.Commons.SurfaceGeometry.Helpers;

/// <summary>
/// Continuity required where pieces meet.
/// </summary>
public enum EnumContinuityType
{
    C1,
    C0
}

/// <summary>
/// Where a cut is placed: at a deck bound, at a given value, or not at all.
/// </summary>
public enum EnumCutType
{
    DeckMin,
    DeckMax,
    AtValue,
    None,
    // names the FE analysis plugin's exporters (162) use
    VStaggered, zCut
}

public enum EnumPointGridType
{
    Uniform,
    KnucklePreserving,
    // names the FE analysis plugin's exporters (162) use
    EqualArcLengthBasedOnStreamFunction, QuadPointGrid, TableInput
}
