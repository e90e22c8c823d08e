using System;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Gives a localization key the text shown when no resource holds it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizationDefaultStringAttribute : Attribute
    {
        public LocalizationDefaultStringAttribute(string defaultString)
        {
            DefaultString = defaultString;
        }

        public string DefaultString { get; }
    }
}
