using System;

namespace GALDALOR.NMCP.ShaftFatigue.Solver
{
    /// <summary>
    /// Section moduli and nominal stresses of a hollow shaft: diameters in mm, moments in kNm,
    /// stresses in N/mm2.
    /// </summary>
    public static class CommonMethod
    {
        /// <summary>
        /// Polar section modulus W = pi/(16·D)·(D^4 − d^4), in mm3.
        /// </summary>
        public static double CalculateTorsionCrossSectionModulus(double dout, double din)
        {
            return Math.PI / (16.0 * dout) * (Math.Pow(dout, 4.0) - Math.Pow(din, 4.0));
        }

        /// <summary>
        /// Nominal bending stress M·1e6 / W, with W = pi/(32·D)·(D^4 − d^4).
        /// </summary>
        public static double CalculateBendingStress(double dout, double din, double bendingMoment)
        {
            return bendingMoment * 1.0e6 / (CalculateTorsionCrossSectionModulus(dout, din) / 2.0);
        }
    }
}
