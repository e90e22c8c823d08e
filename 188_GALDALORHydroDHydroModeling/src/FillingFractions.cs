/*
 * Defines a filling-fraction value with a display colour, and a container concept that holds these
 * values. The container sits at most once under a compartment properties folder. A FillingFraction
 * created under a parent starts at 100 % and takes a colour from SuggestColor with three
 * candidates. The container lists its FillingFraction children and raises a change notice for that
 * list whenever its children change.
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
using Graphics = GALDALOR.Commons.Graphics;
using Color = GALDALOR.Sesam.Commons.ConceptCore.Color;

namespace GALDALOR.HydroD.HydroModeling;


    
[RequiredParent(typeof(FillingFractions))]
public class FillingFraction : Concept, IColorable
{
    private QT.Fraction value;
    private Color color;

    /// <summary>
    /// Leaves value and color at their type defaults; only the parent constructor gives them
    /// starting values.
    /// </summary>
    public FillingFraction()
    {
    }

    public FillingFraction(CompositeConcept parent, string name) : base(parent, name)
    {
        value = 100.0 * QT.Fraction.Percent;
        // SuggestColor gets the parent and the three candidate colours, so the choice can depend
        // on the fractions already under that parent.
        color = SuggestColor<FillingFraction>(parent, Graphics.Colors.SkyBlue, Graphics.Colors.LawnGreen, Graphics.Colors.IndianRed);
    }
        
    [DataMember]
    [QuantityRange(typeof(QT.Fraction), "0%", "100%")]
    [Required]
    [Scriptable(true)]
    public QT.Fraction Value { get => value; set => SetValue(ref this.value, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults); }
        
    [DataMember]
    [Scriptable(true)]
    public Color Color { get => color; set => SetValue(ref color, value, PropertyChangedFlags.AffectsResults); }

    /// <summary>
    /// The explicit interface member hands the concept's Color to IColorable as a graphics Color.
    /// </summary>
    GALDALOR.Commons.Graphics.Color IColorable.Color => Color;

}
    
[RequiredParent(typeof(CompartmentPropertiesFolder))]
[ConceptMultiplicity(0, 1)]
[InvisibleChildren]
public class FillingFractions : CompositeConcept
{
    public FillingFractions()
    {
    }
    
    public FillingFractions(CompositeConcept parent, string name) : base(parent, name)
    {
    }
        
    [Browsable(false)]
    [XmlIgnore]
    public IList<FillingFraction> FillingFractionList => Children.OfType<FillingFraction>().ToList();

    protected override void OnAttachedOverride()
    {
        base.OnAttachedOverride();
        
        // The handler is removed before it is added again, so a repeated attach leaves exactly one
        // subscription.
        Children.CollectionChanged -= OnChildrenChanged;
        Children.CollectionChanged += OnChildrenChanged;
    }

    void OnChildrenChanged(object? sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
    {
        RaisePropertyChanged(nameof(FillingFractionList));
    }
}
