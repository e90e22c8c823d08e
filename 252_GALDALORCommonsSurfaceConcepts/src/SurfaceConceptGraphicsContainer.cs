using GALDALOR.Commons.DataFlow;

namespace GALDALOR.Commons.SurfaceConcepts
{
    /// <summary>
    /// Graphics-only data flow source and target (the surfaces and panels add it as their reference): it performs
    /// no action of its own and exists so that graphics changes can be signalled through the model's data flow.
    /// </summary>
    public class SurfaceConceptGraphicsContainer : IDataFlowSource, IDataFlowTarget
    {
        public SurfaceConceptGraphicsContainer()
        { 
        }

        public void AddReference(IDataFlowSource source)
        {
            // Before a DataFlowEntry is assigned, references are silently dropped rather than
            // queued.
            if (DataFlowEntry == null) return;
            DataFlowEntry.AddReference(source);
        }

        public void PerformAction(IDataFlowSource[] sourceArray)
        { }

        public void PerformActionOnException(IDataFlowSource[] sourceArray)
        { }

        public IDataFlowEntry DataFlowEntry { get; set; }

        /// <summary>
        /// Notifies that something has changed in the graphics properties (e.g. color) and that the graphics model thus must be updated
        /// </summary>
        public void NotifyChanged()
        {
            DataFlowEntry?.NotifyChanged(this);
        }
    }
}
