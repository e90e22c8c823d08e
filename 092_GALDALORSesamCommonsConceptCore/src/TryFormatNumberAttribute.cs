using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Attribute that indicates that a property is a scalar value
    /// which can have special formatting applied.
    /// </summary>
    public class TryFormatNumberAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TryFormatNumberAttribute"/> type.
        /// </summary>
        public TryFormatNumberAttribute()
        {
        }
    }
}
