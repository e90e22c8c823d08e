using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// An environmental condition (deterministic, frequency domain...) that an analysis can be run in.
    /// </summary>
    public interface IEnvironmentCondition : IReferencableConcept
    {
    }
}
