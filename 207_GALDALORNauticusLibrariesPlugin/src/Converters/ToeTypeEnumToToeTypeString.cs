using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using System;
using System.Windows.Data;

namespace GALDALOR.Nauticus.Libraries.Plugin.Converters
{
    /// <summary>
    /// Maps EToeType to display text and back; the strings in both methods must stay identical or a
    /// round trip fails.
    /// </summary>
    public class ToeTypeEnumToToeTypeString : IValueConverter
    {
        // convert from EToeType to ToeTypeString
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed EToeType; null or another type throws here.
            EToeType toeType = (EToeType)value;
            string toeTypeString = string.Empty;
            switch (toeType)
            {
                case EToeType.NONE:
                    toeTypeString = "None";
                    break;
                case EToeType.SOFTTOE:
                    toeTypeString = "Soft toe";
                    break;
                case EToeType.SCALLOP:
                    toeTypeString = "Scallop";
                    break;
            }
            // A EToeType outside the three cases yields an empty string.
            return toeTypeString;
        }

        // convert from ToeTypeString to EToeType
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value as string)
            {
                case "None":
                    return EToeType.NONE;
                case "Soft toe":
                    return EToeType.SOFTTOE;
                case "Scallop":
                    return EToeType.SCALLOP;
                default:
                    // Unknown or null text yields null, so the bound EToeType is not set from it.
                    return null;
            }
        }
    }
}
