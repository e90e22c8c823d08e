using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Hide the children of this concept.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class InvisibleChildrenAttribute : Attribute
    {
        /// <summary>
        /// Marker attribute with no data: hides the children of the concept.
        /// </summary>
        public InvisibleChildrenAttribute()
        {
        }
    }
}
