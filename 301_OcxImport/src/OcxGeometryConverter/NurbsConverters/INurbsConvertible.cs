/*
 * Turns an OCX NURBS of type T into Point3D control points and arrays of knots and weights, with a
 * separate validation check.
 */
namespace OcxImport.OcxGeometryConverter.NurbsConverters
{
    using System.Collections.Generic;

    using OBBEBEX.One.Geometry;

    using OcxReader.OcxConceptModel;

    public interface INurbsConvertible<T> where T : Nurbs
    {
        List<Point3D> ConvertControlPoints(T nurbs);

        double[] ConvertKnots(T nurbs);

        double[] ConvertWeights(T nurbs);

        void Validate(T nurbs);
    }
}
