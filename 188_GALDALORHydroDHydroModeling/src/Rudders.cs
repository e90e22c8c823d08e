/*
 * Container for Rudder children under a HydroModel, with multiplicity 0 to 1 and no behaviour
 * beyond its base.
 */
using GALDALOR.HydroD.Core;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
    [ValidConceptChildTypes(typeof(Rudder))]
    [RequiredParent(typeof(HydroModel))]
    [ConceptMultiplicity(0, 1)]
    [ConceptIndex(15)]
    public class Rudders : CompositeConcept
    {
        public Rudders()
        {
        }

        public Rudders(CompositeConcept parent, string name) : base(parent, name)
        {
        }
    }
}
