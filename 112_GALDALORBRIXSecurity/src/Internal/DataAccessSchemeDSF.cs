/*
 * Builds, validates, copies and deletes data access scheme rows in the typed security data set;
 * each row links one domain to one filter through rDomain and rFilter. Create and UpdateAttributes
 * both end in Validate, which requires the id and both links to be non-empty, while Delete looks
 * the row up by its id.
 */
using System;
using Data = GALDALOR.BRIX.Security.Internal.DSSecurity;

namespace GALDALOR.BRIX.Security.Internal
{
    /// <summary>
    /// Static helpers for data access scheme rows, each belonging to one data domain and filter.
    /// </summary>
    internal static class DataAccessSchemeDSF
    {
        internal static void Validate(Data.CDataAccessScheme dr)
        {
            BSAssert.Assert(dr != null, "dr == null");
            BSAssert.Assert(! dr.C_OID.Equals(Guid.Empty), "Cannot have an empty C_OID");
            BSAssert.Assert(dr.rDomain != Guid.Empty, "Domain ID is empty");
            BSAssert.Assert(dr.rFilter != Guid.Empty, "Filter ID is empty");
        }

        internal static Data.CDataAccessScheme Create(Data ds, Guid domainId, Guid filterId, string userId, bool useFilters, bool required)
        {
            BSAssert.ArgNotNull(ds, "ds");

            Data.CDataAccessScheme dr = ds.CDataAccessSchemeTable.NewCDataAccessScheme();
            dr.BeginEdit();
            dr.C_OID = Guid.NewGuid();
            dr.C_UID = userId;
            dr.rDomain = domainId;
            dr.rFilter = filterId;
            dr.mUseFilters = useFilters;
            dr.mRequired = required;
            dr.EndEdit();
            // Both links are checked here, so an empty domainId or filterId fails the assertions
            // before the row reaches the table.
            Validate(dr);
            ds.CDataAccessSchemeTable.AddCDataAccessScheme(dr);
            return dr;
        }

        /// <summary>
        /// Copies the flags and the filter; the domain and the organisational links stay unchanged.
        /// </summary>
        internal static void UpdateAttributes(Data.CDataAccessScheme toScheme, Data.CDataAccessScheme fromScheme)
        {
            toScheme.BeginEdit();
            toScheme.mUseFilters = fromScheme.mUseFilters;
            toScheme.mRequired = fromScheme.mRequired;
            // Moving a scheme to another filter goes through this copy, so the new rFilter is
            // checked by the Validate call below.
            toScheme.rFilter = fromScheme.rFilter;
            toScheme.EndEdit();
            Validate(toScheme);
        }

        internal static void Delete(Data ds, Guid schemeId)
        {
            // The scheme must already be loaded into ds, since the row found here is deleted
            // directly.
            Data.CDataAccessScheme dr = ds.CDataAccessSchemeTable.FindByC_OID(schemeId);
            dr.Delete();
        }
    }
}
