using System;
namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// A transformation matrix to modify the geometry data group cards. In the SES file it is given by the CORD data group.
    /// </summary>
    public class TransformationMatrix : Matrix, ITransformationMatrix
    {
        /// <summary>
        /// The transpose is computed once here, from T as stored by the base class.
        /// </summary>
        public TransformationMatrix(int id, double[] t, bool columnMajorOrder) : base(id, t, columnMajorOrder)
        {
            // A flat 3x3 array is transposed by swapping rows and columns. Position k = r*3 + c
            // takes the value from c*3 + r.
            if (T.Length == 9)
            {
                // 3x3 matrix
                Transpose = new double[] { T[0], T[3], T[6], T[1], T[4], T[7], T[2], T[5], T[8] };
            }
            else if (T.Length == 1)
            {
                // cosine matrix
                Transpose = T;
            }
            else
            {
                // The side length is the rounded square root. For 16 entries, s = 4.
                int s = Convert.ToInt32(Math.Sqrt( T.Length));
                // The length is only checked for divisibility by s, not for being exactly s*s.
                if (T.Length % s == 0)
                {
                    // For an s by s array, Transpose[i*s + j] = T[j*s + i].
                    Transpose = new double[T.Length];
                    // nXn
                    int start1 = 0;
                    for (int i = 0; i < s; i++)
                    {
                        for (int j = 0; j < s; j++)
                        {
                            Transpose[start1 + j] = T[j * s + i];
                        }
                        start1 = start1 + s;
                    }
                }
                else
                {
                    // ApplicationException stops construction, so no half-built matrix is
                    // returned.
                    throw new ApplicationException("TransformationMatrix -- non-square transformation matrix -- don't want to create the transpose.");
                }
            }
        }

        public double[] Transpose { get; }
    }
}
