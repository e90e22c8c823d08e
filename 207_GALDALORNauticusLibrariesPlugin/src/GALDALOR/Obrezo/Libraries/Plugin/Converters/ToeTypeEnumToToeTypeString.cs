using GALDALOR.Obrezo.ShipData.Plugin.Model.EndConnection;
using System;
using System.Windows.Data;

namespace GALDALOR.Obrezo.Libraries.Plugin.Converters
{
    /// <summary>
    /// Maps ToeType to display text and back; the strings in both methods must stay identical or a
    /// round trip fails.
    /// </summary>
    public class ToeTypeEnumToToeTypeString : IValueConverter
    {
        // convert from ToeType to ToeTypeString
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed ToeType; null or another type throws here.
            ToeType toeType = (ToeType)value;
            string toeTypeString = string.Empty;
            switch (toeType)
            {
                case ToeType.NONE:
                    toeTypeString = "None";
                    break;
                case ToeType.SOFTTOE:
                    toeTypeString = "Soft toe";
                    break;
                case ToeType.SCALLOP:
                    toeTypeString = "Scallop";
                    break;
            }
            // A ToeType outside the three cases yields an empty string.
            return toeTypeString;
        }

        // convert from ToeTypeString to ToeType
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch (value as string)
            {
                case "None":
                    return ToeType.NONE;
                case "Soft toe":
                    return ToeType.SOFTTOE;
                case "Scallop":
                    return ToeType.SCALLOP;
                default:
                    // Unknown or null text yields null, so the bound ToeType is not set from it.
                    return null;
            }
        }
    }
}
