using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// This attribute can be used to inidcate that a given field or property does not 
    /// represent a data name.
    /// </summary>
    /// <example>
    /// This example shows how to use the attribute. 
    /// <code>
    /// public class TestPart: Part
    /// {
    ///     // This field does not represent any data name in the part.
    ///     [IgnoreInDataSource()]
    ///     private id newId;
    /// }
    /// </code>
    /// </example>
    public class IgnoreInDataSourceAttribute : Attribute
    {
    }
}
