/*
 * Attribute that tags a class with a feature name; AllowMultiple lets one class carry several
 * names.
 */
using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class FeatureAttribute : Attribute
    {
        public FeatureAttribute(string featureName)
        {
            Name = featureName;
        }

        public string Name { get; private set; }
    }
}
