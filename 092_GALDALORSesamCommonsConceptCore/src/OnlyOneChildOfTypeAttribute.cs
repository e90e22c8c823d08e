using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Concepts marked with this attribute can only have a single child concept ot the given type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class OnlyOneChildOfTypeAttribute : Attribute
    {
        /// <summary>
        /// A null child type is not rejected here.
        /// </summary>
        public OnlyOneChildOfTypeAttribute(Type childType)
        {
            ChildType = childType;
        }

        public Type ChildType { get; private set; }
    }
}
