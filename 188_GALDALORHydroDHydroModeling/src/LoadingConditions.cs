/*
 * Holds the loading conditions of a hydro model and hands them out both as a provider and as its
 * dependencies. It also builds the model that lets several loading conditions be generated in one
 * step.
 */
using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.Environment;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling
{
    [ValidConceptChildTypes(typeof(LoadingCondition))]
    [RequiredParent(typeof(HydroModel))]
    [ConceptIndex(2)]
    public class LoadingConditions : CompositeConcept, ILoadingConditionProvider, IMultipleConceptGenerator
    {
        public LoadingConditions()
        {
        }

        public LoadingConditions(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        public MultipleConceptGeneratorModel GetMultipleConceptGeneratorModel()
        {
            // The generator gets this container as parent and the workspace service; its Locations
            // come from the workspace root, not from this model, so every Location under the root
            // can be referenced.
            return new MultipleLoadingConditionGeneratorModel
            {
                Parent = this,
                WorkspaceService = GetWorkspaceService(),
                Locations = ((WorkspaceObject)this.GetRoot()).CreateReferenceList<Location>(true)
            };
        }

        public IEnumerable<LoadingCondition> GetLoadingConditions()
        {
            return this.GetDescendants<LoadingCondition>();
        }

        protected override IEnumerable<object> GetDependencies()
        {
            return GetLoadingConditions();
        }
    }
}
