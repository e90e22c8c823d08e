/*
 * Holds one failed mesh check as its kind and measured value, and turns it into a message for the
 * validation report. It formats with the invariant culture, so decimals always use a point.
 */
using System.Globalization;

namespace GALDALOR.HydroD.HydroModeling
{
    public class ElementValidationError
    {
        public ElementValidationErrorType Type { get; set; }
        public double Value { get; set; }

        public override string ToString()
        {
            switch (Type)
            {
                case ElementValidationErrorType.NormalDifference:
                    return string.Format(CultureInfo.InvariantCulture, "The element is not flat. The angle between the triangle normals is {0:0.000} degrees.", Value);
                case ElementValidationErrorType.AspectRatio:
                    return string.Format(CultureInfo.InvariantCulture, "The aspect ratio = {0:0.00} is too high.", Value);
                // Kinds without a case here format as an empty string.
                default:
                    return string.Empty;
            }
        }
    }
}
