/*
 * Builds a 3 by 3 matrix as a flat array that turns by an angle eta in the first two axes and
 * reverses the third.
 */
using OBBEBEX.Sesam.Sif.FiniteElement.Helper;
using OBBEBEX.Sesam.SifApi.DataTypes.Helpers;
using System;

namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    public class FlipperTransformator
    {

        /// <summary>
        /// Returns the flipper transformation
        /// </summary>
        //   Input:  S_T, SF_T
        //
        //   Output: SE_T     
        //
        public double[] GetFlipperTransformation(double[] S_T, double[] SF_T, bool NoTrans = true)
        {
            double[] xv_loc = new double[] { S_T[0], S_T[3], S_T[6] };
            double[] xv_glob;
            // NoTrans picks entries 0, 3 and 6 of SF_T, and otherwise entries 0, 1 and 2, before
            // multiplying by S_T; eta is what ComputeGamma returns for that vector.
            if (NoTrans)
                xv_glob = MatVecOps.MatrixVectorMultiply(3, S_T, new double[] { SF_T[0], SF_T[3], SF_T[6] });
            else
                xv_glob = MatVecOps.MatrixVectorMultiply(3, S_T, new double[] { SF_T[0], SF_T[1], SF_T[2] });
            //
            // Get eta
            //
            SifMaterialHelpers mh = new SifMaterialHelpers();
            double eta = mh.ComputeGamma(xv_glob);

            double c = Math.Cos(eta);
            double s = Math.Sin(eta);

            // For eta 0 this is diag(1, 1, -1), and for any eta the determinant is -(c^2 + s^2) =
            // -1.
            double[] SE_T = new double[9] { c, -s, 0, s, c, 0, 0, 0, -1 };
             


            return SE_T;
        }

        
    }
}
