/*
 * Plain 2D vector with settable X and Y and a Euclidean length, whose operators return new vectors
 * rather than changing their operands.
 */
using System;

namespace GALDALOR.Nauticus.Hull.Basis.Trigonometry
{
    public class Vector2Dnet
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Length
        {
            get
            {
                return Math.Sqrt(X * X + Y * Y);
            }
        }
        public Vector2Dnet()
        {
        }

        public Vector2Dnet(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Z part of the 3D cross product, equal to twice the signed triangle area: (1, 0) and (0,
        /// 1) give 1, and the reversed order gives -1. Zero means the vectors are parallel.
        /// </summary>
        static public double CrossProduct(Vector2Dnet vector1, Vector2Dnet vector2)
        {
            return vector1.X * vector2.Y - vector1.Y * vector2.X;
        }

        public static Vector2Dnet operator +(Vector2Dnet vector1, Vector2Dnet vector2)
        {
            return new Vector2Dnet(vector1.X + vector2.X, vector1.Y + vector2.Y);
        }

        public static Vector2Dnet operator -(Vector2Dnet vector1, Vector2Dnet vector2)
        {
            return new Vector2Dnet(vector1.X - vector2.X, vector1.Y - vector2.Y);
        }

        /// <summary>
        /// Dividing by 0 follows IEEE double rules and yields infinities or NaN rather than
        /// throwing.
        /// </summary>
        public static Vector2Dnet operator /(Vector2Dnet vector, double scalar)
        {
            return new Vector2Dnet(vector.X / scalar, vector.Y / scalar);
        }
    }
}
