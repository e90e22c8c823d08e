using System;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Annotates a attribute with number specific format conventions
    /// </summary>
    [NotDocumented]
    [AttributeUsage(AttributeTargets.Property)]
    public class NumberFormatAttribute : Attribute
    {
    }
}
