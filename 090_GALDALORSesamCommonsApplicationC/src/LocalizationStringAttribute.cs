using System;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Names the localization string a localization key reads.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizationStringAttribute : Attribute
    {
        public LocalizationStringAttribute(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
