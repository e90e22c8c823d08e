using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Use this attribute to specify any required parent of a concept. This is typically necessary when a child concept is capable of forwarding calls to the required parent without actually having a parent itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RequiredParentAttribute : Attribute
    {
        /// <summary>
        /// At least one parent type is required; a null or empty list throws while the attribute is
        /// constructed.
        /// </summary>
        public RequiredParentAttribute(params Type[] types)
        {
            if (types == null)
            {
                throw new ArgumentNullException("types");
            }

            if (types.Length == 0)
            {
                throw new ArgumentException("No types defined.");
            }

            Types = types;
        }

        public Type[] Types { get; private set; }
    }
}
