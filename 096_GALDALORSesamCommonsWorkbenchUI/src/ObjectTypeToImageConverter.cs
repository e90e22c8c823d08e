/*
 * A WPF value converter that turns a bound object into the concept icon IconProvider returns for
 * its runtime type; conversion works one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class ObjectTypeToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null binding value yields no image instead of a type lookup.
            if (value == null)
            {
                return null;
            }

            var icon = IconProvider.GetConceptIcon(value.GetType());
            return icon;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting back from an image is not supported, so bindings using this converter
            // must be one-way.
            throw new NotSupportedException();
        }
    }
}
