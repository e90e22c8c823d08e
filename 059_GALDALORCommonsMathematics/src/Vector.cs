/*
 * Variable-length vector of doubles with arithmetic, dot and outer products. Every constructor
 * except the empty one allocates through Init, and the operators build new vectors. A size
 * mismatch gives null from + and -, and NaN from DotProduct, instead of an exception.
 */
using System;

namespace GALDALOR.Commons.Mathematics
{
    public class Vector
    {
        private double[] v;

        /// <summary>
        /// Leaves the storage null: Dimension reports 0, and indexing throws until CopyFrom
        /// allocates.
        /// </summary>
        public Vector()
        {
        }

        public Vector(int n)
        {
            Init(n);
        }

        public Vector(double[] values)
        {
            var d = values.Length;
            Init(d);
            for (var k = 0; k < d; ++k)
                v[k] = values[k];
        }

        private void Init(int m)
        {
            v = new double[m];
        }

        public double this[int i]
        {
            get { return v[i]; }
            set { v[i] = value; }
        }

        public int Dimension
        {
            get { return v == null ? 0 : v.Length; }
        }

        /// <summary>
        /// Reallocates to the source's dimension, so this vector takes the source's size without
        /// sharing its storage.
        /// </summary>
        public void CopyFrom(Vector vector)
        {
            Init(vector.Dimension);
            for (var k = 0; k < vector.Dimension; ++k)
                this[k] = vector[k];
        }

        /// <summary>
        /// Returns the backing array itself, so writes to it change the vector; for an
        /// empty-constructed vector it returns null.
        /// </summary>
        public double[] ToArray()
        {
            return v;
        }

        /// <summary>
        /// Square root of the self dot product: (3, 4) gives 25 and so a length of 5.
        /// </summary>
        public double Length
        {
            get { return Math.Sqrt(LengthSquared); }
        }

        public double LengthSquared
        {
            get { return DotProduct(this, this); }
        }

        public static Vector operator +(Vector v1, Vector v2)
        {
            if (v1.Dimension != v2.Dimension) return null;
            var v = new Vector(v1.Dimension);
            for (var i = 0; i < v1.Dimension; ++i)
                v[i] = v1[i] + v2[i];
            return v;
        }

        public static Vector operator -(Vector v1, Vector v2)
        {
            if (v1.Dimension != v2.Dimension) return null;
            var v = new Vector(v1.Dimension);
            for (var i = 0; i < v1.Dimension; ++i)
                v[i] = v1[i] - v2[i];
            return v;
        }

        public static Vector operator *(Vector vector, double d)
        {
            var v = new Vector(vector.Dimension);
            for (var i = 0; i < vector.Dimension; ++i)
                v[i] = vector[i]*d;
            return v;
        }

        public static Vector operator *(double d, Vector vector)
        {
            return vector*d;
        }

        public static double DotProduct(Vector v1, Vector v2)
        {
            if (v1.Dimension != v2.Dimension)
                return double.NaN;
            var p = 0.0;
            for (var i = 0; i < v1.Dimension; ++i)
                p += v1[i]*v2[i];
            return p;
        }

        /// <summary>
        /// Always builds a 3 x 3 matrix from the first three entries of each vector, with entry (i,
        /// j) = v1[i] * v2[j]. Vectors shorter than three make indexing throw.
        /// </summary>
        public static Matrix OuterProduct(Vector v1, Vector v2)
        {
            var a = new double[3, 3];
            for (var i = 0; i < 3; ++i)
                for (var j = 0; j < 3; ++j)
                    a[i, j] = v1[i]*v2[j];
            return new Matrix(a);
        }
    }
}
