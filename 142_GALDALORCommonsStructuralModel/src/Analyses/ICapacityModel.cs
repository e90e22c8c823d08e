/*
 * Contract for capacity models that can discard their computed results.
 */
namespace GALDALOR.Commons.StructuralModel.Analyses
{
    public interface ICapacityModel
    {
        void ClearResults();
    }
}
