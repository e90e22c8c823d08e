/*
 * Builds a flat rectangular grid mesh from a center, a length, a width, two direction vectors and
 * a division count. Each property setter goes through SetValue with the AffectsGeometry flag.
 * UpdateGeometry turns the current values into a (Divisions+1) by (Divisions+1) grid of points and
 * texture coordinates, which MeshGeometryBuilder converts into the model's geometry.
 */
using System;
using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Represents a 3D model of a rectangle.
    /// </summary>
    public class RectangleModel : GeometryModel
    {
        private Point3D center;
        private double length;
        private Vector3D lengthDirection;
        private Vector3D updirection;
        private double width;
        private int divisions;

        /// <summary>
        /// The defaults are one division, length along +Y and up along +Z, so the width axis is +X.
        /// Length and width start at zero, so no geometry is produced until both are positive.
        /// </summary>
        public RectangleModel(IGraphicsFactory factory)
            : base(factory)
        {
            divisions = 1;
            lengthDirection = new Vector3D(0, 1, 0);
            updirection = new Vector3D(0, 0, 1);
        }

        /// <summary>
        /// Center of the rectangle
        /// </summary>
        public Point3D Center
        {
            get { return center; }
            set { SetValue(ref center, value, "Center", PropertyChangeFlags.AffectsGeometry); }
        }

        /// <summary>
        /// Length of the rectangle
        /// </summary>
        public double Length
        {
            get { return length; }
            set { SetValue(ref length, value, "Length", PropertyChangeFlags.AffectsGeometry); }
        }

        /// <summary>
        /// Unit vector direction for the rectangle's length
        /// </summary>
        public Vector3D LengthDirection
        {
            get { return lengthDirection; }
            set { SetValue(ref lengthDirection, value, "LengthDirection", PropertyChangeFlags.AffectsGeometry); }
        }

        /// <summary>
        /// Unit vector direction for the rectangle's "up" facing side
        /// </summary>
        public Vector3D UpDirection
        {
            get { return updirection; }
            set { SetValue(ref updirection, value, "UpDirection", PropertyChangeFlags.AffectsGeometry); }
        }

        /// <summary>
        /// Width of the rectangle
        /// </summary>
        public double Width
        {
            get { return width; }
            set { SetValue(ref width, value, "Width", PropertyChangeFlags.AffectsGeometry); }
        }

        /// <summary>
        /// Number of divisions of the rectangle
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
            // Non-positive sizes or fewer than one division clear the geometry; the division check
            // also keeps d - 1 at 1 or more for the divisions below.
            if (Length <= 0 || Width <= 0 || divisions < 1)
            {
                Geometry = null;
                return;
            }

            Vector3D l = lengthDirection;
            l.Normalize();
            // The width axis is LengthDirection × UpDirection, so the two must not be parallel.
            // Both axes are normalized here, so neither input needs unit length.
            Vector3D w = Vector3D.CrossProduct(lengthDirection, updirection);
            w.Normalize();

            int d = divisions + 1;
            Point3D[,] points = new Point3D[d, d];
            Point[,] uvs = new Point[d, d];
            for (int i = 0; i < d; i++)
            {
                // Rows run from +Length/2 at i = 0 to -Length/2 at the last row, and columns run
                // from -Width/2 to +Width/2. With Divisions 2 and Length 4, d is 3 and the row
                // offsets are 2, 0 and -2.
                double il = length * (0.5 - i / (double)(d - 1));
                for (int j = 0; j < d; j++)
                {
                    double jw = width * (j / (double)(d - 1) - 0.5);
                    points[i, j] = this.center + w * jw + l * il;
                    // Texture coordinates span 0 to 1 in both grid directions, with the row index
                    // first.
                    uvs[i, j] = new Point(i / (double)(d - 1), j / (double)(d - 1));
                }
            }

            MeshGeometryBuilder builder = new MeshGeometryBuilder(false, true);
            builder.AddRegularMesh(points, uvs, false, false);
            Geometry = builder.ToMeshGeometry(Factory);
        }
    }
}
