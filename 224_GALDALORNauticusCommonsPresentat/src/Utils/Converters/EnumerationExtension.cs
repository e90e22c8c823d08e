/*
 * A XAML markup extension that turns an enum type into a list of EnumerationMember items, each
 * pairing a value with display text, for use as an ItemsSource. ProvideValue first drops members
 * marked Browsable(false), then applies the optional ValueFilter. It then describes each remaining
 * value through DescriptionProvider, or otherwise through the member's Description attribute,
 * falling back to its name.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters
{
    using System;
    using System.Linq;
    using System.Windows.Markup;

    public class EnumerationExtension : MarkupExtension
    {
        private readonly Type enumType;

        /// <summary>
        /// The constructor rejects null and non-enum types, so ProvideValue can rely on
        /// Enum.GetValues succeeding.
        /// </summary>
        public EnumerationExtension(Type type)
        {
            if (type == null)
            {
                throw new ArgumentNullException("type");
            }
            if (!type.IsEnum)
            {
                throw new ArgumentException("Type must be an Enum.");
            }
            this.enumType = type;
        }

        public IEnumDescriptionProvider DescriptionProvider { get; set; }

        public IEnumValueFilter ValueFilter { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            var items = Enum.GetValues(this.enumType).FilterOnBrowsableAttribute();

            if (this.ValueFilter != null)
            {
                items = items.Where(x => this.ValueFilter.CanAccept(x)).ToList();
            }

            return items.Select(x =>
            {
                // A custom DescriptionProvider fully replaces the attribute lookup.
                string description = DescriptionProvider != null ? DescriptionProvider.GetDescription(x) : this.GetDescription(x);
                return new EnumerationMember()
                {
                    Value = x,
                    Description = description
                };
            }).ToList();
        }

        public string GetDescription(object value)
        {
            // Finds the declared field by the value's name. For example, Red marked
            // [Description("Bright red")] gives "Bright red", while an unmarked member gives its
            // own name.
            var descriptionAttribute = this.enumType.GetField(value.ToString()).GetCustomAttributes<System.ComponentModel.DescriptionAttribute>(true).FirstOrDefault();
            return descriptionAttribute == null ? value.ToString() : descriptionAttribute.Description;
        }

        public class EnumerationMember
        {
            public string Description { get; set; }

            public object Value { get; set; }
        }
    }
}
