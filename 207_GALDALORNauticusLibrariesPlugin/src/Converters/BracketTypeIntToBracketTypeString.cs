/*
 * Converts a bracket end type code 0, 1 or 2 to its display text and back, so the strings in both
 * methods must stay identical for a round trip.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace GALDALOR.Nauticus.Libraries.Plugin.Converters
{
    public class BracketTypeIntToBracketTypeString : IValueConverter
    {
        // convert from int to BracketTypeString
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed int; null or another type throws here.
            int bracketEndType = (int)value;
            string bracketString = String.Empty;
            switch (bracketEndType)
            {
                case 0:
                    bracketString = "None";
                    break;
                case 1:
                    bracketString = "Triangular";
                    break;
                case 2:
                    bracketString = "Circular";
                    break;
            }
            // A code outside 0 to 2, such as 3, yields an empty string.
            return bracketString;
        }

        // convert back from bracketString to int
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value as string)
            {
                case "None":
                    return 0;
                case "Triangular":
                    return 1;
                case "Circular":
                    return 2;
                default:
                    // Unknown or null text yields null instead of a code.
                    return null;
            }
        }
    }
}
