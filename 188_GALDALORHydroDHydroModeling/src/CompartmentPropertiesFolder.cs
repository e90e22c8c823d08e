/*
 * Concept folder for compartment properties that adds only two constructors, passing parent and
 * name straight to FilteringLeafFolder.
 */
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
    public class CompartmentPropertiesFolder : FilteringLeafFolder
    {
        public CompartmentPropertiesFolder()
        {
        }

        public CompartmentPropertiesFolder(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }
    }
}
