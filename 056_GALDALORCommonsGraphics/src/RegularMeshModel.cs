using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Represents a 3D regular mesh, by definition has rows and columns
    /// </summary>
    public class RegularMeshModel : GeometryModel
    {
        private Point3D[,] points;
        private double[,] values;

        /// <summary>
        /// Constructor for the class
        /// </summary>
        /// <param name="factory"></param>
        public RegularMeshModel(IGraphicsFactory factory)
            : base(factory)
        {
        }

        /// <summary>
        /// 2D array containing the vertices of the regular mesh
        /// </summary>
        public Point3D[,] Points
        {
            get { return points; }
            set { SetValue(ref points, value, "Points", PropertyChangeFlags.AffectsGeometry); }
        }

        /// <summary>
        /// 2D array of values used as texture coordinates, e.g. for a colormap
        /// </summary>
        public double[,] Values
        {
            get { return values; }
            set { SetValue(ref values, value, "Values", PropertyChangeFlags.AffectsGeometry); }
        }

        /// <summary>
        /// Updates this model's geometry
        /// </summary>
        protected override void UpdateGeometry()
        {
            // Without points there is nothing to mesh, so the geometry is cleared.
            if (points == null)
            {
                Geometry = null;
                return;
            }

            // With no values the mesh is built without texture coordinates.
            Point[,] uvs = null;
            if (values != null)
            {
                // Values must have the same dimensions as Points, since each value becomes the
                // texture coordinate of the matching vertex.
                int n = values.GetUpperBound(0) + 1;
                int m = values.GetUpperBound(1) + 1;
                uvs = new Point[n, m];
                for (int i = 0; i < n; i++)
                {
                    for (int j = 0; j < m; j++)
                    {
                        // The value is written to both u and v so a one-dimensional colormap
                        // texture can be sampled along either axis.
                        uvs[i, j] = new Point(values[i, j], values[i, j]);
                    }
                }
            }

            MeshGeometryBuilder builder = new MeshGeometryBuilder(false, true);
            builder.AddRegularMesh(points, uvs, false, false);
            Geometry = builder.ToMeshGeometry(Factory);
        }
    }
}
