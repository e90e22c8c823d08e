/*
 * Holds one restoring matrix, with any number allowed under an AdditionalMatrices parent, and is
 * tagged with the Wadam feature. It pairs a 6 by 6 table with a choice of coordinate system. Both
 * constructors create the table with this object as its parent. Attaching the concept attaches the
 * table again, and a change notice for the table property triggers an update.
 */
using GALDALOR.Sesam.Commons.ConceptCore;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using System.ComponentModel.DataAnnotations;
using QuantityTypes;
using System.ComponentModel;

namespace GALDALOR.HydroD.HydroModeling;

[ConceptMultiplicity(0, int.MaxValue)]
[Feature("Wadam")]
[RequiredParent(typeof(AdditionalMatrices))]
public class RestoringMatrix : Concept
{
    private AdditionalMatricesCoordinateSystemType coordinateSystemType;

    public RestoringMatrix()
    {
        // The table is created in both constructors, so the property is populated from
        // construction on.
        this.RestoringMatrixTable = new RestoringMatrixTable(this, "RestoringMatrixTable");
    }

    public RestoringMatrix(CompositeConcept parent, string name)
        : base(parent, name)
    {
        this.RestoringMatrixTable = new RestoringMatrixTable(this, "RestoringMatrixTable");
    }

    [DataMember]
    [Scriptable(true)]
    public RestoringMatrixTable RestoringMatrixTable { get; set; }

    protected override void OnAttachedOverride()
    {
        base.OnAttachedOverride();
        // Runs after the base attach so the table is linked to this concept under its property
        // name. The null-conditional call skips a table that has been set to null.
        this.RestoringMatrixTable?.Attach(this, "RestoringMatrixTable");
    }

    protected override void RaisePropertyChangedOverride(System.ComponentModel.PropertyChangedEventArgs e)
    {
        base.RaisePropertyChangedOverride(e);
        // A change announced under the table's property name becomes an update request, just like
        // the results flag used by the other setters.
        if (e.PropertyName == "RestoringMatrixTable")
        {
            base.RequestUpdate();
        }
    }

    [Scriptable(true)]
    [DataMember]
    public AdditionalMatricesCoordinateSystemType CoordinateSystemType
    {
        get
        {
            return this.coordinateSystemType;
        }
        set
        {
            base.SetValue<AdditionalMatricesCoordinateSystemType>(ref this.coordinateSystemType, value, PropertyChangedFlags.AffectsResults, "CoordinateSystemType");
        }
    }
}
