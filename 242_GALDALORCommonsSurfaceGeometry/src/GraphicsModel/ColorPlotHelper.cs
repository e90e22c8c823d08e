using System;

namespace GALDALOR.Commons.SurfaceGeometry.GraphicsModel
{
    public class ColorPlotHelper
    {
        /// <summary>
        /// Maps fValue within the range fMin to fMax to an RGB colour with components from 0 to 1.
        /// fFromEndFact sets how much of the range at each end belongs to cases 1 and 4; for
        /// example, 0.25 over 0 to 100 gives fFromEnd 25, fMid 50 and fBeforeBegin 75.
        /// </summary>
        public static void CalculateRGBValue(
            double fValue, double fMin, double fMax,
            double fFromEndFact,
            out double pfRed, out double pfGreen,
            out double pfBlue, out double pfAlpha)
        {
            // 
            // Here, a simple algorithm is used for the RGB value.
            // 
            // From  blue     ->  light blue              ->  green    -    yellow -    red
            // 
            //  ________/      -----\             /------      \
            //                       -------------
            //      ____________/      ------------\            -----
            // __-----
            // 

            // Shift the range so that it starts at zero
            if (fMin < 0)
            {
                // Example: a range of -5 to 10 with value 0 becomes 0 to 15 with value 5.
                fMax = fMax + Math.Abs(fMin); // to make current max to max+abs(min)
                fValue = fValue + Math.Abs(fMin); // to make current value to value+abs(min)
                fMin = 0; // to make 0 the new Min
            }

            // Set 'default' color as background
            pfRed = 0.66; pfGreen = 1; pfBlue = 0.3; pfAlpha = 1;

            if (fMin < 0) fMin = 0;
            if (Math.Abs(fMin) > fMax) fMax = Math.Abs(fMin);

            // When the range is almost zero, the default light green set above is returned.
            double fRangeLen = fMax - fMin;

            // How to deal with 'no range' or 'only one value'?
            if (fRangeLen < 0.00001)
            {
                return;
            }

            // The algorithm distinguishes four cases:
            // 1 color interpolation from blue to light blue
            // 2 color interpolation from light blue to green
            // 3 color interpolation from green to yellow
            // 4 color interpolation from yellow to red
            double fFromEnd = fMin + fRangeLen * fFromEndFact;
            double fBeforeBegin = fMin + fRangeLen * (1 - fFromEndFact);
            double fMid = fMin + fRangeLen / 2;

            double fColorFact = 0.1f;

            // CASE 1
            if (fValue < fFromEnd)
            {
                if (fValue < fMin)
                {
                    pfGreen = fColorFact;
                }
                else
                {
                    // Green rises linearly from fColorFact at fMin to 1 at fFromEnd; for example,
                    // with 0 to 100 and a factor of 0.25, the value 12.5 gives green 0.55.
                    pfGreen = (fValue - fMin) * (1 - fColorFact) / (fFromEnd - fMin) + fColorFact;
                }
                pfBlue = 1;
                pfRed = fColorFact;
                return;
            }
            // CASE 2
            if (fValue < fMid)
            {
                pfBlue = 1 - ((fValue - fFromEnd) * (1 - fColorFact) / (fMid - fFromEnd));
                pfGreen = 1;
                pfRed = fColorFact;
                return;
            }

            // CASE 3
            if (fValue < fBeforeBegin)
            {
                pfRed = ((fValue - fMid) * (1 - fColorFact) / (fBeforeBegin - fMid)) + fColorFact;
                pfBlue = fColorFact;
                pfGreen = 1;
                return;
            }

            // CASE 4
            if (fValue > fMax)
            {
                pfGreen = fColorFact;
            }
            else
            {
                // The divisor is the width of the low band, fFromEnd - fMin, which equals fMax -
                // fBeforeBegin. Green therefore falls to fColorFact exactly at fMax.
                pfGreen = 1 - ((fValue - fBeforeBegin) * (1 - fColorFact) / (fFromEnd - fMin));
            }
            pfRed = 1; pfBlue = fColorFact;
        }
    }
}
