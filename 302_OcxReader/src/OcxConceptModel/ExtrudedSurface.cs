/*
 * Surface built from a required base curve plus an optional sweep curve and an optional Sweep
 * giving direction and length.
 */
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel;

public class ExtrudedSurface : SurfaceBase
{
    public OcxCurve BaseCurve { get; set; }   // 1..1
    public OcxCurve SweepCurve { get; set; }   // 0..1
    public Sweep Sweep { get; set; }   // 0..1
}
