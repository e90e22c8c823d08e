using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Using a property with a valid parent attribute it is
    /// possible to confine a concept to only be valid when added
    /// to a specific parent.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ValidParentAttribute : Attribute
    {
        /// <summary>
        /// Instantiates a valid parent attribute instance.
        /// </summary>
        /// <param name="parentReference">The property name
        /// valid for becoming the parent of a concept in
        /// the concept model.</param>
        public ValidParentAttribute(string parentReference)
        {
            this.ParentReference = parentReference;
        }

        /// <summary>
        /// The property name valid for becoming the parent of a concept in
        /// the concept model.
        /// </summary>
        public string ParentReference { get; set; }
    }
}
