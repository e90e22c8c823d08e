/*
 * Holds two unitless numbers, pitch and roll, under an AdditionalMatrices parent, with at most one
 * per parent. Both start at zero in either constructor, and changes are flagged as affecting
 * results. Neither property carries a range or number-validity attribute.
 */
using GALDALOR.Sesam.Commons.ConceptCore;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using QuantityTypes;
using GALDALOR.Sesam.Commons.Quantities;

namespace GALDALOR.HydroD.HydroModeling;

[ConceptMultiplicity(0, 1)]
[RequiredParent(typeof(AdditionalMatrices))]
public class NonLinearDamping : Concept
{
    private double pitch;

    private double roll;

    public NonLinearDamping()
    {
        this.pitch = 0.0;
        this.roll = 0.0;
    }

    public NonLinearDamping(CompositeConcept parent, string name)
        : base(parent, name)
    {
        this.pitch = 0.0;
        this.roll = 0.0;
    }

    /// <summary>
    /// Any double is accepted here, including negative values, since no validation attribute is
    /// applied.
    /// </summary>
    [Scriptable(true)]
    public double Pitch
    {
        get
        {
            return this.pitch;
        }
        set
        {
            base.SetValue<double>(ref this.pitch, value, PropertyChangedFlags.AffectsResults, "Pitch");
        }
    }

    [Scriptable(true)]
    public double Roll
    {
        get
        {
            return this.roll;
        }
        set
        {
            base.SetValue<double>(ref this.roll, value, PropertyChangedFlags.AffectsResults, "Roll");
        }
    }
}
