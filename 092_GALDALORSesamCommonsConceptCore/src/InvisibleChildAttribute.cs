using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Hide this concept from the tree of its parent.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class InvisibleChildAttribute : Attribute
    {
    }
}
