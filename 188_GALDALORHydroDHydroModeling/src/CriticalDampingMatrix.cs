/*
 * Holds six non-negative critical damping values, one per motion (surge, sway, heave, roll, pitch,
 * yaw), plus a matrix type that AdditionalMatrices reads through IDampingMatrix. Every setter
 * routes through SetValue with the AffectsResults flag, so any edit is reported as changing
 * results.
 */
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.HydroModeling;

[ConceptMultiplicity(0, int.MaxValue)]
[Feature("Wadam")]
[RequiredParent(typeof(AdditionalMatrices))]
public class CriticalDampingMatrix : Concept, IDampingMatrix
{
    /// <summary>
    /// These backing fields are written only by the property setters below, so every change passes
    /// through SetValue and its change handling.
    /// </summary>
    private double surge;
    private double sway;
    private double heave;
    private double roll;
    private double pitch;
    private double yaw;
    private DampingMatrixType matrixType;

    #region constructors

    public CriticalDampingMatrix()
    {
    }

    public CriticalDampingMatrix(CompositeConcept parent, string name)
        : base(parent, name)
    {
    }

    #endregion

    /// <summary>
    /// Each coefficient carries the same attributes: a lower bound of zero and a ValidNumber check,
    /// repeated on Sway through Yaw.
    /// </summary>
    [DataMember][GreaterThanOrEqualTo(0.0)]
    [Scriptable(true)]
    [ValidNumber]
    public double Surge
    {
        get { return surge; }
        set { SetValue(ref surge, value, PropertyChangedFlags.AffectsResults);  }
    }

    [DataMember][GreaterThanOrEqualTo(0.0)]
    [Scriptable(true)]
    [ValidNumber]
    public double Sway
    {
        get { return sway; }
        set { SetValue(ref sway, value, PropertyChangedFlags.AffectsResults); }
    }

    [DataMember][GreaterThanOrEqualTo(0.0)]
    [Scriptable(true)]
    [ValidNumber]
    public double Heave
    {
        get { return heave; }
        set { SetValue(ref heave, value, PropertyChangedFlags.AffectsResults);   }
    }

    [DataMember][GreaterThanOrEqualTo(0.0)]
    [Scriptable(true)]
    [ValidNumber]
    public double Roll
    {
        get { return roll; }
        set { SetValue(ref roll, value, PropertyChangedFlags.AffectsResults);    }
    }
    [DataMember][GreaterThanOrEqualTo(0.0)]
    [Scriptable(true)]
    [ValidNumber]
    public double Pitch
    {
        get { return pitch; }
        set { SetValue(ref pitch, value, PropertyChangedFlags.AffectsResults);   }
    }

    [DataMember][GreaterThanOrEqualTo(0.0)]
    [Scriptable(true)]
    [ValidNumber]
    public double Yaw
    {
        get { return yaw; }
        set { SetValue(ref yaw, value, PropertyChangedFlags.AffectsResults); }
    }

    /// <summary>
    /// MatrixType has no range attribute, and unlike DampingMatrix its setter passes
    /// AffectsResults.
    /// </summary>
    [DataMember]
    [Scriptable]
    public DampingMatrixType MatrixType
    {
        get { return matrixType; }
        set { SetValue(ref matrixType, value, PropertyChangedFlags.AffectsResults); }
    }
}
