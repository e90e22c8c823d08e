/*
 * Builds one row that joins a data domain to a category: a new row from the dataset's table gets
 * both ids in one edit, is checked, then added to that table and returned.
 */
using System;
using Data = GALDALOR.BRIX.Security.Internal.DSSecurity;

namespace GALDALOR.BRIX.Security.Internal
{
    /// <summary>
    /// Static helpers for the rows that join a data domain to an org unit category.
    /// </summary>
    internal static class DataDomainCategoryDSF
    {
        internal static Data.RDataDomain_categories Create(Data ds, Guid domainId, Guid categoryId)
        {
            BSAssert.ArgNotNull(ds, "ds");

            Data.RDataDomain_categories dr = ds.RDataDomain_categoriesTable.NewRDataDomain_categories();
            dr.BeginEdit();
            dr.rDomains = domainId;
            dr.rCategories = categoryId;
            dr.EndEdit();
            // Both checks run before the row is added, so a row with an empty id fails here rather
            // than reaching the table.
            BSAssert.Assert(dr.rDomains != Guid.Empty, "Domain ID is empty");
            BSAssert.Assert(dr.rCategories != Guid.Empty, "Category ID is empty");
            ds.RDataDomain_categoriesTable.AddRDataDomain_categories(dr);
            return dr;
        }
    }
}
