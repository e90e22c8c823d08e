/*
 * Hole entity with an optional curve description and an optional parametric hole description.
 */
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel;

public class Hole2D : EntityBase
{
    public OcxCurve Curve2D { get; set; }                        // PCurve 0..1
    public ParametricHole2D ParametricHole2D { get; set; }       // ParametricHole2D 0..1
}
