/*
 * A data-free marker for properties; only its presence carries meaning.
 */
using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [AttributeUsage(AttributeTargets.Property)]
    public class MultipleSelectionAttribute : Attribute
    {
        public MultipleSelectionAttribute()
        { }
    }
}
