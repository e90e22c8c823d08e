/*
 * Models a damping matrix whose values live in a 6-by-6 table owned by the matrix concept. Both
 * constructors create the table, attaching the concept attaches the table again under its property
 * name, and a change to the table property requests an update.
 */
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling;

[ConceptMultiplicity(0, int.MaxValue)]
[Feature("Wadam")]
[RequiredParent(typeof(AdditionalMatrices))]
public class DampingMatrix : Concept, IDampingMatrix
{
    private DampingMatrixType matrixType;

    public DampingMatrix()
    {
        // Both constructors build the table, so DampingMatrixTable is non-null right after
        // construction whichever path is used.
        DampingMatrixTable = new DampingMatrixTable(this, nameof(DampingMatrixTable));
    }

    public DampingMatrix(CompositeConcept parent, string name)
        : base(parent, name)
    {
        DampingMatrixTable = new DampingMatrixTable(this, nameof(DampingMatrixTable));
    }

    [DataMember]
    [Scriptable]
    public DampingMatrixTable DampingMatrixTable { get; set; }

    [DataMember]
    [Scriptable]
    public DampingMatrixType MatrixType
    {
        get { return matrixType; }
        // Unlike CriticalDampingMatrix, this setter passes no PropertyChangedFlags.
        set { SetValue(ref matrixType, value); }
    }

    /// <summary>
    /// Falls back to AddTo when no LoadingCondition ancestor is found or its usage is null.
    /// </summary>
    public AdditionalMatricesUsage AdditionalMatricesUsage => FindParent<LoadingCondition>()?.AdditionalMatricesUsage ?? AdditionalMatricesUsage.AddTo;

    protected override void OnAttachedOverride()
    {
        base.OnAttachedOverride();

        // The null check covers a table set to null through the public setter before attachment.
        DampingMatrixTable?.Attach(this, nameof(DampingMatrixTable));
    }

    protected override void RaisePropertyChangedOverride(System.ComponentModel.PropertyChangedEventArgs e)
    {
        base.RaisePropertyChangedOverride(e);

        // Only a change to the table property itself triggers RequestUpdate; every other property
        // gets just the base handling.
        if (e.PropertyName == nameof(DampingMatrixTable))
            RequestUpdate();
    }
}

[ConceptIndex(1)]
[RequiredParent(typeof(HydroModel), typeof(AdditionalMatricesUsage))]
public class DampingMatrixTable : KinematicMatrix6By6<ForceTimeDividedByLength, LinearMomentum, ForceTimeLength>
{
    #region constructors

    public DampingMatrixTable()
    {
    }
    public DampingMatrixTable(IRelationalObject parent, string propertyName)
        : base(parent, propertyName)
    {
    }

    #endregion
}
