/*
 * Solves A·X = B, using an LU inverse for square A and SVDMatrix otherwise.
 */
using System;
using GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Commons.SurfaceGeometry.NurbsLib
{
    [Serializable]
    public class MatrixMat
    {
        /// <summary>
        /// The square case forms the full inverse, multiplies by B, logs X and returns 1. The
        /// non-square case passes 0.0 to SVDMatrix.Solve and returns its result.
        /// </summary>
        public static int Solve(MatrixDouble A, MatrixDouble B, out MatrixDouble X)
        {
            X = null;

            if (A.CountRows == A.CountColumns)
            {
                LUMatrix lum = new LUMatrix(A);
                X = lum.Inverse() * B;
                LogService.Debug("****After Solve X:");
                X.Log("X");
            }
            else
            {
                SVDMatrix sv = new SVDMatrix(A);
                return sv.Solve(B, out X, 0.0);
            }
            return 1;
        }


        /// <summary>
        /// Same square and non-square split, returning the LU inverse or the result of
        /// SVDMatrix.InverseIn.
        /// </summary>
        private MatrixDouble Inverse(MatrixDouble A)
        {
            MatrixDouble res;
            res = new MatrixDouble();

            if (A.CountRows == A.CountColumns)
            {
                LUMatrix lum = new LUMatrix(A);
                lum.InverseIn(res);
            }
            else
            {
                SVDMatrix sv = new SVDMatrix(A);
                sv.InverseIn(res, 0.0);
            }
            return res;
        }


    }
}
