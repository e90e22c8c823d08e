/*
 * Builds, for use as a XAML markup extension, a list pairing each browsable member of a given enum
 * type with a display text. The constructor fixes the enum type. ProvideValue first drops members
 * marked Browsable(false) through FilterOnBrowsableAttribute, then labels each remaining value. A
 * set DescriptionProvider supplies every label; otherwise the member's DescriptionAttribute text
 * is used, falling back to its name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Markup;
using GALDALOR.Commons.Plugin.Container;

namespace GALDALOR.Commons.Plugin.Container
{
    public class EnumerationExtension : MarkupExtension
    {
        private readonly Type enumType;

        public EnumerationExtension(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // Rejecting non-enum types here lets ProvideValue call Enum.GetValues without further
            // checks.
            if (!type.IsEnum)
            {
                throw new ArgumentException("Type must be an Enum.");
            }

            enumType = type;
        }

        public class EnumerationMember
        {
            public string Description { get; set; }
            public object Value { get; set; }
        }

        public IEnumDescriptionProvider DescriptionProvider { get; set; }

        public override object ProvideValue(System.IServiceProvider serviceProvider)
        {
            List<object> enumValues = Enum.GetValues(enumType).FilterOnBrowsableAttribute();

            return enumValues.Select(x =>
            {
                // The provider, when set, replaces the attribute lookup for every value, not just
                // for values lacking a description.
                string description = DescriptionProvider != null
                                            ? DescriptionProvider.GetDescription(x)
                                            : GetDescription(x);

                return new EnumerationMember {Value = x, Description = description};
            }).ToList();
        }

        private string GetDescription(object value)
        {
            // The field is looked up by the value's name, so a member without a
            // DescriptionAttribute yields its name, e.g. "Red".
            var attribute = enumType
                .GetField(value.ToString())
                .GetCustomAttributes<DescriptionAttribute>(true)
                .FirstOrDefault();
            if (attribute == null)
                return value.ToString();
            return attribute.Description;
        }

    }
}
