/*
 * Builds the 6x6 stiffness matrix of a straight two-node bar in 3D and returns it as a flat
 * 36-entry array in column-major order. Rows 1-3 belong to the first node's x, y and z, and rows
 * 4-6 to the second node's. The node-1 block repeats in the node-2 block, and the coupling blocks
 * are negated. Only the upper triangle is set explicitly and is then mirrored.
 */
using System;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    public class Truss3D
    {
        /// <summary>
        /// Three translational degrees of freedom at each of two nodes.
        /// </summary>
        private const int NumberOfRows = 6;

        public double[] BuildStiffness(double[] coor1, double[] coor2, double[] sectionData, double[] materialData)
        {
            double E = materialData[1];
            double A = sectionData[2];
            double dx = coor2[0] - coor1[0];
            double dy = coor2[1] - coor1[1];
            double dz = coor2[2] - coor1[2];
            double len = Math.Sqrt(Math.Pow(dx, 2.0) + Math.Pow(dy, 2.0) + Math.Pow(dz, 2.0));

            // E*A/len^3 equals (E*A/len)/len^2, so each ek*da*db product is the axial stiffness
            // times two direction cosines. Coincident nodes make len zero and the entries NaN.
            var ek = E * A / Math.Pow(len, 3.0);

            double[] re = new double[36];
            re[this.index(1, 1)] = ek * dx * dx;
            re[this.index(1, 2)] = ek * dx * dy;
            re[this.index(2, 2)] = ek * dy * dy;
            re[this.index(1, 3)] = ek * dx * dz;
            re[this.index(2, 3)] = ek * dy * dz;
            re[this.index(3, 3)] = ek * dz * dz;
            re[this.index(1, 4)] = -re[this.index(1, 1)];
            re[this.index(2, 4)] = -re[this.index(1, 2)];
            re[this.index(3, 4)] = -re[this.index(1, 3)];
            re[this.index(4, 4)] = re[this.index(1, 1)];
            re[this.index(1, 5)] = -re[this.index(1, 2)];
            re[this.index(2, 5)] = -re[this.index(2, 2)];
            re[this.index(3, 5)] = -re[this.index(2, 3)];
            re[this.index(4, 5)] = re[this.index(1, 2)];
            re[this.index(5, 5)] = re[this.index(2, 2)];
            re[this.index(1, 6)] = -re[this.index(1, 3)];
            re[this.index(2, 6)] = -re[this.index(2, 3)];
            re[this.index(3, 6)] = -re[this.index(3, 3)];
            re[this.index(4, 6)] = re[this.index(1, 3)];
            re[this.index(5, 6)] = re[this.index(2, 3)];
            re[this.index(6, 6)] = re[this.index(3, 3)];

            // Copies each upper entry (i<j) into (j,i), which makes the matrix symmetric.
            for (int i = 1; i <= Truss3D.NumberOfRows; ++i)
            {
                for (int j = i + 1; j <= Truss3D.NumberOfRows; ++j)
                {
                    re[this.index(j, i)] = re[this.index(i, j)];
                }
            }

            return re;
        }

        /// <summary>
        /// Maps a 1-based (row i, column j) pair to a 0-based column-major offset, e.g. index(2,3)
        /// = 2 + 6*2 - 1 = 13.
        /// </summary>
        private int index(int i, int j)
        {
            return i + (Truss3D.NumberOfRows * (j - 1)) - 1;
        }
    }
}
