/*
 * Adds an optional Hole2D and an optional transformation to the base geometry representation.
 */
using OcxReader.OcxConceptModel.Attributes;

namespace OcxReader.OcxConceptModel;

public class Hole2DContour : GeometryRepresentationBase
{
    public Hole2D Hole2D { get; set; }                           // Hole2D 0..1
    public Transformation Transformation { get; set; }           // Transformation 0..1
}
