using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Mathematics;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    public static class MatrixExtensions
    {
        /// <summary>
        /// Projects a vector a on to a vector b
        /// </summary>
        public static double Project(this Matrix matrix, Vector3D a, Vector3D b)
        {
            // http://en.wikipedia.org/wiki/Projection_%28linear_algebra%29
            var magnitude = Vector3D.DotProduct(a, b) / b.Length;

            return magnitude;
        }
    }
}
