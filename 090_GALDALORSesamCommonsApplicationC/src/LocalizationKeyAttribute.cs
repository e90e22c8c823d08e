using System;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Gives a localization key its default text: from the resource type when one is given, else the values themselves.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizationKeyAttribute : Attribute
    {
        public LocalizationKeyAttribute(Type resourceType, params string[] values)
        {
            ResourceType = resourceType;
            Values = values;
        }

        public Type ResourceType { get; }

        public string[] Values { get; }
    }
}
