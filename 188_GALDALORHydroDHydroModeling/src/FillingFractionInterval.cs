/*
 * Describes a range of filling fractions by a start, an end and a step. Attributes limit each
 * value to 0–100 %, require ToFraction to be no less than FromFraction and Step to be above zero.
 * Each setter goes through SetValue flagged as affecting results.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using System.Runtime.Serialization;
using QT = QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling;

public class FillingFractionInterval : WorkspaceObject
{
    Fraction fromFraction;
    Fraction toFraction;
    Fraction step;

    public FillingFractionInterval()
    {
    }

    /// <summary>
    /// Assigns through the properties and not the fields, so each value passes through SetValue
    /// like a later edit. FromFraction is set first, before ToFraction is compared with it.
    /// </summary>
    public FillingFractionInterval(Fraction fromFraction, Fraction toFraction, Fraction step)
    {
        FromFraction = fromFraction;
        ToFraction = toFraction;
        Step = step;
    }

    [DataMember]
    [Scriptable(true)]
    [QuantityRange(typeof(QT.Fraction), "0%", "100%")]
    [ValidNumber]
    public Fraction FromFraction
    {
        get => fromFraction;
        set => SetValue(ref fromFraction, value, PropertyChangedFlags.AffectsResults);
    }

    [DataMember]
    [Scriptable(true)]
    [GreaterThanOrEqualToValueOf(nameof(FromFraction))]
    [QuantityRange(typeof(QT.Fraction), "0%", "100%")]
    [ValidNumber]
    public Fraction ToFraction
    {
        get => toFraction;
        set => SetValue(ref toFraction, value, PropertyChangedFlags.AffectsResults);
    }

    [DataMember]
    [Scriptable(true)]
    [GreaterThanZero]
    [QuantityRange(typeof(QT.Fraction), "0%", "100%")]
    [ValidNumber]
    public Fraction Step
    {
        get => step;
        set => SetValue(ref step, value, PropertyChangedFlags.AffectsResults);
    }
}
