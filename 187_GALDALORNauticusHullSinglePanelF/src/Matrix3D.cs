/*
 * A 3 by 3 matrix of doubles used for rotations. The angle constructor builds the X, Y and Z axis
 * rotations and multiplies them as Rz·Ry·Rx, so a vector is turned about X first, then Y, then Z.
 * The other constructors make a zero matrix or copy a given array. The operators multiply a matrix
 * by a matrix or by a three-entry vector.
 */
using System;

namespace GALDALOR.Nauticus.Hull.SinglePanelFatigueModel
{
    public class Matrix3D
    {
        private readonly double[,] _data;

        public Matrix3D(double angXrad, double angYrad, double angZrad)
        {
            var _Rx = new Matrix3D();
            var _Ry = new Matrix3D();
            var _Rz = new Matrix3D();

            _Rx[0, 0] = 1.0;
            _Ry[1, 1] = 1.0;
            _Rz[2, 2] = 1.0;

            // Angles are in radians; for example angZrad = π/2 with the other angles 0 maps
            // (1,0,0) to (0,1,0).
            _Rx[1, 1] = Math.Cos(angXrad);
            _Rx[1, 2] = -Math.Sin(angXrad);
            _Rx[2, 1] = Math.Sin(angXrad);
            _Rx[2, 2] = Math.Cos(angXrad);

            _Ry[0, 0] = Math.Cos(angYrad);
            _Ry[0, 2] = Math.Sin(angYrad);
            _Ry[2, 0] = -Math.Sin(angYrad);
            _Ry[2, 2] = Math.Cos(angYrad);

            _Rz[0, 0] = Math.Cos(angZrad);
            _Rz[0, 1] = -Math.Sin(angZrad);
            _Rz[1, 0] = Math.Sin(angZrad);
            _Rz[1, 1] = Math.Cos(angZrad);

            var matrix = _Rz * _Ry * _Rx;
            _data = (double[,]) matrix._data.Clone();
        }


        public Matrix3D(double[,] dataIn)
        {
            // Cloning means later changes to dataIn do not reach this matrix. dataIn must be at
            // least 3 by 3 for the indexer and operators.
            _data = (double[,]) dataIn.Clone();
        }

        public Matrix3D()
        {
            _data = new double[3, 3];
        }

        /// <summary>
        /// vec needs at least three entries, and only the first three are used.
        /// </summary>
        public static double[] operator *(Matrix3D matrix, double[] vec)
        {
            var vecRes = new double[3];
            for (var ii = 0; ii < 3; ii++)
            {
                for (var jj = 0; jj < 3; jj++)
                {
                    vecRes[ii] += vec[jj] * matrix[ii, jj];
                }
            }

            return vecRes;
        }

        public static Matrix3D operator *(Matrix3D matL, Matrix3D matR)
        {
            var res = new Matrix3D();
            for (var ii = 0; ii < 3; ii++)
            for (var jj = 0; jj < 3; jj++)
            {
                res[ii, jj] = 0.0;
                for (var kk = 0; kk < 3; kk++)
                {
                    res[ii, jj] += matL[ii, kk] * matR[kk, jj];
                }
            }

            return res;
        }

        public double this[int i, int j]
        {
            get => _data[i, j];
            set => _data[i, j] = value;
        }

        /// <summary>
        /// For a matrix from the angle constructor the transpose is the inverse, so it undoes the
        /// rotation.
        /// </summary>
        public Matrix3D GetTranspose()
        {
            var transpose = new Matrix3D();
            for (var ii = 0; ii < 3; ii++)
            for (var jj = 0; jj < 3; jj++)
            {
                transpose[ii, jj] = this[jj, ii];
            }

            return transpose;
        }
    }
}
