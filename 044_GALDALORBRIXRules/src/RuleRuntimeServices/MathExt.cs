using System;

namespace GALDALOR.BRIX.Rules.RuleRuntimeServices
{
    /// <summary>
    /// Extended math library for expanding the set of trigonometric methods in the .NET Framework's Math class.
    /// </summary>
    public abstract class MathExt
    {
        /// <summary>
        /// Return cotangens of angle (rad).
        /// </summary>
        /// <remarks>
        /// Cot x = 1 / Tan x.
        /// Condition 1 < cot(x) < Infinity. Negative infinity if Tan(x) = 0. Numeric overflow exception if Tan(x) is in set < -5.4, 5.5>.
        /// </remarks>
        /// <param name="rad">An angle in radians.</param>
        /// <returns>Cotangens of the angle.</returns>
        public static double Cot(double rad)
        {
            // When Tan gives exactly 0 the result is positive infinity; double division by zero
            // never throws.
            return (1.0d / Math.Tan(rad));
        }

        /// <summary>
        /// Return sine of an angle in degrees.
        /// Sin function
        /// </summary>
        /// <param name="deg">An angle in degrees.</param>
        /// <returns>Sine value.</returns>
        public static double SinD(double deg)
        {
            // Degrees go through RadianFromDeg, so 90 becomes PI/2 and SinD(90) is 1.
            return Math.Sin(RadianFromDeg(deg));
        }

        /// <summary>
        /// Return cosine of an angle in degrees.
        /// Cos function.
        /// </summary>
        /// <param name="deg">An angle in degrees.</param>
        /// <returns>Cosine value.</returns>
        public static double CosD(double deg)
        {
            return Math.Cos(RadianFromDeg(deg));
        }

        /// <summary>
        /// Return tangent of an angle in degrees.
        /// Tangent function.
        /// </summary>
        /// <param name="deg">An angle in degrees.</param>
        /// <returns>Tanget value.</returns>
        public static double TanD(double deg)
        {
            return Math.Tan(RadianFromDeg(deg));
        }

        /// <summary>
        /// Return cotangens of angle (deg).
        /// </summary>
        /// <remarks>
        /// Cot x = 1 / Tan x.
        /// Condition 1 < cot(x) < Infinity. Negative infinity if Tan(x) = 0. Numeric overflow exception if Tan(x) is in set < -5.4, 5.5>.
        /// </remarks>
        /// <param name="deg">An angle in degrees.</param>
        /// <returns>Cotangens of the angle.</returns>
        public static double CotD(double deg)
        {
            // Near 0 degrees the result tends to infinity. At 90 degrees Tan is large but finite,
            // so the result is near zero, not exactly zero.
            return (1.0d / Math.Tan(RadianFromDeg(deg)));
        }

        #region Private methods

        private static double RadianFromDeg(double deg)
        {
            // Multiplying by PI before dividing by 180 means 180 degrees gives exactly Math.PI.
            return (System.Math.PI * deg) / 180;
        }


        #endregion
    }
}
