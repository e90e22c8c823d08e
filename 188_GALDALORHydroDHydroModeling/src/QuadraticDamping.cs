/*
 * Holds quadratic damping coefficients for the six rigid-body motions under an AdditionalMatrices
 * parent, with at most one per parent, and is tagged with the Wadam feature. Surge, sway and heave
 * use a force times time squared per length squared unit. Roll, pitch and yaw use a force times
 * time squared times length unit. Each coefficient must be a valid number of zero or more, and
 * changes are flagged as affecting results.
 */
using GALDALOR.Sesam.Commons.ConceptCore;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using QuantityTypes;
using GALDALOR.Sesam.Commons.Quantities;

namespace GALDALOR.HydroD.HydroModeling;

[ConceptMultiplicity(0, 1)]
[Feature("Wadam")]
[RequiredParent(typeof(AdditionalMatrices))]
public class QuadraticDamping : Concept
{
    /// <summary>
    /// The unit types follow the motion kind. For translation, force over velocity squared gives
    /// N·s²/m². For rotation, moment over angular velocity squared gives N·m·s².
    /// </summary>
    private ForceTimeSquaredDividedByLengthSquared surge;
    private ForceTimeSquaredDividedByLengthSquared sway;
    private ForceTimeSquaredDividedByLengthSquared heave;
    private ForceTimeSquaredLength roll;
    private ForceTimeSquaredLength pitch;
    private ForceTimeSquaredLength yaw;


    /// <summary>
    /// Neither constructor sets a coefficient, so all six start at their type defaults.
    /// </summary>
    public QuadraticDamping()
    {
    }

    public QuadraticDamping(CompositeConcept parent, string name)
        : base(parent, name)
    {
    }

    [DataMember]
    [GreaterThanOrEqualTo(0.0)]
    [Scriptable(true)]
    [ValidNumber]
    public ForceTimeSquaredDividedByLengthSquared Surge
    {
        get
        {
            return this.surge;
        }
        set
        {
            base.SetValue<ForceTimeSquaredDividedByLengthSquared>(ref this.surge, value, PropertyChangedFlags.AffectsResults, "Surge");
        }
    }

    [DataMember]
    [GreaterThanOrEqualTo(0.0)]
    [Scriptable(true)]
    [ValidNumber]
    public ForceTimeSquaredDividedByLengthSquared Sway
    {
        get
        {
            return this.sway;
        }
        set
        {
            base.SetValue<ForceTimeSquaredDividedByLengthSquared>(ref this.sway, value, PropertyChangedFlags.AffectsResults, "Sway");
        }
    }

    [DataMember]
    [GreaterThanOrEqualTo(0.0)]
    [Scriptable(true)]
    [ValidNumber]
    public ForceTimeSquaredDividedByLengthSquared Heave
    {
        get
        {
            return this.heave;
        }
        set
        {
            base.SetValue<ForceTimeSquaredDividedByLengthSquared>(ref this.heave, value, PropertyChangedFlags.AffectsResults, "Heave");
        }
    }

    /// <summary>
    /// The rotational terms follow the same rules as the translational ones and differ only in
    /// their moment-based unit.
    /// </summary>
    [DataMember]
    [GreaterThanOrEqualTo(0.0)]
    [Scriptable(true)]
    [ValidNumber]
    public ForceTimeSquaredLength Roll
    {
        get
        {
            return this.roll;
        }
        set
        {
            base.SetValue<ForceTimeSquaredLength>(ref this.roll, value, PropertyChangedFlags.AffectsResults, "Roll");
        }
    }

    [DataMember]
    [GreaterThanOrEqualTo(0.0)]
    [Scriptable(true)]
    [ValidNumber]
    public ForceTimeSquaredLength Pitch
    {
        get
        {
            return this.pitch;
        }
        set
        {
            base.SetValue<ForceTimeSquaredLength>(ref this.pitch, value, PropertyChangedFlags.AffectsResults, "Pitch");
        }
    }

    [DataMember]
    [GreaterThanOrEqualTo(0.0)]
    [Scriptable(true)]
    [ValidNumber]
    public ForceTimeSquaredLength Yaw
    {
        get
        {
            return this.yaw;
        }
        set
        {
            base.SetValue<ForceTimeSquaredLength>(ref this.yaw, value, PropertyChangedFlags.AffectsResults, "Yaw");
        }
    }
}
