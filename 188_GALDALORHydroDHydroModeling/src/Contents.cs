/*
 * A concept that sits at most once under a compartment properties folder, holds Fluid children and
 * raises a change notice for its Fluids list whenever its children change.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling;

[RequiredParent(typeof(CompartmentPropertiesFolder))]
[ConceptMultiplicity(0, 1)]
[InvisibleChildren]
public class Contents : CompositeConcept
{
    public Contents()
    {
    }

    public Contents(CompositeConcept parent, string name) : base(parent, name)
    {
    }

    /// <summary>
    /// A new list is built on each read, so callers get a copy that does not track later changes.
    /// </summary>
    [Browsable(false)]
    [XmlIgnore]
    public IList<Fluid> Fluids => Children.OfType<Fluid>().ToList();

    protected override void OnAttachedOverride()
    {
        base.OnAttachedOverride();
        
        // Removing the handler before adding it keeps a repeated attach from subscribing twice and
        // raising the notice twice.
        Children.CollectionChanged -= OnChildrenChanged;
        Children.CollectionChanged += OnChildrenChanged;
    }

    void OnChildrenChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
        RaisePropertyChanged(nameof(Fluids));
    }
}
