using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Quantities
{
    public static class LengthExtensions
    {
        /// <summary>
        ///     The number of metres as a length.
        /// </summary>
        public static Length Metre(this int value)
        {
            return value * Length.Metre;
        }
    }
}
