using System;
using System.ComponentModel;


namespace GALDALOR.Sesam.Commons.RAO.IO
{
    /// <summary>
    /// A small extension class to make it possible to get the description of an enum value.
    /// </summary>
    public static class ExtensionMethods
    {
        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <param name="member">The member.</param>
        /// <returns></returns>
        public static string GetDescription(this Enum member)
        {
            // Returns null in two cases: when the value matches no named member (for example a
            // cast integer or a combination of flags), or when the member has no
            // DescriptionAttribute.
            var type = member.GetType();
            string text = Enum.GetName(type, member);
            if (text == null)
            {
                return null;
            }

            var descriptionAttribute =
                Attribute.GetCustomAttribute(type.GetField(text), typeof (DescriptionAttribute))
                as DescriptionAttribute;

            return descriptionAttribute != null ? descriptionAttribute.Description : null;
        }
    }
}
