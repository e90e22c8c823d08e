/*
 * Attribute for properties that stores a parent reference string; nothing in it interprets or
 * checks that value.
 */
using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Identifies a parent object.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ValidParentAttribute : Attribute
    {
        public ValidParentAttribute(string parentReference)
        {
            ParentReference = parentReference;
        }

        public string ParentReference { get; set; }
    }
}
