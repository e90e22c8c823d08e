using System;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;


namespace GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D
{
    /// <summary>
    /// IVector2D, only implements the numerical stuff, no point functions or similar
    /// </summary>
    [System.Serializable]
    public class Vector2D : IVector2D
    {
        private double _x;
        private double _y;

        public Vector2D() { }
        public Vector2D(double x, double y) { X = x; Y = y; }

        public double X
        {
            get { return _x; }
            set { _x = value; }
        }

        public double Y
        {
            get { return _y; }
            set { _y = value; }
        }

        /// <summary>
        /// Both overloads place the vectors in the XY plane with Z = 0 and let the 3D library
        /// measure the angle.
        /// </summary>
        public static double AngleBetween(Vector2D v1, Vector2D v2)
        {
            return Vector3D.AngleBetween(new Vector3D(v1.X, v1.Y, 0.0), new Vector3D(v2.X, v2.Y, 0.0));
        }

        public static double AngleBetween(IVector2D v1, IVector2D v2)
        {
            return Vector3D.AngleBetween(new Vector3D(v1.X, v1.Y, 0.0), new Vector3D(v2.X, v2.Y, 0.0));
        }

        public static double DotProduct(IVector2D v1, IVector2D v2)
        {
            // With Z = 0 this equals X1*X2 + Y1*Y2, e.g. (1,2)·(3,4) = 11.
            return Vector3D.DotProduct(new Vector3D(v1.X, v1.Y, 0.0), new Vector3D(v2.X, v2.Y, 0.0));
        }

        public void Normalize()
        {
            // Normalisation goes through the 3D type with Z = 0, so the X and Y of the result form
            // the 2D unit vector.
            Vector3D n = new Vector3D(_x, _y, 0.0);
            n = n.Normalized();
            _x = n.X;
            _y = n.Y;
        }

        public void Negate() { _x *= -1; _y *= -1; }

        public double LengthSquared
        {
            get { return _x * _x + _y * _y; }
        }

        public double Length
        {
            get { return Math.Sqrt(LengthSquared); }
        }

        /// <summary>
        /// Operators always return a new vector and leave their operands unchanged.
        /// </summary>
        public static Vector2D operator *(Vector2D vector, double scalar) { return new Vector2D(vector._x * scalar, vector._y * scalar); }
        public static Vector2D operator *(double scalar, Vector2D vector) { return new Vector2D(vector._x * scalar, vector._y * scalar); }
        /// <summary>
        /// Dividing by zero does not throw; double arithmetic yields infinity or NaN components.
        /// </summary>
        public static Vector2D operator /(Vector2D vector, double scalar) { return new Vector2D(vector._x / scalar, vector._y / scalar); }
        public static Vector2D operator +(Vector2D vector1, Vector2D vector2) { return new Vector2D(vector1._x + vector2._x, vector1._y + vector2._y); }
        public static Vector2D operator -(Vector2D vector1, Vector2D vector2) { return new Vector2D(vector1._x - vector2._x, vector1._y - vector2._y); }

        private static double GetAngleWithPositiveFirstAxis(IVector2D v)
        {
            // Both components within tolerance means the vector has no usable direction, so it
            // gets angle 0 instead of an arbitrary Atan2 result.
            if (Math.Abs(v.X) < Tolerance.Default && Math.Abs(v.Y) < Tolerance.Default)
            {
                return 0.0;
            }
            var angle = Math.Atan2(v.Y, v.X);
            // Atan2 returns (-pi, pi]; adding 2pi to negatives maps every angle into [0, 2pi),
            // e.g. -pi/2 becomes 3pi/2.
            if (angle < 0.0)
            {
                angle += 2.0 * Math.PI;
            }
            return angle;
        }
        /// <summary>
        /// checks if the second vector is turning clockwise related to the first direction. (only the direction matter, length not important)
        /// </summary>
        /// <param name="v1">first vector</param>
        /// <param name="v2">second vector</param>
        public static bool DoTheVectorsTurnClockwise(IVector2D v1, IVector2D v2)
        {
            var angle1 = GetAngleWithPositiveFirstAxis(v1);
            var angle2 = GetAngleWithPositiveFirstAxis(v2);
            // A difference above pi means the shorter turn crosses the positive X axis, so the
            // plain comparison would be inverted. Example: 0.1 to 6.0 is clockwise. Exactly
            // opposite vectors fall through to the plain comparison.
            var d = Math.Abs(angle1 - angle2);
            if (d > Math.PI && angle1 < Math.PI)
            {
                return true;
            }

            if (d > Math.PI && angle2 < Math.PI)
            {
                return false;
            }
            return angle2 < angle1;
        }

        /// <summary>
        /// Create vector orthogeonal to in input direction on the right side (angle between v1 vecotr and returned vector is -90 degrees (-2 pi / 4))
        /// </summary>
        /// <param name="baseVector">vector to be eprpendicular to</param>
        /// <param name="length">length of returned vector</param>
        /// <returns>Vector orthogonal to the vase vector at the right side</returns>
        public static Vector2D CreateOrthogonalVectorRight(IVector2D baseVector, double length)
        {
            // (x, y) becomes (y, -x), e.g. (1,0) gives (0,-1); normalising first makes the result
            // length independent of the input length.
            var orthogonalVector = new Vector2D(baseVector.Y, -1.0 * baseVector.X);
            orthogonalVector.Normalize();
            return orthogonalVector * length;
        }

        /// <summary>
        /// Create vector orthogeonal to in input direction on the left side (angle between v1 vecotr and returned vector is 90 degrees (2 pi / 4))
        /// </summary>
        /// <param name="baseVector">vector to be eprpendicular to</param>
        /// <param name="length">length of returned vector</param>
        /// <returns>Vector orthogonal to the vase vector at the left side</returns>
        public static Vector2D CreateOrthogonalVectorLeft(IVector2D baseVector, double length)
        {
            // (x, y) becomes (-y, x), e.g. (1,0) gives (0,1).
            var orthogonalVector = new Vector2D(-1.0 * baseVector.Y, baseVector.X);
            orthogonalVector.Normalize();
            return orthogonalVector * length;
        }

        /// <summary>
        /// Outputs a string reprsentatipn of the vector
        /// </summary>
        public override string ToString()
        {
            return "Vector2D(" + this.X.ToString() + ";" + this.Y.ToString() + ")";
        }
    }
}
