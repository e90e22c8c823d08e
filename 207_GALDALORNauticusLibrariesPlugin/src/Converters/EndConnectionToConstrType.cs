/*
 * Maps between an end connection's double-skin flag and the display texts "Double skin" and
 * "Single skin", in both directions. Convert accepts either an EndConnection or a bare bool, and
 * returns an empty string for anything else, including null.
 */
using System.Windows.Data;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Libraries.Plugin.Converters
{
    public class EndConnectionToConstrType : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string type = string.Empty;
            if (value is EndConnection)
            {
                type = ((EndConnection)value).mDoubleSkin ? "Double skin" : "Single skin";
            }
            else if (value is bool)
            {
                type = ((bool)value) ? "Double skin" : "Single skin";
            }

            return type;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool isDouble = false;
            // A string counts as double skin only when it equals the text exactly. Any other value
            // counts when its ToString text contains it.
            if (value is string)
            {
                isDouble = (value as string) == "Double skin";
            }
            else
            {
                return value.ToString().Contains("Double skin");
            }

            return isDouble;

        }
    }
}
