/*
 * Describes the bilge setting of a HydroModel, with at most one per model. It holds a bilge type
 * and a keel area. The keel area is enabled only when the type is WithBilgeKeelOrBarKeel, and it
 * must be a number of zero or more. Both values are flagged as affecting results when they change.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling;

[ConceptMultiplicity(0, 1)]
[RequiredParent(typeof(HydroModel))]
[ConceptAlias("StabilityBilge")]
[ConceptIndex(16)]
public class Bilge : Concept
{
    private BilgeType bilgeType;

    private Area keelArea;

    public Bilge()
    {
    }

    public Bilge(CompositeConcept parent, string name)
        : base(parent, name)
    {
    }

    [DataMember]
    [Scriptable(true)]
    public BilgeType BilgeType
    {
        get
        {
            return this.bilgeType;
        }
        set
        {
            base.SetValue<BilgeType>(ref this.bilgeType, value, PropertyChangedFlags.AffectsResults, "BilgeType");
        }
    }

    /// <summary>
    /// EnableBy ties this property to BilgeType, so the area can be edited only for the keel or
    /// bar-keel type. Nothing in this class clears the stored area when the type changes.
    /// </summary>
    [DataMember]
    [EnableBy("BilgeType", GALDALOR.HydroD.HydroModeling.BilgeType.WithBilgeKeelOrBarKeel)]
    [ValidNumber]
    [GreaterThanOrEqualTo(0.0)]
    [Scriptable(true)]
    public Area KeelArea
    {
        get
        {
            return this.keelArea;
        }
        set
        {
            base.SetValue<Area>(ref this.keelArea, value, PropertyChangedFlags.AffectsResults, "KeelArea");
        }
    }
}
