using System;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Instructs the Shell view, which property grid row editor is to be used for multi selected objects.
    /// This attribute is used for core concepts that do not support multi editing. 
    /// </summary>
    [NotDocumented]
    [AttributeUsage(AttributeTargets.Property)]
    public class NotMultiEditableAttribute : Attribute
    {
        /// <summary>
        /// Marker attribute with no data. Placed on a property, it tells the Shell view that the
        /// property does not support editing many selected objects at once.
        /// </summary>
        public NotMultiEditableAttribute()
        { }
    }
}
