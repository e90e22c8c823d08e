using System;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Implementor custom attribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ImplementorAttribute : Attribute
    {
    }
}
