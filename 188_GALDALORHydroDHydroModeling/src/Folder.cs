/*
 * Declares three folder concepts, for hydro models, models and stability properties, that add
 * nothing to FilteringLeafFolder. Each has a parameterless constructor and one that passes a
 * parent and a name to the base.
 */
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.Environment;
using GALDALOR.Sesam.Commons.ConceptCore;

// ReSharper disable once CheckNamespace
namespace GALDALOR.HydroD.HydroModeling
{
    public class HydroModelsFolder : FilteringLeafFolder
    {
        public HydroModelsFolder()
        {
        }

        public HydroModelsFolder(CompositeConcept parent, string name) : base(parent, name)
        {
        }
    }

    public class ModelsFolder : FilteringLeafFolder
    {
        public ModelsFolder()
        {
        }

        public ModelsFolder(CompositeConcept parent, string name) : base(parent, name)
        {
        }
    }

    public class StabilityPropertiesFolder : FilteringLeafFolder
    {
        public StabilityPropertiesFolder()
        {
        }

        public StabilityPropertiesFolder(CompositeConcept parent, string name) : base(parent, name)
        {
        }
    }
}
