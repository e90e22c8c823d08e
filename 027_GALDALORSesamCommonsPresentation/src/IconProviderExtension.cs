/*
 * XAML markup extension that supplies an icon image from IconProvider when the markup is
 * evaluated, taking the icon name and, optionally, a type whose assembly holds the resource.
 */
using System;
using System.Reflection;
using System.Windows.Markup;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class IconProviderExtension : MarkupExtension
    {
        #region Public Constructors

        public IconProviderExtension(string iconName, Type type)
        {
            IconName = iconName;
            Type = type;
        }

        public IconProviderExtension(string iconName)
        {
            IconName = iconName;
        }

        #endregion Public Constructors

        #region Public Properties

        public string IconName { get; set; }

        public Type Type { get; set; }

        #endregion Public Properties

        #region Public Methods

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Without a type, the name may be a file path or a resource in IconProvider's own
            // assembly; a missing icon yields null.
            var icon = Type == null ? IconProvider.GetIcon(IconName) : IconProvider.GetIcon(Type.Assembly, IconName);

            return icon;
        }

        #endregion Public Methods
    }
}
