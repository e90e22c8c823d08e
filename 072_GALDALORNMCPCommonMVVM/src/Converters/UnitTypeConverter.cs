using System;
using System.ComponentModel;
using System.Globalization;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.Common.MVVM.Converters
{
    /// <summary>
    /// Property-grid converter for unit values: shows the value text followed by a unit name that
    /// subclasses supply through AppendUnitString, and reads typed text back into the property's quantity type.
    /// </summary>
    public class UnitTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var text = value as string;
            var type = context?.PropertyDescriptor?.PropertyType;
            if (text == null || type == null)
            {
                return base.ConvertFrom(context, culture, value);
            }

            if (typeof(Quantity).IsAssignableFrom(type))
            {
                return Quantity.Parse(text, type, culture ?? CultureInfo.InvariantCulture);
            }

            return TypeDescriptor.GetConverter(type).ConvertFrom(context, culture, text);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return AppendUnitString(Convert.ToString(value, culture ?? CultureInfo.CurrentCulture), context);
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Adds the unit name to the displayed text; the base class adds none.
        /// </summary>
        protected virtual string AppendUnitString(string text, ITypeDescriptorContext context)
        {
            return text;
        }
    }
}
