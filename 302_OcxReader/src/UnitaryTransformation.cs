using OBBEBEX.One.Geometry;
using OcxReader.OcxConceptModel;

namespace OcxReader.Tools
{
    /// <summary>
    /// The identity frame: origin at zero, primary axis X, secondary axis Y.
    /// </summary>
    public static class UnitaryTransformation
    {
        public static Transformation Get()
        {
            return new Transformation
            {
                Origin = new Point3D(0, 0, 0),
                PrimaryAxis = new Vector3D(1, 0, 0),
                SecondaryAxis = new Vector3D(0, 1, 0)
            };
        }
    }
}
