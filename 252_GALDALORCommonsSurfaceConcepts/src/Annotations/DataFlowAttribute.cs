using System;

namespace GALDALOR.Commons.SurfaceConcepts.Annotations
{
    /// <summary>
    /// Which way a property takes part in data flow: In is set from the data flow, Out is a source
    /// the owner reads when it is evaluated.
    /// </summary>
    public enum DataFlowRelation
    {
        In,
        Out
    }

    /// <summary>
    /// How a property is carried over when its owner is copied.
    /// </summary>
    public enum CopyMode
    {
        /// <summary>The copy points at the same object (or at its copy, when the mapping has one).</summary>
        Reference,
        /// <summary>The copy gets its own value.</summary>
        ByValue
    }

    /// <summary>
    /// Marks a property of a point or surface definition as a data-flow input or output.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class DataFlowAttribute : Attribute
    {
        public DataFlowAttribute(DataFlowRelation relation)
        {
            Relation = relation;
        }

        public DataFlowRelation Relation { get; }
    }

    /// <summary>
    /// Marks how a property of a definition is copied with it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class CopyForObjectAttribute : Attribute
    {
        public CopyForObjectAttribute(CopyMode mode)
        {
            Mode = mode;
        }

        public CopyMode Mode { get; }
    }
}
