/*
 * Turns a bool into "yes" or "no" and reads text back into a bool. In the reverse direction, only
 * "yes", "y" and "1" give true.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters
{
    [ValueConversion( typeof( bool ), typeof( string ) )]
    public class BooleanToStringConverter : IValueConverter
    {
        public object Convert( object value, Type targetType, object parameter, CultureInfo culture )
        {
          
           // For a bool one branch always runs, so the empty string is never returned; a non-bool
           // throws at the cast.
           string returnValue = string.Empty;

            if ((bool)value)
            {
                returnValue = "yes";
            }
            else if (!(bool)value)
            {
                returnValue = "no";
            }
            return returnValue;


        }

        public object ConvertBack( object value, Type targetType, object parameter, CultureInfo culture )
        {
            bool returnValue = false;
            // ToLower uses the current culture, so "YES" and "Y" also match.
            var checkValue = ((string)value)?.ToLower();
            if (value != null)
            {
                // Null and any other text, such as "no" or "true", give false.
                if (checkValue == "yes" || checkValue == "y" || checkValue == "1")
                {
                    returnValue = true;
                }
            }
            return returnValue;
        }
    }
}
