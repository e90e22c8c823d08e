/*
 * A single point given by X, Y and Z lengths. It starts at the origin in metres. Each coordinate
 * is stored through the base SetValue with the results flag, so moving a point counts as a change
 * to results.
 */
using PropertyTools.DataAnnotations;
using GALDALOR.Commons.ModelCore;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;
using GALDALOR.Sesam.Commons.Quantities;


namespace GALDALOR.HydroD.HydroModeling;

public class BodyMotionPoint : WorkspaceObject
{
    private QuantityTypes.Length x;
    private QuantityTypes.Length y;
    private QuantityTypes.Length z;

    public BodyMotionPoint()
    {
        // The coordinates are set through the properties rather than the fields, so every point
        // begins with a zero length in metres instead of a default quantity.
        this.X = 0.0 * Length.Metre;
        this.Y = 0.0 * Length.Metre;
        this.Z = 0.0 * Length.Metre;
    }

    [Scriptable(true)]
    public QuantityTypes.Length X
    {
        get
        {
            return this.x;
        }
        set
        {
            base.SetValue<QuantityTypes.Length>(ref this.x, value, "X", PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults);
        }
    }

    [Scriptable(true)]
    public QuantityTypes.Length Y
    {
        get
        {
            return this.y;
        }
        set
        {
            base.SetValue<QuantityTypes.Length>(ref this.y, value, "Y", PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults);
        }
    }

    [Scriptable(true)]
    public QuantityTypes.Length Z
    {
        get
        {
            return this.z;
        }
        set
        {
            base.SetValue<QuantityTypes.Length>(ref this.z, value, "Z", PropertyChangedFlags.AffectsResults | PropertyChangedFlags.AffectsResults);
        }
    }
}
