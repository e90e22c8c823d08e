namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System;

    /// <summary>
    /// The not localized attribute.
    /// This is used to tag certain Types as should not be localized. Enums are checked as part of Unittesting, and some Enums might not require this check.
    /// You tag them with this Attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Enum)]
    public class NotLocalizedAttribute : Attribute
    {
    }
}
