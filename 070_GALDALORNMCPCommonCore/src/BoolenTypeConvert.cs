/*
 * Type converter that offers true and false as the only standard values and turns a value's text
 * into a bool, but only when the property being converted is declared as bool.
 */
using System.ComponentModel;
using System.Globalization;

namespace GALDALOR.NMCP.Common.Core
{
    public class BoolenTypeConvert:TypeConverter
    {
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(new[] { true, false });
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Any other context, including a null context or a non-bool property, gives null
            // instead of an exception; bool.TryParse ignores case, so "TRUE" gives true and "yes"
            // gives null.
            if (context?.PropertyDescriptor!=null && context.PropertyDescriptor.PropertyType==typeof(bool))
            {
                if (value!=null && bool.TryParse(value.ToString(),out var boolResult))
                {
                    return boolResult;
                }
                return null;
                
            }
            return null;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }
    }
}
