/*
 * Plain holder, with no change notification, pairing the Length bounds Over and NotExceeding with
 * a coefficient Value.
 */
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>Represents Height coefficient values</summary>
    public class HeightCoefficientItem
    {
        public Length Over { get; set; }

        public Length NotExceeding { get; set; }

        public double Value { get; set; }
    }
}
