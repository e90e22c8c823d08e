/*
 * Describes an ellipsoid by its center, three radii and a division count. Every setter goes
 * through SetValue marked as affecting geometry, and UpdateGeometry rebuilds the mesh from these
 * fields with a builder that keeps both normals and texture coordinates.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Represents a 3D model of an ellipsoid with its radii along x, y and z.
    /// </summary>
    public class EllipsoidModel : GeometryModel
    {
        private Point3D center;
        private double radiusX;
        private double radiusY;
        private double radiusZ;
        private int divisions;

        public EllipsoidModel(IGraphicsFactory factory)
            : base(factory)
        {
            // With 20 divisions, AddEllipsoid makes 20 steps around and 10 from pole to pole,
            // which gives 11 rows of 21 points.
            divisions = 20;
        }

        public Point3D Center
        {
            get { return center; }
            set { SetValue(ref center, value, "Center", PropertyChangeFlags.AffectsGeometry); }
        }

        public double RadiusX
        {
            get { return radiusX; }
            set { SetValue(ref radiusX, value, "RadiusX", PropertyChangeFlags.AffectsGeometry); }
        }

        public double RadiusY
        {
            get { return radiusY; }
            set { SetValue(ref radiusY, value, "RadiusY", PropertyChangeFlags.AffectsGeometry); }
        }

        public double RadiusZ
        {
            get { return radiusZ; }
            set { SetValue(ref radiusZ, value, "RadiusZ", PropertyChangeFlags.AffectsGeometry); }
        }

        public int Divisions
        {
            get { return divisions; }
            set { SetValue(ref divisions, value, "Divisions", PropertyChangeFlags.AffectsGeometry); }
        }

        /// <summary>
        /// A radius that is not positive clears the geometry.
        /// </summary>
        protected override void UpdateGeometry()
        {
            // The radii start at zero, so a new model has no geometry until all three are set
            // above zero.
            if (RadiusX <= 0 || RadiusY <= 0 || RadiusZ <= 0)
            {
                Geometry = null;
                return;
            }

            // Asks for normals and texture coordinates, so each vertex gets its computed normal
            // and a (u, v) pair.
            MeshGeometryBuilder builder = new MeshGeometryBuilder(true, true);
            builder.AddEllipsoid(center, radiusX, radiusY, radiusZ, divisions);
            // Each update replaces the mesh with a fresh one; geometry from an earlier build is
            // not extended.
            Geometry = builder.ToMeshGeometry(Factory);
        }
    }
}
