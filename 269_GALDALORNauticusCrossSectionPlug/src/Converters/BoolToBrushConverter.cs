/*
 * WPF value converter that turns a boxed true into a shared light steel blue brush and any other
 * value, including null or a non-boolean, into a shared transparent brush; converting back always
 * throws NotSupportedException.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Converters
{
    public class BoolToBrushConverter : IValueConverter
    {
        private readonly static SolidColorBrush _trueBrush = new SolidColorBrush(Colors.LightSteelBlue);
        private readonly static SolidColorBrush _falseBrush = new SolidColorBrush(Colors.Transparent);

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((value != null) && value.Equals(true))
            {
                return _trueBrush;
            }
            else
            {
                return _falseBrush;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
