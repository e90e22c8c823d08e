/*
 * Groups damping matrix children under one composite concept and reports the matrix type of the
 * first child that implements IDampingMatrix.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using System.Linq;
using System.Xml.Serialization;

namespace GALDALOR.HydroD.HydroModeling;

[ConceptMultiplicity(0, 1)]
[Feature("Wadam")]
[RequiredParent(typeof(LoadingCondition))]
public class AdditionalMatrices : CompositeConcept
{
    #region constructors
    public AdditionalMatrices()
    {

    }
    public AdditionalMatrices(CompositeConcept parent, string name)
        : base(parent, name)
    {
    }

    public DampingMatrixType? GetSelectedMatrixTypeForAdditionalMatrices
    {
        get
        {
            // Only the first IDampingMatrix child counts, and with no such child the
            // null-conditional gives null instead of throwing.
            return GetChildren().OfType<IDampingMatrix>().FirstOrDefault()?.MatrixType;
        }
    }
    #endregion
}
