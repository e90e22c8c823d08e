using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Used to mark a class as Referencable definition.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ReferencableConceptAttribute : Attribute
    {
    }

    /// <summary>
    /// Used to mark a class as Referential definition.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ReferentialConceptAttribute : Attribute
    {
    }
}
