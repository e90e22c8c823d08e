/*
 * Exposes a position string and the single transverse bulkhead analysis it holds.
 */
namespace GALDALOR.Commons.StructuralModel.Analyses.Interfaces
{
    public interface ITransverseBulkheadAnalyses 
    {
        string PositionString { get; }

        CrossSectionAnalysis TransverseBulkheadAnalysis { get; }
    }
}
