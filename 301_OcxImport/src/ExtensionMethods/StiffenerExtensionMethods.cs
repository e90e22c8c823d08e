using System;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry;
using OcxReader.OcxConceptModel;
using OcxImport.Interfaces;
using OcxImport.OcxGeometryConverter;

namespace OcxImport.ExtensionMethods
{
    public static class StiffenerExtensionMethods
    {
        /// <summary>
        /// Succeeds only for a straight trace line with at least one web direction. The plane is
        /// returned as three points: the first trace point, the last trace point, and the first
        /// point moved by the first web direction. In every other case plane stays null.
        /// </summary>
        public static bool IsWebPlane(this Stiffener stiffener, IOcxConverterFactory factory, out Tuple<Point3D, Point3D, Point3D> plane)
        {
            plane = null;
            if(stiffener == null)
            {
                return false;
            }

            var traceLine = StiffenedByConverter.GetStiffenerTraceLine(stiffener, factory);
            if (traceLine == null)
            {
                return false;
            }

            Curve curve = Curve.CreateIntersectionCurve();
            curve.AddCurvePoints(traceLine);
            curve.CreateCurveSegments();
            // If Inclination or WebDirection is null, the lifted comparison with 1 is false, so no
            // exception is thrown.
            if (curve.IsStraight(true) && stiffener.Inclination?.WebDirection?.Count >= 1)
            {
                var normal = stiffener.Inclination.WebDirection[0];
                plane = new Tuple<Point3D, Point3D, Point3D>(curve.CurvePoints[0].Point3D, curve.CurvePoints.Last().Point3D, curve.CurvePoints[0].Point3D + normal);
                return true;
            }

            return false;
        }
    }
}
