using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Place this attribute on any concepts that can be instantiated multiple times less than the maximum.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ConceptInstanceCountAttribute : Attribute
    {
        /// <summary>
        /// Neither bound is validated, and nothing checks that minimum is at most maximum.
        /// </summary>
        public ConceptInstanceCountAttribute(int minimum, int maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public int Maximum { get; private set; }

        public int Minimum { get; private set; }
    }
}
