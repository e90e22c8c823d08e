/*
 * Provides static numeric helpers. They cover tolerance-based comparison of doubles, a guarded
 * hypotenuse and angle normalisation. Range and sign checks assign a value and report a status
 * code, and the remaining helpers split a number into integer and fraction and convert radians to
 * degrees.
 */
using System;

namespace GALDALOR.Nauticus.Hull.CrossSection {
    public class MUtil {
        /// <summary>
        /// Two values count as the same when they differ by less than MConst.TOLERANCE.
        /// </summary>
        public static bool same_val(double f1, double f2) => Math.Abs(f2 - f1) < MConst.TOLERANCE;


        /// <summary>
        /// Only &gt;=, &lt;= and the equality tokens use the tolerance, while &gt; and &lt; compare
        /// exactly. So two values within tolerance pass &gt;= but fail &gt;. An unknown token
        /// returns false.
        /// </summary>
        public static bool compare(double fVal1, string sToken, double fVal2) {
            if (sToken == ">=") {
                return same_val(fVal1, fVal2) || fVal1 >= fVal2;
            }

            if (sToken == "<=") {
                return same_val(fVal1, fVal2) || fVal1 <= fVal2;
            }

            if (sToken == "=" || sToken == "==") {
                return same_val(fVal1, fVal2);
            }

            if (sToken == "!=") {
                return !same_val(fVal1, fVal2);
            }

            if (sToken == ">") {
                return fVal1 > fVal2;
            }

            return sToken == "<" && fVal1 < fVal2;
        }

        public static double hypot(double f1, double f2) {
            // sqrt (f1^2+f2^2)
            // returns 0.0 if no result

            var dRad = (f1 * f1) + (f2 * f2);
            // The sum of squares, not its root, is compared with TOLERANCE, so f1 = f2 = 0 returns
            // 0.0 without calling Math.Sqrt.
            return dRad > MConst.TOLERANCE ? Math.Sqrt(dRad) : 0.0;
        }

        /// <summary>
        /// Shifts by whole turns until the angle lies in [0, 2π) or [0, 360). For example, 7.0
        /// radians becomes about 0.717 and −90 degrees becomes 270. Each loop pass moves one turn,
        /// so the work grows with the angle's size.
        /// </summary>
        public static double uniqueAngle(MEnumAngMode angMode, double angle) {
            // Get angle back within degree/radian range
            var result = angle;
            var MAX_RANGE = angMode == MEnumAngMode.RADIANS ? MConst.TWOPI : 360.0;
            while (result >= MAX_RANGE)
                result -= MAX_RANGE;
            while (result < 0)
                result += MAX_RANGE;
            
            return result;
        }

        /// <summary>
        /// Swaps reversed bounds, then either assigns and returns 0, or returns a negative code
        /// without assigning. Bounds are exclusive, and a zero value strictly between non-zero
        /// bounds is accepted. When lower is 0, only the sign is checked via setPositiveValue, so
        /// bounds (0, 100) and value 150 assign 150; upper 0 uses setNegativeValue the same way.
        /// Otherwise, a value outside the bounds gives −6.
        /// </summary>
        public static int setValueBetween(ref double variable, double lower, double upper, double value) {
            int retVal;
            if (upper < lower) {
                double temp;
                temp = lower;
                lower = upper;
                upper = temp;
            }

            if (value == 0.0 && (lower < value && value < upper)) {
                variable = value;
                retVal = 0;
            } else if (lower == 0.0) {
                retVal = setPositiveValue(ref variable, value);
            } else if (upper == 0.0) {
                retVal = setNegativeValue(ref variable, value);
            } else {
                if (lower < value && value < upper) {
                    variable = value;
                    retVal = 0;
                } else {
                    retVal = -6;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns 0 when the value is positive and assigned, −4 for zero and −3 for negative.
        /// setNegativeValue returns −4 for zero and −5 for positive.
        /// </summary>
        public static int setPositiveValue(ref double variable, double value) {
            int retVal;
            if (value > 0.0) {
                variable = value;
                retVal = 0;
            } else if (value == 0.0) {
                retVal = -4;
            } else {
                retVal = -3;
            }

            return retVal;
        }

        public static int setNegativeValue(ref double variable, double value) {
            int retVal;
            if (value < 0.0) {
                variable = value;
                retVal = 0;
            } else if (value == 0.0) {
                retVal = -4;
            } else {
                retVal = -5;
            }

            return retVal;
        }

        /// <summary>
        /// Treats 0 and any positive status as success, matching the codes returned above.
        /// </summary>
        public static bool ok(int status) => status >= 0;


        /// <summary>
        /// The cast truncates toward zero, so x = −2.75 gives iRet = −2 and returns −0.75; the
        /// fraction keeps the sign of x.
        /// </summary>
        public static double modf(double x, ref int iRet) {
            iRet = (int)x;
            return x - iRet;
        }

        public static double rad2deg(double radians) => radians * 180.0 / MConst.PI;
    }
}
