using System;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils
{
    /// <summary>
    /// Comparisons of input values read back from text.
    /// </summary>
    public static class DoubleExtensions
    {
        /// <summary>
        /// True for values within rounding noise of zero (an input left at zero).
        /// </summary>
        public static bool IsEffectivelyZero(this double value)
        {
            return Math.Abs(value) < 1e-9;
        }
    }
}
