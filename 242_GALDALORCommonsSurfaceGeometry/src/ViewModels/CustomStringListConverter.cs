using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    /// <summary>
    /// Shows a list of texts in one cell of the property grid, separated by commas.
    /// </summary>
    public class CustomStringListConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is IEnumerable<string> texts)
                return string.Join(", ", texts);
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
