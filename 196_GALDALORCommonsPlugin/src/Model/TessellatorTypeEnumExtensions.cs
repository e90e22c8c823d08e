namespace GALDALOR.Commons.Plugin.Model
{
    using System;
    using System.ComponentModel;

    /// <summary>
    /// Extensions for TessellatorTypeEnum
    /// </summary>
    public static class TessellatorTypeEnumExtensions
    {
        /// <summary>
        /// Retrieves a description of the given enum value.
        /// </summary>
        /// <param name="value">the value to get the description from</param>
        /// <returns>a non-localized description</returns>
        public static string GetDescription(this TessellatorTypeEnum value)
        {
            // The enum field is looked up by name, so the value must be a defined member. A member
            // without DescriptionAttribute falls back to its name.
            var attribute =
                (DescriptionAttribute)
                Attribute.GetCustomAttribute(value.GetType().GetField(value.ToString()), typeof(DescriptionAttribute));
            return attribute == null ? value.ToString() : attribute.Description;
        }

        /// <summary>
        /// Returns the TessellatorTypeEnum value based on the description
        /// </summary>
        /// <param name="e">unused, but needed to get this functionality as an extension</param>
        /// <param name="description">the non-localized description string for the enum value to return</param>
        /// <returns>a TessellatorTypeEnum value</returns>
        /// <exception cref="ArgumentException">If the description value is not valid, an ArgumentException is thrown.</exception>
        public static TessellatorTypeEnum FromDescription(this TessellatorTypeEnum e, string description)
        {
            // The receiver e is ignored. The comparison is ordinal and case-sensitive, and the
            // first member with a matching description wins.
            foreach (TessellatorTypeEnum value in Enum.GetValues(typeof(TessellatorTypeEnum)))
            {
                if (value.GetDescription() == description)
                {
                    return value;
                }
            }

            // Thrown for any description with no match, including null.
            throw new ArgumentException("No TessellatorTypeEnum with description '" + description + "' found.");
        }
    }
}
