/*
 * One row of direction-dependent critical damping: a direction angle and six coefficients. Every
 * setter routes through SetValue with AffectsResults. The parent does not sort rows; it only
 * checks that they are in ascending direction order and interpolates between them.
 */
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling;

[RequiredParent(typeof(DirectionDependentCriticalDamping))]
public class DirectionDependentCriticalDampingItem : Concept
{
    private double surge;
    private double sway;
    private double heave;
    private double roll;
    private double pitch;
    private double yaw;
    /// <summary>
    /// Direction is the x-value the parent interpolates over. The parent requires rows in strictly
    /// ascending direction that differ by at least 1e-8 in raw Value.
    /// </summary>
    private Angle direction;
    #region constructors

    public DirectionDependentCriticalDampingItem()
    {
    }

    public DirectionDependentCriticalDampingItem(CompositeConcept parent, string name)
        : base(parent, name)
    {
    }

    #endregion

    #region properties
    /// <summary>
    /// The coefficients must be non-negative, and linear interpolation between two non-negative
    /// rows, for example 0.02 and 0.04 halfway giving 0.03, stays non-negative.
    /// </summary>
    [DataMember][GreaterThanOrEqualTo(0)]
    [Scriptable][ValidNumber]
    public double Surge
    {
        set => SetValue(ref surge, value, PropertyChangedFlags.AffectsResults);
        get => surge;
    }

    [DataMember][GreaterThanOrEqualTo(0)]
    [Scriptable][ValidNumber]
    public double Sway
    {
        set => SetValue(ref sway, value, PropertyChangedFlags.AffectsResults);
        get => sway;
    }

    [DataMember][GreaterThanOrEqualTo(0)]
    [Scriptable][ValidNumber]
    public double Heave
    {
        set => SetValue(ref heave, value, PropertyChangedFlags.AffectsResults);
        get => heave;
    }

    [DataMember][GreaterThanOrEqualTo(0)]
    [Scriptable][ValidNumber]
    public double Roll
    {
        set => SetValue(ref roll, value, PropertyChangedFlags.AffectsResults);
        get => roll;
    }

    [DataMember][GreaterThanOrEqualTo(0)]
    [Scriptable][ValidNumber]
    public double Pitch
    {
        set => SetValue(ref pitch, value, PropertyChangedFlags.AffectsResults);
        get => pitch;
    }

    [DataMember][GreaterThanOrEqualTo(0)]
    [Scriptable][ValidNumber]
    public double Yaw
    {
        set => SetValue(ref yaw, value, PropertyChangedFlags.AffectsResults);
        get => yaw;
    }

    /// <summary>
    /// Direction has a ValidNumber check but no range bound, so its own attributes set no limit on
    /// the angle.
    /// </summary>
    [DataMember]
    [Scriptable][ValidNumber]
    public Angle Direction
    {
        set => SetValue(ref direction, value, PropertyChangedFlags.AffectsResults);
        get => direction;
    }
    #endregion
}
