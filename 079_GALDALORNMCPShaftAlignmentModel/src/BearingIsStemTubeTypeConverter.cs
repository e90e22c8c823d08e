/*
 * Offers a bearing's boolean property as an exclusive true/false drop-down only when a single
 * Bearing with a nonzero group is selected. Multi-selections and bearings in group 0 are not
 * editable. ConvertFrom turns the entered text into a bool, and returns null when the property is
 * not boolean or the text does not parse.
 */
using GALDALOR.NMCP.Common.MVVM.Converters;
using System;
using System.ComponentModel;
using System.Globalization;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    class BearingIsStemTubeTypeConverter : UnitTypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            Bearing bearing = context.Instance as Bearing;
            return bearing != null && bearing.Group != 0;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new bool[] {true, false});
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            Bearing bearing = context.Instance as Bearing;
            return bearing != null && bearing.Group != 0;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (context.PropertyDescriptor != null && context.PropertyDescriptor.PropertyType == typeof(bool))
            {
                // bool.TryParse accepts "True" or "false" in any letter case, but "1" fails and
                // yields null.
                if (value != null && bool.TryParse(value.ToString(), out var result))
                {
                    return result;
                }
                return null;
            }
            return null;
        }
    }
}
