using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Use this attribute to specify the concept types which is valid for a child concept.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ValidConceptChildTypesAttribute : Attribute
    {
        public ValidConceptChildTypesAttribute(params Type[] types)
        {
            // At least one type is required; a null or empty list throws while the attribute is
            // constructed.
            if (types == null)
            {
                throw new ArgumentNullException("types");
            }

            if (types.Length == 0)
            {
                throw new ArgumentException("No types defined.");
            }

            Types = types;
            Types = types;
        }

        public Type[] Types { get; private set; }
    }
}
