using System;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Marks the localization key that holds the message shown for a missing required value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class RequiredMessageAttribute : Attribute
    {
    }
}
