/*
 * Holds a table of free-surface damping coefficients, each tagged with an integer index, in a
 * RelationalList this concept creates on first access. Initialization seeds one row with
 * coefficient 0 and index 1. Validation caps the table at 100 rows and rejects repeated indexes,
 * and the rows are reported as dependencies.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling;

[ConceptMultiplicity(0, 1)]
[RequiredParent(typeof(DampingSheets))]
public class FreeSurfaceDamping : CompositeConcept
{
    private RelationalList<FreeSurfaceDampingItem> freeSurfaceDampingTable;

    #region constructors

    public FreeSurfaceDamping()
    {
    }

    public FreeSurfaceDamping(CompositeConcept parent, string name)
        : base(parent, name)
    {
    }

    protected override void Initialize()
    {
        base.Initialize();

        // The seed row is given index 1 because items require an index greater than zero, and the
        // int default of 0 would fail that check.
        FreeSurfaceDampingTable.Add(new FreeSurfaceDampingItem());
        FreeSurfaceDampingTable[0].DampingCoefficient = 0;
        FreeSurfaceDampingTable[0].Index = 1;
    }

    #endregion

    #region properties
    [Scriptable]
    [ValidationMethod(nameof(ValidateFreeSurfaceDampingTable))]
    public RelationalList<FreeSurfaceDampingItem> FreeSurfaceDampingTable => freeSurfaceDampingTable ??= new RelationalList<FreeSurfaceDampingItem>(this, nameof(FreeSurfaceDampingTable), true);
    #endregion

    #region methods

    protected override IEnumerable<object> GetDependencies()
    {
        foreach (FreeSurfaceDampingItem item in FreeSurfaceDampingTable)
            yield return item;
    }

    private ValidationResult ValidateFreeSurfaceDampingTable(string propertyname, object value)
    {
        // The size check runs before the index check, so a table of 101 rows reports only the size
        // problem.
        if (FreeSurfaceDampingTable.Count > 100)
        {
            return this.CreateLocalizedValidationResult(LocalizationKeys.MaximumHundredCoefficients);
        }

        // Only indexes must be unique, not coefficients. Indexes 1, 2, 2 give two distinct values
        // against three rows and fail.
        var uniqueIndexes = FreeSurfaceDampingTable.Select(d => d.Index).Distinct().ToList();
        if (FreeSurfaceDampingTable.Count != uniqueIndexes.Count)
            return this.CreateLocalizedValidationResult(LocalizationKeys.MustHaveDistinctIndexes);

        return ValidationResult.Success;
    }
    #endregion

    private enum LocalizationKeys
    {
        MaximumHundredCoefficients,
        MustHaveDistinctIndexes
    }
}
