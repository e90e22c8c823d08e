/*
 * Classifies a bounding box by the sign of its Y extent, with Tolerance.Snap1D as the zero band: a
 * null box or a box lying flat at Y≈0 gives N, one entirely on the positive side gives P, one
 * entirely on the negative side gives S, and one spanning both sides gives N.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry.Extensions;

namespace GALDALOR.Commons.SurfaceGeometry.Extensions
{
    public static class IBoundingBoxExtensions
    {
        public static EnumSymmetry GetSymmetryForMappingOfGeneralPanel3d(this IBoundingBox boundingBox)
        {
            if (boundingBox == null) return EnumSymmetry.N;
            var pntMin = boundingBox.MinPoint.Y;

            var pntMax = boundingBox.MaxPoint.Y;
            if (pntMin > -Tolerance.Snap1D)
            {
                if (pntMax < Tolerance.Snap1D)
                {
                    return EnumSymmetry.N; // not good
                }
                return EnumSymmetry.P;
            }
            if (pntMax < Tolerance.Snap1D)
            {
                return EnumSymmetry.S;
            }
            return EnumSymmetry.N;
        }
    }
}
