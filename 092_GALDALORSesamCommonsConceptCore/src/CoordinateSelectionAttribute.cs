using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// The property (or the concept's properties) can be picked as a coordinate in the visualization view.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class CoordinateSelectionAttribute : Attribute
    {
    }
}
