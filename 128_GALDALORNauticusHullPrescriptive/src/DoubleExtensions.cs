using System;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    /// <summary>
    /// This class contains double extensions methods
    /// </summary>
    public static class DoubleExtensions
    {
        /// <summary>
        /// Round value to the closest value in half steps.
        /// MidPointRoudning is set to MidpointRounding.AwayFromZero
        /// </summary>
        /// <param name="value">value to be rounded</param>
        public static double RoundToHalf(this double value)
        {
            // Dividing by 0.5 counts half steps; midpoints round away from zero, so 1.25 becomes
            // 1.5 and -1.25 becomes -1.5, while 1.2 becomes 1.0.
            return Math.Round(value / 0.5, MidpointRounding.AwayFromZero) * 0.5;
        }
    }
}
