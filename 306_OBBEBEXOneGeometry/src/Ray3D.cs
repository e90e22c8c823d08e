namespace OBBEBEX.One.Geometry
{
    /// <summary>
    /// Half line from Origin along Direction.
    /// </summary>
    public struct Ray3D
    {
        public Ray3D(Point3D origin, Vector3D direction)
        {
            Origin = origin;
            Direction = direction;
        }

        public Point3D Origin { get; set; }
        public Vector3D Direction { get; set; }

        /// <summary>
        /// Where the line of the ray meets the plane; undefined when it runs parallel to it.
        /// </summary>
        public Point3D GetIntersection(Plane plane)
        {
            double denominator = Vector3D.DotProduct(plane.Normal, Direction);
            if (denominator == 0)
            {
                return Point3D.Undefined;
            }

            double t = Vector3D.DotProduct(plane.Normal, plane.Position - Origin) / denominator;
            return Origin + t * Direction;
        }
    }
}
