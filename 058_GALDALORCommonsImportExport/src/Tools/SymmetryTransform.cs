using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.ImportExport.Tools
{
    /// <summary>
    /// Mirrors the points and normals of a reflected panel instance in the symmetry plane given at construction (the
    /// centre plane XZ for a ship); without reflection they stay as they are.
    /// </summary>
    public class SymmetryTransform
    {
        private readonly EnumCoordinate _mirroredAxis;

        public SymmetryTransform(EnumUVPlane symmetryPlane)
        {
            _mirroredAxis = symmetryPlane == EnumUVPlane.XY ? EnumCoordinate.Z
                : symmetryPlane == EnumUVPlane.YZ ? EnumCoordinate.X : EnumCoordinate.Y;
        }

        public void TransformDueToSymmetry(ref Point3DS point, bool makeReflection)
        {
            if (makeReflection)
                point.SetCoordinate(_mirroredAxis, -point.GetCoordinate(_mirroredAxis));
        }

        public void TransformDueToSymmetry(ref Vector3DS vector, bool makeReflection)
        {
            if (!makeReflection) return;
            var point = new Point3DS(vector.X, vector.Y, vector.Z);
            TransformDueToSymmetry(ref point, true);
            vector = new Vector3DS(point.X, point.Y, point.Z);
        }
    }
}
