using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Place this attribute on any concepts that can have multiple child concepts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ConceptMultiplicityAttribute : Attribute
    {
        /// <summary>
        /// Minimum and maximum number of child concepts, stored as given without checks.
        /// </summary>
        public ConceptMultiplicityAttribute(int minimum, int maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public int Maximum { get; private set; }

        public int Minimum { get; private set; }
    }
}
