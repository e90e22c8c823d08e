using System;
using System.Windows.Markup;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>Markup extension to help accessing icons in XAML</summary>
    public class IconProviderExtension : MarkupExtension
    {
        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="IconProviderExtension" /> class</summary>
        /// <param name="iconName">The name of the icon to get.</param>
        /// <param name="type">The type of the object triggering the icon request.</param>
        public IconProviderExtension (string iconName, Type type)
        {
            // Type may be null, in which case the icon is looked up without a specific assembly.
            IconName = iconName;
            Type = type;
        }

        /// <summary>Initializes a new instance of the <see cref="IconProviderExtension" /> class</summary>
        /// <param name="iconName">The name of the icon to get.</param>
        public IconProviderExtension (string iconName)
            : this (iconName, null)
        {
        }

        #endregion Constructors

        #region Properties

        /// <summary>Name of the image resources to get</summary>
        public string IconName { get; set; }

        /// <summary>Type defining the assembly where the resource is contained. If null, default application assembly is consider as reference.</summary>
        public Type Type { get; set; }

        #endregion Properties

        #region Method

        /// <summary>Returns the value being wrapped by this extension</summary>
        /// <param name="serviceProvider"></param>
        /// <returns>The value being wrapped by this extension</returns>
        public override object ProvideValue (IServiceProvider serviceProvider)
        {
            // Resolved once when the markup loads; changing IconName or Type afterwards does not
            // update the icon already provided.
            return Type != null ? IconProvider.GetIcon (Type.Assembly, IconName) : IconProvider.GetIcon (IconName);
        }

        #endregion Method
    }
}
