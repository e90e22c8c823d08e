using GALDALOR.Obrezo.ShipData.Plugin.Model.EndConnection;
using System;
using System.Windows.Data;

namespace GALDALOR.Obrezo.Libraries.Plugin.Converters
{
    /// <summary>
    /// Maps ToeType to a list index and back; the index order 0, 1, 2 must match the item order in
    /// the list.
    /// </summary>
    public class ToeTypeEnumToInt : IValueConverter
    {
        // convert from ToeType to int
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Throws if the value is null or not a ToeType.
            ToeType toeType = (ToeType)value;
            int toeTypeInt = 0;
            switch (toeType)
            {
                case ToeType.NONE:
                    toeTypeInt = 0;
                    break;
                case ToeType.SOFTTOE:
                    toeTypeInt = 1;
                    break;
                case ToeType.SCALLOP:
                    toeTypeInt = 2;
                    break;
            }
            // A value outside the three cases yields 0, shown as None.
            return toeTypeInt;
        }

        // convert from int to ToeType
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed int; a selection index of -1 falls to default and gives
            // null.
            switch ((int)value)
            {
                case 0:
                    return ToeType.NONE;
                case 1:
                    return ToeType.SOFTTOE;
                case 2:
                    return ToeType.SCALLOP;
                default:
                    return null;
            }
        }
    }
}
