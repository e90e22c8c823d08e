/*
 * Base converter for shaft-alignment properties that builds display text from the owning type and
 * property name through SaUtilities.GetDisplayText. It falls back to UnitTypeConverter when no
 * context is given. AppendUnitString adds a unit suffix only for properties marked with
 * SaDisplayFormatAttribute, resolving the attribute's unit name.
 */
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.MVVM.Converters;
using System;
using System.ComponentModel;
using System.Globalization;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    internal class SaTypeConverter : UnitTypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (context == null)
            {
                return base.ConvertTo(null, culture, value, destinationType);
            }

            return SaUtilities.GetDisplayText(context.PropertyDescriptor.ComponentType, context.PropertyDescriptor.Name, value);
        }

        protected override string AppendUnitString(string text, ITypeDescriptorContext context)
        {
            if ((context != null) && (context.PropertyDescriptor != null) &&
                (context.PropertyDescriptor.ComponentType != null))
            {
                // Looks the property up by name through reflection on the component type, so a
                // descriptor with no matching CLR property gets no unit appended.
                var prop = context.PropertyDescriptor.ComponentType.GetProperty(context.PropertyDescriptor.Name);
                if (prop != null)
                {
                    var attribute = prop.GetAttribute<SaDisplayFormatAttribute>();
                    if (attribute != null)
                    {
                        // For example, text "12.5" with a unit name that resolves to "mm" becomes
                        // "12.5 mm".
                        text = $"{text} {GALDALOR.NMCP.Common.Unit.UnitSettingMgr.GetUnitName(attribute.UnitName)}";
                    }
                }
            }
            return text;
        }
    }
}
