/*
 * Defines a permeability value with a display colour, and a container concept that holds these
 * values. The container sits at most once under a compartment properties folder. A Permeability
 * created under a parent starts at 98 % and takes a colour from SuggestColor with three
 * candidates. The container lists its Permeability children and raises a change notice for that
 * list whenever its children change.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using QT = QuantityTypes;
using GALDALOR.Sesam.Commons.Quantities;
using Color = GALDALOR.Sesam.Commons.ConceptCore.Color;
using GALDALOR.HydroD.GraphicsModel;
using Graphics = GALDALOR.Commons.Graphics;

namespace GALDALOR.HydroD.HydroModeling;

[RequiredParent(typeof(Permeabilities))]
public class Permeability : Concept, IColorable
{
    private QT.Fraction value;
    private Color color;

    /// <summary>
    /// Leaves the value and colour at their defaults; only the parent constructor sets 98 % and a
    /// colour.
    /// </summary>
    public Permeability()
    {
    }

    public Permeability(CompositeConcept parent, string name) : base(parent, name)
    {
        // The starting value is 98 %, so a new permeability is close to full but not full.
        value = 98.0 * QT.Fraction.Percent;
        color = SuggestColor<Permeability>(parent, Graphics.Colors.Orchid, Graphics.Colors.Navy, Graphics.Colors.Turquoise);
    }

    [DataMember]
    [QuantityRange(typeof(QT.Fraction), "0%", "100%")]
    [Required]
    [Scriptable(true)]
    public QT.Fraction Value
    {
        get => value;
        set => SetValue(ref this.value, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults);
    }

    [DataMember]
    [Scriptable(true)]
    public Color Color { get => color; set => SetValue(ref color, value, PropertyChangedFlags.AffectsResults); }

    /// <summary>
    /// Hands the concept's Color to IColorable as a graphics Color.
    /// </summary>
    GALDALOR.Commons.Graphics.Color IColorable.Color => Color;
}

[RequiredParent(typeof(CompartmentPropertiesFolder))]
[ConceptMultiplicity(0, 1)]
[InvisibleChildren]
public class Permeabilities : CompositeConcept
{
    public Permeabilities()
    {
    }

    public Permeabilities(CompositeConcept parent, string name) : base(parent, name)
    {
    }

    [Browsable(false)]
    [XmlIgnore]
    public IList<Permeability> PermeabilityList => Children.OfType<Permeability>().ToList();

    protected override void OnAttachedOverride()
    {
        base.OnAttachedOverride();

        // Removing before adding keeps a second attach from subscribing the handler again.
        Children.CollectionChanged -= OnChildrenChanged;
        Children.CollectionChanged += OnChildrenChanged;
    }

    void OnChildrenChanged(object? sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
    {
        RaisePropertyChanged(nameof(PermeabilityList));
    }
}
