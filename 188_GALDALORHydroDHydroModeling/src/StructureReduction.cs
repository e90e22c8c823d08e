/*
 * Defines a structure-reduction value with a display colour, and a container concept that holds
 * these values. The container sits at most once under a compartment properties folder. A
 * StructureReduction created under a parent starts at 0 % and takes a colour from SuggestColor
 * with three candidates. The container lists its StructureReduction children and raises a change
 * notice for that list whenever its children change.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.GraphicsModel;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using QT = QuantityTypes;
using PropertyChangedFlags = GALDALOR.Commons.ModelCore.PropertyChangedFlags;
using Color = GALDALOR.Sesam.Commons.ConceptCore.Color;
using Graphics = GALDALOR.Commons.Graphics;

namespace GALDALOR.HydroD.HydroModeling;

[RequiredParent(typeof(StructureReductions))]
public class StructureReduction : Concept, IColorable
{
    private QT.Fraction value;
    private Color color;

    /// <summary>
    /// Leaves the value and colour at their defaults; only the parent constructor sets 0 % and a
    /// suggested colour.
    /// </summary>
    public StructureReduction()
    {
    }

    public StructureReduction(CompositeConcept parent, string name) : base(parent, name)
    {
        // The starting value is 0 %, so a new reduction takes nothing away until it is edited.
        value = 0.0 * QT.Fraction.Percent;
        // The three candidates differ from those of the other colourable concepts, and the parent
        // is passed in so siblings can be told apart.
        color = SuggestColor<StructureReduction>(parent, Graphics.Colors.AliceBlue, Graphics.Colors.Coral, Graphics.Colors.CadetBlue);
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
    /// Exposes the concept's Color to IColorable as a graphics Color.
    /// </summary>
    GALDALOR.Commons.Graphics.Color IColorable.Color => Color;
}

[RequiredParent(typeof(CompartmentPropertiesFolder))]
[ConceptMultiplicity(0, 1)]
[InvisibleChildren]
public class StructureReductions : CompositeConcept
{
    public StructureReductions()
    {
    }

    public StructureReductions(CompositeConcept parent, string name) : base(parent, name)
    {
    }

    [Browsable(false)]
    [XmlIgnore]
    public IList<StructureReduction> StructureReductionList => Children.OfType<StructureReduction>().ToList();

    protected override void OnAttachedOverride()
    {
        base.OnAttachedOverride();

        // The handler is removed before it is added, so attaching twice does not raise the notice
        // twice.
        Children.CollectionChanged -= OnChildrenChanged;
        Children.CollectionChanged += OnChildrenChanged;
    }

    void OnChildrenChanged(object? sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
    {
        RaisePropertyChanged(nameof(StructureReductionList));
    }
}
