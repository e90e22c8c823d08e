using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    /// <summary>
    /// Shows an enum (or nullable enum) property by the Description of its values, and reads it back from that text
    /// or the value's name. A nullable enum offers the descriptions as its choices.
    /// </summary>
    public class EnumDescriptionTypeConverter : EnumConverter
    {
        protected readonly Type underlayingType;
        protected readonly bool isNullableEnum;

        public EnumDescriptionTypeConverter(Type type) : base(Nullable.GetUnderlyingType(type) ?? type)
        {
            underlayingType = Nullable.GetUnderlyingType(type) ?? type;
            isNullableEnum = Nullable.GetUnderlyingType(type) != null;
        }

        /// <summary>
        /// The Description of the enum value of that name, else the name.
        /// </summary>
        protected static string GetDescription(Type enumType, string name)
        {
            var field = enumType.GetField(name);
            var description = field?.GetCustomAttributes(typeof(DescriptionAttribute), false).OfType<DescriptionAttribute>().FirstOrDefault();
            return description?.Description ?? name;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null && value.GetType() == underlayingType)
                return GetDescription(underlayingType, value.ToString());
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string text)
            {
                if (isNullableEnum && string.IsNullOrEmpty(text))
                    return null;
                var name = Enum.GetNames(underlayingType).FirstOrDefault(n => GetDescription(underlayingType, n) == text);
                if (name != null)
                    return Enum.Parse(underlayingType, name);
            }
            return base.ConvertFrom(context, culture, value);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (isNullableEnum)
                return new StandardValuesCollection(Enum.GetNames(underlayingType).Select(n => GetDescription(underlayingType, n)).ToArray());
            return base.GetStandardValues(context);
        }
    }
}
