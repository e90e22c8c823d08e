/*
 * Cone surface running from Origin to Tip, with a separate radius at each end; both radii start at
 * 0.0 until set.
 */
using OBBEBEX.One.Geometry;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel;

public class Cone3D : SurfaceBase
{
    public Point3D Origin { get; set; }                          // Point3D 1..1
    public Point3D Tip { get; set; }                             // Point3D 1..1
    public double BaseRadius { get; set; } = 0.0;                // double 1..1
    public double TipRadius { get; set; } = 0.0;                 // double 1..1
}
