/*
 * Converts an OCX curve into curve points, as a closed curve or in global or local coordinates, or
 * into UV curves. No method takes the curve as an argument, so each strategy holds the curve it
 * converts.
 */
namespace OcxImport.OcxGeometryConverter.OcxCurveConverter
{
    using System.Collections.Generic;

    using GALDALOR.Commons.SurfaceConcepts;
    using GALDALOR.Commons.SurfaceGeometry;

    using OcxReader.Interfaces;

    public interface IOcxCurveConversionStrategy
    {
        List<CurvePoint> ConvertToClosedCurve();

        List<CurvePoint> ConvertToGlobalCoords();

        List<CurvePoint> ConvertToCurvePointsInLocalCoords();

        List<CurveUVConcept> ConvertSegmentsToUvCurves();

        void ChangeDirection();

        void SetLogger(IOcxLogger logger);
    }
}
