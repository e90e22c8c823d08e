using System;
using System.Diagnostics.CodeAnalysis;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    [Serializable]
    [ExcludeFromCodeCoverage]
    public class SuperElementTransformator
    {
        public SuperElementTransformator(double[] t)
        {
            T = t;
        }

        public SuperElementTransformator(double[] t, double[] tt)
        {
            T = t;
            Tt = tt;
        }

        public double[] TransformStressesToNewStressCoordinateSystem(int Nb,double[] stress, int BlockSize = 3)
        {
            // Based on SIF2K version 8, routine SE0005.f
            // Transform stress (displacement) from superelement to new coordinate system
            throw new NotImplementedException("SuperElementTransformator.TransformStressesToNewStressCoordinateSystem");
        }

        public double[] TransformDisplacementsToLocalCoordinates(int Nb,double[] disp)
        {
            // Based on SIF2K version 8, routine SE0004.f
            // Transform the displacements/stresses from superelement coordinate system to 
            // the new coordinate system.
            // More formally
            // this: Global --> SE
            // this: local --> ASE
            throw new NotImplementedException("SuperElementTransformator.TransformDisplacementsToLocalCoordinates");
        }

        public double[] T { get; private set; }
        public double[] Tt { get; private set; }

        /// <summary>
        /// Builds a 6N x 6N block-diagonal matrix stored column-major, with T repeated 2N times as
        /// 3x3 blocks. T must hold 9 values.
        /// </summary>
        public double[] GetTransformation(int N)
        {
            // Based on SIF2K version 8, routine SE0008.f
            // Initialise T.
            var number_rows = N * 6;
            var res = new double[number_rows * number_rows];
            // Each node has two 3x3 blocks, one for translations and one for rotations, so there
            // are 2N blocks in total.
            for (var j = 0;j<2 * N;j++)
            {
                var k = j * 3;
                var l = j * 3;
                for (var i = 0; i < 3; i++)
                {
                    for (var m = 0; m < 3; m++)
                    {
                        res[idx(k + m, l + i, number_rows)] = T[idx(m, i, 3)];
                    }
                }
            }


            return res;
        }

        private static int idx(int i, int j, int N)
        {
            return i + j * N;
        }
    }
}
