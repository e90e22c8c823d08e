using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Represents a 3D model of a sphere.
    /// </summary>
    public class SphereModel : GeometryModel
    {
        private Point3D center;
        private double diameter;
        private int divisions;

        /// <summary>
        /// Constructor for the class
        /// </summary>
        /// <param name="factory"></param>
        public SphereModel(IGraphicsFactory factory)
            : base(factory)
        {
            // Twenty divisions is the default tessellation; Divisions is passed to the builder
            // unchecked.
            divisions = 20;
        }

        /// <summary>
        /// Center of the sphere
        /// </summary>
        public Point3D Center
        {
            get { return center; }
            set { SetValue(ref center, value, "Center", PropertyChangeFlags.AffectsGeometry); }
        }

        /// <summary>
        /// Diameter of the sphere
        /// </summary>
        public double Diameter
        {
            get { return diameter; }
            set { SetValue(ref diameter, value, "Diameter", PropertyChangeFlags.AffectsGeometry); }
        }

        /// <summary>
        /// Number of divisions of the sphere
        /// </summary>
        public int Divisions
        {
            get { return divisions; }
            set { SetValue(ref divisions, value, "Divisions", PropertyChangeFlags.AffectsGeometry); }
        }

        /// <summary>
        /// Updates this model's geometry
        /// </summary>
        protected override void UpdateGeometry()
        {
            // Only a positive diameter yields a sphere; zero or negative clears the geometry.
            if (Diameter <= 0)
            {
                Geometry = null;
                return;
            }

            MeshGeometryBuilder builder = new MeshGeometryBuilder(true, true);
            // Center and diameter are used as given; unlike RectangleModel no lower bound on
            // divisions is checked here.
            builder.AddSphere(center, diameter, divisions);
            Geometry = builder.ToMeshGeometry(Factory);
        }
    }
}
