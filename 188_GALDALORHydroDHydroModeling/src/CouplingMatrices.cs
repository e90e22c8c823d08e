using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Holds the coupled damping and restoring matrices; at most one exists per multi-body model.
    /// </summary>
    [RequiredParent(typeof(MultiBodyModel))]
    [ConceptMultiplicity(0, 1)]
    [Feature("Wadam")]
    public class CouplingMatrices : CompositeConcept
    {
        /// <summary>
        /// Default constructor.
        /// </summary>
        public CouplingMatrices()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="parent">Parent concept.</param>
        /// <param name="name">Name of the concept.</param>
        public CouplingMatrices(CompositeConcept parent, string name) : base(parent, name)
        {
        }
    }
}
