/*
 * Maps a number to a semi-transparent color on a blue-green-red ramp. CalculateRGBValueRedMax does
 * the mapping, while the RedMin and Target variants only remap the value and then delegate to it.
 * fFromEndFact sets the width of each end band as a fraction of the range.
 */
using OBBEBEX.One.Graphics;
using System;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases
{
    public class ColorFunctionRainbow
    {
        /// <summary>
        /// Alpha used for every ramp color; the flat-range grey is created without it.
        /// </summary>
        static byte A = 125;

        /// <summary>
        /// The value equal to fTarget maps to the midpoint, which is green. Example: min 0, max 10,
        /// target 4 and value 6 give diff 2, so 3 is passed on, toward the blue end.
        /// </summary>
        public static Color CalculateRGBValueTarget(double fValue, double fTarget, double fMin, double fMax, double fFromEndFact)
        {
            double fMidPoint = (fMax + fMin) / 2;
            double fDiff = fValue - fTarget;
            return CalculateRGBValueRedMax(fMidPoint - fDiff, fMin, fMax, fFromEndFact);
        }

        /// <summary>
        /// Reverses the range so low values turn red. Example: min 0, max 10, value 2 maps to 8.
        /// </summary>
        public static Color CalculateRGBValueRedMin(double fValue, double fMin, double fMax, double fFromEndFact)
        {
            double fDiff = fValue - fMin;
            return CalculateRGBValueRedMax(fMax - fDiff, fMin, fMax, fFromEndFact);
        }

        public static Color CalculateRGBValueRedMax(double fValue, double fMin, double fMax, double fFromEndFact)
        {
            // Make sure difference is positive
            if (fMin < 0)
            {
                fMax += Math.Abs(fMin);
                fValue += Math.Abs(fMin);
                fMin = 0;
            }

            // Temporary start values
            double r = 0.66, g = 1, b = 0.3;

            double fDiff = fMax - fMin;
            // A range narrower than 0.00001 would divide by near zero, so it gets flat grey.
            if (fDiff < 0.00001)
            {
                return Color.FromRgb(155, 155, 155);
            }

            // Example: min 0, max 10, factor 0.1 give min1 1, max1 9 and mid1 5.
            double min1 = fMin + fDiff * fFromEndFact;
            double max1 = fMin + fDiff * (1 - fFromEndFact);
            double mid1 = fMin + fDiff / 2;

            double lowLow = 0.1;
            // Bands: below min1, blue with green rising from 0.1; up to mid1, blue falling; up to
            // max1, red rising; above, red with green falling. Example: value 3 with the numbers
            // above gives b=0.55, g=1, r=0.1, so RGB is (25,255,140).
            if (fValue < min1)
            {
                if (fValue < fMin)
                {
                    g = lowLow;
                }
                else
                {
                    g = ((fValue - fMin) * (1 - lowLow)) / (min1 - fMin) + lowLow;
                }
                b = 1;
                r = lowLow;
            }
            else if (fValue < mid1)
            {
                b = 1 - ((fValue - min1) * (1 - lowLow)) / (mid1 - min1);
                g = 1;
                r = lowLow;
            }
            else if (fValue < max1)
            {
                r = ((fValue - mid1) * (1 - lowLow)) / (max1 - mid1) + lowLow;
                b = lowLow;
                g = 1;
            }
            else
            {
                if (fValue > fMax)
                {
                    g = lowLow;
                }
                else
                {
                    // min1 - fMin equals fMax - max1, the width of the top band, so green reaches
                    // 0.1 exactly at fMax.
                    g = 1 - ((fValue - max1) * (1 - lowLow)) / (min1 - fMin);
                }
                r = 1;
                b = lowLow;
            }

            // Casting truncates: 0.1 becomes 25, not 26.
            byte R = (byte)(r * 255);
            byte G = (byte)(g * 255);
            byte B = (byte)(b * 255);

            return new Color(A, R, G, B);
        }
    }
}
