/*
 * Approximates a curve's length by sampling points on it and adding up the straight distances
 * between neighbouring points. With fewer than two points the loop does not run and the length is
 * 0.
 */
using GALDALOR.Commons.SurfaceGeometry;
using System.Linq;

namespace OcxImport.ExtensionMethods
{
    public static class CurveUvExtensionMethods
    {
        public static double GetApproximatedLength(this CurveUV curve, int numberOfPointsOnCurve = 100)
        {
            var points = curve.GetPointList3D(numberOfPointsOnCurve, true, true, false, 0.1).ToArray();
            var length = 0.0;
            for (var i = 0; i < points.Length - 1; i++)
            {
                length += points[i].DistanceTo(points[i + 1]);
            }

            return length;
        }
    }
}
