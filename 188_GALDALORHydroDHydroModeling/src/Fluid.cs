/*
 * A fluid concept kept under Contents, with a density and a display colour. The density must be a
 * valid number above zero. A fluid created under a parent starts at 1025 kg/m³, takes a suggested
 * colour and is validated at once.
 */
using System.ComponentModel.DataAnnotations;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using System.Runtime.Serialization;
using QT = QuantityTypes;
using PropertyChangedFlags = GALDALOR.Commons.ModelCore.PropertyChangedFlags;
using Color = GALDALOR.Sesam.Commons.ConceptCore.Color;

using Graphics = GALDALOR.Commons.Graphics;

namespace GALDALOR.HydroD.HydroModeling;

[RequiredParent(typeof(Contents))]
public class Fluid : Concept, IColorable
{
    QT.Density density;
    private Color color;

    public Fluid()
    {
    }

    public Fluid(CompositeConcept parent, string name) : base(parent, name)
    {
        // The starting density is 1025 kg/m³, the same figure CompartmentModelData uses for
        // sea-water mass.
        density = (1025.0 * QT.Density.KilogramPerCubicMetre);
        // SuggestColor picks from three candidates with the parent in view, so sibling fluids can
        // receive different colours.
        color = SuggestColor<Fluid>(parent, Graphics.Colors.SeaGreen, Graphics.Colors.SandyBrown, Graphics.Colors.DarkOliveGreen);

        // Force validation of the initial values in case the concept is added programmatically in the script.
        Validate();
    }

    [DataMember]
    [GreaterThanZero]
    [ValidNumber]
    [Required]
    [Scriptable(true)]
    public QT.Density Density
    {
        get => density;
        // Setting a density is flagged as affecting results. The GreaterThanZero and ValidNumber
        // attributes reject zero, negative or invalid values.
        set => SetValue(ref density, value, PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults);
    }

    [DataMember]
    [Scriptable(true)]
    public Color Color { get => color; set => SetValue(ref color, value, PropertyChangedFlags.AffectsResults); }

    /// <summary>
    /// Exposes the concept's Color to IColorable consumers as a graphics Color.
    /// </summary>
    GALDALOR.Commons.Graphics.Color IColorable.Color => Color;
}
