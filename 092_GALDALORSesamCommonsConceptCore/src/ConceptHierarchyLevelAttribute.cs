using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Place this attribute on any concepts that can have multiple child concepts of the same type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ConceptHierarchyLevelAttribute : Attribute
    {
        /// <summary>
        /// The maximum is stored as given and is not checked here.
        /// </summary>
        public ConceptHierarchyLevelAttribute(int maximum)
        {
            Maximum = maximum;
        }

        public int Maximum { get; private set; }
    }
}
