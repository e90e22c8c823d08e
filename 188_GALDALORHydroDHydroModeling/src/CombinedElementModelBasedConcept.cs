/*
 * Abstract results concept built on combinable element models: subclasses must refresh their model
 * data, report whether it is current, and return their element model, which may be null.
 */
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling;

public abstract class CombinedElementModelBasedConcept
    : ResultsCompositeConcept
      , ICombinableElementModelBasedConcept
{
    protected CombinedElementModelBasedConcept() { }

    protected CombinedElementModelBasedConcept(CompositeConcept parent, string name) : base(parent, name) { }

    public abstract void UpdateModelData();
    public abstract bool IsModelDataUpToDate();
    public abstract IElementModelConcept? GetElementModel();
}
