/*
 * Message wrapping one structural object passed to its constructor; the property stays settable,
 * so the reference can be replaced later.
 */
namespace GALDALOR.Commons.Plugin.Messages
{
    using GALDALOR.Commons.Plugin.Interfaces;

    public class TrvBulkheadAnalysisCompleted
    {
        public TrvBulkheadAnalysisCompleted(IStructuralObject structuralObject)
        {
            StructuralObject = structuralObject;
        }

        public IStructuralObject StructuralObject { get; set; }
    }
}
