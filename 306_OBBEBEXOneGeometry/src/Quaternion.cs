using System;

namespace OBBEBEX.One.Geometry
{
    /// <summary>
    /// A rotation, held as a unit quaternion.
    /// </summary>
    public struct Quaternion
    {
        /// <summary>
        /// The rotation by <paramref name="angleInDegrees"/> about <paramref name="axisOfRotation"/>.
        /// </summary>
        public Quaternion(Vector3D axisOfRotation, double angleInDegrees)
        {
            axisOfRotation.Normalize();
            double half = angleInDegrees * Math.PI / 360;
            double sin = Math.Sin(half);
            this.X = axisOfRotation.X * sin;
            this.Y = axisOfRotation.Y * sin;
            this.Z = axisOfRotation.Z * sin;
            this.W = Math.Cos(half);
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public double W { get; set; }
    }
}
