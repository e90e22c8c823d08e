using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using System;
using System.Windows.Data;

namespace GALDALOR.Nauticus.Libraries.Plugin.Converters
{
    /// <summary>
    /// Maps EToeType to a list index and back; the index order 0, 1, 2 must match the item order in
    /// the list.
    /// </summary>
    public class ToeTypeEnumToInt : IValueConverter
    {
        // convert from EToeType to int
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Throws if the value is null or not a EToeType.
            EToeType toeType = (EToeType)value;
            int toeTypeInt = 0;
            switch (toeType)
            {
                case EToeType.NONE:
                    toeTypeInt = 0;
                    break;
                case EToeType.SOFTTOE:
                    toeTypeInt = 1;
                    break;
                case EToeType.SCALLOP:
                    toeTypeInt = 2;
                    break;
            }
            // A value outside the three cases yields 0, shown as None.
            return toeTypeInt;
        }

        // convert from int to EToeType
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed int; a selection index of -1 falls to default and gives
            // null.
            switch ((int)value)
            {
                case 0:
                    return EToeType.NONE;
                case 1:
                    return EToeType.SOFTTOE;
                case 2:
                    return EToeType.SCALLOP;
                default:
                    return null;
            }
        }
    }
}
