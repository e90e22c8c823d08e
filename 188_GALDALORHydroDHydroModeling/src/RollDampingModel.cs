using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using System.Runtime.Serialization;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling;

/// <summary>
/// The roll damping model of a hydro model: its hull type, the strips along the hull and the bilge keel.
/// At most one per HydroModel.
/// </summary>
[ConceptMultiplicity(0, 1)]
[RequiredParent(typeof(HydroModel))]
[ConceptIndex(13)]
public class RollDampingModel : Concept
{
    private ShipHullType shipHullType;

    private Length bilgeWidth;

    private RelationalList<StripInterval> stripSections;

    private RelationalList<BilgeItem> bilgeKeelSpecified;

    public RollDampingModel()
    {
    }

    public RollDampingModel(CompositeConcept parent, string name)
        : base(parent, name)
    {
    }

    [DataMember]
    [Scriptable(true)]
    public ShipHullType ShipHullType
    {
        get
        {
            return this.shipHullType;
        }
        set
        {
            base.SetValue<ShipHullType>(ref this.shipHullType, value, PropertyChangedFlags.AffectsResults, "ShipHullType");
        }
    }

    /// <summary>
    /// The strips (from, to and step along x) the hull is cut into.
    /// </summary>
    [Scriptable(true)]
    public RelationalList<StripInterval> StripSections
    {
        get
        {
            RelationalListHelper.InitializeRelationalList(ref this.stripSections, this, nameof(StripSections));
            return this.stripSections;
        }
    }

    [DataMember]
    [ValidNumber]
    [Scriptable(true)]
    public Length BilgeWidth
    {
        get
        {
            return this.bilgeWidth;
        }
        set
        {
            base.SetValue<Length>(ref this.bilgeWidth, value, PropertyChangedFlags.AffectsResults, "BilgeWidth");
        }
    }

    /// <summary>
    /// The bilge keel's points (x and z) along the hull.
    /// </summary>
    [Scriptable(true)]
    public RelationalList<BilgeItem> BilgeKeelSpecified
    {
        get
        {
            RelationalListHelper.InitializeRelationalList(ref this.bilgeKeelSpecified, this, nameof(BilgeKeelSpecified));
            return this.bilgeKeelSpecified;
        }
    }
}
