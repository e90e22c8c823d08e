namespace OBBEBEX.One.Geometry
{
    /// <summary>
    /// A plane with its own coordinate system: origin at Position, z along Normal. For a normal
    /// along global Z the local x and y axes are the global ones.
    /// </summary>
    public class OrientedPlane
    {
        public OrientedPlane(Point3D position, Vector3D normal)
        {
            Position = position;
            Normal = normal;

            Vector3D n = normal;
            n.Normalize();
            // Local x is taken perpendicular to global Y (global X when the normal is along Z);
            // a normal along Y takes local x perpendicular to global Z instead.
            Vector3D xAxis = Vector3D.CrossProduct(Vector3D.UnitY, n);
            if (xAxis.LengthSquared < 1e-12)
            {
                xAxis = Vector3D.CrossProduct(n, Vector3D.UnitZ);
            }

            xAxis.Normalize();
            Vector3D yAxis = Vector3D.CrossProduct(n, xAxis);
            LocalToGlobal = Matrix3D.FromVectorsAndOffset(xAxis, yAxis, n, (Vector3D)position);
            InputToGlobal = LocalToGlobal.Inverse();
        }

        public Point3D Position { get; private set; }

        public Vector3D Normal { get; private set; }

        public Plane Plane
        {
            get { return new Plane(Position, Normal); }
        }

        /// <summary>
        /// Maps plane coordinates to global ones.
        /// </summary>
        public Matrix3D LocalToGlobal { get; private set; }

        /// <summary>
        /// Maps global points into the plane's coordinates, where Z is the signed height above
        /// the plane.
        /// </summary>
        public Matrix3D InputToGlobal { get; private set; }

        /// <summary>
        /// The plane carried by the transform; the normal follows the inverse transpose and is
        /// normalized.
        /// </summary>
        public OrientedPlane Transform(Matrix3D transform)
        {
            Matrix3D inverse = transform.Inverse();
            Vector3D n = Normal;
            Vector3D normal = new Vector3D(
                inverse.M11 * n.x + inverse.M12 * n.y + inverse.M13 * n.z,
                inverse.M21 * n.x + inverse.M22 * n.y + inverse.M23 * n.z,
                inverse.M31 * n.x + inverse.M32 * n.y + inverse.M33 * n.z);
            normal.Normalize();
            return new OrientedPlane(transform.Transform(Position), normal);
        }
    }
}
